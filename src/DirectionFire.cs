/// <summary>
/// The side a stick man shoots towards.
/// </summary>
public enum DirectionFire
{
    Left,
    Right
}
