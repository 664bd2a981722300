// Stand-in for Unity's built-in components: renderers and text (drawn by nothing: the host's
// `show` prints them), Camera, 2D colliders, Animator with clip events, AnimationCurve, audio
// (silent), SortingGroup and AudioMixer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = Screen.height / 2f;
        public float aspect { get { return Screen.width / (float)Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.sceneObjects)
                {
                    var c = go.GetComponent<Camera>();
                    if (c && c.isActiveAndEnabled) return c;
                }
                return null;
            }
        }

        /// <summary>Screen units are world units here.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// A plain Collider2D has zero size here, so OverlapPoint is true only at exactly its
        /// position; Unity's colliders take their bounds from their shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public bool OverlapPoint(Vector2 point) { return bounds.Contains(point); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        /// <summary>The state played whenever the animator is enabled (the controller's default state).</summary>
        public string defaultState;
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly List<Tuple<string, float, string>> events = new List<Tuple<string, float, string>>();
        float firedUpTo;

        public string currentState { get; private set; }
        /// <summary>Seconds into the current state.</summary>
        public float stateTime { get; private set; }

        /// <summary>Host: at `time` seconds after `state` is played, `method` is called on the object's components.</summary>
        public void AddEvent(string state, float time, string method)
        {
            events.Add(Tuple.Create(state, time, method));
        }

        /// <summary>
        /// The layer argument is ignored here, unlike Unity, which plays the state on the given
        /// layer.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            float length = 1f;
            foreach (var e in events)
            {
                if (e.Item1 == stateName) length = e.Item2;
            }
            currentState = stateName;
            stateTime = normalizedTime * length;
            firedUpTo = stateTime - 1e-4f;
        }

        public void SetBool(int id, bool value) { bools[id] = value; }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        void OnEnable()
        {
            if (defaultState != null) Play(defaultState);
        }

        void Update()
        {
            if (currentState == null) return;
            stateTime += Time.deltaTime * speed;
            string state = currentState;
            foreach (var e in events.ToArray())
            {
                if (e.Item1 == state && e.Item2 > firedUpTo && e.Item2 <= stateTime)
                {
                    foreach (var c in gameObject.components.ToArray())
                    {
                        if (c is MonoBehaviour) Engine.Call(c, e.Item3);
                    }
                }
            }
            firedUpTo = stateTime;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
        }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float time;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }
        public int playCount { get; private set; }
        public double scheduledEndTime { get; private set; }
        /// <summary>
        /// isPlaying stays true after the clip would have ended, while Unity clears it when
        /// playback stops.
        /// </summary>
        public void Play() { isPlaying = true; playCount++; scheduledEndTime = double.MaxValue; }
        /// <summary>
        /// The delay is ignored and the clip starts at once, whereas Unity starts it that many
        /// seconds later.
        /// </summary>
        public void PlayDelayed(float delay) { Play(); }
        public void SetScheduledEndTime(double time) { scheduledEndTime = time; }
    }

    public static class AudioSettings
    {
        public static double dspTime { get { return Time.timeAsDouble; } }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is accepted and true is returned, while Unity returns false for a name that is
        /// not an exposed parameter of the mixer.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    // The namespace exists so that `using UnityEngine.UI;` compiles; nothing in it is used.
    internal static class Namespace { }
}
