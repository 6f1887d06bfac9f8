// Stand-in for UnityEngine's AudioSource and AudioClip (a device: nothing is heard here). Each play
// prints the clip's name. A clip has no length, so only a looping one stays playing.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        private bool mPlaying;
        private float mStartTime;

        public bool isPlaying
        {
            get { return mPlaying && clip != null && (loop || Time.time - mStartTime < clip.length); }
        }

        public void Play()
        {
            mPlaying = true;
            mStartTime = Time.time;
            Print(clip, loop ? "play music (loop): " : "play music: ");
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Print(oneShot, "play sound: ");
        }

        public void Stop()
        {
            mPlaying = false;
        }

        private static void Print(AudioClip played, string what)
        {
            if (played != null)
            {
                Host.Out.WriteLine(what + played.name);
            }
        }
    }
}
