/*
 * Plays music and sounds from two keyed lists through one scene-persistent instance, scaling each
 * entry's stored base volume by the current profile's music or sound setting. Initialize must run
 * before playback: it captures base volumes, points the current track and sound at Blank and
 * subscribes to scene loads. The title scene gets the title track, and the gameplay scene gets a
 * random track rotation that reschedules itself after each clip. Level-complete and game-over
 * sounds briefly lower the music through the profile value.
 */
namespace Solitaire
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;
	public class AudioController : MonoBehaviour 
	{
        #region Fields
		/// <summary>
		/// Each Awake overwrites this, so the last controller created is the one every call
		/// reaches.
		/// </summary>
		private static AudioController instance;
        [Space]
        [SerializeField] private List<AudioObject> tracks;
        [Space]
        [SerializeField] private List<AudioObject> sounds;
        [Space]
        [SerializeField] private AudioObject blank;
        [Space]
        [SerializeField] private AudioObject currentTrack;
        [SerializeField] private AudioObject currentSound;
        [Space]
        [SerializeField] private float tempVolume;
        #endregion

        #region Properties
        public static AudioController Instance
        {
            get
            {
                return instance;
            }

            set
            {
                instance = value;
            }
        }
        public List<AudioObject> Tracks
        {
            get
            {
                return tracks;
            }

            set
            {
                tracks = value;
            }
        }
        public List<AudioObject> Sounds
        {
            get
            {
                return sounds;
            }

            set
            {
                sounds = value;
            }
        }
        public AudioObject Blank
        {
            get
            {
                return blank;
            }

            set
            {
                blank = value;
            }
        }
        public AudioObject CurrentTrack
        {
            get
            {
                return currentTrack;
            }

            set
            {
                currentTrack = value;
            }
        }
        public AudioObject CurrentSound
        {
            get
            {
                return currentSound;
            }

            set
            {
                currentSound = value;
            }
        }
        public float TempVolume
        {
            get
            {
                return tempVolume;
            }

            set
            {
                tempVolume = value;
            }
        }
        #endregion

        #region Methods


        private void Awake()
        {
            Instance = this;

            DontDestroyOnLoad(gameObject);
        }
        public void Initialize()
        {
            for (int i = 0; i < Tracks.Count; i++) Tracks[i].Initialize();
            for (int i = 0; i < Sounds.Count; i++) Sounds[i].Initialize();
            CurrentTrack = Blank;
            CurrentSound = Blank;

            // Call Initialize once; each call adds the scene-loaded handler again.
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        private void LoweVolume()
        {
            // Example: music at 0.8 is written back into the profile as 0.24 for 2.5 seconds, then
            // NormolizeVolume restores 0.8; a second such sound in that window plays but starts no
            // new dip, because TempVolume is no longer 0.
            if (TempVolume == 0)
            {
                TempVolume = ProfilesController.Instance.CurrentProfile.MusicVolumeValue;
                ProfilesController.Instance.CurrentProfile.MusicVolumeValue *= 0.3f;
                Refresh();
                Invoke("NormolizeVolume", 2.5f);
            }
        }
        private void NormolizeVolume()
        {
            ProfilesController.Instance.CurrentProfile.MusicVolumeValue = TempVolume;
            TempVolume = 0;
            Refresh();
        }
        public void PlayTrack(AudioKeys key)
        {
            // Goes through Instance, so a call on any controller acts on the singleton; an unknown
            // key leaves the current track playing.
            for (int i = 0; i < Instance.Tracks.Count; i++)
            {
                if (Instance.Tracks[i].Key == key)
                {
                    Instance.CurrentTrack.Source.Stop();
                    Instance.CurrentTrack = Instance.Tracks[i];
                    // Base volume times the profile's music volume, or times 0.5 when no profile
                    // is loaded; e.g. base 0.6 with music 0.5 gives 0.3.
                    Instance.CurrentTrack.Source.volume = Instance.Tracks[i].Volume * (ProfilesController.Instance.CurrentProfile != null ? ProfilesController.Instance.CurrentProfile.MusicVolumeValue : 0.5f);
                    Instance.CurrentTrack.Source.Play(1);

                    return;
                }
            }
        }
        public void PlaySound(AudioKeys key)
        {
            if (Instance != null)
            {
                // There is no return after a match, so every entry with the key plays and
                // CurrentSound ends on the last of them.
                for (int i = 0; i < Instance.Sounds.Count; i++)
                {
                    if (Instance.Sounds[i].Key == key)
                    {
                        if (Instance.Sounds[i].Key == AudioKeys.LevelComplete || Instance.Sounds[i].Key == AudioKeys.Gameover)
                        {
                            Instance.LoweVolume();
                        }

                        Instance.CurrentSound = Instance.Sounds[i];
                        Instance.CurrentSound.Source.volume = Instance.Sounds[i].Volume * (ProfilesController.Instance.CurrentProfile != null ? ProfilesController.Instance.CurrentProfile.SoundVolumeValue : 0.5f);
                        Instance.CurrentSound.Source.Play();
                    }
                }
            }
        }
        public void PauseTrack()
        {
            // Any exception, such as from a missing current track or source, is swallowed, so the
            // call then does nothing.
            try
            {
                Instance.CurrentTrack.Source.Pause();
            }
            catch { }
        }
        public void ResumeTrack()
        {
            try
            {
                Instance.CurrentTrack.Source.UnPause();
            }
            catch { }
        }
        public void Refresh()
        {
            // Separate try blocks let the sound update even if the track line fails; with no
            // profile loaded both throw and the volumes stay unchanged.
            try { Instance.CurrentTrack.Source.volume = Instance.CurrentTrack.Volume * ProfilesController.Instance.CurrentProfile.MusicVolumeValue; } catch { }
            try { Instance.CurrentSound.Source.volume = Instance.CurrentSound.Volume * ProfilesController.Instance.CurrentProfile.SoundVolumeValue; } catch { }
        }
        private void PlayGameplayTracks()
        {
            // Integer Random.Range excludes the upper bound, so random is 1, 2 or 3.
            var random = Random.Range(1, 4);
            // Compares against Tracks[random], so this check agrees with the switch only when
            // Tracks holds GameplayTrack1 to 3 at indices 1 to 3; a pick equal to the current
            // track is redrawn by the recursive call.
            if (CurrentTrack.Key != Tracks[random].Key)
            {
                switch (random)
                {
                    case 1: PlayTrack(AudioKeys.GameplayTrack1); break;
                    case 2: PlayTrack(AudioKeys.GameplayTrack2); break;
                    case 3: PlayTrack(AudioKeys.GameplayTrack3); break;
                    case 4: PlayTrack(AudioKeys.GameplayTrack4); break;
                }
                // Schedules the next pick after the new clip's length, e.g. 120 seconds, which
                // keeps the music rotating until the title scene cancels it.
                Invoke("PlayGameplayTracks", CurrentTrack.Source.clip.length);
            }
            else
            {
                PlayGameplayTracks();
            }
        }
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (ScenesController.GetActiveSceneName() == Scenes.Title)
            {
                try { CancelInvoke("PlayGameplayTracks"); }
                catch { }


                // Started only when not already current, so coming back to the title does not
                // restart the title music.
                if (CurrentTrack.Key != AudioKeys.TitleTrack)
                {
                    PlayTrack(AudioKeys.TitleTrack);
                }
            }

            if (ScenesController.GetActiveSceneName() == Scenes.Gameplay)
            {
                // Starts the rotation only when no gameplay track is current, so reloading the
                // gameplay scene neither restarts the music nor schedules a second rotation.
                if (CurrentTrack.Key != AudioKeys.GameplayTrack1 && CurrentTrack.Key != AudioKeys.GameplayTrack2 && CurrentTrack.Key != AudioKeys.GameplayTrack3 && CurrentTrack.Key != AudioKeys.GameplayTrack4)
                {
                    PlayGameplayTracks();
                }
            }
        }
        #endregion
    }
}
