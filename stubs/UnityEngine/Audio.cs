// Stand-in for the Unity engine: audio, animator, analytics and rendering holders. Nothing is
// played or drawn here.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        internal AudioClip lastClip;

        public void PlayOneShot(AudioClip clip) { lastClip = clip; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// This stub stores any name and returns true, unlike Unity, which returns false when the
        /// mixer exposes no parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    // There is no analytics service here: the event is printed.
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics " + customEventName + ": " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
