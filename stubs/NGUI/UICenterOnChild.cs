// Stand-in for NGUI's UICenterOnChild: sits on the scrolled content; CenterOn(t) shifts that content sideways at once so that t stands at world x 0.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public void CenterOn(Transform target)
    {
        if (target == null) return;
        Vector3 p = transform.position;
        transform.position = new Vector3(p.x - target.position.x, p.y, p.z);
    }
}
