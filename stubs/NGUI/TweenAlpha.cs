// Stand-in for NGUI's TweenAlpha: tweens the alpha of the UIWidget on the same object.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Apply(float t)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = from + (to - from) * t;
    }
}
