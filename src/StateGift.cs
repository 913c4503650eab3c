/// <summary>
/// State of the main panel's gift: waiting to be opened, or opened.
/// </summary>
public enum StateGift
{
    Idle,
    Open
}
