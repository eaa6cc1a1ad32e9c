/*
 * Plays sound clips by resource name or by clip through one shared AudioSource and a
 * CustomAudioSource, both created with the singleton on a new Audios object. Each PlayByName
 * overload first resolves the name through FindClipByName, which loads from the Audio folder under
 * Resources once and caches the result. It then hands the clip and its settings to
 * CustomAudioSource.Play and logs. PlayByClip adds the given clip to the same cache under its own
 * name, and ForceKill tears the object down so that GetInstance builds a fresh one.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour 
{ 
    private static AudioManager Instance; 
    /// <summary>
    /// Cache of clips keyed by resource name or by clip name; entries are only added, never
    /// removed, so a loaded clip stays referenced until the instance is destroyed.
    /// </summary>
    private Dictionary<string, AudioClip> soundDicts = new Dictionary<string, AudioClip>();

    private AudioSource _AudioSource;
    private CustomAudioSource _cas; 

    /// <summary>
    /// Builds the singleton on first use. Instance is set to an object only here, so an
    /// AudioManager added any other way is not the one returned.
    /// </summary>
    public static AudioManager GetInstance() 
    {
        if (Instance == null) 
        { 
            // The instance sits on the new object beside the two play components.
            GameObject _AudiosGameObj = new GameObject("Audios");
            Instance = _AudiosGameObj.AddComponent<AudioManager>();
            Instance._AudioSource = _AudiosGameObj.AddComponent<AudioSource>();
            Instance._cas = _AudiosGameObj.AddComponent<CustomAudioSource>();
        }

        return Instance;
    }

    public void PlayByName(string fileName)
    {
        AudioClip clip = FindClipByName(fileName);
        // The two 1s sit where the later overloads pass volume and pitch, so this plays at volume
        // 1 and pitch 1, without looping and with a null emitter.
        _cas.Play(_AudioSource, clip, null, 1, 1, false);
        Debuger.Log(DebugLogEnum.GAMESERVICE, "AudioManager::Play().PlayByName");
    }

    public void PlayByName(string fileName, bool isloop)
    {
        AudioClip clip = FindClipByName(fileName);
        _cas.Play(_AudioSource, clip, null, 1, 1, isloop);
        Debuger.Log(DebugLogEnum.GAMESERVICE, string.Format("PlayByName: {0 }loop:{1}", fileName, isloop));
    }

    public void PlayByName(string fileName, AudioPlayEnd callback)
    {
        AudioClip clip = FindClipByName(fileName);
        _cas.Play(_AudioSource, clip, null, 1, 1, false, callback);
        Debuger.Log(DebugLogEnum.GAMESERVICE, "AudioManager::Play().PlayByName.callback");
    }

    public void PlayByName(string fileName, Transform emitter)
    {
        AudioClip clip = FindClipByName(fileName);
        _cas.Play(_AudioSource, clip, emitter, 1, 1, false);
        Debuger.Log(DebugLogEnum.GAMESERVICE, "AudioManager::Play().PlayByName.emitter");
    }

    public void PlayByName(string fileName, Transform emitter, bool isloop)
    {
        AudioClip clip = FindClipByName(fileName);
        _cas.Play(_AudioSource, clip, emitter, 1, 1, isloop);
        Debuger.Log(DebugLogEnum.GAMESERVICE, "AudioManager::Play().PlayByName.emitter.isloop" + isloop.ToString());
    }

    public void PlayByName(string fileName, Transform emitter, float volume, bool isloop)
    {
        AudioClip clip = FindClipByName(fileName);
        _cas.Play(_AudioSource, clip, emitter, volume, 1, isloop);
        Debuger.Log(DebugLogEnum.GAMESERVICE, "AudioManager::Play().PlayByName.emitter.volume.isloop" + isloop.ToString());
    }

    public void PlayByName(string fileName, Transform emitter, bool isloop, AudioPlayEnd callback)
    {
        AudioClip clip = FindClipByName(fileName);
        _cas.Play(_AudioSource, clip, emitter, 1, 1, isloop, callback);
        Debuger.Log(DebugLogEnum.GAMESERVICE, "AudioManager::Play().PlayByName.emitter.isloop" + isloop.ToString() + ". callback");
    }

    public void PlayByName(string fileName, Transform emitter, float volume, float pitch, bool isloop)
    {
        AudioClip clip = FindClipByName(fileName);
        _cas.Play(_AudioSource, clip, emitter, volume, pitch, isloop);
        Debuger.Log(DebugLogEnum.GAMESERVICE, "AudioManager::Play().PlayByName.emitter.volume.pitch.isloop" + isloop.ToString());
    }

    public void PlayByName(string fileName, Transform emitter, float volume, float pitch, bool isloop, AudioPlayEnd callback)
    {
        AudioClip clip = FindClipByName(fileName);
        _cas.Play(_AudioSource, clip, emitter, volume, pitch, isloop, callback);
        Debuger.Log(DebugLogEnum.GAMESERVICE, "AudioManager::Play().PlayByName");
    }

    public void PlayByClip(AudioClip clip)
    {
        // A name that is already cached keeps its old entry. A different clip sharing that name
        // plays now, but a later PlayByName with the name returns the cached clip.
        if (!soundDicts.ContainsKey(clip.name))
        {
            soundDicts.Add(clip.name, clip);
        }
        _cas.Play(_AudioSource, clip, null, 1, 1, false);
        Debuger.Log(DebugLogEnum.GAMESERVICE, "AudioManager::Play().PlayByClip");
    }

    public void PlayByClip(AudioClip clip, AudioPlayEnd callback)
    {
        if (!soundDicts.ContainsKey(clip.name))
        {
            soundDicts.Add(clip.name, clip);
        }
        _cas.Play(_AudioSource, clip, null, 1, 1, false, callback);
        Debuger.Log(DebugLogEnum.GAMESERVICE, "AudioManager::Play().PlayByClip.callback");
    }

    public AudioClip FindClipByName(string fileName)
    {
        if (!soundDicts.ContainsKey(fileName))
        {

            // Resources.Load returns null when nothing is found under Audio/, and the cast gives
            // null for a non-clip asset. That null is cached as well, so later calls return it
            // without loading again.
            AudioClip clip = Resources.Load("Audio/" + fileName) as AudioClip;
            soundDicts.Add(fileName, clip);
            return clip;
        }
        else
        {
            return soundDicts[fileName];
        }
    }

    /// <summary>
    /// Clip length in seconds, found through the same cache, so asking for a length also loads the
    /// clip.
    /// </summary>
    public float SoundLength(string fileName)
    {       
        AudioClip clip = FindClipByName(fileName);
        return clip.length;
    }

    /// <summary>
    /// Destroys the Audios object holding the instance and both play components, and clears the
    /// singleton. The next GetInstance then builds a new one with an empty cache.
    /// </summary>
    public void ForceKill()
    {
        GameObject.Destroy(Instance._cas.gameObject);
        Instance._cas = null;
        Instance = null;
    }
}
