/*
 * Stores localized strings under a key, with one list entry per language, and returns the entry
 * for the selected language or for one passed in.
 */
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using Aya.Inspector;

[Serializable]
public class LanguageText
{
    public string Key;
    public List<string> Value;
}

public class LanguageData: MonoSingleton<LanguageData>
{
    public LangugaeEnum Language;
    [Reorderable]
    public List<LanguageText> LanText;
    public Dictionary<string, LanguageText> LanDic = new Dictionary<string, LanguageText>();

    protected override void Awake()
    {
        base.Awake();

        // Dictionary.Add throws on a repeated key, so every key must be unique.
        for(var i=0; i<LanText.Count; i++)
        {
            var t = LanText[i];
            LanDic.Add(t.Key, t);
        }
    }

    public static string Get(string key, string defaultValue = "")
    {
        var lanText = MonoSingleton<LanguageData>.Ins.LanDic.GetValue(key);
        if (lanText == null) return defaultValue;
        var l = (int)MonoSingleton<LanguageData>.Ins.Language;
        // The enum's integer value indexes Value, so each list needs an entry at every language
        // index in use.
        return lanText.Value[l];
    }

    public static string Get(string key, LangugaeEnum langugae, string defaultValue = "")
    {
        var lanText = MonoSingleton<LanguageData>.Ins.LanDic.GetValue(key);
        if (lanText == null) return defaultValue;
        var l = (int)langugae;
        return lanText.Value[l];
    }
}
