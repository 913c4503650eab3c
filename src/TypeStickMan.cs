/// <summary>
/// Who a stick man is: the player, a creep or the boss.
/// </summary>
public enum TypeStickMan
{
    Player,
    Creep,
    Boss
}
