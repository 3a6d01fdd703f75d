using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Stands in for the platform's achievement service, which this build has none of: unlocked
/// achievements and the counters live in memory for the run of the program.
/// </summary>
public static class AchievementController {
    static HashSet<string> unlocked = new HashSet<string>();

    public static List<AchieveProperty> AchieveProperties =
        Enum.GetValues(typeof(EnumAchievePropertyType)).Cast<EnumAchievePropertyType>()
            .Select(t => new AchieveProperty(t)).ToList();

    /// <summary>
    /// Unlocking again does nothing.
    /// </summary>
    public static void UnLockAchieve(string id) {
        unlocked.Add(id);
    }

    public static bool IsUnlocked(string id) {
        return unlocked.Contains(id);
    }

    public static void UpdatePropertyOne(EnumAchievePropertyType type) {
        UpdateProperty(type, 1);
    }

    /// <summary>
    /// Adds value to the counter.
    /// </summary>
    public static void UpdateProperty(EnumAchievePropertyType type, int value) {
        AchieveProperties.First(t => t.PropertyType == type).CurrentCount += value;
    }
}
