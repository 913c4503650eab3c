using System;

/// <summary>
/// One language of the language table: every text the screens show in that language.
/// </summary>
[Serializable]
public class DataLanguage
{
    public ContentLanguage contentLanguages;
}
