/// <summary>
/// Kind of an achievement, in the slot order of the achievement asset (see
/// AchievementManager.GetDiamondBonus).
/// </summary>
public enum Achievement
{
    ReachLevels,
    UnlockSkins,
    CompleteBlackList,
    PlayGameNTime,
    SpinLuckySpin,
    WatchAdsNTimes,
    RechargeNTime,
    UseHealNTime,
    KillNEnemy,
    HeadshotNTime,
    UseShieldNTime,
    UsePierceNTime,
    UseBuffArrowNTime,
    UpgradeDamageNTime,
    UpgradeHealthNTime
}
