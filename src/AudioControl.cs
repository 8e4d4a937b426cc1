using UnityEngine;

public class AudioControl : MonoBehaviour
{
    public static AudioControl Instance;
    public AudioSource source;
    public AudioClip[] clips;
    void Awake()
    {
        Instance = this;
    }
    public void OpenSound(string name)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name == name)
            {
                source.PlayOneShot(clips[i]);
            }
        }
    }
}
