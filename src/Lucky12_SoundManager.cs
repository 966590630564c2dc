/*
 * Plays background music and sound effects for the game through three AudioSource components:
 * background, general effects, and a separate spin channel that the other managers call through
 * the static Inst. Only the first instance to wake becomes Inst. Clips are chosen by index into
 * the BG and SFX arrays, so callers' indexes must match the inspector order.
 */
using UnityEngine;

public class Lucky12_SoundManager : MonoBehaviour
{
    [SerializeField]
    public AudioClip[] BG;

    [SerializeField]
    private AudioClip[] SFX;

    [SerializeField]
    public AudioSource BGAudio;

    [SerializeField]
    public AudioSource SFXAudio;

    [SerializeField]
    public AudioSource SFXAdio_spin;

    bool isStopBg;

    public static Lucky12_SoundManager Inst;
    /// <summary>
    /// Later instances keep running but are never reached through Inst.
    /// </summary>
    private void Awake()
    {
        if (Inst == null)
        {
            Inst = this;
        }
    }
    public void PlayBG(int clipID)
    {
        BGAudio.clip = BG[clipID];
        BGAudio.Play();
    }
    internal void StopBG()
    {
        BGAudio.Stop();
    }
    internal void StopSFX()
    {
        SFXAudio.Stop();
        SFXAdio_spin.Stop();
    }
    internal void PlaySFX(int clipID)
    {
        SFXAudio.clip = SFX[clipID];
        SFXAudio.Play();
    }
    /// <summary>
    /// Uses the spin channel so that a spin sound and a click sound can play at the same time.
    /// </summary>
    internal void PlaySFX_SPIN(int clipID)
    {
        SFXAdio_spin.clip = SFX[clipID];
        SFXAdio_spin.Play();
    }
    /// <summary>
    /// Mutes or unmutes all three sources together.
    /// </summary>
    internal void MuteUnmuteAudio(bool mute)
    {
        BGAudio.mute = mute;
        SFXAudio.mute = mute;
        SFXAdio_spin.mute = mute;
    }
}
