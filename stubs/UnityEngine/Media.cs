// Stand-in for the Unity engine: renderers, sounds, the immediate-mode GUI and text assets.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        internal override Component CopyFor(GameObject owner)
        {
            Renderer copy = (Renderer)base.CopyFor(owner);
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public static class AudioSource
    {
        /// <summary>Stands in for a speaker: writes "sound NAME VOLUME" to standard output.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Console.WriteLine("sound " + clip.name + " " + volume.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class GUIStyle
    {
    }

    public static class GUI
    {
        public static Matrix4x4 matrix;

        /// <summary>The text that the latest frame's OnGUI drew, or null.</summary>
        public static string drawnText { get; internal set; }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            drawnText = text;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; }

        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }
    }
}
