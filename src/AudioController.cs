/*
 * Keeps Unity AudioSources in two static lists, streams for sound effects and musics for music,
 * each with its own on/off flag and a volume saved in PlayerPrefs. PlayStream and PlayMusic start
 * a source and register it, so later volume, toggle and pause calls reach it; StopStream and
 * StopMusic unregister it. Init must run first because it creates both lists. PlaySound plays
 * one-shot clips that are never registered, so only the sounds setting at the moment they start
 * applies to them.
 */
using UnityEngine;
using System.Collections.Generic;


public static class AudioController
{

        /// <summary>
        /// Sources started through this class; AddStream and AddMusic keep each entry unique.
        /// </summary>
        static List<AudioSource> streams;
        static List<AudioSource> musics;

        /// <summary>
        /// Defaults used when PlayerPrefs has no saved key.
        /// </summary>
        static bool sounds_enabled = true;
        static bool music_enabled = true;

        static float sounds_volume = 1f;
        static float music_volume = 1f;

        /// <summary>
        /// Reads each saved setting only if its key exists, so a first launch keeps the defaults;
        /// flags are stored as 1 or 0. Calling it again replaces both lists, so sources already
        /// registered are forgotten without being stopped.
        /// </summary>
        public static void Init()
        {
            if (PlayerPrefs.HasKey("music_enabled"))
                music_enabled = PlayerPrefs.GetInt("music_enabled") == 1;

            if (PlayerPrefs.HasKey("sounds_enabled"))
                sounds_enabled = PlayerPrefs.GetInt("sounds_enabled") == 1;

            if (PlayerPrefs.HasKey("music_volume"))
                music_volume = PlayerPrefs.GetFloat("music_volume");

            if (PlayerPrefs.HasKey("sounds_volume"))
                sounds_volume = PlayerPrefs.GetFloat("sounds_volume");

            streams = new List<AudioSource>();
            musics = new List<AudioSource>();
        }

        /// <summary>
        /// Stops every registered source and empties both lists; the lists can still be used
        /// afterwards.
        /// </summary>
        public static void Release()
        {
            ReleaseSources(streams);
            ReleaseSources(musics);
        }


        static void ReleaseSources(List<AudioSource> sources)
        {
            foreach (AudioSource source in sources)
                source.Stop();

            sources.Clear();
        }


        #region options

        public static bool IsSoundsEnabled()
        {
            return sounds_enabled;
        }

        public static bool IsMusicEnabled()
        {
            return music_enabled;
        }

        /// <summary>
        /// Applies the stored volume again so registered streams go silent or audible at once. The
        /// effective volume is volume × 1 or × 0: with 0.8 and sounds off, sources get 0 while 0.8
        /// stays saved.
        /// </summary>
        public static void EnableSounds(bool enable)
        {
            sounds_enabled = enable;
            SetSoundsVolume(sounds_volume);
            PlayerPrefs.SetInt("sounds_enabled", enable ? 1 : 0);
        }

        public static void EnableMusic(bool enable)
        {
            music_enabled = enable;
            SetMusicVolume(music_volume);
            PlayerPrefs.SetInt("music_enabled", enable ? 1 : 0);
        }


        #endregion

        #region volume

        /// <summary>
        /// Saves the raw volume, not the muted one, so turning sounds off never overwrites the
        /// player's level.
        /// </summary>
        public static void SetSoundsVolume(float volume = 1f)
        {
            sounds_volume = volume;
            SetVolume(streams, sounds_volume * (sounds_enabled ? 1 : 0));
            PlayerPrefs.SetFloat("sounds_volume", volume);
        }

        public static void SetMusicVolume(float volume = 1f)
        {
            music_volume = volume;
            SetVolume(musics, music_volume * (music_enabled ? 1 : 0));
            PlayerPrefs.SetFloat("music_volume", volume);
        }

        #endregion

        #region pause

        /// <summary>
        /// When unpausing, UnPause is called on each source only if its category is enabled, so a
        /// disabled category stays paused.
        /// </summary>
        static void PauseSources(List<AudioSource> sources, bool pause, bool enabled)
        {
            foreach (AudioSource source in sources)
            {
                if (pause)
                    source.Pause();
                else if (enabled)
                    source.UnPause();
            }
        }

        public static void PauseStreams(bool pause)
        {
            PauseSources(streams, pause, sounds_enabled);
        }

        public static void PauseMusics(bool pause)
        {
            PauseSources(musics, pause, music_enabled);
        }

        public static void Pause(bool pause)
        {
            PauseStreams(pause);
            PauseMusics(pause);
        }

        #endregion

        #region stream

        static void SetVolume(List<AudioSource> sources, float volume)
        {
            foreach (AudioSource source in sources)
                source.volume = volume;
        }

        static void AddStream(AudioSource stream)
        {
            if (!ExistsStream(stream))
                streams.Add(stream);
        }

        static bool ExistsStream(AudioSource stream)
        {
            return streams.Contains(stream);
        }

        static void RemoveStream(AudioSource stream)
        {
            if (ExistsStream(stream))
                streams.Remove(stream);
        }

        /// <summary>
        /// A null clip replays the clip the source already holds. Volume is reset from the current
        /// settings on every call, and loop defaults to false, unlike PlayMusic.
        /// </summary>
        public static void PlayStream(AudioSource stream, AudioClip clip = null, bool loop = false)
        {
            if (clip != null)
                stream.clip = clip;

            stream.loop = loop;
            stream.volume = sounds_volume * (sounds_enabled ? 1 : 0);
            stream.Play();
            AddStream(stream);
        }

        public static void PauseStream(AudioSource stream)
        {
            stream.Pause();
        }

        /// <summary>
        /// Unregisters the source so later volume and pause calls skip it.
        /// </summary>
        public static void StopStream(AudioSource stream)
        {
            stream.Stop();
            RemoveStream(stream);
        }

        #endregion

        #region music

        static void AddMusic(AudioSource music)
        {
            if (!ExistsMusic(music))
                musics.Add(music);
        }

        static bool ExistsMusic(AudioSource music)
        {
            return musics.Contains(music);
        }

        static void RemoveMusic(AudioSource music)
        {
            if (ExistsMusic(music))
                musics.Remove(music);
        }

        /// <summary>
        /// Same as PlayStream but for the music list, using the music volume and flag; loop
        /// defaults to true.
        /// </summary>
        public static void PlayMusic(AudioSource music, AudioClip clip = null, bool loop = true)
        {
            if (clip != null)
                music.clip = clip;

            music.volume = music_volume * (music_enabled ? 1 : 0);
            music.loop = loop;
            music.Play();
            AddMusic(music);
        }

        /// <summary>
        /// Pauses without unregistering, so a later PauseMusics(false) calls UnPause on this source
        /// again.
        /// </summary>
        public static void PauseMusic(AudioSource music)
        {
            music.Pause();
        }

        public static void StopMusic(AudioSource music)
        {
            music.Stop();
            RemoveMusic(music);
        }

        #endregion

        #region sound

        /// <summary>
        /// Plays on a temporary source at the main camera's position, so Camera.main must exist;
        /// nothing plays while sounds are disabled.
        /// </summary>
        public static void PlaySound(AudioClip clip, Vector3 point = default(Vector3))
        {
            point = Camera.main.transform.position;
            if (sounds_enabled)
                AudioSource.PlayClipAtPoint(clip, point, sounds_volume);
        }

        #endregion
}
