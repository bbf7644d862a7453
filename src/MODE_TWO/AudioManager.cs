/*
 * Plays this mode's sound effects and background music through five Unity AudioSources set in the
 * Inspector, and applies the mute choices saved in PlayerPrefs when the scene starts. Awake
 * publishes the component through the static Instance, so other scripts can reach it only after
 * this Awake has run. The six effect methods share the one sound source and pick a clip by index,
 * while the countdown, lava and music sources each play whatever clip is assigned to them.
 */
using System.Collections.Generic;
using UnityEngine;
namespace MODE_TWO {
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance;
        public AudioSource sound = new AudioSource();
        /// <summary>
        /// The play methods read this list at fixed indices 0 to 5; a list shorter than the index a
        /// method uses makes that method throw ArgumentOutOfRangeException.
        /// </summary>
        public List<AudioClip> soundClip = new List<AudioClip>();
        public AudioSource BGM = new AudioSource();
        public AudioSource lavaCome = new AudioSource();
        public AudioSource countDown = new AudioSource();

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            // A saved value of 1 means muted; the default 0 leaves music and effects on and starts
            // the music through musicMute.
            musicMute(PlayerPrefs.GetInt("BGM", 0));
            soundMute(PlayerPrefs.GetInt("SUD", 0));
        }

        public void btnClkSoundPlay()
        {
            sound.volume = 1.0f;
            sound.pitch = 1.0f;
            // All six effect methods reuse the sound source, so starting one replaces any effect
            // still playing.
            sound.clip = soundClip[0];
            sound.Play();
            sound.loop = false;
        }
        public void jumpSoundPlay()
        {
            sound.volume = 1.0f;
            sound.pitch = 1.0f;
            sound.clip = soundClip[1];
            sound.Play();
            sound.loop = false;
        }
        public void cubeSoundPlay()
        {
            sound.volume = 1.0f;
            sound.pitch = 1.0f;
            sound.clip = soundClip[2];
            sound.Play();
            sound.loop = false;
        }
        public void landSoundPlay()
        {
            sound.volume = 1.0f;
            sound.pitch = 1.0f;
            sound.clip = soundClip[3];
            sound.Play();
            sound.loop = false;
        }
        public void deathSoundPlay()
        {
            sound.volume = 1.0f;
            sound.pitch = 1.0f;
            sound.clip = soundClip[4];
            sound.Play();
            sound.loop = false;
        }
        public void overSoundPlay()
        {
            sound.volume = 1.0f;
            sound.pitch = 1.0f;
            sound.clip = soundClip[5];
            sound.Play();
            sound.loop = false;
        }
        public void countDownSoundPlay()
        {
            countDown.volume = 1.0f;
            countDown.Play();
            countDown.loop = false;
        }
        public void lavaComeSoundPlay()
        {
            lavaCome.volume = 1.0f;
            lavaCome.pitch = 1.0f;
            lavaCome.Play();
            lavaCome.loop = false;
        }
        /// <summary>
        /// Only the effect sources are touched here; background music is controlled separately by
        /// musicMute.
        /// </summary>
        public void soundMute(int isMute)
        {
            if (isMute == 1) {
                sound.mute = true;
                lavaCome.mute = true;
                countDown.mute = true;
            } else {
                sound.mute = false;
                lavaCome.mute = false;
                countDown.mute = false;
            }
        }
        public void musicMute(int isMute)
        {
            if (isMute == 1) {
                BGM.Stop();
                BGM.mute = true;
            } else {
                // Unmuting restarts BGM with Play and sets its volume to 0.1, so the music plays
                // at a tenth of full volume whenever it is on.
                BGM.mute = false;
                BGM.Play();
                BGM.volume = 0.1f;
            }
        }
    }
}
