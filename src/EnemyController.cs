/*
 * Runs an AI archer on top of StickManController. Each frame it waits, rolls whether to shoot,
 * works out a launch angle and force, then sweeps the bow draw toward them over several frames
 * before firing. isCountFire marks a running wait, isFiring marks a draw in progress, and isFire
 * blocks new shots until RespawnArrow clears the cycle a second later. Higher levels shorten the
 * wait, raise the chance to shoot and make aimed shots likelier. GetHit applies damage, spawns
 * floating text and effects, and starts death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : StickManController {
    public GameObject prefabDamageGotTxt;
    public GameObject prefabHeadShotTxt;
    [HideInInspector]
    public float angleAutoFire;
    [HideInInspector]
    public float forceAutoFire;
    /// <summary>
    /// This is the slot id in Manager.instance.listIdPosEnemy; CreepController removes it when the
    /// creep is cleared.
    /// </summary>
    public int idPostion;
    bool rdFire;
    /// <summary>
    /// accelAngle is degrees per second and accelForce is force per second; Fire uses both to sweep
    /// the draw.
    /// </summary>
    public float accelAngle;
    public float accelForce;
    float curTime;
    bool isFire, isCountFire, isFiring;
    float timeFire;
    /// <summary>
    /// Sets damage and max health, and fills current health.
    /// </summary>
    public void OnStart(float damage, float hp) {
        this.damage = damage;
        this.hp = hp;
        curHp = hp;
    }

    /// <summary>
    /// The rd values are the draw targets in degrees and force; angleFire and forceFire hold the
    /// current draw. waitTime is the pause before the next fire roll.
    /// </summary>
    float rdAngleFire, angleFire, rdForceFire, forceFire, waitTime;
    /// <summary>
    /// Nothing happens outside RunningGame. The base update still runs, but aiming stops while
    /// frozen or while the tutorial is shown.
    /// </summary>
    public new void Update() {
        if (GameController.instance.stateGame != StateGame.RunningGame) {
            return;
        }
        base.Update();
        if (isFreeze) {
            return;
        }
        if (UIManager.instance.tutorial.activeSelf) {
            return;
        }

        if (!isFire && !isDie) {
            if (!isCountFire) {
                isCountFire = true;
                isFiring = false;
                curTime = 0;
                // The wait shrinks with level. Level 1 gives 0.6 seconds and level 70 gives about
                // 0.1 + 0.5 × 0.5 = 0.35. From about level 161 the wait holds at the 0.2 floor.
                // Creeps halve it on levels 7 and 13.
                waitTime = Mathf.Clamp(0.1f + 0.5f * Mathf.Pow(0.99f, GameController.instance.level - 1), 0.2f, 0.6f);
                if (typeStickMan == TypeStickMan.Creep) {
                    if (GameController.instance.level == 7 || GameController.instance.level == 13) {
                        waitTime *= 0.5f;
                    }
                }

                // Each draw starts with no force.
                forceFire = 0;
            } else if (!isFiring) {
                curTime += Time.deltaTime;
                if (curTime >= waitTime && !isDie) {
                    int countFire = Random.Range(0, 100);
                    // When the wait ends, the chance in 100 to shoot is 10 plus half the level,
                    // using integer division. That is 10 at level 1 and 30 at level 40, capped at
                    // 85. A failed roll starts a new wait.
                    int limitTimeFire = Mathf.Clamp(10 + GameController.instance.level / 2, 10, 85);
                    if (countFire < limitTimeFire) {
                        if (typeStickMan == TypeStickMan.Boss) {
                            // A boss may call GetShieldItem before shooting. Above level 35 the
                            // chance in 100 is 5 + 0.05 × level, capped at 20, so 7.5 at level 50.
                            // From level 11 to 35 it is 2 × level / 10 in integer math, so 5 at
                            // level 25.
                            if (GameController.instance.level > 35) {
                                float percent = Mathf.Clamp(5 + 0.05f * GameController.instance.level, 5, 20);
                                int _countFire = Random.Range(0, 100);
                                if (_countFire < percent) {
                                    
                                    GetShieldItem(2f, true);
                                }
                            } else if (GameController.instance.level > 10) {
                                float percent = Mathf.Clamp(2 * GameController.instance.level / 10, 2, 10);
                                int _countFire = Random.Range(0, 100);
                                if (_countFire < percent) {
                                    GetShieldItem(2f, true);
                                }
                            }
                        }
                        // If willFire is below rateRatio, the shot is aimed at the player (isShot
                        // false); otherwise the feint path runs. Up to level 20, rateRatio is 0.02
                        // × 1.08^level, doubled on levels 7 and 13, so about 0.093 at level 20.
                        // Above that it is 0.02 + 0.1 × 1.008^level, held between 0.12 and 0.3.
                        float willFire = Random.Range(0f, 1f);
                        float rateRatio = 0;
                        if (GameController.instance.level <= 20) {
                            rateRatio = 0.02f * Mathf.Pow(1.08f, GameController.instance.level);
                            if (GameController.instance.level == 7 || GameController.instance.level == 13) {
                                rateRatio *= 2;
                            }
                        } else {
                            rateRatio = Mathf.Clamp(0.02f + 0.1f * Mathf.Pow(1.008f, GameController.instance.level), 0.12f, 0.3f);
                        }

                        if (willFire < rateRatio) {
                            CaculateAngleAndForceToTarget(false);
                        } else {
                            CaculateAngleAndForceToTarget(true);
                        }

                        // The sweep starts horizontal on the facing side. Facing right it starts
                        // at 0 degrees. Facing left it starts at ±180 with the same sign as the
                        // target, so Fire turns toward the target from the matching side.
                        rdAngleFire = angleAutoFire * Mathf.Rad2Deg;
                        rdForceFire = forceAutoFire;

                        if (directionFire == DirectionFire.Left) {
                            if (rdAngleFire > 0) {
                                angleFire = 180;
                            } else {
                                angleFire = -180;
                            }
                        } else {
                            angleFire = 0;
                        }
                        // The first Fire step happens this frame; later frames continue the draw
                        // through the final else branch.
                        skeletonAnimController.OnAim();
                        Fire();
                        isFiring = true;
                    } else {
                        isCountFire = false;
                        curTime = 0;
                    }
                }
            } else {
                Fire();
            }
        }
    }


    /// <summary>
    /// Each call first turns angleFire toward rdAngleFire. Only once the angle is reached and
    /// clamped does force build, up to rdForceFire. Both values are clamped to their exact targets,
    /// which lets the equality test below succeed. The bow receives (1, tan angle), so 45 degrees
    /// gives (1, 1), and the shot scales that vector by forceFire.
    /// </summary>
    public void Fire() {
        drawingBow = true;
        float sign = Mathf.Sign(rdAngleFire - angleFire);
        angleFire += Time.smoothDeltaTime * accelAngle * sign;
        if ((sign > 0 && angleFire > rdAngleFire) || (sign < 0 && angleFire < rdAngleFire)) {
            angleFire = rdAngleFire;
            forceFire += Time.smoothDeltaTime * accelForce;
            if (forceFire > rdForceFire) {
                forceFire = rdForceFire;
            }
        }
        bow.EnemyContinueDraw(new Vector3(1, Mathf.Tan(angleFire / Mathf.Rad2Deg), 0));
        if (forceFire == rdForceFire && angleFire == rdAngleFire) {
            isFire = true;
            bow.FireArrow(new Vector3(1, Mathf.Tan(angleFire / Mathf.Rad2Deg), 0) * forceFire, true);
            drawingBow = false;
            StartCoroutine(RespawnArrow(true, 1));
        }
    }
    /// <summary>
    /// After the wait, a living enemy may start a new bow draw and clears isFire and isCountFire,
    /// so the next Update begins a new wait. A dead enemy stays out of the cycle.
    /// </summary>
    public IEnumerator RespawnArrow(bool isSpawnArrow, float timeRespawn) {
        yield return new WaitForSeconds(timeRespawn);
        if (!isDie) {
            if (isSpawnArrow) {
                bow.BeginBowDraw();
            }
            isFire = false;
            isCountFire = false;
        }
    }

    /// <summary>
    /// Writes angleAutoFire in radians and forceAutoFire. With no player it picks an angle from -45
    /// to 30 degrees and a force from 2 to 5. Facing left, the angle is mirrored: 20 becomes 160
    /// and -30 becomes -150.
    /// </summary>
    public void CaculateAngleAndForceToTarget(bool isShot) {
        int willMove = 0;
        float g = GameController.instance.gravity;
        if (Manager.instance.player == null) {
            angleAutoFire = Random.Range(-45f, 30f);
            if (directionFire == DirectionFire.Left) {
                if (angleAutoFire < 0) {
                    angleAutoFire = -180 - angleAutoFire;
                } else {
                    angleAutoFire = 180 - angleAutoFire;
                }
            }
            angleAutoFire *= Mathf.Deg2Rad;
            forceAutoFire = Random.Range(2f, 5f);
            return;
        }
        float FireX, FireY, hieuchinh, force, ForceToFire;
        Transform target = Manager.instance.player.transform;
        Vector3 predictedPos = new Vector3(target.position.x, target.position.y + 4, 0);
        // The int cast applies to the distance before doubling, so 7.6 becomes 7 and then 14. The
        // result is the flight time counted in fixed physics steps.
        int rangeShot = (int)Vector3.Distance(predictedPos, chest.transform.position) * 2;
        //For Help Lose
        if (GameController.instance.level <= 5 && Manager.instance.player.curHp < Manager.instance.player.hp) {

            // On levels 5 and under, once the player has lost health, the aim point is moved away
            // from the player. It goes up by 1.5 times, or down by 0.5 times, a random 9.5 to 12.5
            // units, and is then solved the same way as the final solve below.
            float trayUp = Random.Range(12.5f, 9.5f);
            willMove = Random.Range(0, 2);
            switch (willMove) {
                case 0:
                    predictedPos = new Vector3(predictedPos.x, predictedPos.y + trayUp * 1.5f, predictedPos.z);
                    break;
                case 1:
                    predictedPos = new Vector3(predictedPos.x, predictedPos.y - trayUp * 0.5f, predictedPos.z);
                    break;
            }

            FireX = (predictedPos.x - chest.position.x) / (rangeShot * Time.fixedDeltaTime);
            FireY = ((predictedPos.y - chest.position.y) + (rangeShot - 1) * g * rangeShot * Time.fixedDeltaTime * Time.fixedDeltaTime / 2) / (rangeShot * Time.fixedDeltaTime);
            hieuchinh = Mathf.Atan2(FireY, FireX);
            force = FireX / bow.ratioPerForce;
            ForceToFire = force * Mathf.Cos(hieuchinh);
            angleAutoFire = hieuchinh;
            forceAutoFire = Mathf.Abs(ForceToFire);
            return;
        }

        if (isShot) {
            // With isShot the enemy feints. With chance rdWillShot, which is 0.09 × 1.08^level
            // held between 0.1 and 0.7 (about 0.19 at level 10), the aim point moves right by 4.25
            // to 6.5, up by 5 to 8, or down by 7 to 10. Otherwise it uses a random angle from -55
            // to 30 degrees, mirrored when facing left, and a force from 2 to 5 scaled by the
            // absolute cosine of that angle.
            float rdWillShot = Mathf.Clamp(0.09f * Mathf.Pow(1.08f, GameController.instance.level), 0.1f, 0.7f);
            float value = Random.Range(0f, 1f);
            if (value < rdWillShot) {
                float poseX = Random.Range(4.25f, 6.5f);
                float poseY = Random.Range(5f, 8f);
                int willWrongShot = Random.Range(0, 3);
                switch (willWrongShot) {
                    case 0:
                        predictedPos = new Vector3(predictedPos.x + poseX, predictedPos.y, predictedPos.z);
                        break;
                    case 1:
                        predictedPos = new Vector3(predictedPos.x, predictedPos.y + poseY, predictedPos.z);
                        break;
                    case 2:
                        predictedPos = new Vector3(predictedPos.x, predictedPos.y - poseY - 2, predictedPos.z);
                        break;
                }
            } else {
                angleAutoFire = Random.Range(-55f, 30f);
                if (directionFire == DirectionFire.Left) {
                    if (angleAutoFire < 0) {
                        angleAutoFire = -180 - angleAutoFire;
                    } else {
                        angleAutoFire = 180 - angleAutoFire;
                    }
                }
                angleAutoFire *= Mathf.Deg2Rad;
                forceAutoFire = Random.Range(2f, 5f);
                forceAutoFire = Mathf.Abs(forceAutoFire * Mathf.Cos(angleAutoFire));
                return;
            }
        }
        // Flight time T is rangeShot × fixedDeltaTime. Horizontal speed is dx / T, and vertical
        // speed is (dy plus the drop (rangeShot − 1) × g × rangeShot × dt² / 2) / T. Atan2 gives
        // the angle. Force is horizontal speed over bow.ratioPerForce, times the cosine of the
        // angle, taken as an absolute value. For example, rangeShot 14 with fixedDeltaTime 0.02
        // gives T = 0.28, so a dx of 7 needs a horizontal speed of 25.
        FireX = (predictedPos.x - chest.position.x) / (rangeShot * Time.fixedDeltaTime);
        FireY = ((predictedPos.y - chest.position.y) + (rangeShot - 1) * g * rangeShot * Time.fixedDeltaTime * Time.fixedDeltaTime / 2) / (rangeShot * Time.fixedDeltaTime);
        hieuchinh = Mathf.Atan2(FireY, FireX);
        force = FireX / bow.ratioPerForce;
        ForceToFire = force * Mathf.Cos(hieuchinh);
        forceAutoFire = Mathf.Abs(ForceToFire);
        angleAutoFire = hieuchinh;
    }

    /// <summary>
    /// A head shot doubles the damage, adds to the head-shot counts in Manager and PlayerPrefs, and
    /// shows the head-shot text. The health bar updates either way. At zero or below, isDie is set
    /// before OnDie, which stops Update from starting new shots, and the kill is counted. The sound
    /// played is either the head-shot or death sound, or the hit sound if the enemy survives.
    /// </summary>
    public override void GetHit(float damage, bool isHeadShot, ParticleSystem effectBody, ParticleSystem effectHead, Vector2 velocity, float angle) {
        if (isHeadShot) {
            Manager.instance.countHeadshot++;
            PlayerPrefs.SetInt("HeadShot", PlayerPrefs.GetInt("HeadShot") + 1);
            PlayerPrefs.SetInt("HeadShotMission", PlayerPrefs.GetInt("HeadShotMission") + 1);
            effectHead.gameObject.SetActive(true);
            effectHead.Play();
            SpawnHeadShot();
            this.curHp -= damage * 2;
            SpawnDamageGotTxt(Color.yellow, damage * 2);
        } else {
            effectBody.gameObject.SetActive(true);
            effectBody.Play();
            this.curHp -= damage;
            SpawnDamageGotTxt(Color.white, damage);
        }

        SetHealthBar(true);
        if (curHp <= 0) {
            isDie = true;
            if (isHeadShot) {
                SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.headshot);
            } else {
                SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.dead);
            }
            OnDie(velocity, isHeadShot);
            Manager.instance.countKill++;
        } else {
            SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.trungnguoi);
        }
    }

    /// <summary>
    /// Spawns one pooled coin per unit at the first child's position. Each coin is pushed sideways
    /// toward the facing side by 30 to 60 and upward by 50 to 70, both doubled.
    /// </summary>
    public void SpawnCoinEffect(int coinAdd) {
        for (int i = 0; i < coinAdd; i++) {
            GameObject _coin = Manager.instance.prefabCoinEffect.Spawn(Manager.instance.poolTF);
            _coin.transform.position = transform.GetChild(0).position;
            _coin.transform.localScale = Vector3.one * 1.5f;
            int posX = 0;
            int posY = 0;
            if (directionFire == DirectionFire.Left) {
                posX = Random.Range(-30, -60);
            } else {
                posX = Random.Range(30, 60);
            }
            posY = Random.Range(50, 70);
            _coin.GetComponent<Rigidbody2D>().AddForce(new Vector2(posX, posY) * 2);
            _coin.GetComponent<CoinEffect>().OnStartInGame(2);
        }
    }

    public void SpawnDamageGotTxt(Color color, float damage) {
        GameObject damageGotTxt = prefabDamageGotTxt.Spawn(UIManager.instance.poolUI);
        damageGotTxt.transform.localScale = Vector3.one;
        // Each screen point is taken relative to the screen point of the world origin, which gives
        // the enemy's screen offset from the camera centre. That offset is then scaled to a
        // 1080-wide UI on screens 9:16 or narrower, and to a 1920-high UI otherwise; a 720 × 1280
        // screen scales by 1.5.
        Vector3 screenOffset = (Camera.main.WorldToScreenPoint(transform.position) - Camera.main.WorldToScreenPoint(Vector3.zero))
                                - (Camera.main.WorldToScreenPoint(new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0)) - Camera.main.WorldToScreenPoint(Vector3.zero));
        if ((float)Screen.width / Screen.height <= 0.5625f) {
            screenOffset = new Vector3(screenOffset.x * (1080f / Screen.width), screenOffset.y * (1080f / Screen.width), screenOffset.z);
        } else {
            screenOffset = new Vector3(screenOffset.x * (1920f / Screen.height), screenOffset.y * (1920f / Screen.height), screenOffset.z);
        }
        damageGotTxt.transform.localPosition = new Vector3(screenOffset.x, screenOffset.y + 100, 0);
        damageGotTxt.GetComponent<UILabel>().color = color;

        // The label shows the damage times 11, rounded, so 2 damage shows -22. It starts 100 units
        // above the enemy and drifts away from the facing side.
        damageGotTxt.GetComponent<UILabel>().text = "-" + Mathf.RoundToInt(damage * 11);
        int posX = 0;
        int posY = 0;
        if (directionFire == DirectionFire.Right) {
            posX = Random.Range(-30, -40);
        } else {
            posX = Random.Range(30, 40);
        }
        posY = Random.Range(50, 60);
        damageGotTxt.GetComponent<Rigidbody2D>().AddForce(new Vector2(posX * 0.5f, posY * 0.75f));
        damageGotTxt.GetComponent<TweenUI>().OnStartDamage();
    }

    public void SpawnHeadShot() {
        GameObject headShotTxt = prefabHeadShotTxt.Spawn(UIManager.instance.poolUI);
        headShotTxt.transform.localScale = Vector3.zero;
        // Uses the same screen mapping as the damage text. The label starts at scale zero, 20
        // units up and 100 units toward the facing side, and TweenUI animates it in.
        Vector3 screenOffset = (Camera.main.WorldToScreenPoint(transform.position) - Camera.main.WorldToScreenPoint(Vector3.zero))
                                - (Camera.main.WorldToScreenPoint(new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0)) - Camera.main.WorldToScreenPoint(Vector3.zero));
        if ((float)Screen.width / Screen.height <= 0.5625f) {
            screenOffset = new Vector3(screenOffset.x * (1080f / Screen.width), screenOffset.y * (1080f / Screen.width), screenOffset.z);
        } else {
            screenOffset = new Vector3(screenOffset.x * (1920f / Screen.height), screenOffset.y * (1920f / Screen.height), screenOffset.z);
        }
        if (directionFire == DirectionFire.Left) {
            headShotTxt.transform.localPosition = new Vector3(screenOffset.x - 100, screenOffset.y + 20, 0);
        } else {
            headShotTxt.transform.localPosition = new Vector3(screenOffset.x + 100, screenOffset.y + 20, 0);
        }
        headShotTxt.GetComponent<TweenUI>().OnStart(1f);
    }
}
