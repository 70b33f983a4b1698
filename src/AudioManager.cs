/*
 * Plays the game's sounds on two AudioSources, one for interface sounds and one for effects, and
 * can silence every AudioSource in the scene. PlayMusic, PlayEffects and PlayNumberSounds each
 * choose a clip and pass it to Play, which does nothing while muted.
 */
using UnityEngine;

/// <summary>
/// Plays the interface sounds (Music) and the game effects (Effects) through two AudioSources,
/// and the roulette's number call-outs. Mute silences every AudioSource in the scene.
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; Instance searches the scene for it if it is read before then.
    /// </summary>
    private static AudioManager audioManager;

    public AudioSource musicSource;
    public AudioSource effectsSource;

    public AudioClip buttonClip;
    public AudioClip undoClip;
    public AudioClip chipsClip;

    public AudioClip winClip;
    public AudioClip placeBetsClip;
    public AudioClip noMoreBetClip;
    public AudioClip winJJClip;
    public AudioClip finalChanceClip;
    public AudioClip wheel1Clip;
    public AudioClip wheel2Clip;
    public AudioClip blackClip;
    public AudioClip redClip;
    public AudioClip greenClip;
    public AudioClip afterSpinSTWClip;
    public AudioClip betSTWClip;
    public AudioClip buttonSTWClip;

    public AudioClip wheelSpinClipJJ;
    public AudioClip wheelR;

    /// <summary>
    /// Roulette number call-outs, indexed by number; 37 stands for 00.
    /// </summary>
    public AudioClip[] numberClips;

    /// <summary>
    /// Set by Mute and read by Play, so sounds requested while muted are dropped, not queued.
    /// </summary>
    private bool isMute;

    public static AudioManager Instance
    {
        get
        {
            if (audioManager == null)
            {
                audioManager = FindObjectOfType<AudioManager>();
            }
            return audioManager;
        }
    }

    void Awake()
    {
        audioManager = this;
    }

    public void PlayMusic(Music music)
    {
        // A Music value with no case here plays nothing.
        switch (music)
        {
            case Music.BUTTON:
                Play(musicSource, buttonClip);
                break;
            case Music.UNDO:
                Play(musicSource, undoClip);
                break;
            case Music.CHIPS:
                Play(musicSource, chipsClip);
                break;
        }
    }

    public void PlayEffects(Effects effect)
    {
        // Each effect replaces whatever clip the effects source was playing, since both share one
        // source.
        switch (effect)
        {
            case Effects.WIN:
                Play(effectsSource, winClip);
                break;
            case Effects.PLACE_BETS:
                Play(effectsSource, placeBetsClip);
                break;
            case Effects.NO_MORE_BET:
                Play(effectsSource, noMoreBetClip);
                break;
            case Effects.WIN_JJ:
                Play(effectsSource, winJJClip);
                break;
            case Effects.FINAL_CHANCE:
                Play(effectsSource, finalChanceClip);
                break;
            case Effects.WHEEL1:
                Play(effectsSource, wheel1Clip);
                break;
            case Effects.WHEEL2:
                Play(effectsSource, wheel2Clip);
                break;
            case Effects.BLACK:
                Play(effectsSource, blackClip);
                break;
            case Effects.RED:
                Play(effectsSource, redClip);
                break;
            case Effects.GREEN:
                Play(effectsSource, greenClip);
                break;
            case Effects.AFTER_SPIN_STW:
                Play(effectsSource, afterSpinSTWClip);
                break;
            case Effects.BET_STW:
                Play(effectsSource, betSTWClip);
                break;
            case Effects.BUTTON_STW:
                Play(effectsSource, buttonSTWClip);
                break;
        }
    }

    /// <summary>
    /// Calls out a roulette number (0-36, 37 for 00).
    /// </summary>
    public void PlayNumberSounds(int number)
    {
        // With 38 clips, 0-37 play, and -1 or 38 are ignored rather than throwing.
        if (number >= 0 && number < numberClips.Length)
        {
            Play(effectsSource, numberClips[number]);
        }
    }

    /// <summary>
    /// true silences every AudioSource in the scene and stops new sounds; false turns them on again.
    /// </summary>
    public void Mute(bool mute)
    {
        isMute = mute;
        // FindObjectsOfType finds only sources on active objects, so sources on inactive objects
        // are left as they are.
        foreach (AudioSource source in FindObjectsOfType<AudioSource>())
        {
            if (mute)
            {
                source.Stop();
            }
            // Unmuting turns the sources on again but does not restart the clips that were
            // stopped.
            source.enabled = !mute;
        }
    }

    private void Play(AudioSource source, AudioClip clip)
    {
        if (isMute)
        {
            return;
        }
        // Setting the clip and calling Play restarts the source, cutting off any clip still
        // playing on it.
        source.clip = clip;
        source.Play();
    }
}
