// Stand-in for NGUI's TweenFill: tweens the fillAmount of the UISprite on the same object.
public class TweenFill : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Apply(float t)
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null) sprite.fillAmount = from + (to - from) * t;
    }
}
