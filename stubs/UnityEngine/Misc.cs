// Stand-in for the Unity engine: camera, renderers, sprites, textures, audio, animation, particles
// and resources. There is no renderer and there are no speakers: these keep their state, and a
// sound that plays is printed to the host's log.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float orthographicSize = 9.6f;
        public static Camera main => Host.objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        /// <summary>Orthographic: the screen's height spans twice orthographicSize.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var unit = 2 * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    /// <summary>A blank placeholder: there is no art.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum TextureFormat { RGB24 }

    /// <summary>ReadPixels reads blank pixels: there is no renderer.</summary>
    public class Texture2D : Object
    {
        public readonly int width, height;
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play()
        {
            isPlaying = loop;
            Host.Print("Sound: " + name);
        }
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Plays for length seconds of game time.</summary>
    public class Animation : Behaviour
    {
        public float length = 0.5f;
        float end = -1;
        public bool isPlaying => Time.time < end;
        public bool Play()
        {
            end = Time.time + length;
            Host.Print("Animation: " + name);
            return true;
        }
    }

    /// <summary>Stopped again once its duration has passed.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        public Color startColor = Color.white;
        float end = -1;
        public bool isStopped => Time.time >= end;
        public void Play() => end = Time.time + duration;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>A text file under the program's Resources folder, the extension left out.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) } as T;
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAs : Attribute
    {
        public FormerlySerializedAs(string oldName) { }
    }
}
