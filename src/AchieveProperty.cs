/// <summary>
/// A counter that achievements are measured against.
/// </summary>
public class AchieveProperty {
    public EnumAchievePropertyType PropertyType;
    public int? CurrentCount = 0;

    public AchieveProperty(EnumAchievePropertyType type) {
        PropertyType = type;
    }
}
