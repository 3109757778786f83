/*
 * Starts or stops a set of particle systems together with a set of banked audio sources through
 * two public entry points. Play starts every particle system and then each sound, and Stop mirrors
 * this with Stop calls.
 */
using Scripts.SoundEffects;
using UnityEngine;

public class AnimationClipParticleControlerBehaviour : MonoBehaviour
{
    [SerializeField]
    ParticleSystem[] _particles;

    [SerializeField]
    BankedAudioSourceBehaviour[] _soundFX;

    [SerializeField] 
    private bool _playSoundOneShot;

    public void Play()
    {
        foreach (var particle in _particles)
        {
            particle.Play();
        }

        PlaySoundFX();
    }

    public void Stop()
    {
        foreach (var particle in _particles)
        {
            particle.Stop();
        }
        StopSoundFX();
    }

    void PlaySoundFX()
    {
        // Skips an unassigned array and any empty slots, so gaps in the inspector list are
        // allowed.
        if (_soundFX != null)
        {
            for (int i = 0; i < _soundFX.Length; i++)
            {
                if (_soundFX[i] != null)
                {
                    if (_playSoundOneShot)
                    {
                        _soundFX[i].Play();
                    }
                    else
                    {
                        _soundFX[i].Play();

                    }
                }
            }
        }
    }

    void StopSoundFX()
    {
        // Uses the same null handling as playback.
        if (_soundFX != null)
        {
            for (int i = 0; i < _soundFX.Length; i++)
            {
                if (_soundFX[i] != null)
                {
                    _soundFX[i].Stop();
                }
            }
        }
    }
}
