// Stand-in for NGUI's UIGrid: Reposition lays the active children out in one column, cellHeight apart, from the top down.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 100f;

    public void Reposition()
    {
        int row = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(0f, -row * cellHeight, 0f);
            row++;
        }
    }
}
