/*
 * MonoBehaviour exposing an inspector-assigned array of star transforms.
 */
using UnityEngine;

public class StarController : MonoBehaviour
{
    public Transform[] stars;
    public void OnStart()
    {

    }

    void Update()
    {

    }
}
