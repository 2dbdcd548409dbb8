// Stand-in for the Unity engine's sound source and 2D colliders. The physics is the host's part:
// it sends the trigger events.
using System;

namespace UnityEngine
{
    public class AudioSource : MonoBehaviour
    {
        /// <summary>
        /// The sound device's stand-in: it prints the clip's name.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Collider2D : MonoBehaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
        public Vector2 offset;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }
}
