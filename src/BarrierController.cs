/*
 * Moves a barrier up and down around the camera's y, within maxMoveDistance each way, at speedMove
 * units per second. It starts spinning at speedRotate once it has turned upward ten times. OnStart
 * puts it back at the camera with no spin and a cleared count.
 */
using UnityEngine;

public class BarrierController : MonoBehaviour
{
    [SerializeField]
    private float speedMove;
    [SerializeField]
    private float maxMoveDistance;

    private bool isRotate;
    [SerializeField]
    private float speedRotate;

    private Vector3 dirMove;
    private int countMove;

    private void Awake() {
        dirMove = Vector3.down;
        countMove = 0;
    }

    public void OnStart()
    {
        countMove = 0;
        isRotate = false;
        transform.position = Camera.main.transform.position;
        transform.rotation = Quaternion.identity;
    }

    private void Update()
    {
        Move(Time.deltaTime * speedMove);

        if(isRotate)
        {
            transform.Rotate(new Vector3(0,0,Time.smoothDeltaTime*speedRotate));
        }
    }

    public void Move(float speed)
    {
        // Example: camera at y 0 and maxMoveDistance 3: the barrier reverses at -3 and 3 and spins
        // from its tenth turn at -3.
        if (transform.position.y <= Camera.main.transform.position.y - maxMoveDistance)
        {
            // Counted once per turn, on the frame the barrier turns upward.
            if (dirMove != Vector3.up)
            {
                countMove +=1;
            }
            dirMove = Vector3.up;
            if(countMove >= 10)
            {
                isRotate = true;
            }
        }
        else if(transform.position.y >= Camera.main.transform.position.y+maxMoveDistance)
        {
            dirMove = Vector3.down;
        }

        transform.position = new Vector3(transform.position.x,transform.position.y+(dirMove.y * speed),0);
    }
}
