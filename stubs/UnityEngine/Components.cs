// Stand-in for the Unity engine: camera, animator and audio without a renderer or sound.
// Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    // Keeps parameters and plays no clips: the host sends the clips' events.
    public class Animator : Component
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetTrigger(string name) { parameters[name] = true; }

        public void ResetTrigger(string name) { parameters[name] = false; }

        public void SetBool(string name, bool value) { parameters[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            parameters.TryGetValue(name, out value);
            return value;
        }
    }

    public class AudioClip : Object { }

    // Makes no sound: it records what plays.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public List<AudioClip> played = new List<AudioClip>();

        public void Play() { played.Add(clip); }
    }
}
