// Replacement for the Aya framework's services that this game calls, written from those calls:
// UI layers, sound, pools, stopwatches, the protected int, the inspector attribute and JSON (handed on
// to System.Text.Json). The UI and sound parts are stand-ins that log what they show and play.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Aya.UI
{
    public class UIController : MonoSingleton<UIController>
    {
        public UILayer Menu = new UILayer("Menu");
        public UILayer Dialog = new UILayer("Dialog");
        public UILayer Tip = new UILayer("Tip");
    }

    /// <summary>A stack of shown UI names; the last one is on top.</summary>
    public class UILayer
    {
        private readonly string _layer;
        public readonly List<string> Shown = new List<string>();

        public UILayer(string layer)
        {
            _layer = layer;
        }

        public void Preload(string ui) => UnityEngine.Debug.Log("[UI] " + _layer + " preload " + ui);

        public void Show(string ui)
        {
            Shown.Add(ui);
            UnityEngine.Debug.Log("[UI] " + _layer + " show " + ui);
        }

        public void Back()
        {
            if (Shown.Count == 0) return;
            UnityEngine.Debug.Log("[UI] " + _layer + " back from " + Shown.Last());
            Shown.RemoveAt(Shown.Count - 1);
        }
    }
}

namespace Aya.Sound
{
    public enum SfxType
    {
        SE,
        BGM
    }

    public class SfxManager : MonoSingleton<SfxManager>
    {
        public void SetVolume(SfxType type, float volume) => UnityEngine.Debug.Log("[Sound] " + type + " volume " + volume);
    }

    public class SoundManager : MonoSingleton<SoundManager>
    {
        public void PlayMusic() => UnityEngine.Debug.Log("[Sound] play music");
    }
}

namespace Aya.Pool
{
    public class PoolManager : MonoSingleton<PoolManager>
    {
        private readonly Dictionary<string, Pool> _pools = new Dictionary<string, Pool>();
        public Pool this[string name] => _pools.GetOrAdd(name, new Pool());
    }

    public class Pool
    {
        public GameObject Spawn(GameObject prefab) => UnityEngine.Object.Instantiate(prefab);
    }
}

namespace Aya.Util
{
    public static class StopwatchUtil
    {
        private static readonly Dictionary<int, Stopwatch> Watches = new Dictionary<int, Stopwatch>();

        public static void Start(int index) => Watches[index] = Stopwatch.StartNew();

        /// <summary>Milliseconds since Start with the same index.</summary>
        public static float Stop(int index) => (float)Watches[index].Elapsed.TotalMilliseconds;
    }
}

namespace Aya.Security
{
    public struct cInt
    {
        private int _value;

        public static implicit operator cInt(int value) => new cInt { _value = value };
        public static implicit operator int(cInt value) => value._value;
    }
}

namespace Aya.Inspector
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableAttribute : Attribute
    {
    }
}

namespace Aya.Data.Json
{
    public class JObject
    {
        private readonly JsonObject _object;

        private JObject(JsonObject jsonObject)
        {
            _object = jsonObject;
        }

        public static JObject Parse(string json) => new JObject(JsonNode.Parse(json).AsObject());
        public ICollection<string> Keys => ((IDictionary<string, JsonNode>)_object).Keys;
        public JsonNode this[string key] => _object[key];
    }

    public static class JsonExtension
    {
        public static T[] ToArray<T>(this JsonArray array, Func<JsonNode, T> convert) => array.Select(convert).ToArray();
        public static string AsString(this JsonNode node) => node.GetValue<string>();
    }
}

// Namespaces that the game's usings name and no used type fills.
namespace Aya { internal class Placeholder { } }
namespace Aya.DebugTool { internal class Placeholder { } }
namespace Aya.Framework { internal class Placeholder { } }
namespace Aya.Resource { internal class Placeholder { } }
namespace Aya.Security.Event { internal class Placeholder { } }
namespace Aya.UI.MessageBox { internal class Placeholder { } }
