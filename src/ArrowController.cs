/*
 * Drives a pooled arrow from the moment it sits on a bow until it goes back to the pool.
 * OnPreStart readies it with physics off, the caller sets horizontalSpeed and verticalSpeed, and
 * OnStart releases it. FixedUpdate then moves it by those speeds under gravity, and LateUpdate
 * turns it along its path. OnTriggerEnter2D decides what a contact does: stick into a body part,
 * ground or helmet, vanish on a shield, hurt and afflict a stickman, or set off AffectBombArrow. A
 * stuck arrow, after timeReset, and one far from the camera are returned through
 * ObjectPoolExtensions.Recycle.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour
{
    /// <summary>
    /// Owner's ID: body parts, shields and helmets of a stickman with this same ID are ignored, and
    /// so are arrows carrying it.
    /// </summary>
    public int ID;
    [HideInInspector]
    public bool isFly, isFree;
    public float damage;
    /// <summary>
    /// Fixed-time seconds counted since the arrow stuck; once past timeReset the arrow and its
    /// blood effects are recycled.
    /// </summary>
    private float curTime;
    [SerializeField]
    private float timeReset;
    /// <summary>
    /// Set when the arrow sticks into something; it starts the curTime count in FixedUpdate.
    /// </summary>
    private bool isReset;

    [HideInInspector]
    public bool isIceArrow;
    [HideInInspector]
    public bool isBindArrow;
    /// <summary>
    /// Duration handed to the ice, bind and stun effects on a live stickman.
    /// </summary>
    public float timeFreeze;

    [HideInInspector]
    public bool isFireArrow;
    public float timeFire;

    [HideInInspector]
    public bool isBombArrow;

    /// <summary>
    /// isRainChild arrows keep a constant velocity, since FixedUpdate applies no gravity to them.
    /// </summary>
    public bool isPierce, isStun, isRainChild;

    /// <summary>
    /// Gate for stickman body parts: 0 lets the next part be hit, 1 blocks further body hits. A
    /// piercing arrow sets it back to 0 after each hit, so it can pass through several parts.
    /// </summary>
    private int countCollider;

    /// <summary>
    /// Velocity in world units per second, set by the caller between OnPreStart and OnStart;
    /// verticalSpeed also loses gravity each fixed step.
    /// </summary>
    public float verticalSpeed, horizontalSpeed;

    [HideInInspector]
    public Rigidbody2D rigid;

    [Header("Effect Arrow")]
    public TrailRenderer trailRenderer;
    public GameObject effectFireArrow, effectIce;
    public ParticleSystem effectBloodBody, effectBloodHead, effectExplosion, effectPierce;
    public LayerMask layerPlayerAndArrow;



    private void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Readies a pooled arrow to sit on the bow. Physics is off so it neither moves nor triggers,
    /// the trail is cleared so no streak carries over from its last flight, and speeds, timer and
    /// hit gate are zeroed. The arrow-type flags and effect objects are not touched here.
    /// </summary>
    public void OnPreStart(int ID)
    {
        rigid.simulated = false;
        this.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "BowAndArrow";
        this.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 0;
        this.ID = ID;
        isPierce = false;
        effectPierce.gameObject.SetActive(false);
        trailRenderer.Clear();
        trailRenderer.enabled = false;
        countCollider = 0;
        isFly = false;
        horizontalSpeed = 0;
        verticalSpeed = 0;
        isReset = false;
        curTime = 0;
        this.transform.localScale = new Vector3(-1, 1, 1);
    }

    /// <summary>
    /// Launches the arrow with the speeds already set: it leaves its parent, faces by the sign of
    /// horizontalSpeed, and turns physics and trail on. Example: horizontalSpeed 12 keeps x scale
    /// -1, while -12 or 0 sets scale 1.
    /// </summary>
    public void OnStart(float damage, float timeFire, float timeFreeze, bool isRainChild)
    {
        this.damage = damage;
        this.timeFreeze = timeFreeze;
        this.timeFire = timeFire;
        this.isRainChild = isRainChild;

        this.transform.parent = null;
        if (horizontalSpeed > 0)
        {
            this.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            this.transform.localScale = Vector3.one;
        }
        isFly = true;
        rigid.simulated = true;
        trailRenderer.enabled = true;
    }

    /// <summary>
    /// Shows the flight effect for the arrow's element; fire wins when both fire and ice flags are
    /// set.
    /// </summary>
    public void OnAddItem()
    {
        if (isFireArrow)
        {
            effectFireArrow.SetActive(true);
            effectFireArrow.GetComponent<ParticleSystem>().Play();
        }
        else if (isIceArrow)
        {
            effectIce.SetActive(true);
        }
    }

    /// <summary>
    /// Makes the arrow pierce: it no longer sticks into body parts, ground or helmets, it ignores
    /// shields, and it deals double damage to stickmen.
    /// </summary>
    public void OnAddPierce()
    {
        isPierce = true;
        effectPierce.gameObject.SetActive(true);
        effectPierce.Play();
    }


    private void FixedUpdate()
    {

        // The arrow leaves once it is more than twice the manager's width to either side of the
        // camera, or four times its height above or below. Example: width 10 puts the cut-off at
        // 20 units horizontally.
        float horizontalDistance = Mathf.Abs(this.transform.position.x - Camera.main.transform.position.x);
        float verticalDistance = Mathf.Abs(this.transform.position.y - Camera.main.transform.position.y);
        if (horizontalDistance > Manager.instance.width * 2 || verticalDistance > Manager.instance.height * 4)
        {
            isFly = false;
            ObjectPoolExtensions.Recycle(gameObject);
        }

        if (isFly)
        {
            this.transform.parent = null;

            Vector2 speed = new Vector2(horizontalSpeed, verticalSpeed);


            // Each step moves speed times fixed delta: speed (10, 5) at 0.02 s moves (0.2, 0.1).
            rigid.MovePosition(rigid.position + speed * Time.fixedDeltaTime);

            if (!isRainChild)
            {
                // Gravity lowers verticalSpeed each step and bends the path: gravity 20 at 0.02 s
                // takes 0.4 off per step.
                verticalSpeed -= GameController.instance.gravity * Time.fixedDeltaTime;
            }
        }

        if (isReset)
        {
            // Counts from the moment of sticking, so a stuck arrow stays in place for timeReset
            // seconds.
            curTime += Time.fixedDeltaTime;
            if (curTime > timeReset)
            {
                isFly = false;
                if (effectBloodBody != null)
                {
                    ObjectPoolExtensions.Recycle(effectBloodBody.gameObject);
                    // The blood effects are recycled and the fields cleared, so the next hit on
                    // this reused arrow spawns fresh ones.
                    effectBloodBody = null;
                }

                if (effectBloodHead != null)
                {
                    ObjectPoolExtensions.Recycle(effectBloodHead.gameObject);
                    effectBloodHead = null;
                }
                ObjectPoolExtensions.Recycle(gameObject);

            }
        }

    }

    private void LateUpdate()
    {
        // Rotation runs after the frame's updates and only in flight, so a stuck arrow keeps the
        // angle it had on impact.
        if (isFly)
        {
            ApplyRotation();
        }
    }


    /// <summary>
    /// Points the arrow along its velocity. The deltaTime scaling leaves the angle alone but makes
    /// v zero when deltaTime is 0, and the rotation is then kept. Leftward flight adds 180° because
    /// OnStart gave such arrows the unflipped scale. Level flight at (10, 0) gives 0° and at (-10,
    /// 0) gives 180 + 180 = 360°, so both lie flat and the scale sets the facing.
    /// </summary>
    public void ApplyRotation()
    {
        Vector2 v = Vector2.right * horizontalSpeed * Time.deltaTime;
        v += Vector2.up * verticalSpeed * Time.deltaTime;
        if (v != Vector2.zero)
        {
            float ang = 0f;
            if (horizontalSpeed < 0)
            {
                ang = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg + 180f;
            }
            else
            {
                ang = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
            }
            this.transform.rotation = Quaternion.AngleAxis(ang, Vector3.forward);

        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        // Only body-part hits pass through this gate; the arrow, ground, shield and helmet checks
        // below run whatever its value.
        if (countCollider == 0)
        {
            if (collision.CompareTag("StickMan") && ID != collision.transform.GetComponent< BodyPart>().stickMan.ID)
            {
                countCollider = 1;
                // A non-piercing arrow stops here: trail off, reset timer started and physics off.
                // It is drawn behind the body on SkeletonAnimUI and parented to the part so it
                // moves with it.
                if (!isPierce)
                {
                    trailRenderer.enabled = false;
                    isReset = true;
                    rigid.simulated = false;
                    isFly = false;
                    this.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "SkeletonAnimUI";
                    this.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = -1;
                    this.transform.parent = collision.transform;
                }
                else
                {
                    countCollider = 0;
                }

                if (isFireArrow)
                {
                    effectFireArrow.SetActive(false);
                }
                else if (isIceArrow)
                {
                    effectIce.SetActive(false);
                }
                // Damage, blood and status effects apply only to a living stickman; a bomb arrow
                // still blasts below either way.
                if (!collision.transform.GetComponent<BodyPart>().stickMan.isDie)
                {
                    if (collision.name.Equals("Head"))
                    {
                        //hien mau tren dau
                        if (effectBloodHead == null)
                        {
                            // Spawned once under the arrow, then moved to the hit collider's
                            // centre and reparented to the part, so the blood follows the head.
                            GameObject spawnPrefab = ObjectPoolExtensions.Spawn(GameController.instance.effectBloodHead, this.transform);
                            effectBloodHead = spawnPrefab.GetComponent<ParticleSystem>();
                        }
                        effectBloodHead.transform.position = collision.bounds.center;
                        effectBloodHead.transform.parent = collision.transform;

                        // Piercing arrows deal damage × 2. Both blood effects, the arrow's
                        // velocity and its z angle go to GetHit.
                        if (!isPierce)
                        {
                            collision.transform.GetComponent<BodyPart>().stickMan.GetHit(damage, true, effectBloodBody, effectBloodHead, new Vector2(horizontalSpeed, verticalSpeed), this.transform.eulerAngles.z);
                        }
                        else
                        {
                            collision.transform.GetComponent<BodyPart>().stickMan.GetHit(damage * 2, true, effectBloodBody, effectBloodHead, new Vector2(horizontalSpeed, verticalSpeed), this.transform.eulerAngles.z);
                        }
                    }
                    else
                    {
                        //hien mau tren body
                        if (effectBloodBody == null)
                        {
                            GameObject spawnPrefab = ObjectPoolExtensions.Spawn(GameController.instance.effectBloodBody, this.transform);
                            effectBloodBody = spawnPrefab.GetComponent<ParticleSystem>();
                        }
                        // Body blood sits at the arrow sprite's position, where the arrow went in,
                        // and stays under the arrow.
                        effectBloodBody.transform.position = this.transform.GetChild(0).position;

                        if (!isPierce)
                        {
                            collision.transform.GetComponent<BodyPart>().stickMan.GetHit(damage, false, effectBloodBody, effectBloodHead, new Vector2(horizontalSpeed, verticalSpeed), this.transform.eulerAngles.z);
                        }
                        else
                        {
                            collision.transform.GetComponent<BodyPart>().stickMan.GetHit(damage * 2, false, effectBloodBody, effectBloodHead, new Vector2(horizontalSpeed, verticalSpeed), this.transform.eulerAngles.z);
                        }
                    }

                    // Checked again because GetHit may have killed the stickman. Only one status
                    // applies, in the order fire, ice, bind, stun; fire takes the arrow's damage
                    // and the others take timeFreeze.
                    if (!collision.transform.GetComponent<BodyPart>().stickMan.isDie)
                    {
                        if (isFireArrow)
                        {
                            collision.transform.GetComponent<BodyPart>().stickMan.GetFireArrow(damage);
                        }
                        else if (isIceArrow)
                        {
                            collision.transform.GetComponent<BodyPart>().stickMan.GetIceArrow(timeFreeze);
                        }
                        else if (isBindArrow)
                        {
                            collision.transform.GetComponent<BodyPart>().stickMan.GetBindArrow(timeFreeze);
                        }
                        else if (isStun)
                        {
                            collision.transform.GetComponent<BodyPart>().stickMan.GetStunArrow(timeFreeze);
                        }
                    }

                }
                if (isBombArrow)
                {
                    AffectBombArrow();
                }
            }
        }
        // An enemy arrow meeting this one sets off a bomb arrow; otherwise arrows pass each other.
        if (collision.CompareTag("Arrow") && ID != collision.transform.GetComponent<ArrowController>().ID)
        {
            if (isBombArrow)
            {
                AffectBombArrow();
            }
        }
        else if (collision.CompareTag("Ground"))
        {
            // Sticks in the ground like a body hit. The impact sound plays only when music is 1
            // and the arrow was still flying, which is checked before isFly is cleared.
            if (!isPierce)
            {
                trailRenderer.enabled = false;
                isReset = true;

                countCollider = 1;
                this.rigid.simulated = false;
                if (GameController.instance.music == 1 && isFly)
                {
                    SoundAndAudioManager.instance.SetAudioHuman(GetComponent<AudioSource>(), SoundAndAudioManager.instance.trungGo);
                }

                isFly = false;
                this.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "SkeletonAnimUI";
                this.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = -1;
                this.transform.parent = collision.transform;
            }
            else
            {
                countCollider = 0;
            }

            if (isFireArrow)
            {
                effectFireArrow.SetActive(false);
            }
            else if (isIceArrow)
            {
                effectIce.SetActive(false);
            }
            if (isBombArrow)
            {
                AffectBombArrow();
            }
        }
        else if (collision.CompareTag("Shield"))
        {
            // A shield of the arrow's own side is passed through.
            if (ID != collision.transform.GetComponent<BodyPart>().stickMan.ID)
            {
                // A non-piercing arrow is recycled at once instead of sticking. Atan2 gives the
                // direction from shield to arrow in radians, and its negative turns the shield's
                // child particle system. Piercing arrows go through with no effect.
                if (!isPierce)
                {
                    countCollider = 1;
                    Vector3 diff = this.transform.position - collision.transform.position;
                    float angle = Mathf.Atan2(diff.y, diff.x);

                    collision.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().startRotation = -angle;
                    collision.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                    if (GameController.instance.music == 1)
                    {
                        SoundAndAudioManager.instance.SetAudioHuman(GetComponent<AudioSource>(), SoundAndAudioManager.instance.attackShield);
                    }

                    ObjectPoolExtensions.Recycle(gameObject);
                }
            }
        }
        else if (collision.CompareTag("Helmet"))
        {
            if (ID != collision.GetComponent<HelmetController>().stickMan.ID)
            {
                if (!isPierce)
                {
                    trailRenderer.enabled = false;
                    isReset = true;

                    countCollider = 1;
                    rigid.simulated = false;
                    isFly = false;
                    this.transform.parent = collision.transform;
                    this.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "SkeletonAnimUI";
                    this.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = -1;

                }

                if (isFireArrow)
                {
                    effectFireArrow.SetActive(false);
                }
                else if (isIceArrow)
                {
                    effectIce.SetActive(false);
                }

                if (isBombArrow)
                {
                    AffectBombArrow();
                }

                // countBlockArrow counts the hits the helmet still absorbs, piercing hits
                // included. Example: at 2, the first hit makes it 1 and the second 0, each with
                // crashFx. The third finds 0 and knocks the helmet off: it moves to the stickman's
                // parent, loses its constraints and is pushed by ten times the arrow's velocity.
                if (collision.GetComponent<HelmetController>().countBlockArrow > 0)
                {
                    collision.GetComponent<HelmetController>().countBlockArrow -= 1;
                    collision.GetComponent<HelmetController>().crashFx.Play();
                }
                else if (collision.GetComponent<HelmetController>().countBlockArrow == 0)
                {
                    collision.transform.parent = collision.GetComponent<HelmetController>().stickMan.transform.parent;
                    collision.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                    collision.transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(horizontalSpeed, verticalSpeed) * 10, ForceMode2D.Force);
                }

            }
        }

    }

    /// <summary>
    /// Blast of radius 4 around the arrow on layerPlayerAndArrow; a living stickman found by the
    /// overlap takes the arrow's damage through GetBomb. In this class it runs on hits on stickmen,
    /// enemy arrows, the ground and helmets.
    /// </summary>
    public void AffectBombArrow()
    {
        if (GameController.instance.music == 1)
        {
            SoundAndAudioManager.instance.SetAudioHuman(GetComponent<AudioSource>(), SoundAndAudioManager.instance.arrowExplosion);
        }
        Collider2D collision = Physics2D.OverlapCircle(this.transform.position, 4, layerPlayerAndArrow);

        // Unlike the blood effects, this is instantiated once rather than pooled and parented to
        // the arrow, so it goes with it when the arrow is recycled and plays again on its reuse.
        if (effectExplosion == null)
        {
            GameObject effect = Instantiate(GameController.instance.effectExplosionArrow, this.transform);
            effectExplosion = effect.GetComponent<ParticleSystem>();
        }
        effectExplosion.Play();

        if (collision != null)
        {
            // Only a stickman's body part takes the blast: a shield inside it shields its owner,
            // and an arrow found first takes nothing.
            if (collision.CompareTag("StickMan"))
            {
                StickManController stickMan = collision.GetComponent<BodyPart>().stickMan;
                if (!stickMan.isDie)
                {
                    stickMan.GetBomb(damage);
                }
            }
        }
    }
}
