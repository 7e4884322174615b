// Stand-in for the Unity modules that have no device here: an orthographic Camera mapping the
// screen to the world, and audio, particles, sprites, text and animators that keep what is set on
// them and report what they play. Gizmos draw nothing (there is no renderer).
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.All<Camera>())
                    if (!c.m_Destroyed && ((Camera)c).isActiveAndEnabled && c.CompareTag("MainCamera")) return (Camera)c;
                return null;
            }
        }

        /// <summary>
        /// Maps as an orthographic view whatever the orthographic field holds. Unity projects
        /// through the field of view when orthographic is false.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            Vector3 local = new Vector3((p.x / Screen.width - 0.5f) * 2f * w, (p.y / Screen.height - 0.5f) * 2f * h, p.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = orthographicSize, w = h * aspect;
            return new Vector3((local.x / (2f * w) + 0.5f) * Screen.width, (local.y / (2f * h) + 0.5f) * Screen.height, local.z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.rotation * Vector3.forward);
        }
    }

    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    /// <summary>Keeps its clip, volume and playing state, and reports each play.</summary>
    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        public AudioClip clip { get { return m_Clip; } set { if (m_Clip != value) isPlaying = false; m_Clip = value; } }

        public void Play()
        {
            isPlaying = m_Clip != null;
            if (isPlaying) Engine.Report("audio " + name + " plays " + m_Clip.name);
        }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) Engine.Report("audio " + name + " one-shot " + clip.name);
        }

        internal override void OnHierarchyActive(bool active) { Awaken(active && enabled); }
        internal override void OnEnabledChanged(bool value) { Awaken(value); }
        void Awaken(bool on)
        {
            if (!on) isPlaying = false;
            else if (playOnAwake && Application.isPlaying) Play();
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }
        /// <summary>
        /// Play only sets the flag and spawns nothing. particleCount changes only through Emit and
        /// Clear, whereas a playing Unity system spawns particles from its emission settings.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { particleCount = 0; }
        public void Emit(int count) { particleCount += count; }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public SpriteMaskInteraction maskInteraction;
    }

    public class SpriteMask : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>Keeps the triggers set on it, in order, until Rebind (there is no state machine to consume them).</summary>
    public class Animator : Behaviour
    {
        /// <summary>Stand-in only: every trigger set since the last Rebind, in order.</summary>
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) { triggers.Add(name); }
        /// <summary>
        /// Does nothing here, so a trigger stays in triggers until Rebind. Unity's ResetTrigger
        /// clears a trigger that is still set.
        /// </summary>
        public void ResetTrigger(string name) { }
        public void Rebind() { triggers.Clear(); }
        public void StopPlayback() { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Stand-in of the uGUI button: the scripts only show and hide it.</summary>
    public class Button : MonoBehaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
