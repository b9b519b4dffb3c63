/*
 * Keeps one audio player alive across scenes and plays the game's sound effects and looping music.
 * Awake lets the first instance claim the static slot and destroys the object of any later one;
 * the claimed instance then adds two AudioSources, one for effects and one for music. Update
 * matches the music to GameInfo.MusicOn every frame, and every Play method goes through PlaySound,
 * which checks GameInfo.SoundOn.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds and its music; the first instance is kept across scene loads. Sounds
/// play only while GameInfo.SoundOn, and the music loops only while GameInfo.MusicOn.
/// </summary>
public class AudioController : MonoBehaviour
{
    public AudioClip ButtonSound;
    public AudioClip CheckboxSound;
    public AudioClip DiceRollSound;
    public AudioClip MyTurnSound;
    public AudioClip OppTurnSound;
    public AudioClip MatchSound;
    public AudioClip MoveSound;
    public AudioClip PingSound;
    public AudioClip Music;

    public AudioSource SoundSource;
    public AudioSource MusicSource;

    private static AudioController _myAudioController;

    void Awake()
    {
        if (_myAudioController == null)
        {
            _myAudioController = this;
        }
        else if (_myAudioController != this)
        {
            Destroy(gameObject);
            return;
        }
        // Given a component, DontDestroyOnLoad keeps its whole game object across scene loads.
        DontDestroyOnLoad(_myAudioController);

        SoundSource = gameObject.AddComponent<AudioSource>();
        MusicSource = gameObject.AddComponent<AudioSource>();
        // Music is read only here, so it must be assigned before Awake; a later change never
        // reaches MusicSource.
        MusicSource.clip = Music;
        MusicSource.loop = true;
    }

    public static AudioController SharedInstance()
    {
        return _myAudioController;
    }

    void Update()
    {
        if (GameInfo.MusicOn && !MusicSource.isPlaying)
        {
            MusicSource.Play();
        }
        else if (!GameInfo.MusicOn && MusicSource.isPlaying)
        {
            MusicSource.Stop();
        }
    }

    void PlaySound(AudioClip clip)
    {
        if (!GameInfo.SoundOn)
            return;
        // All effects share one source, so a new sound stops the one still playing.
        SoundSource.clip = clip;
        SoundSource.Play();
    }

    public void PlayButtonSound() { PlaySound(ButtonSound); }
    public void PlayCheckboxSound() { PlaySound(CheckboxSound); }
    public void PlayDiceRollSound() { PlaySound(DiceRollSound); }
    public void PlayMyTurnSound() { PlaySound(MyTurnSound); }
    public void PlayOppTurn() { PlaySound(OppTurnSound); }
    public void PlayMatchSound() { PlaySound(MatchSound); }
    public void PlayMoveSound() { PlaySound(MoveSound); }
    public void PlayPingSound() { PlaySound(PingSound); }
}
