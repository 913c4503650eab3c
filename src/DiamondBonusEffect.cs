/*
 * Plays a burst of diamond sprites that fly into the diamond counter, then credits the diamonds.
 * OnPreStart collapses each sprite to the centre at zero scale. ExplosionDiamond tweens each
 * sprite out to its pos entry at full scale over 0.4 seconds. EventAnimation then sends each one
 * along a CoinJump arc to the counter. One second later End plays the particles, hides this object
 * and hands the amount to UIManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DiamondBonusEffect : MonoBehaviour
{
	public GameObject[] diamondJumps;
	public Vector3[] pos;
	public ParticleSystem fx;

	public void OnPreStart ()
	{
		for (int i = 0; i < diamondJumps.Length; i++)
		{
			diamondJumps[i].transform.localPosition = Vector3.zero;
			diamondJumps[i].transform.localScale = Vector3.zero;
		}
	}

	public void OnStart (int diamond)
	{
		ExplosionDiamond(diamond);
	}

	public void ExplosionDiamond (int diamond)
	{
		for (int i = 0; i < diamondJumps.Length; i++)
		{
			diamondJumps[i].GetComponent<TweenScale>().from = Vector3.zero;
			diamondJumps[i].GetComponent<TweenPosition>().from = Vector3.zero;
			// Cases 0 to 4 all set the same target scale; an index of 5 or more keeps its existing
			// to value.
			switch (i)
			{
				case 0:
					diamondJumps[i].GetComponent<TweenScale>().to = Vector3.one;
					break;
				case 1:
					diamondJumps[i].GetComponent<TweenScale>().to = Vector3.one;
					break;
				case 2:
					diamondJumps[i].GetComponent<TweenScale>().to = Vector3.one;
					break;
				case 3:
					diamondJumps[i].GetComponent<TweenScale>().to = Vector3.one;
					break;
				case 4:
					diamondJumps[i].GetComponent<TweenScale>().to = Vector3.one;
					break;
			}
			// pos needs at least as many entries as diamondJumps.
			diamondJumps[i].GetComponent<TweenPosition>().to = pos[i];
			diamondJumps[i].GetComponent<TweenPosition>().duration = 0.4f;
			diamondJumps[i].GetComponent<TweenPosition>().ResetToBeginning();
			diamondJumps[i].GetComponent<TweenPosition>().PlayForward();
			diamondJumps[i].GetComponent<TweenScale>().duration = 0.4f;
			diamondJumps[i].GetComponent<TweenScale>().ResetToBeginning();
			diamondJumps[i].GetComponent<TweenScale>().PlayForward();
		}

		StartCoroutine(EventAnimation(diamond));

	}

	public IEnumerator EventAnimation (int diamond)
	{
		yield return new WaitForSeconds(0.4f);

		for (int i = 0; i < diamondJumps.Length; i++)
		{
			// The arc targets the counter in local space, with a 1-second flight and a height of
			// 200.
			diamondJumps[i].GetComponent<CoinJump>().OnStart(UIManager.instance.diamondMainPanel.localPosition + UIManager.instance.topRight.localPosition, 1f, 200);
		}

		StartCoroutine(End(diamond));
	}

	public IEnumerator End (int diamond)
	{
		yield return new WaitForSeconds(1f);
		fx.Play();

		gameObject.SetActive(false);
		UIManager.instance.RunEffectDiamond(diamond,true);
	}
}
