// Stand-in for Unity's audio and rendering: state only. Clips play for their length in game time;
// materials, renderers, lights, cameras, animators and the cursor hold what is set, and nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// Holds only a name and a length of lengthSamples / frequency; channels and stream are
        /// ignored and no samples are kept, where Unity's clip keeps its channels and data.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute;
        public float spatialBlend;
        bool playing, paused;
        float startTime, pausedAt;

        public bool isPlaying => playing && !paused && clip != null && (loop || Time.time - startTime < clip.length);

        public void Play()
        {
            if (paused) UnPause(); else PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            playing = clip != null;
            paused = false;
            startTime = Time.time + delay;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            paused = true;
            pausedAt = Time.time;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startTime += Time.time - pausedAt;
        }

        public void Stop() => playing = paused = false;

        // A one-shot source at the point, gone when the clip ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip == null) return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Object.Destroy(go, clip.length);
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader with the given name, even for a name that does not exist,
        /// where Unity's Shader.Find returns null.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) { color = source.color; shader = source.shader; name = source.name + " (Instance)"; }
    }

    public class MeshRenderer : Component
    {
        public Material[] sharedMaterials = { new Material(Shader.Find("Standard")) };
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        bool instanced;

        public Material sharedMaterial { get => sharedMaterials[0]; set { sharedMaterials = new[] { value }.Concat(sharedMaterials.Skip(1)).ToArray(); instanced = false; } }

        // As in Unity, material and materials give the renderer's own copies.
        public Material material { get { Instance(); return sharedMaterials[0]; } set => sharedMaterial = value; }
        public Material[] materials { get { Instance(); return (Material[])sharedMaterials.Clone(); } }

        void Instance()
        {
            if (instanced) return;
            sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
            instanced = true;
        }

        internal override Component CloneFor(GameObject go)
        {
            MeshRenderer r = (MeshRenderer)base.CloneFor(go);
            r.sharedMaterials = (Material[])sharedMaterials.Clone();
            r.instanced = false;
            return r;
        }
    }

    public class Sprite : Object { }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
        public bool flipY;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class Camera : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Any name is stored and read back, where Unity's Animator keeps only the parameters its
        /// controller defines.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public enum CursorMode { Auto, ForceSoftware }
    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
        public static Texture2D texture;
        /// <summary>
        /// Only the texture is kept; the hotspot and mode are ignored, unlike in Unity.
        /// </summary>
        public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode mode) => texture = tex;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}
