/*
 * Plays Spine animations on track 0 for a UI character: a looping three-part dance, one-shot
 * upgrade and unlock clips that hand back to the dance after a delay, looping win and lose clips,
 * and skin changes. co holds the dance coroutine, and each method that starts one stops the
 * previous one first, so only one dance cycle drives the track.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections;

public class SkeletonUIController : MonoBehaviour {

    public SkeletonAnimation skeletonAnimation;
    public bool isRun, isDance1, isDance2, isDance3;
    Coroutine co;
    public float curTime;

    public void OnStart()
    {
        OnStop();
        co = StartCoroutine(OnDance());
    }

    public void OnStop()
    {
        if (co != null)
        {
            StopCoroutine(co);
        }
        
    }

    public IEnumerator OnDance()
    {
        while (true)
        {
            // One cycle is dance for 7 s, dance2 for 9 s and dance3 for 5 s, repeating every 21 s.
            skeletonAnimation.state.SetAnimation(0, "dance", true);
            yield return new WaitForSeconds(7f);
            skeletonAnimation.state.SetAnimation(0, "dance2", true);
            yield return new WaitForSeconds(9f);
            skeletonAnimation.state.SetAnimation(0, "dance3", true);
            yield return new WaitForSeconds(5f);
        }
    }

    /// <summary>
    /// The initial wait leaves a one-shot clip on the track for timeWait seconds before the dance
    /// replaces it.
    /// </summary>
    public IEnumerator OnDance(float timeWait)
    {
        yield return new WaitForSeconds(timeWait);
        while (true)
        {
            skeletonAnimation.state.SetAnimation(0, "dance", true);
            yield return new WaitForSeconds(7f);
            skeletonAnimation.state.SetAnimation(0, "dance2", true);
            yield return new WaitForSeconds(9f);
            skeletonAnimation.state.SetAnimation(0, "dance3", true);
            yield return new WaitForSeconds(5f);
        }
    }

    public void OnUpgradeHealth()
    {
        if (co != null)
        {
            StopCoroutine(co);
        }
        // The coroutine's first step only waits, so the clip set on the next line plays for 1.5 s
        // before the dance takes over.
        co = StartCoroutine(OnDance(1.5f));
        skeletonAnimation.state.SetAnimation(0, "health_upgrade", false);
    }

    public void OnUpgradeDamage()
    {
        if (co != null)
        {
            StopCoroutine(co);
        }
        co = StartCoroutine(OnDance(2f));
        skeletonAnimation.state.SetAnimation(0, "power_upgrade", false);
    }

    public void OnUnlock()
    {
        if (co != null)
        {
            StopCoroutine(co);
        }
        co = StartCoroutine(OnDance(1.5f));
        skeletonAnimation.state.SetAnimation(0, "skins", false);
    }

    public void OnLose()
    {
        skeletonAnimation.state.SetAnimation(0, "lose", true);
    }

    public void OnWin()
    {
        skeletonAnimation.state.SetAnimation(0, "win", true);
    }

    public void SetSkinAndWeapon(string idSkin)
    {
        skeletonAnimation.Skeleton.SetSkin(idSkin);
        // Resetting slots to the setup pose makes them take the new skin's attachments, and
        // calling LateUpdate rebuilds the rendered skeleton right away.
        skeletonAnimation.Skeleton.SetSlotsToSetupPose();
        skeletonAnimation.LateUpdate();
    }
}
