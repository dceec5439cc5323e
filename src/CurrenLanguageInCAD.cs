namespace Rennetor.ComAddIn.AddIn
{
    /// <summary>
    /// The CAD program's interface languages. LocalizationHelper parses CAD language strings
    /// such as "german" or "chinese-simplified" to these names.
    /// </summary>
    public enum CurrenLanguageInCAD
    {
        ENGLISH,
        CHINESE,
        CHINESE_SIMPLIFIED,
        FRENCH,
        GERMAN,
        ITALIAN,
        JAPANESE,
        KOREAN,
        SPANISH
    }
}
