/// <summary>
/// The values run 0, 1, 2 in the order written.
/// </summary>
public enum EnumAchievePropertyType {
    KillEnemyCount,
    DeadCount,
    SoulCount,
}
