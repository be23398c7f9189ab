/*
 * Plays per-animal and interface sounds through a small set of audio sources. A one-shot sound
 * goes to the first of three non-looping mono sources that is idle, and is dropped if all three
 * are busy. Looped sounds use LoopedSourceForAction entries keyed by sound type and clip; when no
 * entry matches, a new source is added to the main camera and kept for reuse. Clips come from the
 * SoundGroup matching the entity type, or from GameSounds for interface sounds. PauseAllSounds and
 * ResumeAllSounds act on every looped entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    /// <summary>
    /// Clips for one entity type. Lookups take the first group whose type matches.
    /// </summary>
    [System.Serializable]
    public class SoundGroup
    {
        public AnimalController.EntityTypes type;
        public AudioClip attacking;
        public AudioClip gotHit;
        public AudioClip dying;
        public AudioClip drink;
        public AudioClip eating;
        public AudioClip jumping;
        public AudioClip steps;
    }

    /// <summary>
    /// Binds one action sound type to an audio source; several entries may share a type if their
    /// clips differ.
    /// </summary>
    [System.Serializable]
    public class LoopedSourceForAction
    {
        public SoundController.npsSoundType soundType;
        public AudioSource loopedAudioSource;

        public LoopedSourceForAction(SoundController.npsSoundType soundType, AudioSource loopedAudioSource)
        {
            this.soundType = soundType;
            this.loopedAudioSource = loopedAudioSource;
        }
    }

    [System.Serializable]
    public class GameSounds
    {
        public AudioClip ambient;
        public AudioClip win;
        public AudioClip lose;
        public AudioClip click;
    }
    
    public class SoundController : Controller
    {
        public List<SoundGroup> npcSounds;
        public GameSounds gameSounds;

        /// <summary>
        /// Checked in order 1, 2, 3 for an idle source; monoSource1 is also the target of forced
        /// one-shots.
        /// </summary>
        public AudioSource monoSource1;
        public AudioSource monoSource2;
        public AudioSource monoSource3;

        /// <summary>
        /// Grows whenever a looped sound is requested with no matching entry, and entries are never
        /// removed.
        /// </summary>
        public List<LoopedSourceForAction> loopedSourcesForActions;
        
        /// <summary>
        /// walking plays the group's steps clip; every other value reads the clip with the same
        /// name.
        /// </summary>
        public enum npsSoundType
        {
            attacking,
            gotHit,
            dying,
            eating,
            drink,
            jumping,
            walking   
        }

        /// <summary>
        /// ambient is played through a non-looping mono source, like the other interface sounds.
        /// </summary>
        public enum gameSoundType
        {
            ambient,
            win,
            lose,
            click     
        }
        
        /// <summary>
        /// With loop off, a mono source stops playing when its clip ends, and getFreeSource depends
        /// on that to find an idle one.
        /// </summary>
        private void Start()
        {
            monoSource1.loop = false;
            monoSource2.loop = false;
            monoSource3.loop = false;
        }

        /// <summary>
        /// Only looped entries are paused; the three mono sources keep playing.
        /// </summary>
        public void PauseAllSounds()
        {
            foreach (LoopedSourceForAction sourceForAction in loopedSourcesForActions)
            {
                sourceForAction.loopedAudioSource.Pause();
            }
        }
        /// <summary>
        /// Calls Play on every looped entry, including ones that were not playing before the pause.
        /// </summary>
        public void ResumeAllSounds()
        {
            foreach (LoopedSourceForAction sourceForAction in loopedSourcesForActions)
            {
                sourceForAction.loopedAudioSource.Play();
            }
        }
        


        /// <summary>
        /// An entry matches when its type is the same and it has no clip or the same clip, and a
        /// match is claimed by giving it the clip. Example: two animals walking with different step
        /// clips get two sources, and an entry whose clip was cleared by StopLoopedSound is reused.
        /// </summary>
        public LoopedSourceForAction getLoopedSourceOfType(SoundController.npsSoundType soundType, AudioClip sound)
        {
            foreach (LoopedSourceForAction sourceForAction in loopedSourcesForActions)
            {
                // Clip comparison uses Unity object equality, so the same asset matches.
                if (sourceForAction.soundType.Equals(soundType) && (sourceForAction.loopedAudioSource.clip == null || sourceForAction.loopedAudioSource.clip.Equals(sound)))
                {
                    sourceForAction.loopedAudioSource.clip = sound;
                    return sourceForAction;
                }
            }
            
            // Created on the main camera and added to the list, so later calls for this type and
            // clip find it.
            AudioSource SRC = Camera.main.gameObject.AddComponent<AudioSource>();
            
            SRC.loop = true;
            SRC.clip = sound;
            var result = new LoopedSourceForAction(soundType, SRC);
            loopedSourcesForActions.Add(result);
            return result;
        }

        /// <summary>
        /// Returns the first assigned source that is not playing, or null when all are busy or
        /// unassigned.
        /// </summary>
        private AudioSource getFreeSource()
        {
            if (monoSource1 != null && !monoSource1.isPlaying)
            {
                return monoSource1;
            }
            else if (monoSource2 != null && !monoSource2.isPlaying)
            {
                return monoSource2;
            }
            else if (monoSource3 != null && !monoSource3.isPlaying)
            {
                return monoSource3;
            }

            return null;
        }

        /// <summary>
        /// Does nothing if the entity type has no SoundGroup.
        /// </summary>
        public void StopLoopedSound(AnimalController.EntityTypes entityType, SoundController.npsSoundType soundType)
        {
            SoundGroup sounds = findNPCSoundsGroup(entityType);
            if (sounds != null)
            {
                // Each case looks up the entry for that type and clip, creating one if none
                // exists, and then stops it.
                switch (soundType)
                {
                    case npsSoundType.attacking:
                        LoopedSourceForAction sourceForAction = getLoopedSourceOfType(soundType, sounds.attacking);
                        sourceForAction.loopedAudioSource.Stop();
                        // Clearing the clip frees the entry, so the next request of this type with
                        // any clip can claim it.
                        sourceForAction.loopedAudioSource.clip = null;
                        break;
                    case npsSoundType.drink:
                        sourceForAction = getLoopedSourceOfType(soundType, sounds.drink);
                        sourceForAction.loopedAudioSource.Stop();
                        sourceForAction.loopedAudioSource.clip = null;
                        break;
                    case npsSoundType.dying:
                        sourceForAction = getLoopedSourceOfType(soundType, sounds.dying);
                        sourceForAction.loopedAudioSource.Stop();
                        sourceForAction.loopedAudioSource.clip = null;
                        break;
                    case npsSoundType.eating:
                        sourceForAction = getLoopedSourceOfType(soundType, sounds.eating);
                        sourceForAction.loopedAudioSource.Stop();
                        sourceForAction.loopedAudioSource.clip = null;
                        break;
                    case npsSoundType.gotHit:
                        sourceForAction = getLoopedSourceOfType(soundType, sounds.gotHit);
                        sourceForAction.loopedAudioSource.Stop();
                        sourceForAction.loopedAudioSource.clip = null;
                        break;
                    case npsSoundType.jumping:
                        sourceForAction = getLoopedSourceOfType(soundType, sounds.jumping);
                        sourceForAction.loopedAudioSource.Stop();
                        sourceForAction.loopedAudioSource.clip = null;
                        break;
                    case npsSoundType.walking:
                        sourceForAction = getLoopedSourceOfType(soundType, sounds.steps);
                        sourceForAction.loopedAudioSource.Stop();
                        sourceForAction.loopedAudioSource.clip = null;
                        break;
                }
            }
        }
        
        
        /// <summary>
        /// A one-shot needs both a SoundGroup and an idle mono source, otherwise it is dropped;
        /// looped playback uses a looped entry and ignores the free source.
        /// </summary>
        public void PlayMonoSoundForNPC(AnimalController.EntityTypes entityType, npsSoundType soundType, bool looped = false)
        {
            SoundGroup sounds = findNPCSoundsGroup(entityType);
            // Fetched before the looped check, so it is looked up even for looped sounds.
            AudioSource freeSource = getFreeSource();
            
            if (sounds != null)
            {
                if (!looped && freeSource != null)
                {
                    switch (soundType)
                    {
                        case npsSoundType.attacking:
                            freeSource.clip = sounds.attacking;
                            break;
                        case npsSoundType.dying:
                            freeSource.clip = sounds.dying;
                            break;
                        case npsSoundType.eating:
                            freeSource.clip = sounds.eating;
                            break;
                        case npsSoundType.gotHit:
                            freeSource.clip = sounds.gotHit;
                            break;
                        case npsSoundType.jumping:
                            freeSource.clip = sounds.jumping;
                            break;
                        case npsSoundType.walking:
                            freeSource.clip = sounds.steps;
                            break;
                        case npsSoundType.drink:
                            freeSource.clip = sounds.drink;
                            break;
                    }
                    // Play starts the clip just assigned from the group for this sound type.
                    freeSource.Play();
                } else if (looped)
                {
                    // Calling Play again on an entry already playing the same clip restarts it.
                    switch (soundType)
                    {
                        case npsSoundType.attacking:
                            LoopedSourceForAction sourceForAction = getLoopedSourceOfType(soundType, sounds.attacking);
                            sourceForAction.loopedAudioSource.Play();
                            break;
                        case npsSoundType.dying:
                            sourceForAction = getLoopedSourceOfType(soundType, sounds.dying);
                            sourceForAction.loopedAudioSource.Play();
                            break;
                        case npsSoundType.eating:
                            sourceForAction = getLoopedSourceOfType(soundType, sounds.eating);
                            sourceForAction.loopedAudioSource.Play();
                            break;
                        case npsSoundType.gotHit:
                            sourceForAction = getLoopedSourceOfType(soundType, sounds.gotHit);
                            sourceForAction.loopedAudioSource.Play();
                            break;
                        case npsSoundType.jumping:
                            sourceForAction = getLoopedSourceOfType(soundType, sounds.jumping);
                            sourceForAction.loopedAudioSource.Play();
                            break;
                        case npsSoundType.walking:
                            sourceForAction = getLoopedSourceOfType(soundType, sounds.steps);
                            sourceForAction.loopedAudioSource.Play();
                            break;
                        case npsSoundType.drink:
                            sourceForAction = getLoopedSourceOfType(soundType, sounds.drink);
                            sourceForAction.loopedAudioSource.Play();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// With playAnyWay false this defers to the overload above. With true, a one-shot goes to
        /// monoSource1 through PlayOneShot, which overlaps whatever it is playing, and a looped
        /// request plays nothing.
        /// </summary>
        public void PlayMonoSoundForNPC(AnimalController.EntityTypes entityType, npsSoundType soundType, bool looped, bool playAnyWay)
        {
            if (!playAnyWay)
            {
                PlayMonoSoundForNPC(entityType, soundType, looped);
            }
            else
            {
                // An entity type without a SoundGroup plays nothing.
                SoundGroup sounds = findNPCSoundsGroup(entityType);
 
                AudioSource freeSource = getFreeSource();
                
                if (sounds != null)
                {
                    if (!looped)
                    {
                        // Uses only monoSource1, whether or not it is idle.
                        switch (soundType)
                        {
                            case npsSoundType.attacking:
                                monoSource1.PlayOneShot(sounds.attacking);
                                break;
                            case npsSoundType.dying:
                                monoSource1.PlayOneShot(sounds.dying);
                                break;
                            case npsSoundType.eating:
                                monoSource1.PlayOneShot(sounds.eating);
                                break;
                            case npsSoundType.gotHit:
                                monoSource1.PlayOneShot(sounds.gotHit);
                                break;
                            case npsSoundType.jumping:
                                monoSource1.PlayOneShot(sounds.jumping);
                                break;
                            case npsSoundType.walking:
                                monoSource1.PlayOneShot(sounds.steps);
                                break;
                            case npsSoundType.drink:
                                monoSource1.PlayOneShot(sounds.drink);
                                break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Interface sounds use the same three mono sources as NPC one-shots and are dropped when
        /// all are busy.
        /// </summary>
        public void PlayMonoSoundForGUI(gameSoundType soundType)
        {
            AudioSource freeSource = getFreeSource();

            // With no idle source nothing is assigned or played.
            if (freeSource)
            {
                switch (soundType)
                {
                    case gameSoundType.ambient:
                        freeSource.clip = gameSounds.ambient;
                        break;
                    case gameSoundType.click:
                        freeSource.clip = gameSounds.click;
                        break;
                    case gameSoundType.lose:
                        freeSource.clip = gameSounds.lose;
                        break;
                    case gameSoundType.win:
                        freeSource.clip = gameSounds.win;
                        break;
                }
                freeSource.Play();
            }
        }

        /// <summary>
        /// Linear search in list order; null makes every caller do nothing.
        /// </summary>
        private SoundGroup findNPCSoundsGroup(AnimalController.EntityTypes type)
        {
            foreach (SoundGroup sounds in npcSounds)
            {
                if (sounds.type.Equals(type))
                {
                    return sounds;
                }
            }

            return null;
        }
    }
}
