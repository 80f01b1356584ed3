/*
 * Plays the UI, gameplay and music AudioSources assigned in the inspector, and applies the saved
 * sound and music switches on Awake. Sound effects are muted through the global AudioListener
 * volume. The music source ignores that volume and is muted through its own, so the two switches
 * act independently.
 */
using UnityEngine;

public class Audio_Manager : MonoBehaviour {

    [Header("UI")]
    public AudioSource MenuClick_Audio;
    public AudioSource PlayerBuy_Audio;
    public AudioSource PlayerCancel_Audio;
    public AudioSource PlayerSelect_Audio;
    public AudioSource Upgrade_Audio;
    [Header("Game")]
    public AudioSource Consumable_Audio;
    public AudioSource Impact_Audio;
    public AudioSource Lose_Audio;
    public AudioSource Shape_Audio;
    [Header("Music")]
    public AudioSource BackGroundMusic_Audio;

    /// <summary>
    /// Play time of the last impact that actually sounded. It starts at zero, so impacts in the
    /// first half second of play are silent.
    /// </summary>
    float lastImpactTime;
    [Header("Values")]
    [Range(0.0f,1.0f)]public float backgroundMusicVolume;

	void Awake () 
    {
        Audio_Init();
        InitBackGroundMusic();
    }

    void Audio_Init()
    {
        bool SoundSetUp = PlayerPrefs_Settings.LoadSoundSetUp();
        bool MusicSetUp = PlayerPrefs_Settings.LoadMusicSetUp();

        if (SoundSetUp)
        {
            SetAudioListernerVolume(1.0f);
        }
        else
        {
            SetAudioListernerVolume(0.0f);
        }

        if (MusicSetUp)
        {
            SetBackGroundMusicVolume(backgroundMusicVolume);
        }
        else
        {
            SetBackGroundMusicVolume(0f);
        }
    }

    public void SetAudioListernerVolume(float value)
    {
        AudioListener.volume = value;
    }

    public void MenuClick()
    {
        MenuClick_Audio.Play();
    }

    public void PlayerBuy()
    {
        PlayerBuy_Audio.Play();
    }

    public void PlayerCancel()
    {
        PlayerCancel_Audio.Play();
    }

    public void PlayerSelect()
    {
        PlayerSelect_Audio.Play();
    }

    public void Upgrade()
    {
        Upgrade_Audio.Play();
    }

    public void Shape()
    {
        Shape_Audio.Play();
    }

    public void Consumable()
    {
        Consumable_Audio.Play();
    }

    public void Impact()
    {
        // Impacts closer than 0.5 s apart are dropped: calls at 1.0, 1.3 and 1.6 s play only at
        // 1.0 and 1.6.
        if (Time.time - lastImpactTime >= 0.5f)
        {
            lastImpactTime = Time.time;
            Impact_Audio.Play();
        }
        
    }

    public void Lose()
    {
        Lose_Audio.Play();
    }

    void InitBackGroundMusic()
    {
        // Without this, turning sound off (listener volume 0) would silence the music too.
        BackGroundMusic_Audio.ignoreListenerVolume = true;
        BackGroundMusic_Audio.Play();
    }

    public void SetBackGroundMusicVolume(float value)
    {
        BackGroundMusic_Audio.volume = value;
    }
}
