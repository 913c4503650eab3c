// Stand-in for NGUI's UIWidget: the base of drawn UI elements, holding the tint colour; alpha is the colour's alpha.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}
