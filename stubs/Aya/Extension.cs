// Replacement for Aya.Extension, written from this game's calls: transform, component and
// MonoBehaviour helpers on the UnityEngine stand-in.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Aya.Extension
{
    public static class UnityExtension
    {
        public static Vector2 GetSize(this RectTransform rect) => rect.sizeDelta;
        public static void SetSize(this RectTransform rect, Vector2 size) => rect.sizeDelta = size;
        public static void SetSize(this RectTransform rect, float width, float height) => rect.sizeDelta = new Vector2(width, height);
        public static void SetWidth(this RectTransform rect, float width) => rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
        public static void SetHeight(this RectTransform rect, float height) => rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);

        public static void Reset(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
        }

        public static void ResetLocal(this Transform transform) => transform.Reset();

        public static void SetPositionZ(this Transform transform, float z)
        {
            var position = transform.position;
            position.z = z;
            transform.position = position;
        }

        public static void SetEulerAnglesZ(this Transform transform, float z)
        {
            var angles = transform.localEulerAngles;
            angles.z = z;
            transform.localEulerAngles = angles;
        }

        public static void ClearChild(this Transform transform)
        {
            for (var i = transform.childCount - 1; i >= 0; i--) UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
        }

        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component =>
            gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();

        public static T GetOrAddComponent<T>(this Component component) where T : Component =>
            component.gameObject.GetOrAddComponent<T>();

        public static void ExecuteNextFrame(this MonoBehaviour behaviour, Action action) => behaviour.StartCoroutine(After(null, action));

        public static void ExecuteEndOfFrame(this MonoBehaviour behaviour, Action action) => behaviour.StartCoroutine(After(new WaitForEndOfFrame(), action));

        private static IEnumerator After(object wait, Action action)
        {
            yield return wait;
            action();
        }

        public static string ToMarkup(this string text, Color color) =>
            "<color=#" + string.Concat(new[] { color.r, color.g, color.b }.Select(c => ((int)(c * 255)).ToString("X2"))) + ">" + text + "</color>";
    }
}
