// Stand-in for the Unity engine's look and sound, held as data: nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Components keep their settings as data; Play and Stop only flip isPlaying, which stays true
    /// until Stop is called.
    /// </summary>
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class TrailRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * orthographicSize * aspect,
                c.y + (p.y / pixelHeight * 2 - 1) * orthographicSize, c.z + p.z);
        }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem system;
            public float startSpeed { get { return system.speed; } set { system.speed = value; } }
        }

        float speed = 5f;

        public float duration { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public MainModule main { get { return new MainModule { system = this }; } }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name) { triggers.Add(name); }
        /// <summary>
        /// A name passed to SetTrigger reads as true here and is never cleared; Unity keeps bools
        /// apart from triggers and resets a trigger once a transition uses it.
        /// </summary>
        public bool GetBool(string name) { return triggers.Contains(name); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        [NonSerialized] bool awoken;

        // Unity plays a source with a clip when it wakes, while playOnAwake is on.
        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            if (playOnAwake && clip != null) Play();
        }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];

    }

    public class MeshFilter : Component
    {
        [NonSerialized] Mesh own;

        public Mesh mesh { get { return own ?? (own = new Mesh()); } set { own = value; } }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }
}
