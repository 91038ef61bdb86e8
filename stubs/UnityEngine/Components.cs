// Stand-in for the Unity engine's components and assets (UnityEngine): they hold what the scripts set; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour { public float fieldOfView = 60f; }
    public class Light : Behaviour { public LightShadows shadows; }
    public enum LightShadows { None, Soft }
    public class AudioListener : Behaviour { }
    public class Collider : Component { public bool enabled = true; }
    public class Rigidbody : Component
    {
        public bool isKinematic;
        /// <summary>
        /// No physics runs in this stub, so the force has no effect; in Unity it changes the body's
        /// velocity over the next physics steps.
        /// </summary>
        public void AddForce(Vector3 force) { }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public void Play(string stateName) { }
        public void Play(string stateName, int layer) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void CrossFade(string stateName, float transitionDuration) { }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { }
        public void SetTrigger(string name) { }
    }

    public class Material : Object { public Color color = Color.white; }
    public class Renderer : Component { public Material material = new Material(); }
    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        MainModule mainModule = new MainModule();
        public MainModule main { get { return mainModule; } }
        public void Emit(int count) { }

        public class MainModule { public MinMaxGradient startColor = new MinMaxGradient(Color.white); }
        public class MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
        }
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta, anchoredPosition;
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public enum TextureFormat { ARGB32 }

    // Pixels are kept in memory, rows from the bottom as in Unity.
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
        public Color GetPixel(int x, int y)
        {
            // Coordinates outside the texture are always clamped to the nearest edge here, while
            // Unity clamps or repeats them by the texture's wrap mode.
            x = Math.Min(Math.Max(x, 0), width - 1);
            y = Math.Min(Math.Max(y, 0), height - 1);
            return pixels[y * width + x];
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
        public void Apply() { }
    }

    public class Font : Object { }
    public class AnimationCurve { }
    public enum VerticalWrapMode { Truncate, Overflow }
    public class GUIStyleState { public Color textColor; }
    public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }
}
