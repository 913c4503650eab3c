/*
 * Inspector references for one black-list row's icon, name and markers.
 */
using UnityEngine;

public class BlackListChildren : MonoBehaviour
{
    public Transform iconParent;
    public UILabel nameBlackList;
    public GameObject defeat, unDefeat;
}
