/*
 * Shared sound state made of three parts: a name-keyed cache of loaded Sound objects, ten reusable
 * effect-player slots handed out by PlaySound, and one music player. The music volume is the music
 * master level times a fade level. Initialise must run before anything else, and Update must run
 * each frame so that fades advance and reach the player. The slot index returned by PlaySound is
 * the handle taken by StopSound, IsPlaying and SetChannelVolume.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;


namespace Nereid
{
	public class SoundEngine
	{
		private static readonly SoundEngine _instance = new SoundEngine();
		private const int k_iNumSoundPlayers = 10;
		
		private float m_MusicVol;
		private float m_SFXVol;
		
		// MP3-specific data
		private float m_MP3FadeVolume;
		/// <summary>
		/// The fade level and its target start at zero, so music stays silent until SetMP3Volume
		/// sets a target.
		/// </summary>
		private float m_MP3FadeTargetVolume;
		private float m_MP3FadeTimeScale;
		
		private Dictionary<string, Sound> m_loadedSounds;
		private SoundPlayer[] m_soundPlayers;
		private BgmPlayer m_bgmPlayer;
		
		private SoundEngine()
		{
		}
		public static void Initialise()
		{
			_instance.m_loadedSounds = new Dictionary<string, Sound>();
			_instance.m_soundPlayers = new SoundPlayer[k_iNumSoundPlayers];		
			for (int i=0;i < k_iNumSoundPlayers;++i) {
				_instance.m_soundPlayers[i] = null;
			}	
			_instance.m_bgmPlayer = null;		
			_instance.m_MusicVol = 0.1f;
			_instance.m_SFXVol = 0.1f;
		}
		
		public static void Update(float time)
		{
			UpdateMP3Volume(time);
		}
		
		// MP3 volume fading logic
		private static void UpdateMP3Volume(float time)
		{
			if (_instance.m_MP3FadeVolume != _instance.m_MP3FadeTargetVolume) {
	        	_instance.m_MP3FadeVolume = Utility.Seek(_instance.m_MP3FadeVolume,
									 _instance.m_MP3FadeTargetVolume,
	                				 time * _instance.m_MP3FadeTimeScale);
			}
			
			// Applied on every update, even when no fade is running; music 0.1 at fade 0.5 plays
			// at 0.05.
			float trackVol = (_instance.m_MusicVol * _instance.m_MP3FadeVolume);
			
			if (_instance.m_bgmPlayer != null) {
				_instance.m_bgmPlayer.Volume = trackVol;
			}
		}
		
		/// <summary>
		/// The cache key is the file name without folders, cut at its first dot, so "sfx/boom.wav"
		/// becomes "boom". Files with the same key share one entry, and the path is opened under
		/// /Application/.
		/// </summary>
		public static Sound LoadSound(string sFilename) {
			string[] split1, split2;
			split1 = sFilename.Split(new char[] {'/'});
			string strFilenameWithExtension = split1[split1.Length-1];
			split2 = strFilenameWithExtension.Split(new char[] {'.'});
			
			Sound sound = FindSound(split2[0]);
			if (sound==null) {
				string sFilePath = "/Application/" + sFilename;
	            sound = new Sound(sFilePath);
				
				_instance.m_loadedSounds.Add(split2[0], sound);
			}
			return sound;
		}
		
		public static Sound FindSound(string sFilename) {
			if (_instance.m_loadedSounds.ContainsKey(sFilename)) {
				return _instance.m_loadedSounds[sFilename];	
			}
			return null;
		}
		
		/// <summary>
		/// Takes the first slot that is empty or stopped, so a paused player keeps its slot. The
		/// player gets the loop flag and the current effects volume before playing. Returns -1
		/// without playing when all ten slots are busy.
		/// </summary>
		public static int PlaySound(SoundPlayer sound, bool bLoop = false) {
			for (int i=0;i < k_iNumSoundPlayers;++i) {
				if (_instance.m_soundPlayers[i] == null ||
					_instance.m_soundPlayers[i].Status == SoundStatus.Stopped) {
					
					_instance.m_soundPlayers[i] = sound;
					_instance.m_soundPlayers[i].Loop = bLoop;
					_instance.m_soundPlayers[i].Volume = _instance.m_SFXVol;
					_instance.m_soundPlayers[i].Play();
					return i;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// An index outside 0 to 9, such as the -1 from a full PlaySound, throws here.
		/// </summary>
		public static void StopSound(int iIndex) {
			if (_instance.m_soundPlayers[iIndex] != null) {
				_instance.m_soundPlayers[iIndex].Stop();
			}
		}
		
		public static bool IsPlaying(int iIndex) {
			return ((_instance.m_soundPlayers[iIndex] != null)
								  && (_instance.m_soundPlayers[iIndex].Status == SoundStatus.Playing));
		}
		
		
		
		/// <summary>
		/// This per-slot level lasts until SetMasterVolumes, which resets every filled slot to the
		/// effects volume.
		/// </summary>
		public static void SetChannelVolume(int iIndex, float fVolume) {
			if (_instance.m_soundPlayers[iIndex] != null) {
				_instance.m_soundPlayers[iIndex].Volume = fVolume;
			}
		}
		
		public static void SetMasterVolumes(float sfx, float music) {
			// Both levels are clamped to 0..1, so 1.5 becomes 1, and are applied at once to the
			// music player and every filled slot.
			_instance.m_MusicVol = Utility.Clamp<float>(music, 0, 1);
			_instance.m_SFXVol = Utility.Clamp<float>(sfx, 0, 1);
			
			if (_instance.m_bgmPlayer != null) {
				_instance.m_bgmPlayer.Volume = _instance.m_MusicVol * _instance.m_MP3FadeVolume;
			}
			
			for (int i=0;i<k_iNumSoundPlayers;++i)
			{
				if (_instance.m_soundPlayers[i] != null) {
					_instance.m_soundPlayers[i].Volume = _instance.m_SFXVol;
				}
			}
		}
		
		public static void SetMP3Volume(float volume, float speed=0.0f) {
			
			_instance.m_MP3FadeTargetVolume = volume;
			// Speed 0 jumps straight to the target. Any other speed stores 1/speed, so the step
			// passed on each update is time/speed; speed 2 at time 0.1 gives 0.05.
			if (speed==0.0f) {
			    _instance.m_MP3FadeVolume = _instance.m_MP3FadeTargetVolume;
			} else {
			    _instance.m_MP3FadeTimeScale = 1.0f / speed;
			}
		}
		
		public static void StopMP3() {
			if ((_instance.m_bgmPlayer != null) && 
			    _instance.m_bgmPlayer.Status != BgmStatus.Stopped) {
				_instance.m_bgmPlayer.Stop ();
			}
		}
		
		public static bool PlayMP3(Bgm track, bool looping) {
			// Any previous player is stopped and disposed before the new one starts; the result is
			// always true.
			if (_instance.m_bgmPlayer != null) {
				_instance.m_bgmPlayer.Stop ();
				_instance.m_bgmPlayer.Dispose ();
				_instance.m_bgmPlayer = null;
			}
			_instance.m_bgmPlayer = track.CreatePlayer ();
			_instance.m_bgmPlayer.Volume = _instance.m_MP3FadeVolume;
			_instance.m_bgmPlayer.Loop = looping;
			_instance.m_bgmPlayer.Play ();
			
			return true;
		}
		
		public static float GetMP3Volume() {
			return _instance.m_MP3FadeVolume;
		}
		
		public static float GetMP3TargetVolume() {
			return _instance.m_MP3FadeTargetVolume;
		}
			
		public static bool IsMP3Playing() {
			return ((_instance.m_bgmPlayer != null) && 
					(_instance.m_bgmPlayer.Status == BgmStatus.Playing));
		}

		public static bool IsMP3Fading() {
			return (_instance.m_MP3FadeVolume != _instance.m_MP3FadeTargetVolume);
		}
	}
}
