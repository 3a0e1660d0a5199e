// Replacement for the global part of the Aya framework, written from this game's calls:
// MonoSingleton, SaveData on PlayerPrefs, and the extension methods used without a using.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _ins;

    /// <summary>The instance whose Awake ran last, or a new object with T when there is none.</summary>
    public static T Ins => _ins ?? new GameObject(typeof(T).Name).AddComponent<T>();

    protected virtual void Awake()
    {
        _ins = (T)this;
    }
}

public static class SaveData
{
    public enum SaveType
    {
        PlayerPrefs
    }

    public static SaveType Type { get; set; }

    public static T Get<T>(string key, T defaultValue) =>
        PlayerPrefs.HasKey(key) ? (T)Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T), CultureInfo.InvariantCulture) : defaultValue;

    public static void Set<T>(string key, T value) => PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));

    public static void Delete(string key) => PlayerPrefs.DeleteKey(key);

    public static void Save() => PlayerPrefs.Save();
}

public static class AyaExtension
{
    /// <summary>Default for null or empty text.</summary>
    public static T CastType<T>(this string value) =>
        string.IsNullOrEmpty(value) ? default : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);

    /// <summary>Default for a missing key.</summary>
    public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key) =>
        dic.TryGetValue(key, out var value) ? value : default;

    public static TValue GetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key, TValue value)
    {
        if (!dic.TryGetValue(key, out var old)) dic.Add(key, old = value);
        return old;
    }

    public static T First<T>(this List<T> list) => list[0];

    public static T Last<T>(this List<T> list) => list[list.Count - 1];
}
