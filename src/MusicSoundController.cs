/*
 * Drives all audio through one AudioSource, which plays music via its clip and effects via
 * PlayOneShot. On/off is kept in _soundMode (1 on, 0 off) and stored in PlayerPrefs, so it
 * survives restarts. Start must run before other scripts use the static current, because that is
 * where current and the source are assigned. Music is loaded from Resources under
 * backgroundMusicPath, either as one clip or as a looping playlist run by a coroutine, and effects
 * are loaded under soundPath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//скрипт,для управления звуком

public class MusicSoundController : MonoBehaviour
{
    public string soundPath;//путь до звуковых файлов
    public string backgroundMusicPath;//путь до фоновой музыке
    public  string bdMenu, bdSound, clickBtn, clickLockBtn, clickUnlockBtn, clickCellDay, bdGameScene
        , GameSceneSound1,GameSceneSound2;
    public string[] crySound;
    public string clickTips,tapOnTabs, winShow, loseShow, newItemAndAnimalAnimBg,goToHome, clickBtnWindowHome,newItem
        , moveCar,showNewAnimal;

    /// <summary>
    /// Assigned in Start, so it stays null until a controller has started. The latest one started
    /// replaces any earlier one.
    /// </summary>
    public static MusicSoundController current;

    AudioSource currentMusicSoundController;


    const string _soundModeVariableName = "soundMode";

    private int _soundMode;

    Coroutine cicleRorout;
    

    void Start()
    {
        current = this;
        currentMusicSoundController = gameObject.GetComponent<AudioSource>();

        if (PlayerPrefs.HasKey(_soundModeVariableName))
        {
            _soundMode = PlayerPrefs.GetInt(_soundModeVariableName);
        }
        else
        {
            // On first run, sound defaults to on and the default is saved at once.
            _soundMode = 1;
            PlayerPrefs.SetInt(_soundModeVariableName, _soundMode);
        }


        if (isSoundOn())
        {
            SoundOn();
        }
        else
        {
            SoundOff();
        }
    }


    /// <summary>
    /// Compares against the loaded clip's object name, not its Resources path. Returns false when
    /// no clip is assigned.
    /// </summary>
    public bool playNow(string nameSound)
    {
       return currentMusicSoundController.clip != null && currentMusicSoundController.clip.name == nameSound;
    }
    /// <summary>
    /// Проигрывает по очереди переданные аргументы 
    /// </summary>
    /// <param name="nameSounds">массив аудиофаилов</param>
    public void StartCileSound(params string[] nameSounds)
    {
        // Starting a new playlist stops the previous one, so only one coroutine ever swaps clips.
        if (cicleRorout != null)
            StopCoroutine(cicleRorout);
        cicleRorout = StartCoroutine(playCicleBg(nameSounds));
    }
    public void stopCicleCorout()
    {
        if (cicleRorout != null)
        {
            StopCoroutine(cicleRorout);
            cicleRorout = null;
        }
    }
    public bool cicleSoundIsPlay()
    {
        return cicleRorout != null;
    }
    /// <summary>
    /// Loops until stopped. Each clip plays for its own length, and then the index wraps: with
    /// three names the order is 0, 1, 2, 0, and so on. Playback is silent but still running when
    /// muted.
    /// </summary>
    IEnumerator playCicleBg(params string[] nameSounds)
    {
        int i = 0;
        while (true)
        {
            currentMusicSoundController.clip = Resources.Load<AudioClip>(string.Format("{0}{1}", backgroundMusicPath, nameSounds[i]));
            currentMusicSoundController.Play();
            // WaitForSeconds uses scaled time, so a changed Time.timeScale shifts when the next
            // track starts.
            yield return new WaitForSeconds(currentMusicSoundController.clip.length);
            i++;
            if (i >= nameSounds.Length)
                i = 0;
        }
    }
    
    /// <summary>
    /// Play background music
    /// </summary>
    /// <param name="currentGameBackgroundMusic">name mp3 file</param>
    public void PlayGameBackgroundMusic( string currentGameBackgroundMusic)
    {

        // Stops the playlist first so its coroutine cannot later overwrite the clip set here.
        stopCicleCorout();
        var clip = Resources.Load<AudioClip>(string.Format("{0}{1}", backgroundMusicPath, currentGameBackgroundMusic ));
        // A missing clip is only logged, and the source's clip becomes null.
        if (clip == null)
        {
            Debug.LogError("sound: " + string.Format("{0}{1}", backgroundMusicPath, currentGameBackgroundMusic) + " not found");
        }
        currentMusicSoundController.clip = clip;
        // When sound is off the clip is still assigned, so a later SoundOn starts it, because
        // SoundOn plays when the source is not playing.
        if (_soundMode == 1)
            currentMusicSoundController.Play();
    }
    /// <summary>
    /// Turn on sounds
    /// </summary>
    public void SoundOn()
    {
        currentMusicSoundController.mute = false;
        if (!currentMusicSoundController.isPlaying)
            currentMusicSoundController.Play();
        _soundMode = 1;
        PlayerPrefs.SetInt(_soundModeVariableName, _soundMode);
    }

    public bool isSoundOn()
    {
        return _soundMode == 1;
    }
    /// <summary>
    /// Turn off sounds
    /// </summary>
    public void SoundOff()
    {
        // Mutes rather than stops, so music keeps advancing silently and resumes at its current
        // point when unmuted.
        currentMusicSoundController.mute = true;
        _soundMode = 0;
        PlayerPrefs.SetInt(_soundModeVariableName, _soundMode);
    }
    /// <summary>
    /// Temporarily lowering the music volume, i.e. out of focus
    /// </summary>
    public void Pause()
    {
        currentMusicSoundController.volume = 0.5f;
    }
    /// <summary>
    /// Restore the music volume, i.e. in focus
    /// </summary>
    public void UnPause()
    {
        // The source is unassigned until Start runs, so this check lets UnPause be called earlier
        // without touching it.
        if (currentMusicSoundController != null)
        currentMusicSoundController.volume = 1f;
    }

    public int GetSoundMode()
    {
        return _soundMode;
    }
    /// <summary>
    /// Load sound file  - Resources/"soundPath"/ "name"
    /// </summary>
    /// <param name="currentSound"> file name </param>
    /// <returns> sound file </returns>
     public AudioClip LoadClip (string currentSound)
    {
        // The path is soundPath and the name joined with no separator added, so any folder
        // separator must be part of soundPath.
        return Resources.Load<AudioClip>(string.Format("{0}{1}", soundPath, currentSound));
    }

    /// <summary>
    /// Play sound
    /// </summary>
    /// <param name="currentSound">имя файла</param>
    /// <param name="absolutePath">проинять как абстолютный путь</param>
    /// <returns>return sound length</returns>
    public float PlaySound(string currentSound,bool absolutePath=false)
    {
        // With sound off nothing is loaded, and 0 is returned as the length.
        if (_soundMode == 1)
        {
            // With absolutePath set, the name alone is used as the full Resources path.
            var clip = Resources.Load<AudioClip>(string.Format("{0}{1}", !absolutePath ? soundPath : string.Empty, currentSound));
            if (clip==null)
            {
                Debug.LogError(string.Format("sound {0} not found:",currentSound));
                Debug.LogError("path:" + string.Format("{0}{1}", !absolutePath? soundPath : string.Empty, currentSound));
            }
            currentMusicSoundController.PlayOneShot(clip);
            // Returns the clip length so callers can wait for the effect to finish, or 0 when the
            // clip was not found.
            return clip!=null ? clip.length : 0;
        }
        return 0;
        
    }
}
