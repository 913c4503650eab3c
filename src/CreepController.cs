/*
 * Adds rewards, removal and respawn handling for a creep on top of EnemyController. A hit runs the
 * base GetHit and then CaculateBonus, which on death pays out and starts DestroyGameObject. That
 * refreshes the level bar, waits a second and runs DestroyEnemy, which frees the slot and chooses
 * what follows. CoroutineDestroyObject then removes the object two seconds later. A fire arrow
 * starts ActiveFire, which drains health and can enter the same death path. SpawnHealthBar must
 * run first, because it sets healthBar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreepController : EnemyController {
    public GameObject prefabHealthBar;

    public IEnumerator DestroyEnemy() {
        // After this creep's slot id leaves Manager.instance.listIdPosEnemy, any remaining slots
        // mean other creeps are alive, so only this object is cleared. If the list is empty, the
        // branches are tried in order. A living player jumps to the mirrored x, 6 to 10 units
        // higher plus diffYFromCam. Otherwise, if exp has reached expEnough, the boss spawns once,
        // guarded by isSpawnBoss. Otherwise creeps are respawned.
        platform.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.5f);

        float posY = UnityEngine.Random.Range(6f, 10f);

        Manager.instance.listIdPosEnemy.Remove(idPostion);
        if (Manager.instance.listIdPosEnemy.Count > 0) {
            StartCoroutine(CoroutineDestroyObject());
            // yield break here also skips hiding the tutorial below.
            yield break;
        } else if (Manager.instance.player != null && !Manager.instance.player.isDie) {
            Manager.instance.player.Jump(new Vector3(-Manager.instance.player.transform.position.x, Manager.instance.player.transform.position.y + posY + Manager.instance.diffYFromCam, 0));
        } else if (GameController.instance.exp >= Manager.instance.expEnough) {
            if (!Manager.instance.isSpawnBoss) {
                Manager.instance.isSpawnBoss = true;
                UIManager.instance.OnBossStartAppear();
                Manager.instance.SpawnStickManBoss(Manager.instance.curDirOfPlayer);
            }
        } else {
            Manager.instance.RespawnStickManEnemy(Manager.instance.curDirOfPlayer);
            if (!Manager.instance.isMove) {
                // This applies only when Manager.instance.isMove is false. Levels above 30 add one
                // extra creep and levels above 100 add two, so level 101 respawns three.
                if (GameController.instance.level > 100) {
                    Manager.instance.RespawnStickManEnemy(Manager.instance.curDirOfPlayer);
                    Manager.instance.RespawnStickManEnemy(Manager.instance.curDirOfPlayer);
                } else if (GameController.instance.level > 30) {
                    Manager.instance.RespawnStickManEnemy(Manager.instance.curDirOfPlayer);
                }
            }
        }

        if (UIManager.instance.tutorial.activeSelf) {
            UIManager.instance.tutorial.SetActive(false);
        }
        StartCoroutine(CoroutineDestroyObject());
    }

    public IEnumerator CoroutineDestroyObject() {
        yield return new WaitForSeconds(2f);
        // The bow is returned to its pool with Recycle, and the whole parent object, including
        // this creep, is destroyed.
        bow.gameObject.Recycle();
        Destroy(transform.parent.gameObject);
    }

    public override void GetHit(float damage, bool isHeadShot, ParticleSystem effectBody, ParticleSystem effectHead, Vector2 velocity, float angle) {
        base.GetHit(damage, isHeadShot, effectBody, effectHead, velocity, angle);
        CaculateBonus(isHeadShot);
    }

    public override void CaculateBonus(bool isHeadShot) {
        // Runs only when health is zero or below. It counts the kill in PlayerPrefs and stops the
        // health bar animation before recycling the bar. Base rewards are 1 coin, 1 exp and the
        // level as score, and a head shot doubles each. VIP adds half the coins using integer
        // division, so a plain VIP kill stays at 1 coin while a VIP head shot gives 2 + 1 = 3.
        if (curHp <= 0) {
            PlayerPrefs.SetInt("KillEnemy", PlayerPrefs.GetInt("KillEnemy") + 1);
            if (animHeathBar != null) {
                StopCoroutine(animHeathBar);
            }
            healthBar.transform.parent.gameObject.Recycle();

            int amountCoinsReceive = 1;
            int scorePlayReceive = GameController.instance.level;
            int amountExpReceive = 1;
            if (isHeadShot) {
                scorePlayReceive *= 2;
                amountCoinsReceive *= 2;
                amountExpReceive += amountExpReceive;
            }

            // Exp is added here, before DestroyGameObject redraws the level bar from it.
            GameController.instance.exp += amountExpReceive;
            if (GameController.instance.isVipAccess == 1) {
                amountCoinsReceive += amountCoinsReceive / 2;
            }

            SpawnCoinEffect(amountCoinsReceive);
            UIManager.instance.RunEffectScoreInGame(scorePlayReceive);

            UIManager.instance.SetShieldTxt();
            UIManager.instance.SetHealTxt();

            base.StartCoroutine(DestroyGameObject());
        }
    }

    public override IEnumerator DestroyGameObject() {
        UIManager.instance.SetProgressBarLevel(Manager.instance.expEnough);
        yield return new WaitForSeconds(1f);
        StartCoroutine(DestroyEnemy());
    }

    public override void GetFireArrow(float timeDie) {
        // Stopping the running drain before starting a new one keeps repeated fire arrows from
        // stacking.
        base.GetFireArrow(timeDie);
        if (effectArrow != null) {
            StopCoroutine(effectArrow);
        }
        effectArrow = StartCoroutine(ActiveFire(timeDie));
    }

    /// <summary>
    /// Drains 0.011 health every 0.02 seconds for up to 100 steps, so at most 1.1 health over about
    /// two seconds, and stops early at zero. The small fire effect always stops afterward, and the
    /// dead-fire effect plays only if health reached zero. The isDie check keeps a creep already
    /// killed by a hit from dying and paying out again.
    /// </summary>
    public IEnumerator ActiveFire(float timeDie) {
        for (int i = 0; i < 100; i++) {
            yield return new WaitForSeconds(0.02f);
            curHp -= 0.011f;
            if (curHp <= 0) {

                break;
            }
            SetHealthBar(false);
        }
        effectSmallFire.Stop();
        if (curHp <= 0) {
            effectDeadFire.gameObject.SetActive(true);
            effectDeadFire.Play();
        }

        if (!isDie && curHp <= 0) {
            OnDie(Vector2.zero, false);
            CaculateBonus(false);
        }
    }

    /// <summary>
    /// Refills health and spawns a bar into the UI pool that tracks this transform. The bar's first
    /// child sprite is kept as healthBar for later updates.
    /// </summary>
    public void SpawnHealthBar() {
        curHp = hp;
        GameObject _gameObject = prefabHealthBar.Spawn(UIManager.instance.poolUI);
        _gameObject.transform.localScale = Vector3.one;
        healthBar = _gameObject.transform.GetChild(0).GetComponent<UISprite>();
        _gameObject.GetComponent<HealthBarController>().SetPostion(this.transform);
        _gameObject.GetComponent<HealthBarController>().stickMan = this.transform;
        healthBar.fillAmount = 1;
        SetHealthBar(false);
    }
}
