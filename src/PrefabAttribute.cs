using System;

/// <summary>
/// Names the Resources prefab that MBSingleton instantiates for the class; persistent keeps it
/// across scene loads.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class PrefabAttribute : Attribute {
    public readonly string name;
    public readonly bool persistent;

    public PrefabAttribute(string name, bool persistent = false) {
        this.name = name;
        this.persistent = persistent;
    }
}
