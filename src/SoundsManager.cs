/*
 * Plays looping background music and single sound effects through two child AudioSources, and
 * keeps master, music and effect volumes in PlayerPrefs. Start wires the sources once per
 * application run into static fields shared by every instance and loads the saved volumes, so
 * playback and the music and effect setters depend on that setup. Each volume setter caps the
 * value at its serialized maximum, applies it, saves it and returns the capped value.
 */
using UnityEngine;
using UnityEngine.UI;

//Controla los sonidos de la musica y efectos de sonido
public class SoundsManager : MonoBehaviour
{
    /// <summary>
    /// Reassigned in each Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static SoundsManager soundsManager;
    static bool SOUNDS_ACTIVATED;

    static AudioSource sfx, music;

    [SerializeField, Range(0f, 1f)]
    float masterVol, sfxVol, musicVol, masterMaxVol = 1f, sfxMaxVol = 1f, musicMaxVol = 1f;
    [SerializeField]
    AudioClip tapClip, musicClip;

    float VolumeMasterSetting
    {
        get
        {
            return PlayerPrefs.GetFloat("MasterVolume", Mathf.Min(1, masterMaxVol));
        }
        set
        {
            // Caps before applying and saving; for example, with masterMaxVol 0.8, setting 1
            // stores and plays 0.8.
            AudioListener.volume = masterVol = Mathf.Min(value, masterMaxVol);
            PlayerPrefs.SetFloat("MasterVolume", masterVol);
            PlayerPrefs.Save();
        }
    }

    float VolumeMusicSetting
    {
        get
        {

            return PlayerPrefs.GetFloat("MusicVolume", Mathf.Min(1, musicMaxVol));
        }
        set
        {
            music.volume = musicVol = Mathf.Min(value, musicMaxVol);
            PlayerPrefs.SetFloat("MusicVolume", musicVol);
            PlayerPrefs.Save();
        }
    }

    float VolumeSFXSetting
    {
        get
        {
            return PlayerPrefs.GetFloat("SfxVolume", Mathf.Min(1, sfxMaxVol));
        }
        set
        {
            sfx.volume = sfxVol = Mathf.Min(value, sfxMaxVol);
            PlayerPrefs.SetFloat("SfxVolume", sfxVol);
            PlayerPrefs.Save();
        }
    }

    void Awake()
    {
        soundsManager = this;
    }

    void Start()
    {
        SetupSources();
    }

    void SetupSources()
    {
        if (!SOUNDS_ACTIVATED)
        {

            SOUNDS_ACTIVATED = true;

            // Child order matters: child 0 must carry the music source and child 1 the effects
            // source.
            music = transform.GetChild(0).GetComponent<AudioSource>();

            sfx = transform.GetChild(1).GetComponent<AudioSource>();

            music.clip = musicClip;

            music.loop = music.playOnAwake = true;
            sfx.loop = sfx.playOnAwake = false;

            music.Play();



            // These getters return saved values; on first run each falls back to its maximum
            // capped at 1.
            AudioListener.volume = masterVol = VolumeMasterSetting;
            music.volume = musicVol = VolumeMusicSetting;
            sfx.volume = sfxVol = VolumeSFXSetting;
        }
    }

    public void PlayMusic()
    {
        music.Play();
    }

    public void PauseMusic()
    {
        music.Pause();
    }

    public void ResumeMusic()
    {
        music.UnPause();
    }

    public void StopMusic()
    {
        music.Stop();
    }

    public void PlayTap()
    {
        PlaySfx(tapClip);
    }

    public void PlaySfx(AudioClip clip)
    {
        // Stopping first means a new effect cuts off the previous one, so only one effect plays at
        // a time.
        sfx.Stop();
        sfx.clip = clip;
        sfx.Play();
    }

    public float ToggleMaterVolumeOnOff()
    {
        // A volume above zero is turned off, and zero is turned on at 1, which the setter then
        // caps, so the returned value can be below 1.
        return SetMasterVolume(masterVol > 0f ? 0 : 1);
    }

    public float ToggleMusicVolumeOnOff()
    {
        return SetMusicVolume(musicVol > 0f ? 0 : 1);
    }

    public float ToggleSfxVolumeOnOff()
    {
        return SetSfxVolume(sfxVol > 0f ? 0 : 1);
    }

    //Retorna un valor de 1 si el sonido esta activado o 0 si esta desactivado
    public float SetMasterVolume(int value)
    {
        VolumeMasterSetting = value;
        return masterVol;
    }

    public float SetMusicVolume(float value)
    {
        VolumeMusicSetting = value;
        return musicVol;
    }

    public float SetSfxVolume(float value)
    {
        VolumeSFXSetting = value;
        return sfxVol;
    }

    public float GetMasterVolume()
    {
        return masterVol;
    }

    public float GetMusicVolume()
    {
        return musicVol;
    }

    public float GetSfxVolume()
    {
        return sfxVol;
    }
}
