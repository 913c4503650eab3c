/*
 * Drives the player's stick man, extending StickManController with touch aiming, scripted moves
 * and jumps, and player-specific damage and death. Each frame in RunningGame, Update runs the base
 * patrol movement and advances any Move order. It then either plays the tutorial flow through
 * UIManager.clicked or reads the last touch: a press starts drawing the bow, a drag redraws the
 * aim line and bow, and a release fires along the drag vector. OnPauseGame and Jump stop input by
 * changing the game state, and OnResumeGame restores it. Lethal damage ends in CaculateBonus and
 * DestroyGameObject, which open the revive panel on the first death and end the game on the next.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : StickManController
{
    /// <summary>
    /// True while a touch or tutorial aim is in progress; a held touch seen while it is false
    /// starts a new draw.
    /// </summary>
    public bool isClick;
    /// <summary>
    /// Set by Move and cleared by OnEndMove; Update steps toward destPos while it is true.
    /// </summary>
    private bool isMoveDest;
    [SerializeField] private float speedMoveDest;
    private Vector3 destPos;
    private JumpPerformer jumpPerformer;
    public GameObject prefabHealthBar;
    public GameObject prefabProgressArrow;

    /// <summary>
    /// Hides the base Start, so it calls base.Start explicitly to keep the bone lookup, health
    /// reset and bow radius, then caches the JumpPerformer that Jump uses.
    /// </summary>
    void Start()
    {
        base.Start();
        jumpPerformer = GetComponent<JumpPerformer>();
    }

    /// <summary>
    /// Derives max health from the current skin's health upgrade: an upgrade of 2 gives hp and
    /// curHp of 8.
    /// </summary>
    public void OnStart()
    {
        int curHpUpgrade = UpgradeManager.instance.GetHealthUpgrade(GameController.instance.currentSkin);
        hp = 6 + curHpUpgrade;
        curHp = hp;
    }

    /// <summary>
    /// Stops movement and firing and hides the aim line and both aim points; isInitial is set so
    /// the next draw starts fresh.
    /// </summary>
    public void OnPauseGame()
    {
        GameController.instance.stateGame = StateGame.PauseGame;
        bow.ClearHintFire();
        isClick = false;
        isInitial = true;
        canFire = false;
        isMove = false;
        UIManager.instance.linePoint.gameObject.SetActive(false);
        UIManager.instance.endPoint.SetActive(false);
        UIManager.instance.startPoint.SetActive(false);
    }

    /// <summary>
    /// Returns to RunningGame only when Manager is not paused, restoring movement from
    /// Manager.isMove; the bow hint and click state are reset either way.
    /// </summary>
    public void OnResumeGame()
    {
        if (!Manager.instance.isPause)
        {
            GameController.instance.stateGame = StateGame.RunningGame;
            canFire = true;
            isMove = Manager.instance.isMove;
        }
        bow.ClearHintFire();
        isClick = false;
        isInitial = true;
    }

    void Update()
    {
        // Only RunningGame runs movement and input, so the pause state set by OnPauseGame or Jump
        // freezes both.
        if (GameController.instance.stateGame == StateGame.RunningGame)
        {
            base.Update();
            // A Move order carries the player straight to destPos at speedMoveDest.
            if (isMoveDest)
            {
                Vector3 diffMove = destPos - transform.position;
                float stepMove = speedMoveDest * Time.deltaTime;
                // Snaps to destPos once the remaining distance fits in one step, so the player
                // never overshoots: speedMoveDest 5 and a 0.02 s frame give a 0.1 step. OnEndMove
                // then ends the order.
                if (diffMove.magnitude <= stepMove)
                {
                    transform.position = destPos;
                    OnEndMove();
                }
                else
                {
                    transform.position = transform.position + diffMove / diffMove.magnitude * stepMove;
                }
            }
            // A frozen player keeps finishing a Move order but cannot aim or fire.
            if (isFreeze)
                return;
            // isPlayTutorial 0 means the tutorial is still running; aiming then follows the
            // UIManager.clicked object instead of touches.
            if (GameController.instance.isPlayTutorial == 0)
            {
                if (isClick)
                {
                    // Treats the clicked object's local position as screen coordinates to get the
                    // world aim point.
                    Vector3 endPoint = Camera.main.ScreenToWorldPoint(new Vector3(UIManager.instance.clicked.transform.localPosition.x, UIManager.instance.clicked.transform.localPosition.y, 0f));

                    if (bow.drawingBow)
                        bow.ContinueDraw(endPoint - bow.startPos);
                }

                // A mouse release ends the tutorial: it hides the tutorial UI, saves the flag
                // under IsPlayTutorial so later sessions skip it, and re-arms the bow.
                if (Input.GetMouseButtonUp(0))
                {
                    UIManager.instance.contentTutorial.SetActive(false);
                    UIManager.instance.bgTutorial.SetActive(false);
                    UIManager.instance.titleTutorial.text = "Kill him!!!";
                    UIManager.instance.tutorial.GetComponent<Animator>().enabled = false;
                    GameController.instance.isPlayTutorial = 1;
                    PlayerPrefs.SetInt("IsPlayTutorial", GameController.instance.isPlayTutorial);
                    bow.ClearHintFire();
                    skeletonAnimController.OnReset();
                    canFire = true;
                    bow.isInitial = true;
                    isClick = false;
                }
            }
            else
            {
                if (!isDie)
                    if (canFire)
                        if (Input.touchCount > 0)
                        {
                            // Only the most recent touch is read. A Began phase resets the click,
                            // so each new touch starts its own draw even if the previous one never
                            // reported Ended.
                            if (Input.touches[Input.touchCount - 1].phase == TouchPhase.Began)
                            {
                                isClick = false;
                                bow.isInitial = true;
                            }

                            if (!isClick)
                            {
                                skeletonAnimController.OnAim();
                                isClick = true;

                                #region InitializeLine

                                // Converts the touch to reference-layout UI coordinates: its
                                // offset from screen centre, divided by the screen-to-reference
                                // ratio, plus the camera's y. On a 720x1440 screen (ratio 0.5, the
                                // 1080-wide branch), a touch at (540, 720) becomes (180, 0), then
                                // (270, camera y).
                                Vector3 pos1 = new Vector3(Input.touches[Input.touchCount - 1].position.x - Screen.width / 2f, Input.touches[Input.touchCount - 1].position.y - Screen.height / 2f, 0);
                                if (((float)Screen.width / Screen.height) <= 0.5625f)
                                {
                                    pos1 = new Vector3(pos1.x / (Screen.width / 1080f), pos1.y / (Screen.width / 1080f) + Camera.main.transform.position.y, pos1.z);
                                }
                                else
                                {
                                    pos1 = new Vector3(pos1.x / (Screen.height / 1920f), pos1.y / (Screen.height / 1920f) + Camera.main.transform.position.y, pos1.z);
                                }
                                Vector3 touchWorldPos = Camera.main.ScreenToWorldPoint(Input.touches[Input.touchCount - 1].position);
                                UIManager.instance.startPoint.SetActive(true);
                                UIManager.instance.startPoint.transform.localPosition = pos1;
                                UIManager.instance.linePoint.gameObject.SetActive(true);
                                // Both line ends start at the start point's world position at z 1,
                                // so the line has zero length until a drag frame moves end 1.
                                UIManager.instance.linePoint.SetPosition(0, new Vector3(UIManager.instance.startPoint.transform.position.x, UIManager.instance.startPoint.transform.position.y, 1));
                                UIManager.instance.linePoint.SetPosition(1, new Vector3(UIManager.instance.startPoint.transform.position.x, UIManager.instance.startPoint.transform.position.y, 1));

                                #endregion

                                // bow.isInitial lets the bow's startPos be taken once per draw, in
                                // world space rather than UI space.
                                if (bow.isInitial)
                                {
                                    bow.isInitial = false;
                                    bow.drawingBow = true;
                                    bow.startPos = touchWorldPos;
                                }
                            }
                            else
                            {
                                // On release the aim UI hides and, if a draw began, the arrow
                                // fires along the vector from the draw start to the release point.
                                if (Input.touches[Input.touchCount - 1].phase == TouchPhase.Ended)
                                {
                                    isClick = false;
                                    UIManager.instance.linePoint.gameObject.SetActive(false);
                                    UIManager.instance.endPoint.SetActive(false);
                                    UIManager.instance.startPoint.SetActive(false);
                                    Vector3 endPoint = Camera.main.ScreenToWorldPoint(Input.touches[Input.touchCount - 1].position);

                                    if (bow.drawingBow)
                                        bow.FireArrow(endPoint - bow.startPos);
                                }
                                else
                                {
                                    #region UpdateLine
                                    // Uses the same UI conversion as InitializeLine to move the
                                    // end point and the line's second end to the finger.
                                    Vector3 pos = new Vector3(Input.touches[Input.touchCount - 1].position.x - Screen.width / 2f, Input.touches[Input.touchCount - 1].position.y - Screen.height / 2f, 0);

                                    if (((float)Screen.width / Screen.height) <= 0.5625f)
                                    {
                                        pos = new Vector3(pos.x / (Screen.width / 1080f), pos.y / (Screen.width / 1080f) + Camera.main.transform.position.y, pos.z);
                                    }
                                    else
                                    {
                                        pos = new Vector3(pos.x / (Screen.height / 1920f), pos.y / (Screen.height / 1920f) + Camera.main.transform.position.y, pos.z);
                                    }
                                    UIManager.instance.endPoint.transform.localPosition = pos;
                                    UIManager.instance.linePoint.SetPosition(1, new Vector3(UIManager.instance.endPoint.transform.position.x, UIManager.instance.endPoint.transform.position.y, 1));
                                    UIManager.instance.linePoint.gameObject.SetActive(true);
                                    UIManager.instance.endPoint.SetActive(true);
                                    #endregion

                                    // The bow is redrawn every held frame with the current
                                    // world-space drag vector.
                                    Vector3 endPoint = Camera.main.ScreenToWorldPoint(Input.touches[Input.touchCount - 1].position);

                                    if (bow.drawingBow)
                                        bow.ContinueDraw(endPoint - bow.startPos);
                                }
                            }
                        }
            }
        }
    }

    /// <summary>
    /// Tutorial version of a touch press: aims and starts the draw at the clicked object's
    /// position.
    /// </summary>
    public void PlayerOnAimTutorial()
    {
        isClick = true;
        Vector3 endPoint = Camera.main.ScreenToWorldPoint(new Vector3(UIManager.instance.clicked.transform.localPosition.x, UIManager.instance.clicked.transform.localPosition.y, 0f));
        skeletonAnimController.OnAim();

        if (bow.isInitial)
        {
            bow.isInitial = false;
            bow.drawingBow = true;
            bow.startPos = endPoint;
        }
    }

    /// <summary>
    /// Tutorial version of a release: fires along the vector from the draw start to the clicked
    /// object's current position.
    /// </summary>
    public void PlayerOnFireTutorial()
    {
        isClick = false;
        Vector3 endPoint = Camera.main.ScreenToWorldPoint(new Vector3(UIManager.instance.clicked.transform.localPosition.x, UIManager.instance.clicked.transform.localPosition.y, 0f));

        if (bow.drawingBow)
            bow.FireArrow(endPoint - bow.startPos);
    }

    /// <summary>
    /// A headshot costs double damage, so damage 3 takes 6 hp. During end game health cannot fall
    /// below 1, so the player cannot die then. The bar animates down and the health label
    /// refreshes, a death or hit sound plays, and then CaculateBonus checks whether to remove the
    /// player.
    /// </summary>
    public override void GetHit(float damage, bool isHeadShot, ParticleSystem effectBody, ParticleSystem effectHead, Vector2 velocity, float angle)
    {
        if (isHeadShot)
        {
            effectHead.gameObject.SetActive(true);
            effectHead.Play();
            curHp -= damage * 2;
        }
        else
        {
            effectBody.gameObject.SetActive(true);
            effectBody.Play();
            curHp -= damage;
        }

        if (Manager.instance.isEndGame)
            if (curHp <= 0)
                curHp = 1;
        SetHealthBar(true);
        UIManager.instance.SetHealTxt();

        if (curHp <= 0)
        {
            if (isHeadShot)
            {
                OnDie(velocity, isHeadShot);
                SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.headshot);
            }
            else
            {
                OnDie(velocity, isHeadShot);
                SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.dead);
            }
        }
        else
        {
            SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.trungnguoi);
        }

        CaculateBonus(isHeadShot);
    }

    /// <summary>
    /// On death, stops any running bar animation, returns the bar's parent to its pool and starts
    /// the delayed teardown.
    /// </summary>
    public override void CaculateBonus(bool isHeadShot)
    {
        if (curHp <= 0)
        {
            if (animHeathBar != null)
                StopCoroutine(animHeathBar);
            healthBar.transform.parent.gameObject.Recycle();
            StartCoroutine(DestroyGameObject());
        }
    }

    /// <summary>
    /// Hides the aim visuals at once, then after 3 s recycles the bow and destroys the parent
    /// object. Outside end game, the first death opens the revive panel and sets Manager.isRevive;
    /// any later death triggers the loss on both UIManager and Manager.
    /// </summary>
    public override IEnumerator DestroyGameObject()
    {
        bow.ClearHintFire();
        UIManager.instance.linePoint.gameObject.SetActive(false);
        UIManager.instance.endPoint.SetActive(false);
        UIManager.instance.startPoint.SetActive(false);
        yield return new WaitForSeconds(3);
        bow.Recycle();
        Destroy(transform.parent.gameObject);

        if (!Manager.instance.isEndGame)
        {
            if (!Manager.instance.isRevive)
            {
                UIManager.instance.revivePanel.SetActive(true);
                UIManager.instance.revivePanel.GetComponent<ReviveController>().OnStart();
                Manager.instance.isRevive = true;
            }
            else
            {
                UIManager.instance.OnLoseGame();
                Manager.instance.OnLoseGame();
            }
        }
    }

    /// <summary>
    /// Pauses input before jumping, so Update ignores touches mid-air; the jump lasts as long as
    /// the skeleton's animation at index 21, minus 0.1 s.
    /// </summary>
    public void Jump(Vector3 target)
    {
        OnPauseGame();
        float jumpDuration = 0.5f;
        jumpDuration = skeletonAnimController.skeletonAnimation.skeletonDataAsset.GetSkeletonData(true).animations.Items[21].duration - 0.1f;
        jumpPerformer.Jump(target, 0f, jumpDuration);
    }

    /// <summary>
    /// Flips the facing direction after a jump, records it on Manager, and recentres the camera and
    /// background on the landing point.
    /// </summary>
    public void OnEndJump(Vector3 playerPos)
    {
        directionFire = directionFire == DirectionFire.Right ? DirectionFire.Left : DirectionFire.Right;
        Manager.instance.curDirOfPlayer = directionFire;
        CameraFollower.instance.Follow(playerPos);
        BGController.instance.ResetBGUpdate(playerPos.y);
    }

    /// <summary>
    /// Starts a straight-line move that Update carries out; a new call replaces the target.
    /// </summary>
    public void Move(Vector3 targetPos)
    {
        destPos = targetPos;
        isMoveDest = true;
    }

    /// <summary>
    /// Ends the move and recentres the camera and background on where the player stopped.
    /// </summary>
    public void OnEndMove()
    {
        isMoveDest = false;
        CameraFollower.instance.Follow(transform.position);
        BGController.instance.ResetBGUpdate(transform.position.y);
    }

    /// <summary>
    /// Replaces any ice, bind or earlier burn coroutine in the shared effectArrow slot with a new
    /// burn.
    /// </summary>
    public override void GetFireArrow(float timeDie)
    {
        base.GetFireArrow(timeDie);
        if (effectArrow != null)
            StopCoroutine(effectArrow);
        effectArrow = StartCoroutine(ActiveFire(timeDie));
    }

    /// <summary>
    /// Burns 0.011 hp every 0.02 s for up to 100 ticks, at most 1.1 hp over 2 s, and stops early at
    /// zero. The bar is set without animation on each tick. End-game clamping to 1 keeps the player
    /// alive; otherwise a burn death dies with no impulse and runs the death cleanup.
    /// </summary>
    public IEnumerator ActiveFire(float timeDie)
    {
        for (int i = 0; i < 100; i++)
        {
            yield return new WaitForSeconds(0.02f);
            curHp -= 0.011f;

            if (curHp <= 0)
                break;
            SetHealthBar(false);
        }

        effectSmallFire.Stop();
        if (curHp <= 0)
        {
            effectDeadFire.gameObject.SetActive(true);
            effectDeadFire.Play();
        }

        if (Manager.instance.isEndGame)
            if (curHp <= 0)
                curHp = 1;

        if (!isDie)
            if (curHp <= 0)
            {
                OnDie(Vector2.zero, false);
                CaculateBonus(false);
            }
    }

    /// <summary>
    /// Refills health, takes a bar from the UI pool, places it under the player and hands it the
    /// transform to follow each frame; the fill sprite is the bar's first child.
    /// </summary>
    public void SpawnHealthBar()
    {
        curHp = hp;
        GameObject _health = prefabHealthBar.Spawn(UIManager.instance.poolUI);
        _health.transform.localScale = Vector3.one;
        _health.GetComponent<HealthBarController>().SetPostion(transform);
        _health.GetComponent<HealthBarController>().stickMan = transform;
        healthBar = _health.transform.GetChild(0).GetComponent<UISprite>();
        healthBar.fillAmount = 1f;
        SetHealthBar(false);
    }

    /// <summary>
    /// Starts the arrow rain only while the player is alive.
    /// </summary>
    public void GetBuffArrowItem()
    {
        if (!isDie)
        {
            RainArrow.instance.OnStart();
        }
    }
}
