/*
 * Keeps one SoundPlayer per sound effect in an array indexed by eSFX and sized by eNumSFX. PreLoad
 * loads each wav through SoundEngine once and creates its player, and PlaySoundEffect passes the
 * stored player for an eSFX value to SoundEngine.PlaySound and returns that call's int result. The
 * static play method reads through the single instance, so callers need no reference to it.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;

using Nereid;

namespace OMGZ
{
	/// <summary>
	/// SFXManager class
	/// </summary>
	public class SFXManager
	{
		private static readonly SFXManager _instance = new SFXManager();

		public static SFXManager Instance
		{
			get
			{
				return _instance;
			}
		}

		/// <summary>
		/// An empty static constructor keeps the type from being marked beforefieldinit, so
		/// _instance is created exactly when the class is first touched, including by
		/// PlaySoundEffect.
		/// </summary>
		static SFXManager()
		{

		}
	
		/// <summary>
		/// Slots stay null until PreLoad fills them; the length comes from eNumSFX, so each enum
		/// value below it has a slot.
		/// </summary>
		private SoundPlayer[] m_loadedSFX;
		
		public SFXManager()
		{
			m_loadedSFX = new SoundPlayer[(int)eSFX.eNumSFX];
		}
		
		/// <summary>
		/// Must run before any PlaySoundEffect call, or PlaySound receives a null slot. Calling it
		/// again replaces each player listed here with a new one.
		/// </summary>
		public void PreLoad() //load all the SFX we need
		{
			// Paths are relative here, while MusicManager prefixes /Application/. The enum-to-file
			// mapping is fixed one line at a time, so a new effect needs an eSFX value below
			// eNumSFX and its own line.
			m_loadedSFX[(int)eSFX.eExplosion] = SoundEngine.LoadSound("GameData/SFX/Barrel_Explode.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eBiliousAcid] = SoundEngine.LoadSound("GameData/SFX/Bilious_Acid_Puddle.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eCopShot] = SoundEngine.LoadSound("GameData/SFX/Cop_Gunshot.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eFattieBurst] = SoundEngine.LoadSound("GameData/SFX/Fattie_Burst.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eMenuCancel] = SoundEngine.LoadSound("GameData/SFX/Menu_Cancel.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eMenuMovement] = SoundEngine.LoadSound("GameData/SFX/Menu_Movement.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eMoneyCounter] = SoundEngine.LoadSound("GameData/SFX/Money_Counter_Roll.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eNonLethalHit1] = SoundEngine.LoadSound("GameData/SFX/Nonlethal_Hit_01.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eNonLethalHit2] = SoundEngine.LoadSound("GameData/SFX/Nonlethal_Hit_02.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.ePlayerRifleFire] = SoundEngine.LoadSound("GameData/SFX/Player_Rifle_Fire.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eReload] = SoundEngine.LoadSound("GameData/SFX/Reload.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eRicochet1] = SoundEngine.LoadSound("GameData/SFX/Ricochet_01.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eRicochet2] = SoundEngine.LoadSound("GameData/SFX/Ricochet_02.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eRicochet3] = SoundEngine.LoadSound("GameData/SFX/Ricochet_03.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSoldierGunshot] = SoundEngine.LoadSound("GameData/SFX/Soldier_Gunshot.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieBurst1] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_01.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieBurst2] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_02.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieBurst3] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_03.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieBurst4] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_04.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieBurst5] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_05.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieBurst6] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_06.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieBurst7] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_07.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieBurst8] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_08.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieBurst9] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_09.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieBurst10] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_10.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieBurst11] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_11.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieBurst12] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_12.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieBurst13] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_13.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieRollover1] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_01.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieRollover2] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_02.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieRollover3] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_03.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieRollover4] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_04.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieRollover5] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_05.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieRollover6] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_06.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieRollover7] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_07.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eZombieRollover8] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_08.wav" ).CreatePlayer();
		}
		
		/// <summary>
		/// The false flag and the returned int pass straight through to SoundEngine.PlaySound; an
		/// eSFX value at or past eNumSFX throws IndexOutOfRangeException.
		/// </summary>
		public static int PlaySoundEffect( eSFX iSound )
		{
			return SoundEngine.PlaySound( _instance.m_loadedSFX[(int)iSound], false );
		}
	}
}
