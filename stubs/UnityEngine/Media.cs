// Stand-in for what only a renderer or a device would use: these hold their state and nothing
// more, except that an AudioSource that plays unmuted prints one line, and the Android activity
// prints each call made to it.
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        Material _material;
        public Material material => _material ??= new Material();
        /// <summary>A unit box seen through the object's transform.</summary>
        public Bounds bounds => Physics.Box(transform, Vector3.zero, Vector3.one);
    }

    public class MeshRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float pitch { get; set; } = 1;
        public float volume { get; set; } = 1;

        public void Play()
        {
            if (!mute) Player.Print($"[audio] {name} {clip?.name}");
        }
        public void Stop() { }
        public void Pause() { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public class Animation : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class AndroidJavaObject
    {
        readonly string _name;
        public AndroidJavaObject(string className) { _name = className; }

        /// <summary>Ads are not rebuilt: the activity prints the call and does nothing else.</summary>
        public void Call(string methodName, params object[] args) =>
            Player.Print(("[android] " + methodName + " " + string.Join(" ", args.Select(a => a?.ToString()))).TrimEnd());

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject =>
            (T)System.Activator.CreateInstance(typeof(T), _name + "." + fieldName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
