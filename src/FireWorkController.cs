/*
 * Replays one particle system and its sound at a fixed interval while enabled, and optionally at
 * once on each enable. Awake caches the AudioSource, OnEnable restarts the timer, and Update fires
 * once more than maxTimeSpawn seconds have passed, then resets.
 */
using UnityEngine;

public class FireWorkController : MonoBehaviour
{
    public GameObject fireWork1;
    new private AudioSource audio;
    [SerializeField]
    private bool isPlayOnFirst;
    private float curTime;
    [SerializeField]
    private float maxTimeSpawn;
    private bool isSpawn;
    private void Awake()
    {
        audio = GetComponent<AudioSource>();
    }
    private void OnEnable()
    {
        if(isPlayOnFirst)
        {
            fireWork1.GetComponent<ParticleSystem>().Play();
            audio.Play();
        }
        curTime = 0f;
    }
    private void Update()
    {
        curTime += Time.deltaTime;
        if(curTime > maxTimeSpawn)
        {
            fireWork1.GetComponent<ParticleSystem>().Play();
            audio.Play();
            curTime = 0f;
        }
    }
}
