/*
 * Runs the rain-of-arrows buff. It spawns arrows from the current bow skin under each child group
 * and places the launcher on one side of the player's facing. It then fires them one by one on a
 * path aimed at the first living enemy, or at the player. Reset separately runs a five-second
 * cooldown on the buff button mask and clears isActive when it ends. OnStart needs Start to have
 * run, because listArrow and startPosX are set there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RainArrow : MonoBehaviour
{
    public static RainArrow instance;

    float startPosX;
    public int countArrow;
    public bool isActive;

    List<ArrowController> listArrow;

    private void Awake()
    {
        // Only the first instance becomes the shared instance.
        if (instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        listArrow = new List<ArrowController>();
        startPosX = transform.position.x;
    }

    public void Reset ()
    {
        // Shows the mask at full fill, disables the buff collider and tweens the fill from 1 to 0
        // over 5 seconds. OnFinishTween waits the same 5 seconds.
        UIManager.instance.buffArrowMaskImgModeCampainPanel.gameObject.SetActive(true);
        UIManager.instance.buffArrowMaskImgModeCampainPanel.fillAmount = 1;
        UIManager.instance.buffArrowCollider.enabled = false;
        UIManager.instance.buffArrowMaskImgModeCampainPanel.GetComponent<TweenFill>().from = 1;
        UIManager.instance.buffArrowMaskImgModeCampainPanel.GetComponent<TweenFill>().to = 0;
        UIManager.instance.buffArrowMaskImgModeCampainPanel.GetComponent<TweenFill>().duration = 5;
        UIManager.instance.buffArrowMaskImgModeCampainPanel.GetComponent<TweenFill>().ResetToBeginning();
        UIManager.instance.buffArrowMaskImgModeCampainPanel.GetComponent<TweenFill>().PlayForward();
        StartCoroutine(OnFinishTween());
    }

    public IEnumerator OnFinishTween ()
    {
        yield return new WaitForSeconds(5f);
        isActive = false;
        UIManager.instance.SetBuffArrowTxt(false);
    }

    public void OnStart()
    {
        foreach (Transform arrowGroup in transform)
        {
            for (int i = 0; i < countArrow; i++)
            {
                // Every child transform is a group, and each group gets countArrow arrows, so 3
                // groups with countArrow 10 spawn 30.
                GameObject arrow = GameController.instance.skins[GameController.instance.currentSkin].arrow.Spawn(arrowGroup);

                // Only the first matching bow flag is copied to the arrow, checked in the order
                // fire, ice, bomb, bind; bind arrows skip OnAddItem.
                if (GameController.instance.skins[GameController.instance.currentSkin].bow.GetComponent<BowController>().isFireArrow)
                {
                    arrow.GetComponent<ArrowController>().isFireArrow = true;
                    arrow.GetComponent<ArrowController>().OnAddItem();
                }
                else if (GameController.instance.skins[GameController.instance.currentSkin].bow.GetComponent<BowController>().isIceArrow)
                {
                    arrow.GetComponent<ArrowController>().isIceArrow = true;
                    arrow.GetComponent<ArrowController>().OnAddItem();
                }
                else if (GameController.instance.skins[GameController.instance.currentSkin].bow.GetComponent<BowController>().isBombArrow)
                {
                    arrow.GetComponent<ArrowController>().isBombArrow = true;
                    arrow.GetComponent<ArrowController>().OnAddItem();
                }
                else if (GameController.instance.skins[GameController.instance.currentSkin].bow.GetComponent<BowController>().isBindArrow)
                {
                    arrow.GetComponent<ArrowController>().isBindArrow = true;
                }

                listArrow.Add(arrow.GetComponent<ArrowController>());
                arrow.GetComponent<ArrowController>().OnPreStart(0);
            }
        }

        // The launcher goes to -startPosX when the player faces right, otherwise to startPosX.
        if (Manager.instance.curDirOfPlayer == DirectionFire.Right)
        {
            transform.position = new Vector3(-startPosX, transform.position.y, transform.position.z);
        }
        else
        {
            transform.position = new Vector3(startPosX, transform.position.y, transform.position.z);
        }
        StartCoroutine(Active());
    }

    public IEnumerator Active()
    {
        // Vertical speed is computed once before the loop, so every arrow in one rain shares it.
        isActive = true;

        float speedVertical = CaculateSpeed();

        while (listArrow.Count > 0)
        {
            // Arrows fire in random order, one every 0.02 seconds; removing each fired arrow ends
            // the loop once all have fired.
            int rd = Random.Range(0, listArrow.Count);
            float speedHorizontal = 0;
            if (Manager.instance.curDirOfPlayer == DirectionFire.Right)
            {
                // The horizontal speed of -50 or 50 matches the value CaculateSpeed assumes.
                speedHorizontal = -50f;
            }
            else
            {
                speedHorizontal = 50f;
            }
            listArrow[rd].horizontalSpeed = speedHorizontal;
            listArrow[rd].verticalSpeed = speedVertical;
            listArrow[rd].OnStart(GameController.instance.skins[GameController.instance.currentSkin].bow.GetComponent<BowController>().damage, GameController.instance.skins[GameController.instance.currentSkin].bow.GetComponent<BowController>().timeFire, GameController.instance.skins[GameController.instance.currentSkin].bow.GetComponent<BowController>().timeFreeze, true);
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.rainArrow, listArrow[rd].GetComponent<AudioSource>());
            listArrow.RemoveAt(rd);
            yield return new WaitForSeconds(0.02f);
        }


    }

    /// <summary>
    /// Returns the vertical speed that lets an arrow moving horizontally at ±50 reach the target y
    /// when it reaches the x mirrored from the player. Returns 0 when there is no player or the
    /// player is dead.
    /// </summary>
    public float CaculateSpeed ()
	{
        float horizontalSpeedRainArrow = 0;

        if (Manager.instance.curDirOfPlayer == DirectionFire.Right)
        {
            horizontalSpeedRainArrow = -50;
        }
        else
        {
            horizontalSpeedRainArrow = 50;
        }
        float verticalSpeed = 0;
        float targetY = 0;
        int countAlive = 0;
        if (Manager.instance.player!=null&&!Manager.instance.player.isDie)
        {
            foreach (Transform col in Manager.instance.characterTF)
            {
                // Takes only the first living non-player stick man among characterTF's children;
                // each child's first child must have a StickManController.
                if (col.GetChild(0).GetComponent<StickManController>().typeStickMan != TypeStickMan.Player && !col.GetChild(0).GetComponent<StickManController>().isDie)
                {
                    targetY = col.GetChild(0).position.y;
                    countAlive++;
                    break;
                }
            }
            if ( countAlive > 0)
            {
                // time counts 0.02-second steps: the x gap to -player.x divided by the speed gives
                // seconds, and dividing by 0.02 gives steps. With the player at x=3, the launcher
                // at x=-8 and speed 50, that is 5/50 = 0.1 s, or 5 steps.
                float time = (-Manager.instance.player.transform.position.x - transform.position.x) / horizontalSpeedRainArrow / 0.02f;
                // Dividing the height gap by |time| gives units per step, and dividing by 0.02
                // again gives units per second. A target 4 units lower over 5 steps gives -0.8 per
                // step, or -40 per second.
                verticalSpeed = (targetY - transform.position.y) / Mathf.Abs(time) / 0.02f;
            }
            else
            {
                // With no living enemy, the player's own y is the target.
                float time = (-Manager.instance.player.transform.position.x - transform.position.x) / horizontalSpeedRainArrow / 0.02f;
                verticalSpeed = (Manager.instance.player.transform.position.y - transform.position.y) / Mathf.Abs(time) / 0.02f;
            }
            
        }

        return verticalSpeed;
	}
}
