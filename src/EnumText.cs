/// <summary>
/// Ids of the localisation table; TEXT_nnn is id nnn.
/// </summary>
public enum EnumText {
    TEXT_078 = 78,
    TEXT_079 = 79,
    TEXT_080 = 80,
    TEXT_081 = 81,
}
