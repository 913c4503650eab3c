/*
 * Keeps an endless background going upward by leapfrogging three tiles spaced 60 units apart, and
 * stretches it to wider screens. Start either only stretches, in the loading scene, or places all
 * three tiles at y 60, hides two, and stretches. ResetBGUpdate, fed the camera's y, moves the next
 * tile 60 above the current one once the camera is within 30 below it. It hands over to that tile
 * once the camera passes the current tile's y.
 */
using UnityEngine;

public class BGController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later ones leave it unchanged.
    /// </summary>
    public static BGController instance;

    public Transform bgUpdate1;

    public Transform bgUpdate2;

    public Transform bgUpdate3;
    [SerializeField]
    private int curBgUpdate;
    [SerializeField]
    private bool isLoadingScene;
    public Transform bgFollowCam;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    private void Start() {
        if(isLoadingScene)
        {
            ResizeLoadingScene();
        }
        else
        {
            OnStart();
            Resize();
        }
    }


    public void OnStart()
    {
        bgUpdate1.position = new Vector3(0,60f,0);
        bgUpdate2.position = new Vector3(0,60f,0);
        bgUpdate3.position = new Vector3(0,60f,0);

        bgUpdate2.gameObject.SetActive(false);
        bgUpdate3.gameObject.SetActive(false);
        curBgUpdate = 1;
    }

    public void ResetBGUpdate(float posYCam)
    {
        switch (curBgUpdate)
        {


            case 1:

                // Example: tile 1 at y 60 and camera at 30 give 30 + 30 >= 60, so tile 2 goes to
                // 120 and shows; at camera 61 tile 2 becomes current.
                if (posYCam + 30 >= bgUpdate1.position.y)
                {

                    bgUpdate2.position = new Vector3(0, bgUpdate1.position.y + 60f, 0);
                    bgUpdate2.gameObject.SetActive(true);
                }
                if (posYCam > bgUpdate1.position.y)
                {

                    curBgUpdate = 2;
                }
                break;

            case 2:

                if (posYCam + 30 >= bgUpdate2.position.y)
                {

                    bgUpdate3.position = new Vector3(0, bgUpdate2.position.y + 60f, 0);
                    bgUpdate3.gameObject.SetActive(true);
                }
                if (posYCam > bgUpdate2.position.y)
                {

                    curBgUpdate = 3;
                }
                break;

            case 3:


                if (posYCam + 30 >= bgUpdate3.position.y)
                {

                    bgUpdate1.position = new Vector3(0, bgUpdate3.position.y + 60f, 0);
                    bgUpdate1.gameObject.SetActive(true);
                }
                if (posYCam > bgUpdate3.position.y)
                {

                    curBgUpdate = 1;
                }
                break;

        }

    }

    public void Resize()
    {
        // Stretches x only when the screen is wider than 0.5625 width per height: 1200×1920 gives
        // 0.625 / 0.5625 ≈ 1.11, and narrower screens keep scale 1.
        float widthPerHeight = (float)Screen.width / Screen.height;
        float stretchX = widthPerHeight / 0.5625f;
        if (stretchX > 1)
        {
            transform.localScale = new Vector3(stretchX, 1, 1);
            bgFollowCam.localScale = new Vector3(stretchX, 1, 1);
        }

    }

    public void ResizeLoadingScene()
    {
        float widthPerHeight = (float)Screen.width / Screen.height;
        float stretchX = widthPerHeight / 0.5625f;
        if (stretchX > 1)
        {
            transform.localScale = new Vector3(stretchX, 1, 1);
        }
    }
}
