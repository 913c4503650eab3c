/*
 * Animates an upgrade effect along an arc from a fixed start point to the damage or health row of
 * the shop. When the arc ends it tells ShopUIController which upgrade finished and hides itself.
 * OnPreStart must run first to place and show the object, because the arc starts from the current
 * local position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectJump : MonoBehaviour
{
	public ShopUIController shop;
	public float JumpProgress { get; private set; }
	private IEnumerator activeJumpCoroutine;

	public void OnPreStart()
	{
		transform.localPosition = new Vector3(6, 376, 0);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// The damage and health targets differ only in y (-532 against -694); both arcs take 0.75
	/// seconds with a height of 250.
	/// </summary>
	public void OnStart (bool isUpgradeDamage)
	{
		gameObject.GetComponent<ParticleSystem>().Play();
		if (isUpgradeDamage)
		{
			Jump(new Vector3(-439, -532, 0), 250, 0.75f,true);
		}
		else
		{
			Jump(new Vector3(-439, -694, 0), 250, 0.75f,false);
		}
		
	}

	public void Jump (Vector3 destination, float maxHeight, float time, bool isDamage)
	{
		// A new call stops the running arc and resets JumpProgress so the new arc starts cleanly.
		if (activeJumpCoroutine != null)
		{
			StopCoroutine(activeJumpCoroutine);
			activeJumpCoroutine = null;
			JumpProgress = 0;
		}

		activeJumpCoroutine = JumpCoroutine(destination, maxHeight, time,isDamage);
		StartCoroutine(activeJumpCoroutine);
	}

	private IEnumerator JumpCoroutine (Vector3 destination, float maxHeight, float time,bool isUpgradeDamage)
	{
		Vector3 startPos = transform.localPosition;

		while (JumpProgress <= 1)
		{
			JumpProgress += Time.deltaTime / time;

			float height = Mathf.Sin(Mathf.PI * JumpProgress) * maxHeight;
			if (height < 0)
			{
				height = 0;
			}
			// Unlike CoinJump this arc bows up and left: x shifts by half the sine height and y
			// rises by 2.5 times it. A height of 250 at mid-flight lifts y by 625.
			transform.localPosition = Vector3.Lerp(startPos, destination, JumpProgress) - Vector3.right * height * 0.5f + Vector3.up * height * 2.5f;

			yield return null;
		}

		transform.localPosition = destination;
		if (isUpgradeDamage)
		{
			shop.OnEndUpgradeDamage();
		}
		else
		{
			shop.OnEndUpgradeHealth();

		}
		gameObject.SetActive(false);

	}
}
