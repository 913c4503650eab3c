/*
 * Counts a gold bonus up on a label, then bursts coin sprites that arc into the gold counter
 * before crediting the gold. Coroutines run in order. RunGoldTxt ticks the label, ExplosionGold
 * hides it after 1.5 seconds and scatters the coins, EventAnimation sends them along CoinJump
 * arcs, and End deactivates this object and passes the amount to UIManager. OnPreStart must reset
 * coin positions and the label first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoldBonusEffect : MonoBehaviour
{
	public GameObject[] coinJumps;
	public UILabel coinTxt;
	public ParticleSystem fx;

	public void OnPreStart ()
	{
		for (int i = 0; i < coinJumps.Length; i++)
		{
			coinJumps[i].transform.localPosition = new Vector3(136, 2.6f, 0);
		}
		coinTxt.text = string.Empty;
		coinTxt.gameObject.SetActive(true);
	}

	public void OnStart (int coinAdd)
	{
		StartCoroutine(RunGoldTxt(coinAdd));
	}

	public IEnumerator RunGoldTxt (int coinAdd)
	{
		int gold = 0;
		coinTxt.text = string.Empty + gold;
		for (int i = 0; i < 20; i++)
		{
			yield return new WaitForSeconds(0.025f);
			SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.coinAdd, Manager.instance.audioGold);
			if (i == 19)
			{
				// The label rises in 20 steps of coinAdd/20 in integer division, and the last step
				// adds the remainder so it ends exactly on coinAdd. For 105, the first 19 steps
				// add 5 each (95) and the last adds 10.
				gold += coinAdd - (coinAdd / 20 * 19);
			}
			else
			{
				gold += (coinAdd / 20);
			}
			coinTxt.text = "+" + gold;
		}

		StartCoroutine(ExplosionGold(coinAdd));
		
	}

	public IEnumerator ExplosionGold (int coinAdd)
	{
		coinTxt.gameObject.GetComponent<TweenScale>().enabled = true;
		yield return new WaitForSeconds(1.5f);
		coinTxt.gameObject.SetActive(false);
		fx.Play();
		Vector3 oriPos = new Vector3(136, 2.6f, 0);
		for (int i = 0; i < coinJumps.Length; i++)
		{
			coinJumps[i].GetComponent<TweenPosition>().from = oriPos;
			// Scatter targets exist for indices 0 to 4; any later coin keeps its existing to
			// value.
			switch (i)
			{
				case 0:
					coinJumps[i].GetComponent<TweenPosition>().to = new Vector3(122, 163, 0);
					break;
				case 1:
					coinJumps[i].GetComponent<TweenPosition>().to = new Vector3(-105, 159, 0);
					break;
				case 2:
					coinJumps[i].GetComponent<TweenPosition>().to = new Vector3(389, 315, 0);
					break;
				case 3:
					coinJumps[i].GetComponent<TweenPosition>().to = new Vector3(26, -143, 0);
					break;
				case 4:
					coinJumps[i].GetComponent<TweenPosition>().to = new Vector3(392, -272, 0);
					break;
			}
			coinJumps[i].GetComponent<TweenPosition>().duration = 0.2f;
			coinJumps[i].GetComponent<TweenPosition>().ResetToBeginning();
			coinJumps[i].GetComponent<TweenPosition>().PlayForward();
		}
		StartCoroutine(EventAnimation(coinAdd));

	}

	public IEnumerator EventAnimation (int coinAdd)
	{
		yield return new WaitForSeconds(0.2f);

		for (int i = 0; i < coinJumps.Length; i++)
		{
			// Starts 0.2 seconds after the scatter, when the scatter tween has finished; each coin
			// flies 1 second with an arc height of 250.
			coinJumps[i].GetComponent<CoinJump>().OnStart(UIManager.instance.goldMainPanel.localPosition+ UIManager.instance.topRight.localPosition, 1f, 250);
		}

		StartCoroutine(End(coinAdd));
	}

	public IEnumerator End (int coinAdd)
	{
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
		UIManager.instance.RunEffectGold(coinAdd,true);
	}
}
