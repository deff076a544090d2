using UnityEngine;
using System.Linq;

public class AudioHelper : MonoBehaviour {

    /// <summary>
    /// A set of interchangeable clips that share a priority and playback rules.
    /// </summary>
    [System.Serializable]
    public class AudioClipContainer
    {
        public AudioClip[] m_audioClips;        // The array for the audio clips this object contains
        public int m_priority;                  // The priority of this container
        public bool doNotRepeatLastClip;        // If false then this audio clip container will randomly pick from the clips in the m_audioClip array no matter what the previous clip was
        public bool enableRetrigger;            // If set to true then a sound playing from this object will retrigger when another sound with the same priority plays
        public bool samePriorityInterrupt;      // If set to true then a sound playing from this will be interrupted when another sound with the same priority plays
        private AudioClip lastPlayedClip;

        /// <summary>
        /// Values of 100 or more always play; 0 or less never plays.
        /// </summary>
        public int percentChanceToPlay = 100;      // how likely this clip is to play.  100% by default

        public AudioClip getLastPlayedClip() 
        {
            return lastPlayedClip;
        }

        public void setLastPlayedClip(AudioClip playedClip)
        {
            lastPlayedClip = playedClip;
        }

        /// <summary>
        /// Returns null when the array is empty.
        /// </summary>
        public AudioClip getAudioClip()
        {
            AudioClip returnClip = null;
            int numClips = m_audioClips.Length;
            if(numClips > 0)
            {
                if(numClips > 1)
                {
                    returnClip = m_audioClips[Random.Range(0, numClips)];
                    if(doNotRepeatLastClip)
                    {
                        // With doNotRepeatLastClip, keeps rerolling until the pick differs from
                        // the last one; an array holding no other clip keeps the repeat.
                        while (returnClip == getLastPlayedClip() && m_audioClips.Any(poClip => poClip != returnClip))
                        {
                            returnClip = m_audioClips[Random.Range(0, numClips)];
                        }
                    }
                }
                else if(numClips == 1)
                {
                    returnClip = m_audioClips[0];   
                }
            }
            return returnClip;
        }
    }

    [System.Serializable]
    public class AudioSourceContainer
    {
        // Public variables
        public AudioSource m_AudioSource;           // This is the audio source that this script is using to play through
        
        // Private variables
        private int m_currentVoicePriority;                         // This holds the priority of any sound being played by this AudioSource to which the AudioSourceContainer refers
        private AudioClipContainer m_currentlyPlayingContainer;     // THis holds a reference to the AudioClipContainer that the currently playing audioClip fro this.AudioSourceContainer came from
        
        // Plays a sound if the priority is greater than the current sound priority or should retrigger
        public void vPlaySoundFromContainer( AudioClipContainer soundObject )
        {
            if (soundObject != null)
            {
                // Random.Range(0,100) gives 0 to 99, so a value of 30 plays on 30 of 100 rolls.
                if (soundObject.percentChanceToPlay == 100 || Random.Range(0, 100) < soundObject.percentChanceToPlay)
                {                    
                    // Plays on an idle source, on strictly higher priority, on equal priority with
                    // retrigger, or when the same container is playing with samePriorityInterrupt.
                    // The priority read resets to 0 once the source stops.
                    if (!m_AudioSource.isPlaying || soundObject.m_priority > getCurrentVoicePriority() || (soundObject.enableRetrigger && soundObject.m_priority == getCurrentVoicePriority()) || (soundObject.samePriorityInterrupt && m_currentlyPlayingContainer == soundObject))
                    {
                        AudioClip clipToPlay = soundObject.getAudioClip();
                        if (clipToPlay != null && soundObject != null) // check contained just incase
                        {
                            vPlayNewSound(clipToPlay, soundObject);
                        }
                    }
                }
            }
        }

        // Plays a sound fromo a container with a given pan value
        public void vPlay2DSoundFromContainer( AudioClipContainer soundObject, float panValue )
        {
             if (soundObject != null)
             {
                if (soundObject.percentChanceToPlay == 100 || Random.Range(0, 100) < soundObject.percentChanceToPlay)
                {                    
                    if (!m_AudioSource.isPlaying || soundObject.m_priority > getCurrentVoicePriority() || (soundObject.enableRetrigger && soundObject.m_priority == getCurrentVoicePriority()) || (soundObject.samePriorityInterrupt && m_currentlyPlayingContainer == soundObject))
                    {
                        AudioClip clipToPlay = soundObject.getAudioClip();
                        if (clipToPlay != null && soundObject != null) // check contained just incase
                        {
                            // Pan is set only when the sound will actually play, so a rejected
                            // sound leaves the current pan alone.
                            m_AudioSource.pan = panValue;
                            vPlayNewSound(clipToPlay, soundObject);
                        }
                    }
                }
            }
        }

        // Play a random sound from a container as a one-shot
        public void vPlayRandomOneShot(AudioClipContainer soundObject)
        {
            if (soundObject != null)
            {
                // One-shots skip the chance, priority and last-clip bookkeeping and do not replace
                // the source's main clip.
                m_AudioSource.PlayOneShot(soundObject.getAudioClip());
            }
        }

        // Plays a new sound and updates current voice priority
        private void vPlayNewSound( AudioClip clipToPlay, AudioClipContainer clipContainer )
        {
            m_AudioSource.clip = clipToPlay;
            m_AudioSource.Play();
            m_currentlyPlayingContainer = clipContainer;
            // Stores the priority so later requests compete against it until the source stops
            // playing.
            m_currentVoicePriority = clipContainer.m_priority;
            clipContainer.setLastPlayedClip(clipToPlay);
        }
        
        // Returns the current voice priorty of this.AudioSourceContainer or resets the priority to zero if nothing is playing
        public int getCurrentVoicePriority() 
        {
            // A source that has finished counts as priority 0, and any sound can then play on it.
            if (!m_AudioSource.isPlaying && m_currentVoicePriority != 0)
            {
                m_currentVoicePriority = 0;
            }
            return m_currentVoicePriority;
        }

        // Returns the Container that is currently playing through this.AudioSourceContainer or clears it if nothing is playing
        private AudioClipContainer getCurrentlyPlayingContainer()
        {
            if (!m_AudioSource.isPlaying)
            {
                m_currentlyPlayingContainer = null;
            }
            return m_currentlyPlayingContainer;
        }
    }
}
