// Stand-in for UnityEngine's art and sound: Material, Texture2D (readable or not, JPG encoding),
// Renderer, SkinnedMeshRenderer, Mesh, MeshFilter, Animator, Animation, AnimationClip,
// AudioClip, AudioSource and AudioListener keep the values set on them; nothing is drawn or heard.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Material : Object
    {
        public Vector2 mainTextureOffset;

        /// <summary>A named blank material standing for a material asset.</summary>
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Texture2D : Object
    {
        private readonly Color[] pixels;

        public int width { get; }
        public int height { get; }

        /// <summary>False stands for a texture imported without read/write enabled.</summary>
        public bool isReadable { get; set; } = true;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        private void CheckReadable()
        {
            if (!isReadable)
            {
                throw new UnityException("Texture '" + name + "' is not readable, the texture memory can not be accessed from scripts. You can make the texture readable in the Texture Import Settings.");
            }
        }

        public Color GetPixel(int x, int y)
        {
            CheckReadable();
            // Out-of-range coordinates are always clamped to the edge here, whereas Unity clamps
            // or repeats them according to the texture's wrap mode.
            return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        }

        public byte[] EncodeToJPG()
        {
            CheckReadable();
            return JpegEncoder.Encode(pixels, width, height);
        }
    }

    public class Renderer : Component
    {
        private Material[] slots = new Material[0];

        public Material[] materials
        {
            get { return (Material[])slots.Clone(); }
            set { slots = (Material[])value.Clone(); }
        }

        public Material material
        {
            // Returns the shared slot itself, whereas Unity's material getter makes and returns a
            // copy owned by this renderer.
            get { return slots.Length > 0 ? slots[0] : null; }
            set { materials = new[] { value }; }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        private Vector3[] meshVertices = new Vector3[0];
        private int[] meshTriangles = new int[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])meshVertices.Clone(); }
            set { meshVertices = (Vector3[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])meshTriangles.Clone(); }
            set { meshTriangles = (int[])value.Clone(); }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly HashSet<string> triggers = new HashSet<string>();

        public float speed = 1;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class AnimationClip : Object
    {
    }

    public class Animation : Behaviour
    {
        private string playing;

        public void CrossFade(string animation)
        {
            playing = animation;
        }

        public bool IsPlaying(string name)
        {
            return playing == name;
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The length, channels, frequency and stream arguments are ignored, so the clip holds
            // only a name.
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Pause or Stop, whereas in Unity it turns false by itself
            // once a non-looping clip ends.
            isPlaying = clip;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = clip;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }
}
