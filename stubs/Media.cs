// Stand-in for the Unity engine: materials, sounds, the screen, the application and UI text. There is
// no renderer, sound device, browser or window: what would be drawn, played or opened is recorded
// for the host to show.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        /// <summary>The clips played on this source, for the host to show and clear.</summary>
        public List<AudioClip> played = new List<AudioClip>();

        public void Play() => played.Add(clip);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host ends its loop.</summary>
        public static bool hasQuit;
        /// <summary>The last address OpenURL was given.</summary>
        public static string openedURL;

        public static void Quit() => hasQuit = true;

        public static void OpenURL(string url) => openedURL = url;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
