// Stand-in for UnityEngine's built-in components and assets: SpriteRenderer, TrailRenderer, Animator,
// Animation, ParticleSystem, AudioSource, Camera (they keep their state: sprite, colour, state played,
// parameters, playing) and Sprite, Texture, Texture2D, AudioClip, Material (blank placeholders).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>A blank sprite; its texture is a blank texture of the same name.</summary>
    public class Sprite : Object
    {
        Texture2D tex;
        public Texture2D texture => tex ??= new Texture2D { name = name };
    }

    public class AudioClip : Object { }

    /// <summary>Keeps the textures, offsets and scales set on it, by property name.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
        public void SetTextureScale(string name, Vector2 value) => scales[name] = value;
        public Vector2 GetTextureScale(string name) => scales.TryGetValue(name, out var v) ? v : Vector2.one;
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>Removes the trail's points; no points are recorded here, so nothing is left to draw.</summary>
        public void Clear() { }
    }

    /// <summary>Keeps the state last played and the parameters set.</summary>
    public class Animator : Behaviour
    {
        [System.NonSerialized] readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        [System.NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>The state named in the last Play (null before any).</summary>
        public string CurrentState { get; private set; }

        public void Play(string stateName) => CurrentState = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => CurrentState = stateName;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    /// <summary>Keeps the clip last played ("" for the default clip) and whether it plays.</summary>
    public class Animation : Behaviour
    {
        public string CurrentClip { get; private set; }
        public bool isPlaying { get; private set; }

        public bool Play() => Play("");
        public bool Play(string animation) { CurrentClip = animation; isPlaying = true; return true; }
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public Color startColor { get; set; } = Color.white;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Keeps its clip and volume and counts the times it was played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public int PlayCount { get; private set; }

        public void Play() => PlayCount++;
        public void PlayOneShot(AudioClip clip) => PlayCount++;
    }

    /// <summary>An orthographic camera over the Screen's pixels.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.all)
                    if (g.activeInHierarchy)
                        foreach (var c in g.comps)
                            if (c is Camera cam && !cam.destroyed && cam.enabled) return cam;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var at = transform.position;
            float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
            return new Vector3(at.x + (p.x / Screen.width - 0.5f) * w, at.y + (p.y / Screen.height - 0.5f) * h, at.z + p.z);
        }
    }
}
