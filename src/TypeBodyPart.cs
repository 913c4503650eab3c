/// <summary>
/// Which part of a stick man a BodyPart collider stands for.
/// </summary>
public enum TypeBodyPart
{
    Head,
    Body
}
