/*
 * Pans the camera rig upward with a TweenPosition and then hands control back to Manager. Follow
 * decides whether a pan is needed. Move sets up and restarts the tween, then starts OnEndMove,
 * which waits for the tween and resumes the game. tweenPos is fetched in Start, so Move must not
 * run before then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraFollower : MonoBehaviour {
    public static CameraFollower instance;
    public Vector3 targetFollower;
    public float speed;
    public float timeTween;
    public Transform cam;
    public bool isRun;
    public TweenPosition tweenPos;

    void Awake() {
        if (instance == null) {
            instance = this;
        }
    }
    // Use this for initialization
    void Start () {
        tweenPos = GetComponent<TweenPosition>();
    }
    public void Move(Vector3 target, Vector3 origin) {
        tweenPos.from = origin;
        tweenPos.to = target;
        tweenPos.duration = timeTween;

        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();
        StartCoroutine(OnEndMove());
    }
    public IEnumerator OnEndMove() {
        // The extra 0.2 seconds covers the end of the tween before play resumes; a timeTween of
        // 0.5 resumes after 0.7 seconds.
        yield return new WaitForSeconds(timeTween + 0.2f);
        Manager.instance.OnResumeGame();
    }
    public void ResetCamera() {
        cam.position = new Vector3(0, 0, cam.position.z);
    }
    public void Follow (Vector3 target) {
        // The target is raised by diffYFromCam. The camera pans only when that raised point is
        // above the camera; otherwise the game resumes at once. The player cannot fire during the
        // pan.
        target = target + new Vector3(0, Manager.instance.diffYFromCam, 0);
        if (target.y > cam.position.y) {
            Manager.instance.player.canFire = false;
            Vector3 origin = this.transform.localPosition;
            // x goes back to 0 and z keeps the camera's own local z, so only the height changes.
            Vector3 target1 = new Vector3(0, target.y, (cam.localPosition.z));
            Move(target1, origin);
        } else {
            Manager.instance.OnResumeGame();
        }
    }
}
