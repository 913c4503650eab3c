/*
 * Drives a Spine skeleton's animation track 0 for jump, aim, bind, die and idle states, and
 * switches its skin. Ending a jump starts a coroutine that waits out a landing animation, picks a
 * random idle, and for players flips the skeleton and reports the landing position to
 * PlayerController.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Spine.Unity.Modules;

public class SkeletonAnimController : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;
    public StickManController stickMan;

    [SerializeField] protected List<AtlasRegionAttacher.SlotRegionPair> attachments = new List<AtlasRegionAttacher.SlotRegionPair>();
    Coroutine co;

    void Start()
    {
        // Replaces any inspector value with the StickManController on this same object.
        stickMan = GetComponent<StickManController>();
    }

    public void OnJump()
    {
        skeletonAnimation.state.SetAnimation(0, "start_jump", false);
        // A delay of 0 queues jump_idle to begin when start_jump finishes; it is not looped.
        skeletonAnimation.state.AddAnimation(0, "jump_idle", false, 0);
    }

    public void OnEndJunp()
    {
        skeletonAnimation.state.SetAnimation(0, "end_jump", false);
        StartCoroutine(RefreshTransform());
    }

    public IEnumerator RefreshTransform()
    {
        // The wait length is the duration of the ninth entry in the skeleton data's animation
        // list, picked by position rather than by name.
        float timeWait = skeletonAnimation.skeletonDataAsset.GetSkeletonData(true).Animations.Items[8].Duration;
        yield return new WaitForSeconds(timeWait);
        // Random.Range with integers excludes the upper bound, so rd is 0 or 1 with equal chance.
        int rd = Random.Range(0, 2);
        if(rd == 0)
        {
            skeletonAnimation.state.SetAnimation(0, "idle", true);
        } 
        else
        {
            skeletonAnimation.state.SetAnimation(0, "idle2", true);
        }
        // Only players flip their facing direction and report the landing position; other stick
        // men just return to idle.
        if(stickMan.typeStickMan == TypeStickMan.Player)
        {
            skeletonAnimation.Skeleton.FlipX = !skeletonAnimation.Skeleton.FlipX;
            gameObject.transform.GetComponent<PlayerController>().OnEndJump(transform.position);
        }
        
    }

    public void OnAim()
    {
        Spine.TrackEntry track = skeletonAnimation.state.SetAnimation(0, "attack", false);
        // Threshold 1 with zero mix makes attack take over at once, including its attachment
        // changes, without cross-fading from the previous animation.
        track.AttachmentThreshold = 1;
        track.MixDuration = 0;
    }

    public void OnBind()
    {
        skeletonAnimation.state.SetAnimation(0, "cold_embrace", false);
    }

    public void OnReset()
    {
        int rd = Random.Range(0, 2);
        if(rd == 0)
        {
            skeletonAnimation.state.SetAnimation(0, "idle", true);
        } else
        {
            skeletonAnimation.state.SetAnimation(0, "idle2", true);
        }
    }

    public void OnDie()
    {
        skeletonAnimation.state.SetAnimation(0, "die", false);
    }

    public void ResetAnim()
    {
        int rd = Random.Range(0, 2);
        if(rd == 0)
        {
            skeletonAnimation.state.SetAnimation(0, "idle", true);
        } else
        {
            skeletonAnimation.state.SetAnimation(0, "idle2", true);
        }
    }

    public IEnumerator ReSpawnArrow()
    {
        yield return new WaitForSeconds(0.1f);
        // The 0.1 second delay comes before the bow on this object's StickManController respawns
        // its arrow.
        transform.GetComponent<StickManController>().bow.RespawnArrow();
    }

    public void SetSkinAndWeapon(string idSkin)
    {
        skeletonAnimation.Skeleton.SetSkin(idSkin);
        // Resetting slots to setup pose makes the new skin's attachments show, and the manual
        // LateUpdate rebuilds the mesh in the current frame.
        skeletonAnimation.Skeleton.SetSlotsToSetupPose();
        skeletonAnimation.LateUpdate();
    }

}
