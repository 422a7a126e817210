/*
 * Plays sounds for an animal in response to the animation messages its HouseAnimal dispatches, or
 * by entry name. Each SoundData entry ties audio sources to animation names. An entry with several
 * sources plays one at random, and a delayed entry always uses its first source. One current sound
 * is tracked, so starting a different one stops the previous one.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseAnimalSound : MonoBehaviour 
{
    [System.Serializable]
    public class SoundData
    {
        public string name;
        public float delay;
        public AudioSource[] audios;
        public string[] animationNames;
    }

    public List<SoundData> soundDataList = new List<SoundData>();

    private AudioSource curSound;
    private bool delaySoundIsPlaying = false;

    /// <summary>
    /// Registers with the HouseAnimal this component belongs to (on this object or above it).
    /// </summary>
    void Awake()
    {
        // Registering this object as a listener is what routes OnAnimalPlayAnimation and
        // OnAnimalCrossFadeAnimation here.
        HouseAnimal animal = GetComponentInParent<HouseAnimal>();
        animal.AddEventListener(gameObject);
    }

    void OnAnimalPlayAnimation(string animationName)
    {
        PlaySoundForAnimation(animationName);
    }

    void OnAnimalCrossFadeAnimation(string animationName)
    {
        PlaySoundForAnimation(animationName);
    }

    /// <summary>
    /// Every entry that lists the animation plays. With two matching entries, the second stops the
    /// first and becomes current.
    /// </summary>
    void PlaySoundForAnimation(string animationName)
    {
        foreach (SoundData data in soundDataList)
        {
            foreach (string name in data.animationNames)
            {
                if (name == animationName)
                {
                    if (data.delay == 0.0f)
                        PlaySoundInData(data);
                    else
                        PlayASoundInDelay(data.audios[0], data.delay);
                }
            }
        }
    }

    /// <summary>
    /// Matches on SoundData.name; an unknown name plays nothing.
    /// </summary>
    public void PlaySound(string soundName)
    {
        foreach (SoundData data in soundDataList)
        {
            if (data.name == soundName)
            {
                PlaySoundInData(data);
            }
        }
    }

    void PlaySoundInData(SoundData data)
    {
        if (data.audios.Length == 1)
        {
            PlayASound(data.audios[0]);
        }
        else
        {
            RandomPlaySound(data.audios);
        }
    }

    /// <summary>
    /// A source that is already current and playing is left alone, not restarted. A different
    /// source stops the current one first.
    /// </summary>
    void PlayASound(AudioSource audio)
    {
        if (curSound == null)
        {
            audio.Play();
        }
        else if (curSound != audio)
        {
            if (curSound.isPlaying) curSound.Stop();
            audio.Play();
        }
        else if (!curSound.isPlaying)
        {
            audio.Play();
        }

        curSound = audio;
    }

    void PlayASoundInDelay(AudioSource audio, float delay)
    {
        // Stops the current sound at once, although the new one starts only after delay seconds.
        if (curSound != null && curSound.isPlaying) curSound.Stop();

        audio.PlayDelayed(delay);
        
        curSound = audio;
    }

    void RandomPlaySound(AudioSource[] audioArray)
    {
        // The int overload of Random.Range excludes the upper bound, so index runs from 0 to
        // Length - 1.
        int index = Random.Range(0, audioArray.Length);

        PlayASound(audioArray[index]);
    }

    public void StopCurSound()
    {
        if (curSound != null && curSound.isPlaying)
        {
            curSound.Stop();
        }
    }
}
