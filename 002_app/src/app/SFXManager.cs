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

		static SFXManager()
		{

		}
	
		private SoundPlayer[] m_loadedSFX;
		
		public SFXManager()
		{
			m_loadedSFX = new SoundPlayer[(int)eSFX.eSFX_COUNT];
		}
		
		public void PreLoad() //load all the SFX we need
		{
			m_loadedSFX[(int)eSFX.eSFX_BarrelExplode] = SoundEngine.LoadSound("GameData/SFX/Barrel_Explode.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_BiliousAcidPuddle] = SoundEngine.LoadSound("GameData/SFX/Bilious_Acid_Puddle.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_CopGunshot] = SoundEngine.LoadSound("GameData/SFX/Cop_Gunshot.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_FattieBurst] = SoundEngine.LoadSound("GameData/SFX/Fattie_Burst.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_MenuCancel] = SoundEngine.LoadSound("GameData/SFX/Menu_Cancel.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_MenuMovement] = SoundEngine.LoadSound("GameData/SFX/Menu_Movement.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_MoneyCounter] = SoundEngine.LoadSound("GameData/SFX/Money_Counter_Roll.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_Nonlethal01] = SoundEngine.LoadSound("GameData/SFX/Nonlethal_Hit_01.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_Nonlethal02] = SoundEngine.LoadSound("GameData/SFX/Nonlethal_Hit_02.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_PlayerRifle] = SoundEngine.LoadSound("GameData/SFX/Player_Rifle_Fire.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_Reload] = SoundEngine.LoadSound("GameData/SFX/Reload.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_Ricochet01] = SoundEngine.LoadSound("GameData/SFX/Ricochet_01.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_Ricochet02] = SoundEngine.LoadSound("GameData/SFX/Ricochet_02.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_Ricochet03] = SoundEngine.LoadSound("GameData/SFX/Ricochet_03.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_SoldierGunshot] = SoundEngine.LoadSound("GameData/SFX/Soldier_Gunshot.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieBurst01] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_01.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieBurst02] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_02.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieBurst03] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_03.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieBurst04] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_04.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieBurst05] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_05.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieBurst06] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_06.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieBurst07] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_07.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieBurst08] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_08.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieBurst09] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_09.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieBurst10] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_10.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieBurst11] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_11.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieBurst12] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_12.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieBurst13] = SoundEngine.LoadSound("GameData/SFX/Zombie_Burst_13.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieRollover01] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_01.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieRollover02] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_02.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieRollover03] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_03.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieRollover04] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_04.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieRollover05] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_05.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieRollover06] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_06.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieRollover07] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_07.wav" ).CreatePlayer();
			m_loadedSFX[(int)eSFX.eSFX_ZombieRollover08] = SoundEngine.LoadSound("GameData/SFX/Zombie_Rollover_08.wav" ).CreatePlayer();
		}
		
		public static int PlaySoundEffect( eSFX iSound )
		{
			return SoundEngine.PlaySound( _instance.m_loadedSFX[(int)iSound], false );
		}
	}
}
