// A plain stand-in for the Unity engine's audio and renderer components. No sound is made and
// nothing is drawn: a clip is a blank placeholder, and a source only keeps whether it plays.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public bool mute;
        public bool isPlaying { get; private set; }
        // Not part of Unity's API: lets the host tell a paused source from a stopped one
        public bool isPaused { get; private set; }

        public void Play()
        {
            isPlaying = true;
            isPaused = false;
        }

        public void Pause()
        {
            isPaused = isPlaying;
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
            isPaused = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }
}
