using UnityEngine;

/// <summary>
/// Wraps the AudioSource on this object; it is muted while music (isMusic) or sounds are off.
/// </summary>
public class CustomAudioSource : MonoBehaviour
{
    public bool isMusic;

    private AudioSource source;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    void Start()
    {
        RefreshState();
    }

    public void RefreshState()
    {
        source.mute = isMusic ? !OthersManager.instance.info.isMusic : !OthersManager.instance.info.isSound;
    }

    public void SetVolume(float value)
    {
        source.volume = value;
    }

    public float GetVolume()
    {
        return source.volume;
    }

    public void SetPitch(float value)
    {
        source.pitch = value;
    }

    public void Play()
    {
        source.Play();
    }

    public void Stop()
    {
        source.Stop();
    }
}
