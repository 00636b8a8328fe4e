// Stand-in for the Unity engine (UnityEngine): animation, audio, particles, renderers, assets, attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A state lasts 1 s: normalizedTime is the game time since Play.
    public class Animator : Behaviour
    {
        [NonSerialized] string m_state;
        [NonSerialized] double m_start;
        [NonSerialized] readonly Dictionary<string, bool> m_bools = new();

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            m_state = stateName;
            m_start = Time.s_time - normalizedTime;
        }
        /// <summary>
        /// Values are stored but nothing reads them, so unlike in Unity they cause no state
        /// transition.
        /// </summary>
        public void SetBool(string name, bool value) => m_bools[name] = value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new(m_state, (float)(Time.s_time - m_start));
    }

    public struct AnimatorStateInfo
    {
        readonly string m_name;
        public AnimatorStateInfo(string name, float t) { m_name = name; normalizedTime = t; }
        public float normalizedTime { get; }
        public bool IsName(string name) => name == m_name;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new() { name = name, length = (float)lengthSamples / frequency };
    }

    // isPlaying stays true for the clip's length in game time after Play (or until Stop) unless looping.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// playOnAwake is kept but never starts playback in this stub, unlike Unity.
        /// </summary>
        public bool loop, playOnAwake = true;
        [NonSerialized] bool m_playing;
        [NonSerialized] double m_start;
        public void Play() { m_playing = true; m_start = Time.s_time; }
        public void Stop() => m_playing = false;
        public bool isPlaying => m_playing && (loop || clip != null && Time.s_time - m_start < clip.length);
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool m_playing;
        /// <summary>
        /// Only sets a flag; no particles are emitted.
        /// </summary>
        public void Play(bool withChildren = true) => m_playing = true;
        public void Stop(bool withChildren = true) => m_playing = false;
        public void Pause(bool withChildren = true) => m_playing = false;
        public bool isPlaying => m_playing;
    }

    public class Renderer : Component { }

    // No trail is drawn, so there is nothing to clear.
    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        public static Sprite CreateBlank(string name) => new() { name = name };
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, object> m_props = new();
        public void SetFloat(string name, float value) => m_props[name] = value;
        public void SetVector(string name, Vector4 value) => m_props[name] = value;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
