/*
 * A boss variant of EnemyController: its Update is skipped while it jumps, and each hit runs
 * CaculateBonus. Death brings coins and score, then after three seconds it recycles its bow,
 * destroys itself and calls OnWinGame. Fire arrows start a burn coroutine that drains health over
 * about two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class BossController : EnemyController
{
    public JumpPerformer jumpPerformer;
    public bool isJump;
    private void Update() {
        if(!isJump)
        base.Update();
    }
    //tinh diem
    public override void GetHit(float damage, bool isHeadShot, ParticleSystem effectBody, ParticleSystem effectHead, Vector2 velocity, float angle)
    {
        base.GetHit(damage, isHeadShot, effectBody, effectHead, velocity, angle);
        CaculateBonus(isHeadShot);
    }

    public override void CaculateBonus(bool isHeadShot)
    {
        if (curHp <= 0)
        {
            // Random.Range with ints excludes 4, so this gives 2 or 3 coins. A head shot triples
            // them and VIP adds half with integer division: 3 → 9 → 13. Score is level × 5,
            // doubled on a head shot.
            int amountCoins = Random.Range(2, 4);
            int scorePlay = GameController.instance.level * 5;
            if (isHeadShot)
            {
                scorePlay *= 2;
                amountCoins += amountCoins * 2;
            }
            if (GameController.instance.isVipAccess == 1)
            {
                amountCoins += amountCoins / 2;
            }
            SpawnCoinEffect(amountCoins);
            UIManager.instance.RunEffectScoreInGame(scorePlay);
            StartCoroutine(DestroyGameObject());

        }
    }


    public override IEnumerator DestroyGameObject()
    {
        Manager.instance.isEndGame = true;
        yield return new WaitForSeconds(3f);
        ObjectPoolExtensions.Recycle(bow.gameObject);
        Destroy(gameObject);
        Manager.instance.OnWinGame();
    }

    public void SpawnHealthBar()
    {
        healthBar = UIManager.instance.healthBar;
        SetHealthBar(false);
    }

    /// <summary>
    /// A new fire arrow stops any running burn and starts a fresh one, so burns do not stack.
    /// </summary>
    public override void GetFireArrow(float timeDie)
    {
        base.GetFireArrow(timeDie);

        if (this.effectArrow != null)
        {
            StopCoroutine(this.effectArrow);
        }
        this.effectArrow = StartCoroutine(ActiveFire(timeDie));
    }


    public IEnumerator ActiveFire(float timeDie)
    {
        // 100 ticks of 0.02 s, about two seconds, each taking timeDie / 100 hp, which is timeDie
        // in all: 50 removes 0.5 per tick. The burn stops early at 0 hp, and OnDie with the bonus
        // runs only if the boss is not already marked dead.
        for (int i = 0; i < 100; i++)
        {
            yield return new WaitForSeconds(0.02f);
            curHp -= timeDie / 100;
            if (curHp <= 0)
            {
                break;
            }
            SetHealthBar(false);
        }
        effectSmallFire.Stop();
        if (curHp <= 0)
        {
            effectDeadFire.gameObject.SetActive(true);
            effectDeadFire.Play();
        }

        if (!isDie && curHp <= 0)
        {
            OnDie(Vector2.zero, false);
            CaculateBonus(false);
        }
    }

    /// <summary>
    /// Sets isJump so Update skips the base loop, and times the jump to the duration of the
    /// animation at index 16 of the skeleton data.
    /// </summary>
    public void Jump()
    {
        isJump = true;
        float duration = this.skeletonAnimController.skeletonAnimation.skeletonDataAsset.GetSkeletonData(true).animations.Items[16].duration;


        jumpPerformer.Jump(transform.parent.position, 5, duration);
    }
}
