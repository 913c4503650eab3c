/// <summary>
/// Kind of a daily mission; DailyMissionManager picks the counter and the icon by it.
/// </summary>
public enum DailyMission
{
    PassNLevel,
    UseNHeal,
    UseNShield,
    UseNBreakShied,
    UseNBuffArrow,
    WatchAdsNTimes,
    WinAbsoluteNTime,
    Headshot,
    UpgradeDamage,
    UpgradeHealth
}
