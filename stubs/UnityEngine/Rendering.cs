// Stand-in for the Unity engine: Camera, renderers, materials and particle systems, which keep their settings and draw nothing.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Screen and world share x and y; the viewport is the screen over its size.</summary>
    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public bool orthographic = true;
        public float orthographicSize = 5f;

        /// <summary>The first enabled Camera on an active object tagged "MainCamera"; failing that, the first enabled Camera on an active object.</summary>
        public static Camera main
        {
            get
            {
                var cameras = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToList();
                return cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x, p.y, transform.position.z + p.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x, p.y, p.z - transform.position.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
        /// <summary>The renderer's own material; a new one the first time it is read, if none was set.</summary>
        public Material material
        {
            get { return sharedMaterial ?? (sharedMaterial = new Material { name = "Default-Material" }); }
            set { sharedMaterial = value; }
        }
        /// <summary>The world box; a point at the object's position, unless the renderer knows its size.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;

        internal static Vector2 SizeOf(Sprite s)
        {
            if (s == null || s.pixelsPerUnit <= 0) return Vector2.zero;
            return new Vector2(s.rect.width / s.pixelsPerUnit, s.rect.height / s.pixelsPerUnit);
        }
        /// <summary>The sprite's size in units, scaled, around the object's position.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector2 size = SizeOf(sprite);
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y), 0));
            }
        }
    }

    /// <summary>Keeps whether it plays; emits nothing. A system that doesn't loop stops after its duration.</summary>
    public class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        /// <summary>Like Unity's, a view whose setters write through to the system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get { return system.startColorField; } set { system.startColorField = value; } }
            public float duration { get { return system.durationField; } set { system.durationField = value; } }
            public bool loop { get { return system.loopField; } set { system.loopField = value; } }
        }

        MinMaxGradient startColorField = Color.white;
        float durationField = 5f;
        bool loopField = true;
        readonly Run run = new Run();
        class Run { public bool playing; public float since; }

        public MainModule main { get { return new MainModule(this); } }
        public bool isPlaying { get { return run.playing && (loopField || Time.time < run.since + durationField); } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            if (!isPlaying) { run.playing = true; run.since = Time.time; }
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>().Where(p => p != this)) p.Play(false);
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            run.playing = false;
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>().Where(p => p != this)) p.Stop(false);
        }
    }
}
