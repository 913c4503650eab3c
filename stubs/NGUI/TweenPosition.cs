// Stand-in for NGUI's TweenPosition: tweens the transform's localPosition.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float t)
    {
        transform.localPosition = from + (to - from) * t;
    }
}
