/*
 * Plain data holders: per-language strings, and display labels for the three language options.
 */
using UnityEngine;

public class LanguageList
{
    public string chinese;
    public string english;
    public string japanese;
}

public class LanguageOptionText
{
    public const string SimplifyChinese = "简体中文";
    public const string English = "English";
    public const string Japanese = "日本語";
}
