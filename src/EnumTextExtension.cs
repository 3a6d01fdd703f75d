public static class EnumTextExtension {
    /// <summary>
    /// The localisation id, for LanguageManager.GetLocalize and GetLocalizeArray.
    /// </summary>
    public static int ToInt(this EnumText text) {
        return (int)text;
    }
}
