/*
 * Decides whether a named sound would play and logs it, with no audio output. Music is gated only
 * by the AllowMusic preference. Sound effects also need the muted flag that Mute sets, which is
 * held only in memory. The shorter Play overloads default to a sound effect that loops only when
 * it is music, at full volume, with no delay or fade. EnableDisableSound flips a stored
 * preference, and when music is turned back on it raises OnMusicPlay.
 */
using System;
using UnityEngine;

namespace QuadaTix.Framework
{
    /// <summary>
    /// Plays music and sound effects by name. The player's choices are kept in PlayerPrefs. Clips
    /// are blank here: what plays, whether it is muted and at which pitch is kept and logged.
    /// </summary>
    public class SoundManager : MonoSingleton<SoundManager>
    {
        public enum SoundType
        {
            Music,
            Soundeffect
        }

        public event Action OnMusicPlay;

        private bool muted;

        public bool AllowMusic
        {
            // A missing key reads as 1, so both kinds of sound are on until the player turns them
            // off.
            get { return PlayerPrefs.GetInt("AllowMusic", 1) == 1; }
        }

        public bool AllowSoundeffect
        {
            get { return PlayerPrefs.GetInt("AllowSoundeffect", 1) == 1; }
        }

        public void Play(string name)
        {
            Play(name, SoundType.Soundeffect);
        }

        public void Play(string name, SoundType type)
        {
            Play(name, type, type == SoundType.Music, 1f, 0f, 0f);
        }

        public void Play(string name, SoundType type, bool loop, float volume, float delay, float fade)
        {
            if (type == SoundType.Music)
            {
                // Mute has no effect on music; only this preference stops it.
                if (!AllowMusic)
                    return;
                Debug.Log("sound: music " + name + (loop ? " (loop)" : string.Empty));
            }
            else if (AllowSoundeffect && !muted)
            {
                Debug.Log("sound: " + name);
            }
        }

        public void Mute(bool state)
        {
            muted = state;
            Debug.Log("sound: " + (state ? "muted" : "unmuted"));
        }

        /// <summary>
        /// The pitch is only logged; no field keeps it.
        /// </summary>
        public void OverridePitch(float pitch)
        {
            Debug.Log("sound: pitch " + pitch);
        }

        public void EnableDisableSound(SoundType type)
        {
            if (type == SoundType.Music)
            {
                PlayerPrefs.SetInt("AllowMusic", AllowMusic ? 0 : 1);
                // This reads back the value just written. If music was on, the flip stores 0, this
                // check is true, and the stop is logged.
                if (!AllowMusic)
                {
                    Debug.Log("sound: music stopped");
                }
                else if (OnMusicPlay != null)
                {
                    OnMusicPlay();
                }
            }
            else
            {
                PlayerPrefs.SetInt("AllowSoundeffect", AllowSoundeffect ? 0 : 1);
            }
        }
    }
}
