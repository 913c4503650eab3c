/*
 * Drives a stick figure's bow: it spawns pooled arrows, poses the skeleton while a drag is held,
 * draws a dotted trajectory preview, and launches arrows with speeds taken from the drag vector.
 * OnStart sets damage and the chest-to-torso_target radius, then BeginBowDraw spawns currentArrow
 * and AddItemToArrow adds extra arrows and element flags. During a drag, ContinueDraw (player) or
 * EnemyContinueDraw aims each update, and FireArrow releases. A coroutine then restores canFire
 * and, for a living player, spawns the next arrow. The three currentArrow fields are shared across
 * these steps and are nulled once their arrows fly; ReleaseBow and OnEndGame deal with arrows
 * still held.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class BowController : MonoBehaviour
{
    /// <summary>
    /// Counts aiming updates since the last FireArrow. The draw sound plays only while it is still
    /// 0, which is the first accepted update. FireArrow resets it to 0 on both of its branches.
    /// </summary>
    public int countKeoCung;
    public Vector3 startPos;
    /// <summary>
    /// Replaced in Awake by the component on this object. OnPreStart turns its simulation off, and
    /// ReleaseBow turns it back on so the dropped bow falls.
    /// </summary>
    [SerializeField] private Rigidbody2D rigid;
    /// <summary>
    /// Set true whenever a fresh arrow is nocked or a too-short drag is cancelled in FireArrow.
    /// </summary>
    public bool isInitial;
    public bool isAddItem;

    public StickManController stickMan;
    public float damage;
    public int range;

    /// <summary>
    /// Chest-to-torso_target distance, measured once in each OnStart overload.
    /// </summary>
    private float radiusBowRotate;
    private float angleOBA;

    /// <summary>
    /// Multiplier from the clamped drag magnitude to horizontal launch speed. For example, force 2
    /// and ratio 5 give a horizontal speed of 10.
    /// </summary>
    public float ratioPerForce;//đạn bay xa gấp bao nhiêu lần so với kéo lực
    /// <summary>
    /// Upper bound on drag magnitude. With maxForce 3, a drag of length 5 is treated as 3, and a
    /// drag of 1.5 stays 1.5.
    /// </summary>
    public float maxForce;

    [Header("Bow Firing")] [Tooltip("Arrow object to clone when firing.")]
    public GameObject Arrow;

    private AudioSource audioSource;
    public bool drawingBow;

    /// <summary>
    /// Main nocked arrow. Extra arrows are parented to it until launch, and the preview is traced
    /// from its position.
    /// </summary>
    public GameObject currentArrow;

    public GameObject currentArrow1;

    public GameObject currentArrow2;

    /// <summary>
    /// Local y offset of the extra arrows in the "together" modes, measured in currentArrow's local
    /// space.
    /// </summary>
    [SerializeField] private float diffYToTrippleArrow;//diff của 3 mũi tên
    /// <summary>
    /// Despite its name, this value is added to or subtracted from vertical speed directly, not to
    /// an angle.
    /// </summary>
    [SerializeField] private float diffAngleToTrippleArrow;

    /// <summary>
    /// Multi-arrow modes are tested in this order: triple together, triple discrete, double
    /// together, double discrete. The first true one wins, and all false means a single arrow.
    /// </summary>
    public bool isTrippleArrowTogether;
    public bool isDoubleArrowTogether;
    public bool isTrippleArrowDiscrete;
    public bool isDoubleArrowDiscrete;

    /// <summary>
    /// Element flags are tested in the order fire, ice, bomb, bind, stun. Only the first true one
    /// is applied to the arrows.
    /// </summary>
    public bool isFireArrow;
    public bool isIceArrow;
    public bool isBombArrow;
    public bool isBindArrow;
    public bool isStunArrow;

    /// <summary>
    /// timeFire and timeFreeze are passed to every ArrowController.OnStart call at launch.
    /// </summary>
    public float timeFire;
    public float timeFreeze;
    public float damageFreeze;
    public float damageFire;

    [HideInInspector]
    public Coroutine fireArrowDicrete;

    void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
    }

    //khởi tạo mũi tên ấawn nằm sau cây cung
    public void BeginBowDraw()
    {
        // Order matters here. currentArrow must exist before AddItemToArrow runs, because the
        // extra arrows are parented to it.
        currentArrow = Arrow.Spawn(stickMan.arrowParent);
        currentArrow.GetComponent<ArrowController>().OnPreStart(stickMan.ID);
        SetBeginFire();
    }

    public void SetBeginFire()
    {
        AddItemToArrow();
    }

    //khởi tạo mũi thêm
    public void AddItemToArrow()
    {
        // Extra arrows are spawned without a parent and then reparented to the main arrow. Their
        // local position, rotation and scale are reset so they sit relative to it, whatever their
        // pooled state was.
        if (isTrippleArrowTogether)
        {
            
            currentArrow1 = Arrow.Spawn();
            currentArrow1.GetComponent<ArrowController>().OnPreStart(stickMan.ID);
            currentArrow2 = Arrow.Spawn();
            currentArrow2.GetComponent<ArrowController>().OnPreStart(stickMan.ID);
            currentArrow1.transform.parent = currentArrow.transform;
            currentArrow2.transform.parent = currentArrow.transform;
            // One extra arrow goes diffYToTrippleArrow above the main arrow and one goes the same
            // distance below, so three shafts show side by side.
            currentArrow1.transform.localPosition = new Vector3(0, diffYToTrippleArrow, 0);
            currentArrow2.transform.localPosition = new Vector3(0, -diffYToTrippleArrow, 0);
            currentArrow1.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow2.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow1.transform.localScale = Vector3.one;
            currentArrow2.transform.localScale = Vector3.one;
        }
        else if (isTrippleArrowDiscrete)
        {
            currentArrow1 = Arrow.Spawn();
            currentArrow1.GetComponent<ArrowController>().OnPreStart(stickMan.ID);
            currentArrow2 = Arrow.Spawn();
            currentArrow2.GetComponent<ArrowController>().OnPreStart(stickMan.ID);
            currentArrow1.transform.parent = currentArrow.transform;
            currentArrow2.transform.parent = currentArrow.transform;
            // In discrete mode, both extras are stacked exactly on the main arrow. They are later
            // launched one by one by FireTrippleArrowDiscrete.
            currentArrow1.transform.localPosition = Vector3.zero;
            currentArrow2.transform.localPosition = Vector3.zero;
            currentArrow1.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow2.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow1.transform.localScale = Vector3.one;
            currentArrow2.transform.localScale = Vector3.one;
        }
        else if (isDoubleArrowTogether)
        {
            // For two arrows together, the main arrow moves up by half the offset and the extra
            // sits a full offset below it. With an offset of 0.4, the main arrow is at y 0.2 and
            // the extra is at -0.4 relative to it.
            currentArrow.transform.localPosition = new Vector3(currentArrow.transform.localPosition.x,
                diffYToTrippleArrow / 2, 0.0f);
            currentArrow1 = Arrow.Spawn();

            currentArrow1.GetComponent<ArrowController>().OnPreStart(stickMan.ID);
            currentArrow1.transform.parent = currentArrow.transform;
            currentArrow1.transform.localPosition = new Vector3(0, -diffYToTrippleArrow, 0);
            currentArrow1.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow1.transform.localScale = Vector3.one;
        }
        else if (isDoubleArrowDiscrete)
        {
            // A single extra arrow is stacked on the main one for FireDoubleArrowDiscrete to
            // launch later.
            currentArrow1 = Arrow.Spawn();
            currentArrow1.GetComponent<ArrowController>().OnPreStart(stickMan.ID);
            currentArrow1.transform.parent = currentArrow.transform;
            currentArrow1.transform.localPosition = Vector3.zero;
            currentArrow1.transform.localRotation = Quaternion.Euler(Vector3.zero);
            currentArrow1.transform.localScale = Vector3.one;
        }

        // The null checks let the same element code serve modes that spawn zero, one or two
        // extras. Fire, ice and bomb also call OnAddItem on every arrow.
        if (isFireArrow)
        {
            if (currentArrow1 != null)
            {
                currentArrow1.GetComponent<ArrowController>().isFireArrow = true;
                currentArrow1.GetComponent<ArrowController>().OnAddItem();
            }

            if (currentArrow2 != null)
            {
                currentArrow2.GetComponent<ArrowController>().isFireArrow = true;
                currentArrow2.GetComponent<ArrowController>().OnAddItem();
            }

            currentArrow.GetComponent<ArrowController>().isFireArrow = true;
            currentArrow.GetComponent<ArrowController>().OnAddItem();
        }
        else if (isIceArrow)
        {
            if (currentArrow1 != null)
            {
                currentArrow1.GetComponent<ArrowController>().isIceArrow = true;
                currentArrow1.GetComponent<ArrowController>().OnAddItem();
            }

            if (currentArrow2 != null)
            {
                currentArrow2.GetComponent<ArrowController>().isIceArrow = true;
                currentArrow2.GetComponent<ArrowController>().OnAddItem();
            }

            currentArrow.GetComponent<ArrowController>().isIceArrow = true;
            currentArrow.GetComponent<ArrowController>().OnAddItem();
        }
        else if (isBombArrow)
        {
            if (currentArrow1 != null)
            {
                currentArrow1.GetComponent<ArrowController>().isBombArrow = true;
                currentArrow1.GetComponent<ArrowController>().OnAddItem();
            }

            if (currentArrow2 != null)
            {
                currentArrow2.GetComponent<ArrowController>().isBombArrow = true;
                currentArrow2.GetComponent<ArrowController>().OnAddItem();
            }

            currentArrow.GetComponent<ArrowController>().isBombArrow = true;
            currentArrow.GetComponent<ArrowController>().OnAddItem();
        }
        else if (isBindArrow)
        {
            // Bind and stun only set the flag on each arrow; no OnAddItem call is made for them.
            if (currentArrow1 != null)
            {
                currentArrow1.GetComponent<ArrowController>().isBindArrow = true;
            }

            if (currentArrow2 != null)
            {
                currentArrow2.GetComponent<ArrowController>().isBindArrow = true;
            }

            currentArrow.GetComponent<ArrowController>().isBindArrow = true;
        }
        else if (isStunArrow)
        {
            if (currentArrow1 != null)
            {
                currentArrow1.GetComponent<ArrowController>().isStun = true;
            }

            if (currentArrow2 != null)
            {
                currentArrow2.GetComponent<ArrowController>().isStun = true;
            }

            currentArrow.GetComponent<ArrowController>().isStun = true;
        }
    }

    /// <summary>
    /// Player aiming step, called for each drag update.
    /// </summary>
    public void ContinueDraw(Vector3 diff)
    {
        // Drags of length 0.2 or less are ignored entirely: no sound, no pose change and no
        // preview.
        if (diff.magnitude > 0.2f)
        {

            if (countKeoCung == 0)
            {
                SoundAndAudioManager.instance.SetAudioHuman(stickMan.GetComponent<AudioSource>(),
                    SoundAndAudioManager.instance.keoCung);
            }

            countKeoCung++;
            // The aim points opposite to the drag, so pulling back aims forward. A drag of (-1,
            // -1) gives Atan2(1, 1), which is 45°.
            float angleFire = Mathf.Atan2(-diff.y, -diff.x);
            if (stickMan.directionFire == DirectionFire.Right)
            {
                // When facing right and the drag also goes right, x is mirrored so the aim still
                // points right. For example, diff (1, 1) gives -45° instead of -135°.
                if (diff.x > 0)
                {
                    angleFire = Mathf.Atan2(-diff.y, diff.x);
                }

                // The angle is clamped to ±maxAngleFire. With a limit of 60, an angle of 70°
                // becomes 60° and -80° becomes -60°.
                if (angleFire > Manager.instance.maxAngleFire * Mathf.Deg2Rad)
                {
                    angleFire = Manager.instance.maxAngleFire * Mathf.Deg2Rad;
                }
                else if (angleFire < -Manager.instance.maxAngleFire * Mathf.Deg2Rad)
                {
                    angleFire = -Manager.instance.maxAngleFire * Mathf.Deg2Rad;
                }
            }
            else
            {
                // Facing left, the angles lie near ±180°, so the clamp pushes them away from 0.
                // With a limit of 60, 100° becomes 120° and -100° becomes -120°.
                if (diff.x < 0)
                {
                    angleFire = Mathf.Atan2(-diff.y, diff.x);
                }

                if (angleFire < Mathf.PI - Manager.instance.maxAngleFire * Mathf.Deg2Rad && angleFire > 0)
                {
                    angleFire = Mathf.PI - Manager.instance.maxAngleFire * Mathf.Deg2Rad;
                }
                else if (angleFire > -Mathf.PI + Manager.instance.maxAngleFire * Mathf.Deg2Rad && angleFire < 0)
                {
                    angleFire = -Mathf.PI + Manager.instance.maxAngleFire * Mathf.Deg2Rad;
                }
            }

            Vector3 middlePos = new Vector3(radiusBowRotate * Mathf.Cos(angleFire) + stickMan.chest.position.x,
                radiusBowRotate * Mathf.Sin(angleFire) + stickMan.chest.position.y, 0);
            
            // Rotating centre to the aim angle comes first; the torso_target's world position read
            // next is what feeds the bone.
            stickMan.centre.localEulerAngles = new Vector3(0, 0, angleFire * Mathf.Rad2Deg);
            middlePos = stickMan.torso_target.transform.position;
            // The target is converted into the skeleton's local space. When the skeleton is
            // flipped, x is negated so the bone lands on the matching side.
            Vector3 where = stickMan.skeletonAnimController.skeletonAnimation.transform
                .InverseTransformPoint(middlePos);
            if (stickMan.skeletonAnimController.skeletonAnimation.Skeleton.FlipX)
            {
                where.x *= -1;
            }
            stickMan.bone.SetPosition(where);
            
            // Only the player's drag redraws the preview dots.
            CaculateHintFire(diff, angleFire);
        }
    }

    /// <summary>
    /// Aiming step for non-player shooters. Unlike ContinueDraw, it has no 0.2 length threshold and
    /// draws no preview.
    /// </summary>
    public void EnemyContinueDraw(Vector3 diff)
    {
        if (countKeoCung == 0)
        {
            SoundAndAudioManager.instance.SetAudioHuman(stickMan.GetComponent<AudioSource>(),
                SoundAndAudioManager.instance.keoCung);
        }

        countKeoCung++;
        float angleFire = Mathf.Atan2(-diff.y, -diff.x);
        if (stickMan.directionFire == DirectionFire.Right)
        {
            // Facing right, any angle past ±90° is turned half a circle. For example, diff (1, -1)
            // gives 135°, which becomes 315°, the same as -45°. This side has no maxAngleFire
            // clamp.
            if (Mathf.Abs(angleFire * Mathf.Rad2Deg) > 90)
            {
                angleFire += Mathf.PI;
            }
        }
        else
        {
            // Facing left uses the same ±(180° - maxAngleFire) clamp as the player.
            if (angleFire < Mathf.PI - Manager.instance.maxAngleFire * Mathf.Deg2Rad && angleFire > 0)
            {
                angleFire = Mathf.PI - Manager.instance.maxAngleFire * Mathf.Deg2Rad;
            }
            else if (angleFire > -Mathf.PI + Manager.instance.maxAngleFire * Mathf.Deg2Rad && angleFire < 0)
            {
                angleFire = -Mathf.PI + Manager.instance.maxAngleFire * Mathf.Deg2Rad;
            }
        }

        Vector3 middlePos = new Vector3(radiusBowRotate * Mathf.Cos(angleFire) + stickMan.chest.position.x,
            radiusBowRotate * Mathf.Sin(angleFire) + stickMan.chest.position.y, 0);
        stickMan.centre.localEulerAngles = new Vector3(0, 0, angleFire * Mathf.Rad2Deg);
        middlePos = stickMan.torso_target.transform.position;
        Vector3 where =
            stickMan.skeletonAnimController.skeletonAnimation.transform.InverseTransformPoint(middlePos);
        if (stickMan.skeletonAnimController.skeletonAnimation.Skeleton.FlipX)
        {
            where.x *= -1;
        }

        stickMan.bone.SetPosition(where);
    }

    /// <summary>
    /// Launches the nocked arrows from the final drag vector. If the drag is too short, it cancels
    /// the draw and leaves the arrow nocked.
    /// </summary>
    public void FireArrow(Vector3 diff, bool isAuto = false)
    {
        if (diff.magnitude > 0.2f)
        {
                
            SoundAndAudioManager.instance.SetAudioHuman(stickMan.audioSource, SoundAndAudioManager.instance.fire);

            // Extra arrows are reparented to arrowParent, so each flies on its own instead of
            // following the main arrow.
            currentArrow.transform.parent = stickMan.arrowParent;
            if (isTrippleArrowTogether || isTrippleArrowDiscrete)
            {
                currentArrow1.transform.parent = stickMan.arrowParent;
                currentArrow2.transform.parent = stickMan.arrowParent;
            }
            else if (isDoubleArrowTogether || isDoubleArrowDiscrete)
            {
                currentArrow1.transform.parent = stickMan.arrowParent;
            }

            float angleFire = Mathf.Atan2(-diff.y, -diff.x);

            if (stickMan.directionFire == DirectionFire.Right)
            {
                // Non-player shooters use the same half-turn rule as EnemyContinueDraw. The player
                // uses the mirror-and-clamp rule from ContinueDraw, so the launch angle matches
                // the preview.
                if (stickMan.typeStickMan != TypeStickMan.Player)
                {
                    if (Mathf.Abs(angleFire * Mathf.Rad2Deg) > 90)
                    {
                        angleFire += Mathf.PI;
                    }
                }
                else
                {
                    if (diff.x > 0)
                    {
                        angleFire = Mathf.Atan2(-diff.y, diff.x);
                    }

                    if (angleFire > Manager.instance.maxAngleFire * Mathf.Deg2Rad)
                    {
                        angleFire = Manager.instance.maxAngleFire * Mathf.Deg2Rad;
                    }
                    else if (angleFire < -Manager.instance.maxAngleFire * Mathf.Deg2Rad)
                    {
                        angleFire = -Manager.instance.maxAngleFire * Mathf.Deg2Rad;
                    }
                }
            }
            else
            {
                // Facing left, only the player mirrors x, but every shooter gets the clamp.
                if (stickMan.typeStickMan == TypeStickMan.Player && diff.x < 0)
                {
                    angleFire = Mathf.Atan2(-diff.y, diff.x);
                }

                if (angleFire < Mathf.PI - Manager.instance.maxAngleFire * Mathf.Deg2Rad && angleFire > 0)
                {
                    angleFire = Mathf.PI - Manager.instance.maxAngleFire * Mathf.Deg2Rad;
                }
                else if (angleFire > -Mathf.PI + Manager.instance.maxAngleFire * Mathf.Deg2Rad && angleFire < 0)
                {
                    angleFire = -Mathf.PI + Manager.instance.maxAngleFire * Mathf.Deg2Rad;
                }
            }


            float force = 0;
            if (diff.magnitude > maxForce)
            {
                force = maxForce;
            }
            else
            {
                force = diff.magnitude;
            }

            // Vertical speed is tan(angle) times horizontal speed, so the velocity points along
            // the aim. With force 2, ratio 5 and 30°, horizontal is 10 and vertical is about 5.77.
            // Facing left negates both. For 150°, tan is -0.577, so horizontal is -10 and vertical
            // is +5.77, which is up and to the left.
            if (stickMan.directionFire == DirectionFire.Right)
            {
                currentArrow.GetComponent<ArrowController>().horizontalSpeed = force * ratioPerForce;
                currentArrow.GetComponent<ArrowController>().verticalSpeed = Mathf.Tan(angleFire) * force *
                    ratioPerForce;
            }
            else
            {
                currentArrow.GetComponent<ArrowController>().horizontalSpeed = -force * ratioPerForce;
                currentArrow.GetComponent<ArrowController>().verticalSpeed = -Mathf.Tan(angleFire) * force *
                    ratioPerForce;
            }

            // A stunned shooter deals half damage with every arrow it fires, here and in the
            // discrete coroutines.
            if (stickMan.isStun)
            {
                currentArrow.GetComponent<ArrowController>().OnStart(damage / 2, timeFire, timeFreeze, false);
            }
            else
            {
                currentArrow.GetComponent<ArrowController>().OnStart(damage, timeFire, timeFreeze, false);
            }


            // Extras in the together modes launch in the same frame as the main arrow. They keep
            // its horizontal speed and shift its vertical speed by ±diffAngleToTrippleArrow, so
            // the shots fan out.
            if (isTrippleArrowTogether)
            {
                if (stickMan.directionFire == DirectionFire.Right)
                {
                    currentArrow1.GetComponent<ArrowController>().horizontalSpeed = force * ratioPerForce;
                    currentArrow1.GetComponent<ArrowController>().verticalSpeed = Mathf.Tan(angleFire) *
                                                                                  force * ratioPerForce +
                                                                                  diffAngleToTrippleArrow;
                    currentArrow2.GetComponent<ArrowController>().horizontalSpeed = force * ratioPerForce;
                    currentArrow2.GetComponent<ArrowController>().verticalSpeed = Mathf.Tan(angleFire) *
                                                                                  force * ratioPerForce -
                                                                                  diffAngleToTrippleArrow;
                }
                else
                {
                    currentArrow1.GetComponent<ArrowController>().horizontalSpeed = -force * ratioPerForce;
                    currentArrow1.GetComponent<ArrowController>().verticalSpeed = -Mathf.Tan(angleFire) *
                                                                                  force * ratioPerForce +
                                                                                  diffAngleToTrippleArrow;
                    currentArrow2.GetComponent<ArrowController>().horizontalSpeed = -force * ratioPerForce;
                    currentArrow2.GetComponent<ArrowController>().verticalSpeed = -Mathf.Tan(angleFire) *
                                                                                  force * ratioPerForce -
                                                                                  diffAngleToTrippleArrow;
                }

                if (stickMan.isStun)
                {
                    currentArrow1.GetComponent<ArrowController>().OnStart(damage / 2, timeFire, timeFreeze, false);
                    currentArrow2.GetComponent<ArrowController>().OnStart(damage / 2, timeFire, timeFreeze, false);
                }
                else
                {
                    currentArrow1.GetComponent<ArrowController>().OnStart(damage, timeFire, timeFreeze, false);
                    currentArrow2.GetComponent<ArrowController>().OnStart(damage, timeFire, timeFreeze, false);
                }
                fireArrowDicrete = StartCoroutine(FireArrow());
            }
            else if (isTrippleArrowDiscrete)
            {
                // In the discrete modes, the extras are launched later by the coroutine, 0.1 s
                // apart, at the same angle and speed as the main arrow.
                fireArrowDicrete = StartCoroutine(FireTrippleArrowDiscrete(angleFire, force));
            }
            else if (isDoubleArrowTogether)
            {
                if (stickMan.directionFire == DirectionFire.Right)
                {
                    currentArrow1.GetComponent<ArrowController>().horizontalSpeed = force * ratioPerForce;
                    // The single extra in double-together mode drops 1.5 times the spread below
                    // the main arrow's vertical speed.
                    currentArrow1.GetComponent<ArrowController>().verticalSpeed = Mathf.Tan(angleFire) *
                                                                                  force * ratioPerForce -
                                                                                  diffAngleToTrippleArrow * 1.5f;
                }
                else
                {
                    currentArrow1.GetComponent<ArrowController>().horizontalSpeed = -force * ratioPerForce;
                    currentArrow1.GetComponent<ArrowController>().verticalSpeed = -Mathf.Tan(angleFire) *
                                                                                  force * ratioPerForce -
                                                                                  diffAngleToTrippleArrow * 1.5f;
                }

                if (stickMan.isStun)
                {
                    currentArrow1.GetComponent<ArrowController>().OnStart(damage / 2, timeFire, timeFreeze, false);
                }
                else
                {
                    currentArrow1.GetComponent<ArrowController>().OnStart(damage, timeFire, timeFreeze, false);
                }
                fireArrowDicrete = StartCoroutine(FireArrow());
            }
            else if (isDoubleArrowDiscrete)
            {
                fireArrowDicrete = StartCoroutine(FireDoubleArrowDiscrete(angleFire, force));
            }
            else
            {
                fireArrowDicrete = StartCoroutine(FireArrow());
            }

            // Blocks further shots until the started coroutine sets canFire back to true.
            stickMan.canFire = false;
        }
        else
        {
            // The too-short branch only resets the animation. The arrows stay nocked and canFire
            // is left unchanged.
            stickMan.skeletonAnimController.ResetAnim();
            isInitial = true;
        }

        // Both branches clear the preview and restart the sound counter for the next draw.
        ClearHintFire();
        countKeoCung = 0;
    }
    /// <summary>
    /// Predicts where the arrow will be at fixed-timestep ticks 3 up to rangeArrow+2 and places a
    /// fading dot at each point. The same is done for the extra arrows in the together modes, so
    /// the player sees each path.
    /// </summary>
    public void CaculateHintFire(Vector3 diff, float angle)
    {
        int rangeArrow = range;
        rangeArrow = 5;
        // rangeSupport is one more than the dot count, so the fade factor 1 - i/rangeSupport never
        // reaches 0. With 5 dots, the factors are 1, 5/6, 4/6, 3/6 and 2/6.
        int rangeSupport = rangeArrow + 1;
        if (UIManager.instance.tutorial.activeSelf)
        {
            rangeArrow = 30;
            rangeSupport = rangeArrow + 1;
        }
        List<Vector3> poses = new List<Vector3>();
        List<Vector3> posesTripple1 = new List<Vector3>();
        List<Vector3> posesTripple2 = new List<Vector3>();

        float force = 0;
        // Uses the same force clamp as FireArrow, so the preview matches the real launch.
        if (diff.magnitude > maxForce)
        {
            force = maxForce;
        }
        else
        {
            force = diff.magnitude;
        }

        // Old dots are recycled first, so only the latest preview stays on screen.
        ClearHintFire();
        Vector2 vec = new Vector2();
        Vector2 vecTripple1 = new Vector2();
        Vector2 vecTripple2 = new Vector2();

        float g = GameController.instance.gravity;
        for (int i = 3; i < rangeArrow + 3; i++)
        {
            if (stickMan.directionFire == DirectionFire.Right)
            {
                vec = new Vector2(force * ratioPerForce, Mathf.Tan(angle) * force * ratioPerForce);
                // Position after i ticks is the start plus i*v*dt, minus g*dt²*i(i-1)/2. At i = 3,
                // the drop is 3*g*dt², which is the sum of 0, 1 and 2 gravity steps. This matches
                // an update that moves first and then adds gravity each tick.
                poses.Add(new Vector3(currentArrow.transform.position.x + i * vec.x * Time.fixedDeltaTime,
                    currentArrow.transform.position.y + i * vec.y * Time.fixedDeltaTime -
                    (i - 1) / 2f * g * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
            }
            else
            {
                vec = new Vector2(-force * ratioPerForce, -Mathf.Tan(angle) * force * ratioPerForce);
                poses.Add(new Vector3(currentArrow.transform.position.x + i * vec.x * Time.fixedDeltaTime,
                    currentArrow.transform.position.y + i * vec.y * Time.fixedDeltaTime -
                    (i - 1) / 2f * g * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
            }

            if (isTrippleArrowTogether)
            {
                // Extras are switched on while aiming. The two side lists are filled only in the
                // together modes, which keeps the indexing in the next loop in step with the poses
                // list.
                currentArrow1.SetActive(true);
                currentArrow2.SetActive(true);
                if (stickMan.directionFire == DirectionFire.Right)
                {
                    vecTripple1 = new Vector2(force * ratioPerForce,
                        Mathf.Tan(angle) * force * ratioPerForce + diffAngleToTrippleArrow);
                    posesTripple1.Add(new Vector3(
                        currentArrow.transform.position.x + i * vecTripple1.x * Time.fixedDeltaTime,
                        currentArrow.transform.position.y + i * vecTripple1.y * Time.fixedDeltaTime -
                        (i - 1) / 2f * g * i * Time.fixedDeltaTime * Time.fixedDeltaTime));

                    vecTripple2 = new Vector2(force * ratioPerForce,
                        Mathf.Tan(angle) * force * ratioPerForce - diffAngleToTrippleArrow);
                    posesTripple2.Add(new Vector3(
                        currentArrow.transform.position.x + i * vecTripple2.x * Time.fixedDeltaTime,
                        currentArrow.transform.position.y + i * vecTripple2.y * Time.fixedDeltaTime -
                        (i - 1) / 2f * g * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
                }
                else
                {
                    vecTripple1 = new Vector2(-force * ratioPerForce,
                        -Mathf.Tan(angle) * force * ratioPerForce + diffAngleToTrippleArrow);
                    posesTripple1.Add(new Vector3(
                        currentArrow.transform.position.x + i * vecTripple1.x * Time.fixedDeltaTime,
                        currentArrow.transform.position.y + i * vecTripple1.y * Time.fixedDeltaTime -
                        (i - 1) / 2f * g * i * Time.fixedDeltaTime * Time.fixedDeltaTime));

                    vecTripple2 = new Vector2(-force * ratioPerForce,
                        -Mathf.Tan(angle) * force * ratioPerForce - diffAngleToTrippleArrow);
                    posesTripple2.Add(new Vector3(
                        currentArrow.transform.position.x + i * vecTripple2.x * Time.fixedDeltaTime,
                        currentArrow.transform.position.y + i * vecTripple2.y * Time.fixedDeltaTime -
                        (i - 1) / 2f * g * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
                }
            }
            else if (isDoubleArrowTogether)
            {
                currentArrow1.SetActive(true);
                if (stickMan.directionFire == DirectionFire.Right)
                {
                    vecTripple1 = new Vector2(force * ratioPerForce,
                        Mathf.Tan(angle) * force * ratioPerForce - diffAngleToTrippleArrow * 1.5f);
                    posesTripple1.Add(new Vector3(
                        currentArrow.transform.position.x + i * vecTripple1.x * Time.fixedDeltaTime,
                        currentArrow.transform.position.y + i * vecTripple1.y * Time.fixedDeltaTime -
                        (i - 1) / 2f * g * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
                }
                else
                {
                    vecTripple1 = new Vector2(-force * ratioPerForce,
                        -Mathf.Tan(angle) * force * ratioPerForce - diffAngleToTrippleArrow * 1.5f);
                    posesTripple1.Add(new Vector3(
                        currentArrow.transform.position.x + i * vecTripple1.x * Time.fixedDeltaTime,
                        currentArrow.transform.position.y + i * vecTripple1.y * Time.fixedDeltaTime -
                        (i - 1) / 2f * g * i * Time.fixedDeltaTime * Time.fixedDeltaTime));
                }
            }
        }

        for (int i = 0; i < poses.Count; i++)
        {
            GameObject dot = Manager.instance.hintFire.Spawn(Manager.instance.poolTF, poses[i], Quaternion.identity);
            // Dots shrink from a 0.75 scale as i grows. Color.black times the factor also scales
            // alpha, so later dots fade out as well as shrink.
            dot.transform.GetChild(0).localScale =
                new Vector3(0.75f, 0.75f, 1) * (1 - (float)i / rangeSupport);
            dot.transform.GetChild(0).GetComponent<SpriteRenderer>().color =
                Color.black * (1 - (float)i / rangeSupport);
            if (isTrippleArrowTogether)
            {
                GameObject dot1 = Manager.instance.hintFire.Spawn(Manager.instance.poolTF, posesTripple1[i],
                    Quaternion.identity);
                dot1.transform.GetChild(0).localScale =
                    new Vector3(0.75f, 0.75f, 1) * (1 - (float)i / rangeSupport);
                dot1.transform.GetChild(0).GetComponent<SpriteRenderer>().color =
                    Color.black * (1 - (float)i / rangeSupport);
                GameObject dot2 = Manager.instance.hintFire.Spawn(Manager.instance.poolTF, posesTripple2[i],
                    Quaternion.identity);
                dot2.transform.GetChild(0).localScale =
                    new Vector3(0.75f, 0.75f, 1) * (1 - (float)i / rangeSupport);
                dot2.transform.GetChild(0).GetComponent<SpriteRenderer>().color =
                    Color.black * (1 - (float)i / rangeSupport);
            }
            else if (isDoubleArrowTogether)
            {
                GameObject dot1 = Manager.instance.hintFire.Spawn(Manager.instance.poolTF, posesTripple1[i],
                    Quaternion.identity);
                dot1.transform.GetChild(0).localScale =
                    new Vector3(0.75f, 0.75f, 1) * (1 - (float)i / rangeSupport);
                dot1.transform.GetChild(0).GetComponent<SpriteRenderer>().color =
                    Color.black * (1 - (float)i / rangeSupport);
            }
        }
    }

    public void OnPreStart()
    {
        // Keeps the bow out of physics while it is held. ReleaseBow turns simulation back on.
        rigid.simulated = false;
    }

    /// <summary>
    /// Player setup. Damage is the current skin's base, plus the upgrade bonus only when that
    /// skin's bow level is above 0.
    /// </summary>
    public void OnStart()
    {
        damage = GameController.instance.skins[GameController.instance.currentSkin].damage;
        if (UpgradeManager.instance.bowLevel[GameController.instance.currentSkin] > 0)
        {
            damage += UpgradeManager.instance.GetDamageUpgrade(GameController.instance.currentSkin);
        }

        isInitial = true;
        // The radius must be measured before BeginBowDraw so that aiming can use it.
        radiusBowRotate = Vector3.Distance(stickMan.chest.position, stickMan.torso_target.position);
        BeginBowDraw();
    }

    /// <summary>
    /// Setup with a given damage. For a boss, the multi-arrow mode is chosen by level: below 30 a
    /// single arrow, 30 to 49 double discrete, 50 to 69 double together, 70 to 89 triple discrete,
    /// and 90 or more triple together. Other shooters keep their flags, and element flags are never
    /// touched.
    /// </summary>
    public void OnStart(float damage)
    {
        this.damage = damage;
        if (stickMan.typeStickMan == TypeStickMan.Boss)
        {
            if (GameController.instance.level < 30)
            {
                isTrippleArrowDiscrete = false;
                isTrippleArrowTogether = false;
                isDoubleArrowDiscrete = false;
                isDoubleArrowTogether = false;
            }
            else if (GameController.instance.level < 50)
            {
                isTrippleArrowDiscrete = false;
                isTrippleArrowTogether = false;
                isDoubleArrowDiscrete = true;
                isDoubleArrowTogether = false;
            }
            else if (GameController.instance.level < 70)
            {
                isTrippleArrowDiscrete = false;
                isTrippleArrowTogether = false;
                isDoubleArrowDiscrete = false;
                isDoubleArrowTogether = true;
            }
            else if (GameController.instance.level < 90)
            {
                isTrippleArrowDiscrete = true;
                isTrippleArrowTogether = false;
                isDoubleArrowDiscrete = false;
                isDoubleArrowTogether = false;
            }
            else
            {
                isTrippleArrowDiscrete = false;
                isTrippleArrowTogether = true;
                isDoubleArrowDiscrete = false;
                isDoubleArrowTogether = false;
            }
        }

        isInitial = true;
        radiusBowRotate = Vector3.Distance(stickMan.chest.position, stickMan.torso_target.position);
        BeginBowDraw();
    }

    public void ClearHintFire()
    {
        // Recycles every child of the shared pool transform tagged "HintFire", no matter which
        // shooter spawned it.
        foreach (Transform child in Manager.instance.poolTF)
        {
            if (child.CompareTag("HintFire"))
            {
                child.gameObject.Recycle();
            }
        }
    }

    public void RespawnArrow()
    {
        // canFire is set before the new arrow is nocked.
        stickMan.canFire = true;
        BeginBowDraw();
    }

    /// <summary>
    /// Drops the bow after 0.1 s. Arrows not yet flying are unparented and made dynamic so they
    /// fall; only the main one is also marked isFree.
    /// </summary>
    public IEnumerator ReleaseBow()
    {
        yield return new WaitForSeconds(0.1f);
        drawingBow = false;
        transform.parent = null;
        rigid.simulated = true;
        if (currentArrow != null && !currentArrow.GetComponent<ArrowController>().isFly)
        {
            currentArrow.transform.parent = null;
            currentArrow.GetComponent<Rigidbody2D>().simulated = true;
            currentArrow.GetComponent<ArrowController>().isFree = true;
            currentArrow.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }

        if (currentArrow1 != null && !currentArrow1.GetComponent<ArrowController>().isFly)
        {
            currentArrow1.transform.parent = null;
            currentArrow1.GetComponent<Rigidbody2D>().simulated = true;
            currentArrow1.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }

        if (currentArrow2 != null && !currentArrow2.GetComponent<ArrowController>().isFly)
        {
            currentArrow2.transform.parent = null;
            currentArrow2.GetComponent<Rigidbody2D>().simulated = true;
            currentArrow2.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
    }

    /// <summary>
    /// Recycles only arrows still held (isFly false), then the bow itself. Arrows already in flight
    /// are left alone.
    /// </summary>
    public void OnEndGame()
    {
        if (currentArrow != null && !currentArrow.GetComponent<ArrowController>().isFly)
        {
            currentArrow.Recycle();
        }

        if (currentArrow1 != null && !currentArrow1.GetComponent<ArrowController>().isFly)
        {
            currentArrow1.Recycle();
        }

        if (currentArrow2 != null && !currentArrow2.GetComponent<ArrowController>().isFly)
        {
            currentArrow2.Recycle();
        }

        gameObject.Recycle();
    }

    /// <summary>
    /// The main arrow was launched in FireArrow, so its reference is dropped at once. After 0.1 s
    /// the first extra launches, and after another 0.1 s the second. The animation then resets, and
    /// 0.1 s later canFire returns, 0.3 s after the shot.
    /// </summary>
    public IEnumerator FireTrippleArrowDiscrete(float angle, float force)
    {
        currentArrow = null;
        yield return new WaitForSeconds(0.1f);
        if (stickMan.directionFire == DirectionFire.Right)
        {
            currentArrow1.GetComponent<ArrowController>().horizontalSpeed = force * ratioPerForce;
            currentArrow1.GetComponent<ArrowController>().verticalSpeed = Mathf.Tan(angle) *
                force * ratioPerForce;
        }
        else
        {
            currentArrow1.GetComponent<ArrowController>().horizontalSpeed = -force * ratioPerForce;
            currentArrow1.GetComponent<ArrowController>().verticalSpeed = -Mathf.Tan(angle) *
                force * ratioPerForce;
        }

        if (stickMan.isStun)
        {
            currentArrow1.GetComponent<ArrowController>().OnStart(damage / 2, timeFire, timeFreeze, false);
        }
        else
        {
            currentArrow1.GetComponent<ArrowController>().OnStart(damage, timeFire, timeFreeze, false);
        }

        // Each reference is nulled right after its launch, so OnEndGame and ReleaseBow no longer
        // treat that arrow as held.
        currentArrow1 = null;
        yield return new WaitForSeconds(0.1f);

        if (stickMan.directionFire == DirectionFire.Right)
        {
            currentArrow2.GetComponent<ArrowController>().horizontalSpeed = force * ratioPerForce;
            currentArrow2.GetComponent<ArrowController>().verticalSpeed = Mathf.Tan(angle) *
                force * ratioPerForce;
        }
        else
        {
            currentArrow2.GetComponent<ArrowController>().horizontalSpeed = -force * ratioPerForce;
            currentArrow2.GetComponent<ArrowController>().verticalSpeed = -Mathf.Tan(angle) *
                force * ratioPerForce;
        }

        if (stickMan.isStun)
        {
            currentArrow2.GetComponent<ArrowController>().OnStart(damage / 2, timeFire, timeFreeze, false);
        }
        else
        {
            currentArrow2.GetComponent<ArrowController>().OnStart(damage, timeFire, timeFreeze, false);
        }

        currentArrow2 = null;
        stickMan.skeletonAnimController.OnReset();
        yield return new WaitForSeconds(0.1f);
        stickMan.canFire = true;
        // Only a living player gets the next arrow automatically. Other shooters are given one
        // through RespawnArrow or OnStart.
        if (stickMan.typeStickMan == TypeStickMan.Player && !stickMan.isDie)
        {
            stickMan.GetComponent<PlayerController>().isClick = false;
            BeginBowDraw();
            isInitial = true;
        }
    }

    /// <summary>
    /// Same pattern as the triple version with one extra arrow, launched 0.1 s after the main one.
    /// canFire returns 0.2 s after the shot.
    /// </summary>
    public IEnumerator FireDoubleArrowDiscrete(float angle, float force)
    {
        currentArrow = null;
        yield return new WaitForSeconds(0.1f);
        if (stickMan.directionFire == DirectionFire.Right)
        {
            currentArrow1.GetComponent<ArrowController>().horizontalSpeed = force * ratioPerForce;
            currentArrow1.GetComponent<ArrowController>().verticalSpeed = Mathf.Tan(angle) *
                force * ratioPerForce;
        }
        else
        {
            currentArrow1.GetComponent<ArrowController>().horizontalSpeed = -force * ratioPerForce;
            currentArrow1.GetComponent<ArrowController>().verticalSpeed = -Mathf.Tan(angle) *
                force * ratioPerForce;
        }

        if (stickMan.isStun)
        {
            currentArrow1.GetComponent<ArrowController>().OnStart(damage / 2, timeFire, timeFreeze, false);
        }
        else
        {
            currentArrow1.GetComponent<ArrowController>().OnStart(damage, timeFire, timeFreeze, false);
        }

        currentArrow1 = null;
        stickMan.skeletonAnimController.OnReset();
        yield return new WaitForSeconds(0.1f);
        stickMan.canFire = true;
        currentArrow2 = null;
        if (stickMan.typeStickMan == TypeStickMan.Player && !stickMan.isDie)
        {
            stickMan.GetComponent<PlayerController>().isClick = false;
            BeginBowDraw();
            isInitial = true;
        }
    }

    /// <summary>
    /// Used for single shots and the together modes, where every arrow already launched in
    /// FireArrow. After 0.1 s it clears all three references, allows firing, and re-nocks for a
    /// living player.
    /// </summary>
    public IEnumerator FireArrow()
    {
        stickMan.skeletonAnimController.OnReset();
        yield return new WaitForSeconds(0.1f);
        stickMan.canFire = true;
        currentArrow = null;
        currentArrow1 = null;
        currentArrow2 = null;
        if (stickMan.typeStickMan == TypeStickMan.Player && !stickMan.isDie)
        {
            stickMan.GetComponent<PlayerController>().isClick = false;
            BeginBowDraw();
            isInitial = true;
        }
    }
}
