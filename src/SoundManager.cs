using UnityEngine;

public class SoundManager : SingletonMonoBehavior<SoundManager>
{
    AudioSource audioSource;

    void Awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySound(string name)
    {
        audioSource.PlayOneShot(Resources.Load<AudioClip>("Sound/" + name));
    }
}
