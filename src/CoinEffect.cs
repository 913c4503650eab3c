/*
 * Flies a spawned coin into the on-screen gold counter and credits it. OnStartInGame resets the
 * coin, picks a random speed and starts EndTween. EndTween lets physics move the coin for 2
 * seconds, then turns physics off, and after another 0.25 seconds sets isRun. From then on Update
 * homes the coin toward the gold panel. On arrival it adds coinAdded through UIManager, plays the
 * gold panel effect and recycles the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinEffect : MonoBehaviour
{
	public float minSpeed, maxSpeed;
	private float speed;
	[HideInInspector]
	public SpriteRenderer spriteRenderer;
	public int coinAdded;
	private Rigidbody2D rigid;

	TweenScale tweenScale;
	[SerializeField]
	bool isRun = false;
	bool isDecreaseSpeed;

	void Awake ()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		rigid = GetComponent<Rigidbody2D>();
		tweenScale = GetComponent<TweenScale>();
	}

	public void OnStartInGame (int coinAdded)
	{
		isRun = false;
		isDecreaseSpeed = false;
		rigid.simulated = true;
		this.coinAdded = coinAdded;
		speed = Random.Range(minSpeed, maxSpeed);
		StartCoroutine(EndTween());
	}

	public IEnumerator EndTween ()
	{
		yield return new WaitForSeconds(2f);
		rigid.simulated = false;
		yield return new WaitForSeconds(0.25f);
		isRun = true;
	}

	void Update ()
	{

		if (isRun)
		{
			Vector3 dest = Camera.main.ScreenToWorldPoint(UIManager.instance.goldMainPanel.localPosition + UIManager.instance.topRight.localPosition) - Camera.main.ScreenToWorldPoint(Vector3.zero);
			// At the 1080x1920 aspect (0.5625) or narrower, the UI offset is scaled by width over
			// 1080; wider screens scale by height over 1920. The camera's y is added so the target
			// follows the camera.
			if ((float)Screen.width / Screen.height <= 0.5625f)
			{
				dest = new Vector3(dest.x * ((float)Screen.width / 1080), dest.y * ((float)Screen.width / 1080) + Camera.main.transform.position.y, dest.z);
			}
			else
			{
				dest = new Vector3(dest.x * ((float)Screen.height / 1920), dest.y * ((float)Screen.height / 1920) + Camera.main.transform.position.y, dest.z);

			}
			float distance = Vector2.Distance(transform.position, dest);
			if (distance <= 0.1f)
			{
				UIManager.instance.RunEffectGold(coinAdded);
				transform.localScale = Vector3.one;
				UIManager.instance.goldEffectMainPanel.gameObject.SetActive(true);
				UIManager.instance.goldEffectMainPanel.Play();
				gameObject.Recycle();
			}
			else
			{
				// A factor of deltaTime*speed/distance covers that fraction of the remaining gap,
				// which is about speed units per second.
				transform.position = Vector2.Lerp(transform.position, dest, Time.deltaTime * speed / distance);
			}
		}

	}
}
