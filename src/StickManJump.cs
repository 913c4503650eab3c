using UnityEngine;

/// <summary>
/// Keys: A moves the player 10 units up, B kills the player, C kills Manager.instance.creep.
/// </summary>
public class StickManJump : MonoBehaviour
{
    private PlayerController stickMan;
    // Start is called before the first frame update
    void Start()
    {
        stickMan = GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            stickMan.Move(transform.position + new Vector3(0, 10, 0));
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            stickMan.OnDie(Vector2.zero);
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            Manager.instance.creep.OnDie(Vector2.zero);
        }
    }
}
