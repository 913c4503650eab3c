/*
 * Shared behaviour for stick men, player or not: health, bow and skeleton references, status
 * effects and death. Awake caches the animation, ragdoll and audio components, and Start then
 * finds the Spine bone, resets health and sets the movement direction. While isMove is set and the
 * stick man is alive, Update patrols up and down around the camera's height. Hit and effect
 * methods change curHp or the freeze, stun and shield flags, and each timed effect ends in its own
 * coroutine. GetHit, CaculateBonus and DestroyGameObject are empty hooks that subclasses such as
 * PlayerController override.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StickManController : MonoBehaviour
{
    [HeaderAttribute("Spine")]
    [SpineBone("", "skeletonAnimation")]
    public string boneName;
    public Bone bone;
    public int ID;
    public Transform chest;
    public Transform torso_target;
    public Transform arrowParent;
    public Transform bowParent;
    public Transform headParent;
    public Transform centre;
    public Transform platform;
    public DirectionFire directionFire;
    public TypeStickMan typeStickMan;
    public GameObject helmet;
    [HeaderAttribute("InfoStickMan")]
    public float speed;
    public float hp;
    public float damage;
    public float maxMoveDistance;
    [HeaderAttribute("Effect")]
    public GameObject effectFreeze;
    public GameObject effectBind;
    public ParticleSystem effectSmallFire;
    public ParticleSystem effectDeadFire;
    public ParticleSystem effectHeal;
    public ParticleSystem effectStun;
    public GameObject effectShield;
    [HideInInspector]
    public bool isMove;
    [HideInInspector]
    public bool isDie;
    [HideInInspector]
    public bool isShield;
    [HideInInspector]
    public bool isFreeze;
    [HideInInspector]
    public bool isStun;
    [HideInInspector]
    public bool canFire;
    [HideInInspector]
    public float curHp;
    [HideInInspector]
    public UISprite healthBar;
    [HideInInspector]
    public SkeletonAnimController skeletonAnimController;
    [HideInInspector]
    public BowController bow;
    [HideInInspector]
    public bool isInitial;
    [SerializeField] protected float maxAngle;
    [SerializeField] protected float maxForce;
    [SerializeField] protected float ratioPerForce;
    [SerializeField] protected float diffYToTrippleArrow;
    [SerializeField] protected float diffAngleToTrippleArrow;  
    [HideInInspector]
    public bool drawingBow;
    [HideInInspector]
    public Vector3 startPosTouch;  
    public float angleInput;  
    /// <summary>
    /// Distance from chest to torso_target, measured in Start.
    /// </summary>
    private float radiusBowRotate;
    private GameObject currentArrow;
    private GameObject currentArrow1;
    private GameObject currentArrow2;
    private Vector3 dirMove;
    private Vector3 startPos;
    private Rigidbody2D rigid;
    public SkeletonRagdoll2D ragdoll;
    public AudioSource audioSource;
    /// <summary>
    /// Coroutine slots let a new effect stop the pending end of an earlier one: effectItem for
    /// shields, effectArrow for ice, bind and burn, effectStunArrow for stun.
    /// </summary>
    private Coroutine effectItem;
    protected Coroutine effectArrow;
    private Coroutine effectStunArrow;
    public Coroutine animHeathBar;

    void Awake()
    {
        skeletonAnimController = GetComponent<SkeletonAnimController>();
        ragdoll = GetComponent<SkeletonRagdoll2D>();
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Relies on Awake having set skeletonAnimController; chest and torso_target must be assigned
    /// for the radius.
    /// </summary>
    public void Start()
    {
        bone = skeletonAnimController.skeletonAnimation.Skeleton.FindBone(boneName);
        dirMove = Vector3.up;
        canFire = true;
        OnStart();
        radiusBowRotate = Vector3.Distance(chest.position, torso_target.position);
    }

    /// <summary>
    /// Refills health and remembers the spawn position.
    /// </summary>
    public void OnStart()
    {
        curHp = hp;
        startPos = transform.position;
    }

    /// <summary>
    /// Overload that only sets damage and arms isInitial; health is left untouched.
    /// </summary>
    public void OnStart(float damage)
    {
        this.damage = damage;
        isInitial = true;
    }

    /// <summary>
    /// Clears any freeze so its visuals do not stay on the body, plays the death animation,
    /// releases the bow and hands the body to the ragdoll.
    /// </summary>
    public void OnDie(Vector2 velocity, bool isHeadshot = false)
    {
        isDie = true;
        if (isFreeze)
        {
            isFreeze = false;
            effectBind.SetActive(false);
            effectFreeze.SetActive(false);
        }
        skeletonAnimController.OnDie();
        StartCoroutine(bow.ReleaseBow());
        StartCoroutine(TransferEnemyImpact(velocity, isHeadshot));
    }

    /// <summary>
    /// Waits to the end of the frame before enabling the ragdoll, then pushes its root with an
    /// impulse of 20 times the hit velocity and drops the helmet.
    /// </summary>
    public IEnumerator TransferEnemyImpact(Vector2 velocity, bool isHeadshot)
    {
        yield return new WaitForEndOfFrame();
        ragdoll.Apply();
        Vector2 force = velocity * 20f;
        ragdoll.RootRigidbody.AddForce(force, ForceMode2D.Impulse);
        ReleaseOutfit(velocity);
    }

    /// <summary>
    /// Detaches the helmet into the parent and frees its rigidbody, so it falls away under a force
    /// equal to the raw velocity.
    /// </summary>
    public void ReleaseOutfit(Vector2 velocity)
    {
        if (helmet != null)
        {
            helmet.transform.parent = transform.parent;
            helmet.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            helmet.GetComponent<Rigidbody2D>().AddForce(velocity, ForceMode2D.Force);
        }
    }


    public void Update()
    {
        if (isMove)
            if (!isDie)
                Move(Time.deltaTime * speed);
    }

    /// <summary>
    /// Reverses at maxMoveDistance above or below the camera's y: with camera y 0 and
    /// maxMoveDistance 3, reaching y -3 turns it up and y 3 turns it down, and the direction holds
    /// in between. The parameter is this frame's step distance.
    /// </summary>
    public void Move(float speed)
    {
        if (transform.position.y <= Camera.main.transform.position.y - maxMoveDistance)
            dirMove = Vector3.up;
        else if (transform.position.y >= Camera.main.transform.position.y + maxMoveDistance)
            dirMove = Vector3.down;
        transform.Translate(dirMove * speed);
    }

    public virtual void GetHit(float damage, bool isHeadShot, ParticleSystem effectBody, ParticleSystem effectHead, Vector2 velocity, float angle)
    {

    }

    public virtual void CaculateBonus(bool isHeadShot)
    {

    }

    public virtual IEnumerator DestroyGameObject()
    {
        yield break;
    }

    /// <summary>
    /// Sets the fill straight to curHp/hp, or animates it when isRunAnim is set; nothing happens
    /// without a bar.
    /// </summary>
    public void SetHealthBar(bool isRunAnim)
    {
        if (healthBar != null)
            if (!isRunAnim)
            {
                healthBar.fillAmount = curHp / hp;
            }
            else
                animHeathBar = StartCoroutine(SetAnimHealthBar());
    }

    /// <summary>
    /// Lowers the fill by 0.1 every 0.02 s and lands exactly on curHp/hp: going from 1 toward 0.75
    /// gives 0.9, 0.8, then 0.75. It only lowers the bar; a higher target ends the loop at once.
    /// </summary>
    public IEnumerator SetAnimHealthBar()
    {
        while (healthBar.fillAmount > curHp / hp)
        {
            if (healthBar == null)
                break;
            if (healthBar.fillAmount - 0.1f < curHp / hp)
                healthBar.fillAmount = curHp / hp;
            else
                healthBar.fillAmount -= 0.1f;
            yield return new WaitForSeconds(0.02f);
        }
    }

    public virtual void GetFireArrow(float timeDie)
    {
        effectSmallFire.gameObject.SetActive(true);
        effectSmallFire.Play();
        SoundAndAudioManager.instance.SetAudioHuman(GetComponent<AudioSource>(), SoundAndAudioManager.instance.fireGrowSmall);
    }

    /// <summary>
    /// Sets the freeze flag with the ice visual and the bind animation; DefrostIce lifts it after
    /// timeFreeze seconds.
    /// </summary>
    public void GetIceArrow(float timeFreeze)
    {
        isFreeze = true;
        SoundAndAudioManager.instance.SetAudioHuman(GetComponent<AudioSource>(), SoundAndAudioManager.instance.ice);
        effectFreeze.SetActive(true);
        effectBind.SetActive(false);
        skeletonAnimController.OnBind();
        // Ice, bind and fire share one effect coroutine, so a new effect cancels the pending end
        // of the previous one; the replaced freeze's visual goes with it. Stun has its own.
        if (effectArrow != null)
            StopCoroutine(effectArrow);
        effectArrow = StartCoroutine(DefrostIce(timeFreeze));
    }

    /// <summary>
    /// Works like ice but shows the bind visual instead.
    /// </summary>
    public void GetBindArrow(float timeFreeze)
    {
        isFreeze = true;
        effectBind.SetActive(true);
        effectFreeze.SetActive(false);
        skeletonAnimController.OnBind();
        if (effectArrow != null)
            StopCoroutine(effectArrow);
        effectArrow = StartCoroutine(DefrostBind(timeFreeze));
    }

    /// <summary>
    /// Stun uses its own coroutine slot, so it can overlap a freeze or burn.
    /// </summary>
    public void GetStunArrow(float timeFreeze)
    {
        isStun = true;
        effectStun.gameObject.SetActive(true);
        effectStun.Play();
        if (effectStunArrow != null)
            StopCoroutine(effectStunArrow);
        effectStunArrow = StartCoroutine(DefrostStun(timeFreeze));
    }

    public IEnumerator DefrostIce(float timeFreeze)
    {
        yield return new WaitForSeconds(timeFreeze);
        isFreeze = false;
        effectFreeze.SetActive(false);
        skeletonAnimController.OnReset();
    }

    public IEnumerator DefrostBind(float timeFreeze)
    {
        yield return new WaitForSeconds(timeFreeze);
        isFreeze = false;
        effectBind.SetActive(false);
        skeletonAnimController.OnReset();
    }

    public IEnumerator DefrostStun(float timeFreeze)
    {
        yield return new WaitForSeconds(timeFreeze);
        isStun = false;
        effectStun.gameObject.SetActive(false);
    }

    /// <summary>
    /// Bomb damage animates the bar; the isDie guard makes sure death runs only once.
    /// </summary>
    public virtual void GetBomb(float damage)
    {
        curHp -= damage;

        SetHealthBar(true);
        if (curHp <= 0 && !isDie)
            OnDie(Vector2.zero, false);
    }

    /// <summary>
    /// A repeat pickup restarts the shield timer, so the latest duration wins.
    /// </summary>
    public void GetShieldItem(float timeActive, bool isRevive)
    {
        if (isDie)
            return;

        isShield = true;
        effectShield.SetActive(true);
        SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.useShield);
        if (effectItem != null)
            StopCoroutine(effectItem);
        effectItem = StartCoroutine(DeactiveShield(timeActive));
    }

    /// <summary>
    /// The player heals to full; others gain 5 capped at hp, so 7 of 10 becomes 10 and 2 of 10
    /// becomes 7.
    /// </summary>
    public void GetHealItem(bool isRevive)
    {
        if (isDie)
            return;
        if (typeStickMan == TypeStickMan.Player)
            curHp = hp;
        else
            curHp = Mathf.Clamp(curHp + 5, curHp, hp);

        SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.heal);
        SetHealthBar(false);
        effectHeal.gameObject.SetActive(true);
        effectHeal.Play();
    }

    public IEnumerator DeactiveShield(float timeWait)
    {
        yield return new WaitForSeconds(timeWait);
        isShield = false;
        effectShield.SetActive(false);
    }

    /// <summary>
    /// While alive, adds pierce to each of the bow's three arrow slots that holds an arrow; the
    /// sound plays either way.
    /// </summary>
    public void GetPierceItem()
    {
        if (!isDie)
        {
            if (bow.currentArrow != null)
                bow.currentArrow.GetComponent<ArrowController>().OnAddPierce();
            if (bow.currentArrow1 != null)
                bow.currentArrow1.GetComponent<ArrowController>().OnAddPierce();
            if (bow.currentArrow2 != null)
                bow.currentArrow2.GetComponent<ArrowController>().OnAddPierce();
        }

        SoundAndAudioManager.instance.SetAudioHuman(audioSource, SoundAndAudioManager.instance.xuyenGiap);
    }
}
