using UnityEngine;

/// <summary>
/// Plays a clip on the given AudioSource, placed at the emitter when there is one, and calls back
/// once a clip that does not loop has ended. A new clip replaces the one playing, and its callback
/// is then dropped.
/// </summary>
public class CustomAudioSource : MonoBehaviour
{
    private AudioSource m_source;
    private AudioPlayEnd m_callback;

    public void Play(AudioSource source, AudioClip clip, Transform emitter, float volume, float pitch, bool isloop, AudioPlayEnd callback = null)
    {
        if (emitter != null)
        {
            source.transform.position = emitter.position;
        }
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.loop = isloop;
        source.Play();
        m_source = source;
        m_callback = isloop ? null : callback;
    }

    void Update()
    {
        if (m_callback != null && !m_source.isPlaying)
        {
            AudioPlayEnd callback = m_callback;
            m_callback = null;
            callback();
        }
    }
}
