/*
 * Public handlers with no arguments that hide finished panels, start the win and lose counters in
 * UIManager, and forward tutorial steps to the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventAnimation : MonoBehaviour
{
	public GameObject animTransition;
	public UILabel goldBonusTxt;



	public void EndAnimTransition ()
	{
		animTransition.SetActive(false);
	}

	public void EndAnimationGetGoldBonusPanel ()
	{
		UIManager.instance.getGoldBonusPanel.SetActive(false);
		// Substring(1) drops the first character of the label before parsing, so "+150" credits
		// 150.
		int goldBonus = int.Parse(goldBonusTxt.text.Substring(1));
		UIManager.instance.RunEffectGold(goldBonus,true);
	}

	public void PlayerOnAimTutorial ()
	{
		// Tutorial calls are skipped when no player exists.
		if (Manager.instance.player != null)
		{
			Manager.instance.player.PlayerOnAimTutorial();
		}
	}

	public void PlayerOnFireTutorial ()
	{
		if (Manager.instance.player != null)
		{
			Manager.instance.player.PlayerOnFireTutorial();
		}
	}

	public void EventAnimationWinGame ()
	{
		// The counter coroutines belong to UIManager but run on this component, so deactivating
		// this object stops them.
		UIManager.instance.goldWinGame.SetActive(true);
		StartCoroutine(UIManager.instance.RunKillWinTxt(Manager.instance.countKill));
		StartCoroutine(UIManager.instance.RunHeadshotWinTxt(Manager.instance.countHeadshot));
		StartCoroutine(UIManager.instance.RunGoldWinTxt(Manager.instance.countGoldBonus));
		StartCoroutine(AnimationAddCoinWinGame());
	}

	public IEnumerator AnimationAddCoinWinGame ()
	{
		// Coins are added 0.3 seconds after the counters start.
		yield return new WaitForSeconds(.3f);
		UIManager.instance.OnStartCoroutineWinGame();
	}

	public void EventAnimationLoseGame ()
	{
		StartCoroutine(UIManager.instance.RunKillLoseTxt(Manager.instance.countKill));
		StartCoroutine(UIManager.instance.RunHeadshotLoseTxt(Manager.instance.countHeadshot));
	}

	public void EndAnimGetPackPanel()
	{
		UIManager.instance.getPackPanel.SetActive(false);
	}
}
