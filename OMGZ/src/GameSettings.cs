/*
 * Keeps the player's saved progress and lifetime statistics and writes them to a binary save file.
 * StatsData holds counters. SaveData holds per-level arrays, upgrade levels, money, volumes and a
 * nested StatsData. Both types write themselves and read themselves back through named
 * SerializationInfo entries, and those names must match between GetObjectData and the
 * deserializing constructor. GameSettings is a singleton that owns one SaveData in m_Data, which
 * stays null until LoadData runs, so LoadData must come before any getter, setter or upgrade call.
 * The upgrade methods spend money, raise a level, ask ZombieManager to refresh its stats and
 * record the spending in StatsData.
 */
using System;
using System.Linq;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using Nereid;

namespace OMGZ
{
	// This is going to be the class that handles all of the data for each level
	// Will contain functions to serialize the data
	
	//
	// StatsData
	//
	// Holds info on all game stats to show in the menu
	[Serializable()]
	public class StatsData : ISerializable
	{

		/// <summary>
		/// Every counter starts at zero. m_iUpgradesAcquired is not assigned here and keeps the
		/// zero every C# field starts with.
		/// </summary>
		public StatsData()
		{
			m_iPlatinumTrophies = 0;
			m_iGoldTrophies		= 0;
			m_iSilverTrophies	= 0;
			m_iBronzeTrophies	= 0;
			
			m_iHighestChain		= 0;

			m_iTotalChainKills 			= 0;
			
			m_iTotalZombiesKilled		= 0;
			m_iPlainZombiesKilled		= 0;
			m_iFatZombiesKilled			= 0;
			m_iPoliceZombiesKilled		= 0;
			m_iRiflemanZombiesKilled	= 0;
			m_iBiliousZombiesKilled		= 0;
			
			m_iBarrelsExploded			= 0;
			
			m_iMoneyAccumulated			= 0;
			m_iMoneySpent				= 0;
			
			m_iShotsFired		= 0;
			m_iCopShotsFired	= 0;
			m_iRiflemanShotsFired	= 0;
			
			m_iDeathsFromPlain		= 0;
			m_iDeathsFromFat		= 0;
			m_iDeathsFromPolice		= 0;
			m_iDeathsFromRifleman	= 0;
			m_iDeathsFromBilious	= 0;
			m_iDeathsFromBarrel		= 0;
			m_iDeathsFromBullets	= 0;
			m_iDeathsFromFire		= 0;
		}

		/// <summary>
		/// Reads each counter back under the same key GetObjectData used, including the spelling of
		/// "BilliousZombiesKilled" and "BilliousDeaths". A missing key makes GetValue throw
		/// SerializationException, and LoadData catches that by starting a fresh save. Each cast
		/// must match the stored type: short for trophies, chain and upgrades, long for the rest.
		/// </summary>
		public StatsData(SerializationInfo info, StreamingContext ctxt)
		{
			m_iUpgradesAcquired			= (short)info.GetValue("UpgradesAcquired", typeof(short));
			
			m_iPlatinumTrophies			= (short)info.GetValue("PlatTrophies", typeof(short));
			m_iGoldTrophies				= (short)info.GetValue("GoldTrophies", typeof(short));
			m_iSilverTrophies			= (short)info.GetValue("SilverTrophies", typeof(short));
			m_iBronzeTrophies			= (short)info.GetValue("BronzeTrophies", typeof(short));
			
			m_iHighestChain				= (short)info.GetValue("HighestChain", typeof(short));
			
			m_iTotalChainKills			= (long)info.GetValue("TotalChainKills", typeof(long));
			
			m_iTotalZombiesKilled		= (long)info.GetValue("TotalZombiesKilled", typeof(long));
			m_iPlainZombiesKilled		= (long)info.GetValue("PlainZombiesKilled", typeof(long));
			m_iFatZombiesKilled			= (long)info.GetValue("FatZombiesKilled", typeof(long));
			m_iPoliceZombiesKilled		= (long)info.GetValue("PoliceZombiesKilled", typeof(long));
			m_iRiflemanZombiesKilled	= (long)info.GetValue("RiflemanZombiesKilled", typeof(long));
			m_iBiliousZombiesKilled		= (long)info.GetValue("BilliousZombiesKilled", typeof(long));
			
			m_iBarrelsExploded			= (long)info.GetValue("BarrelsExploded", typeof(long));
			
			m_iMoneyAccumulated			= (long)info.GetValue("MoneyAccumulated", typeof(long));
			m_iMoneySpent				= (long)info.GetValue("MoneySpent", typeof(long));
			
			m_iShotsFired				= (long)info.GetValue("ShotsFired", typeof(long));
			m_iCopShotsFired			= (long)info.GetValue("CopShotsFired", typeof(long));
			m_iRiflemanShotsFired		= (long)info.GetValue("RiflemanShotsFired", typeof(long));
			
			m_iDeathsFromPlain			= (long)info.GetValue("PlainDeaths", typeof(long));
			m_iDeathsFromFat			= (long)info.GetValue("FatDeaths", typeof(long));
			m_iDeathsFromPolice			= (long)info.GetValue("PoliceDeaths", typeof(long));
			m_iDeathsFromRifleman		= (long)info.GetValue("RifleDeaths", typeof(long));
			m_iDeathsFromBilious		= (long)info.GetValue("BilliousDeaths", typeof(long));
			m_iDeathsFromBarrel			= (long)info.GetValue("BarrelDeaths", typeof(long));
			m_iDeathsFromBullets		= (long)info.GetValue("BulletDeaths", typeof(long));
			m_iDeathsFromFire			= (long)info.GetValue("FireDeaths", typeof(long));
		}

		/// <summary>
		/// Each AddValue call picks the overload for the field's declared type, so shorts are
		/// stored as Int16 and the rest as Int64. The constructor above relies on exactly those
		/// types when it unboxes.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("UpgradesAcquired", m_iUpgradesAcquired);
			
			info.AddValue("PlatTrophies", m_iPlatinumTrophies);
			info.AddValue("GoldTrophies", m_iGoldTrophies);
			info.AddValue("SilverTrophies",	m_iSilverTrophies);
			info.AddValue("BronzeTrophies", m_iBronzeTrophies);
			
			info.AddValue("HighestChain", m_iHighestChain);
			
			info.AddValue("TotalChainKills", m_iTotalChainKills);
			
			info.AddValue("TotalZombiesKilled",	m_iTotalZombiesKilled);
			info.AddValue("PlainZombiesKilled", m_iPlainZombiesKilled);
			info.AddValue("FatZombiesKilled", m_iFatZombiesKilled);
			info.AddValue("PoliceZombiesKilled", m_iPoliceZombiesKilled);
			info.AddValue("RiflemanZombiesKilled", m_iRiflemanZombiesKilled);
			info.AddValue("BilliousZombiesKilled",	m_iBiliousZombiesKilled);
			
			info.AddValue("BarrelsExploded", m_iBarrelsExploded);
			
			info.AddValue("MoneyAccumulated", m_iMoneyAccumulated);
			info.AddValue("MoneySpent", m_iMoneySpent);
			
			info.AddValue("ShotsFired", m_iShotsFired);
			info.AddValue("CopShotsFired", m_iCopShotsFired);
			info.AddValue("RiflemanShotsFired", m_iRiflemanShotsFired);
			
			info.AddValue("PlainDeaths", m_iDeathsFromPlain);
			info.AddValue("FatDeaths", m_iDeathsFromFat);
			info.AddValue("PoliceDeaths", m_iDeathsFromPolice);
			info.AddValue("RifleDeaths", m_iDeathsFromRifleman);
			info.AddValue("BilliousDeaths", m_iDeathsFromBilious);
			info.AddValue("BarrelDeaths", m_iDeathsFromBarrel);
			info.AddValue("BulletDeaths", m_iDeathsFromBullets);
			info.AddValue("FireDeaths",	m_iDeathsFromFire);
			
		}
		
		/// <summary>
		/// Raised once per purchased upgrade by IncrementUpgradesAcquired.
		/// </summary>
		public short m_iUpgradesAcquired;
		
		public short m_iPlatinumTrophies;
		public short m_iGoldTrophies;
		public short m_iSilverTrophies;
		public short m_iBronzeTrophies;
		
		/// <summary>
		/// Only ever raised, never lowered, by SetHighestChain.
		/// </summary>
		public short m_iHighestChain;
		
		/// <summary>
		/// Sum of every chain reported to SetHighestChain, whether or not it set a new record.
		/// </summary>
		public long m_iTotalChainKills;
		
		public long m_iTotalZombiesKilled;
		public long m_iPlainZombiesKilled;
		public long m_iFatZombiesKilled;
		public long m_iPoliceZombiesKilled;
		public long m_iRiflemanZombiesKilled;
		public long m_iBiliousZombiesKilled;
		
		public long m_iBarrelsExploded;
		
		public long m_iMoneyAccumulated;
		public long m_iMoneySpent;
		
		public long m_iShotsFired;
		public long m_iCopShotsFired;
		public long m_iRiflemanShotsFired;
		
		/// <summary>
		/// The five zombie-type death counters are raised by UpdateKilledBy according to the type
		/// of the killer object.
		/// </summary>
		public long m_iDeathsFromPlain;
		public long m_iDeathsFromFat;
		public long m_iDeathsFromPolice;
		public long m_iDeathsFromRifleman;
		public long m_iDeathsFromBilious;
		public long m_iDeathsFromBarrel;
		public long m_iDeathsFromBullets;
		public long m_iDeathsFromFire;
	}
	
	//
	// SaveData
	//
	// Has the data that is meant to be serialized - machine data, and level stats
	// This is the entire save file
	//
	//
	[Serializable()]
	public class SaveData : ISerializable
	{
		/// <summary>
		/// Sizes every per-level array to k_iNumLevels (81). The arrays hold only type defaults
		/// until DefaultGameSettings fills them, and a new SaveData always needs that call before
		/// use.
		/// </summary>
		public SaveData()
		{
			m_bUnlockedLevels		= new bool[GameSettings.k_iNumLevels];
			m_iLevelPercentComplete	= new int[GameSettings.k_iNumLevels];
			m_iTrophies				= new eLevelTrophy[GameSettings.k_iNumLevels];
			
			m_statsData				= new StatsData();
		}

		public SaveData(SerializationInfo info, StreamingContext ctxt)
		{
			// This is true if the game gets wiped - use:DefaultData to wipe the game
			m_bNewGame 				= (bool)info.GetValue("NewGame", typeof(bool));
			
			m_bUnlockedEndingA		= (bool)info.GetValue("UnlockedEndingA", typeof(bool));
			m_bUnlockedEndingB		= (bool)info.GetValue("UnlockedEndingB", typeof(bool));
			m_bUnlockedEndingC		= (bool)info.GetValue("UnlockedEndingC", typeof(bool));
			
			// These arrays come back with whatever length was saved. The accessors index them by
			// level ID minus one.
			m_bUnlockedLevels		= (bool[])info.GetValue("UnlockedLevels", typeof(bool[]));
			m_iLevelPercentComplete	= (int[])info.GetValue("PercentComplete", typeof(int[]));
			// Trophies are stored as plain ints, so the enum values are rebuilt here. The loop
			// reads k_iNumLevels entries, so a stored array shorter than 81 raises
			// IndexOutOfRangeException. That is not a SerializationException and is not caught by
			// LoadData.
			int[] iTrophies			= (int[])info.GetValue("Trophies", typeof(int[]));
			m_iTrophies				= new eLevelTrophy[GameSettings.k_iNumLevels];
			
			for (int i = 0; i < GameSettings.k_iNumLevels; ++i)
			{
				m_iTrophies[i] = (eLevelTrophy)iTrophies[i];
			}
			
			// Upgrade levels are stored as ushort and must be read back with that exact type.
			m_iRegularZombieUpgrade	= (ushort)info.GetValue("UpgradeRegular", typeof(ushort));
			m_iFatZombieUpgrade		= (ushort)info.GetValue("UpgradeFat", typeof(ushort));
			m_iPoliceZombieUpgrade	= (ushort)info.GetValue("UpgradePolice", typeof(ushort));
			m_iRiflemanZombieUpgrade	= (ushort)info.GetValue("UpgradeRifleman", typeof(ushort));
			m_iBilliousZombieUpgrade	= (ushort)info.GetValue("UpgradeBillious", typeof(ushort));
			m_iExplosiveBarrelUpgrade	= (ushort)info.GetValue("UpgradeExplosives", typeof(ushort));
			m_iPlayerRifleUpgrade			= (ushort)info.GetValue("UpgradeRifle", typeof(ushort));
			
			m_iPlayerMoney			= (long)info.GetValue("Money", typeof(long));
			
			m_MusicVolume			= (float)info.GetValue("Music", typeof(float));
			m_EffectsVolume			= (float)info.GetValue("SFX", typeof(float));

			// Runs StatsData's own deserializing constructor for the nested statistics.
			m_statsData				= (StatsData)info.GetValue("Stats", typeof(StatsData));
		}

		/// <summary>
		/// Writes the same keys the deserializing constructor reads. Renaming any key here without
		/// renaming it there makes older save files fail to load.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("NewGame", m_bNewGame);
			
			info.AddValue("UnlockedEndingA", m_bUnlockedEndingA);
			info.AddValue("UnlockedEndingB", m_bUnlockedEndingB);
			info.AddValue("UnlockedEndingC", m_bUnlockedEndingC);
			
			info.AddValue("UnlockedLevels", m_bUnlockedLevels);
			info.AddValue("PercentComplete", m_iLevelPercentComplete);
			
			// Copies the enum array into an int array so the file holds a plain int[] rather than
			// the enum type. The loop assumes m_iTrophies has at least k_iNumLevels entries.
			int[] iTrophies			= new int[GameSettings.k_iNumLevels];
			
			for (int i = 0; i < GameSettings.k_iNumLevels; ++i)
			{
				iTrophies[i] = (int)m_iTrophies[i];
			}
			
			info.AddValue("Trophies", iTrophies);
			info.AddValue("UpgradeRegular",	m_iRegularZombieUpgrade);
			info.AddValue("UpgradeFat", m_iFatZombieUpgrade);
			info.AddValue("UpgradePolice",m_iPoliceZombieUpgrade);
			info.AddValue("UpgradeRifleman", m_iRiflemanZombieUpgrade);
			info.AddValue("UpgradeBillious", m_iBilliousZombieUpgrade);
			info.AddValue("UpgradeExplosives", m_iExplosiveBarrelUpgrade);
			info.AddValue("UpgradeRifle", m_iPlayerRifleUpgrade);
			
			info.AddValue("Money", m_iPlayerMoney);
			
			info.AddValue("Music", m_MusicVolume);
			info.AddValue("SFX", m_EffectsVolume);
			
			info.AddValue("Stats", m_statsData);
		}
		
		/// <summary>
		/// Set to true by DefaultGameSettings and reported by IsNewGame.
		/// </summary>
		public bool m_bNewGame;
		
		public bool m_bUnlockedEndingA;
		public bool m_bUnlockedEndingB;
		public bool m_bUnlockedEndingC;
		
		public bool[] m_bUnlockedLevels;		// Tells which ones are unlocked - if one is unlocked, the previous ones have been completed
		public int[] m_iLevelPercentComplete;	// Percentage that a particular level is complete
		
		public eLevelTrophy[] m_iTrophies;		// Enum value of the trophies
		
		/// <summary>
		/// Each upgrade level runs from 0 up to k_iMaxUpgradeLevel. The Upgrade methods enforce
		/// that limit; deserialization does not check it.
		/// </summary>
		public ushort m_iRegularZombieUpgrade;
		public ushort m_iFatZombieUpgrade;
		public ushort m_iPoliceZombieUpgrade;
		public ushort m_iRiflemanZombieUpgrade;
		public ushort m_iBilliousZombieUpgrade;
		public ushort m_iExplosiveBarrelUpgrade;
		public ushort m_iPlayerRifleUpgrade;
		
		/// <summary>
		/// Never floored at zero by DecrementMoney. The Upgrade methods check the balance before
		/// they spend.
		/// </summary>
		public long m_iPlayerMoney;
		
		/// <summary>
		/// Both volumes are passed to SoundEngine.SetMasterVolumes by LoadData and
		/// DefaultGameSettings, but not by the volume setters.
		/// </summary>
		public float m_MusicVolume;
		public float m_EffectsVolume;
		
		public StatsData m_statsData;
	}

	//
	// GameSettings
	//
	// Handles game stats for saving, serialization, etc.
	public class GameSettings
	{
		/// <summary>
		/// Sets the length of every per-level array. Level IDs are 1-based, so level 1 lives at
		/// index 0 and level 81 at index 80.
		/// </summary>
		public static readonly int k_iNumLevels = 81;
		public static readonly int k_iMaxUpgradeLevel = 10;
		/// <summary>
		/// Buying level n+1 from level n costs (n+1) * 50. For example, 0 to 1 costs 50, 9 to 10
		/// costs 500, and taking one upgrade from 0 to 10 costs 2750 in total.
		/// </summary>
		public static readonly int k_iPricePerLevel = 50;
		public static readonly float kZombieHealth = 1.0f;
		
		// Constructor
		public GameSettings()
		{
			// Every member that reads or writes m_Data throws NullReferenceException until
			// LoadData assigns it.
			m_Data = null;
		}

		// Singleton
		private static readonly GameSettings _instance = new GameSettings();

		/// <summary>
		/// The instance is created when the type is initialised, so every caller shares the same
		/// m_Data.
		/// </summary>
		public static GameSettings Instance
		{
			get
			{
				return _instance;
			}
		}
		
		// Only the save data types may be read back from the save file
		private sealed class SaveDataBinder : SerializationBinder
		{
			/// <summary>
			/// Matches on the full type name alone and ignores the assembly name. Any other name
			/// throws SerializationException, which LoadData's catch turns into a default save.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(SaveData).FullName)
					return typeof(SaveData);
				
				if (typeName == typeof(StatsData).FullName)
					return typeof(StatsData);
				
				throw new SerializationException("Unexpected type in save data: " + typeName);
			}
		}
		
		/// <summary>
		/// FileMode.Create replaces any existing file at this fixed path. The call writes whatever
		/// m_Data currently holds, so it belongs after LoadData.
		/// </summary>
		public void SaveData()
		{
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = new FileStream("/Documents/SaveData.dat", FileMode.Create);
			
			bf.Serialize(file, m_Data);
			
			file.Close();
		}
		
		/// <summary>
		/// After this call m_Data is never null. It holds either the deserialized file or a default
		/// save, whether the file was missing or failed with a SerializationException. Exceptions
		/// of any other kind propagate. In every case that returns, the volumes are then applied to
		/// SoundEngine.
		/// </summary>
		public void LoadData()
		{
			if (File.Exists("/Documents/SaveData.dat"))
			{
					BinaryFormatter bf = new BinaryFormatter();
					// Restricts deserialization to SaveData and StatsData.
					bf.Binder = new SaveDataBinder();
					FileStream file = new FileStream("/Documents/SaveData.dat", FileMode.Open);
				
					try
					{
						m_Data = (SaveData)bf.Deserialize(file);
					}
					catch (SerializationException)
					{
						// A fresh SaveData is needed before DefaultGameSettings runs, because that
						// method writes into m_Data's arrays and needs them allocated at
						// k_iNumLevels.
						m_Data = new SaveData();
						DefaultGameSettings();
					}
				
					// Reached after either a successful load or the caught exception, so the
					// stream is closed in both cases.
					file.Close();
			}
			else
			{
				m_Data = new SaveData();
				
				DefaultGameSettings();
			}
			
			// On the default paths DefaultGameSettings has already made this same call, so the
			// volumes are applied twice with the same values.
			SoundEngine.SetMasterVolumes(m_Data.m_EffectsVolume, m_Data.m_MusicVolume);
		}
		
		/// <summary>
		/// Resets the existing m_Data in place and does not allocate. It therefore needs m_Data to
		/// be non-null with arrays of at least k_iNumLevels entries. It covers every StatsData
		/// counter, every upgrade, money, volumes, endings and the per-level arrays.
		/// </summary>
		public void DefaultGameSettings()
		{
			for (int i = 0; i < k_iNumLevels; ++i)
			{
				// Default all levels as locked
				m_Data.m_bUnlockedLevels[i] = false;
				
				// Default completion status zero
				m_Data.m_iLevelPercentComplete[i] = 0;
				
				// Default trophy status none
				m_Data.m_iTrophies[i] = eLevelTrophy.eNone;
			}
			
			// First level is unlocked
			m_Data.m_bUnlockedLevels[0] = true;
			
			// By default, the endings will be locked
			m_Data.m_bUnlockedEndingA = false;
			m_Data.m_bUnlockedEndingB = false;
			m_Data.m_bUnlockedEndingC = false;
			
			// Volumes get set here
			m_Data.m_MusicVolume	= 0.3f;
			m_Data.m_EffectsVolume	= 0.5f;
			
			// A starting balance of 100 buys level 1 in two categories (50 each). It cannot take
			// one category to level 2, which would need 50 + 100 = 150.
			m_Data.m_iPlayerMoney = 100;
			
			// Default all upgrades to zero
			m_Data.m_iRegularZombieUpgrade	= 0;
			m_Data.m_iFatZombieUpgrade		= 0;
			m_Data.m_iPoliceZombieUpgrade	= 0;
			m_Data.m_iRiflemanZombieUpgrade	= 0;
			m_Data.m_iBilliousZombieUpgrade	= 0;
			m_Data.m_iExplosiveBarrelUpgrade	= 0;
			m_Data.m_iPlayerRifleUpgrade	= 0;
			
			m_Data.m_bNewGame = true;
			
			// Going to set up the stats
			m_Data.m_statsData.m_iTotalZombiesKilled = 0;
			m_Data.m_statsData.m_iPlainZombiesKilled = 0;
			m_Data.m_statsData.m_iFatZombiesKilled = 0;
			m_Data.m_statsData.m_iPoliceZombiesKilled = 0;
			m_Data.m_statsData.m_iRiflemanZombiesKilled = 0;
			m_Data.m_statsData.m_iBiliousZombiesKilled = 0;
			
			m_Data.m_statsData.m_iBarrelsExploded = 0;
			
			m_Data.m_statsData.m_iMoneyAccumulated = 0;
			m_Data.m_statsData.m_iMoneySpent = 0;
				
			
			m_Data.m_statsData.m_iShotsFired = 0;
		
			m_Data.m_statsData.m_iUpgradesAcquired = 0;
			m_Data.m_statsData.m_iPlatinumTrophies = 0;
			m_Data.m_statsData.m_iGoldTrophies = 0;
			m_Data.m_statsData.m_iSilverTrophies = 0;
			m_Data.m_statsData.m_iBronzeTrophies = 0;
		
			m_Data.m_statsData.m_iHighestChain = 0;
		
			m_Data.m_statsData.m_iCopShotsFired = 0;
			m_Data.m_statsData.m_iRiflemanShotsFired = 0;
		
			m_Data.m_statsData.m_iDeathsFromPlain = 0;
			m_Data.m_statsData.m_iDeathsFromFat = 0;
			m_Data.m_statsData.m_iDeathsFromPolice = 0;
			m_Data.m_statsData.m_iDeathsFromRifleman = 0;
			m_Data.m_statsData.m_iDeathsFromBilious = 0;
			m_Data.m_statsData.m_iDeathsFromBarrel = 0;
			m_Data.m_statsData.m_iDeathsFromBullets = 0;
			m_Data.m_statsData.m_iDeathsFromFire = 0;
		
			m_Data.m_statsData.m_iTotalChainKills = 0;
			
			// Comes after the upgrade levels are zeroed, so any zombie stats derived from them see
			// the reset values.
			ZombieManager.Instance.UpdateAllZombieStats();
			
			SoundEngine.SetMasterVolumes(m_Data.m_EffectsVolume, m_Data.m_MusicVolume);
		}
		
		//****************************************//
		//****************************************//
		
		//****************************************//
		// Getters
		//****************************************//

		public float EffectsVolume
		{
			// Setting this only stores the value. SoundEngine is updated by LoadData and
			// DefaultGameSettings, not here.
			get { return m_Data.m_EffectsVolume; }
			set { m_Data.m_EffectsVolume = value; }
		}
		
		public float MusicVolume
		{
			get { return m_Data.m_MusicVolume; }
			set { m_Data.m_MusicVolume = value; }
		}
		
		public float GetEffectsVolume()
		{
			return m_Data.m_EffectsVolume;
		}
		
		public float GetMusicVolume()
		{
			return m_Data.m_MusicVolume;
		}
		
		/// <summary>
		/// IDs are 1-based. An ID of 0 or one above 81 has no slot in the array and throws.
		/// </summary>
		public bool IsLevelUnlocked(uint iLevelID)
		{
			return m_Data.m_bUnlockedLevels[iLevelID - 1];
		}
		
		public bool IsNewGame()
		{
			return m_Data.m_bNewGame;
		}
		
		/// <summary>
		/// Unlike the setters, there is no range check, so level 0 indexes -1 and throws.
		/// </summary>
		public int GetPercentageComplete( int iLevelID )
		{
			return m_Data.m_iLevelPercentComplete[iLevelID - 1];
		}
		
		public ushort GetRegularZombieUpgrade()
		{
			return m_Data.m_iRegularZombieUpgrade;
		}
		
		public ushort GetFatZombieUpgrade()
		{
			return m_Data.m_iFatZombieUpgrade;
		}
		
		public ushort GetPoliceZombieUpgrade()
		{
			return m_Data.m_iPoliceZombieUpgrade;
		}

		public ushort GetRiflemanZombieUpgrade()
		{
			return m_Data.m_iRiflemanZombieUpgrade;
		}
		
		public ushort GetBilliousZombieUpgrade()
		{
			return m_Data.m_iBilliousZombieUpgrade;
		}
		
		public ushort GetExplosiveBarrelUpgrade()
		{
			return m_Data.m_iExplosiveBarrelUpgrade;
		}
		
		public ushort GetPlayerRifleUpgrade()
		{
			return m_Data.m_iPlayerRifleUpgrade;
		}
		
		public long GetPlayerMoney()
		{
			return m_Data.m_iPlayerMoney;
		}
		
		public eLevelTrophy GetLevelTrophy(uint iLevelID)
		{
			return m_Data.m_iTrophies[iLevelID - 1];
		}
		
		public StatsData GetStatsData()
		{
			return m_Data.m_statsData;
		}
		
		public bool IsEndingAUnlocked()
		{
			return m_Data.m_bUnlockedEndingA;
		}
		
		public bool IsEndingBUnlocked()
		{
			return m_Data.m_bUnlockedEndingB;
		}
		
		public bool IsEndingCUnlocked()
		{
			return m_Data.m_bUnlockedEndingC;
		}

		/// <summary>
		/// Averages the per-level percentages with integer division, which truncates. For example,
		/// level 1 at 100 and the rest at 0 gives 100 / 81 = 1, and all levels at 100 gives 8100 /
		/// 81 = 100.
		/// </summary>
		public int GetGameProgressPercent()
		{
			int iPercent = 0;
			
			for (int i = 0; i < k_iNumLevels; ++i)
			{
				iPercent += m_Data.m_iLevelPercentComplete[i];
			}
			
			return iPercent / k_iNumLevels;
		}
		
		//****************************************//
		//****************************************//
		
		//****************************************//
		// Upgrades
		//****************************************//
		
		public void UpgradeRegularZombie()
		{
			// The cost is worked out from the current level before the limit check. At level 3 it
			// is (3 + 1) * 50 = 200. The method does nothing, and reports nothing, if the level is
			// already 10 or the balance is too low.
			int iCost = (m_Data.m_iRegularZombieUpgrade + 1) * k_iPricePerLevel;
			if (m_Data.m_iRegularZombieUpgrade < k_iMaxUpgradeLevel)
			{
				if (m_Data.m_iPlayerMoney >= iCost)
				{
					// Money is taken off before the level rises, and ZombieManager is told after
					// the rise so it can read the new level. The spending statistics are updated
					// last.
					DecrementMoney(iCost);
					++m_Data.m_iRegularZombieUpgrade;
					ZombieManager.Instance.UpdateRegularZombieStats();
					
					IncrementMoneySpent(iCost);
					IncrementUpgradesAcquired();
				}
			}
		}
		
		public void UpgradeFatZombie()
		{
			// Same purchase flow as UpgradeRegularZombie, but refreshes only the fat zombie stats.
			int iCost = (m_Data.m_iFatZombieUpgrade + 1) * k_iPricePerLevel;
			if (m_Data.m_iFatZombieUpgrade < k_iMaxUpgradeLevel)
			{
				if (m_Data.m_iPlayerMoney >= iCost)
				{
					DecrementMoney(iCost);
					++m_Data.m_iFatZombieUpgrade;
					ZombieManager.Instance.UpdateFatZombieStats();
					
					IncrementMoneySpent(iCost);
					IncrementUpgradesAcquired();
				}
			}
		}
		
		public void UpgradePoliceZombie()
		{
			// Same purchase flow, refreshing the police zombie stats.
			int iCost = (m_Data.m_iPoliceZombieUpgrade + 1) * k_iPricePerLevel;
			if (m_Data.m_iPoliceZombieUpgrade < k_iMaxUpgradeLevel)
			{
				if (m_Data.m_iPlayerMoney >= iCost)
				{
					DecrementMoney(iCost);
					++m_Data.m_iPoliceZombieUpgrade;
					ZombieManager.Instance.UpdatePoliceZombieStats();
					
					IncrementMoneySpent(iCost);
					IncrementUpgradesAcquired();
				}
			}
		}
		
		public void UpgradeRiflemanZombie()
		{
			// Same purchase flow, refreshing the rifleman zombie stats.
			int iCost = (m_Data.m_iRiflemanZombieUpgrade + 1) * k_iPricePerLevel;
			if (m_Data.m_iRiflemanZombieUpgrade < k_iMaxUpgradeLevel)
			{
				if (m_Data.m_iPlayerMoney >= iCost)
				{
					DecrementMoney(iCost);
					++m_Data.m_iRiflemanZombieUpgrade;
					ZombieManager.Instance.UpdateRiflemanZombieStats();
					
					IncrementMoneySpent(iCost);
					IncrementUpgradesAcquired();
				}
			}
		}

		public void UpgradeBilliousZombie()
		{
			// Same purchase flow, refreshing the bilious zombie stats.
			int iCost = (m_Data.m_iBilliousZombieUpgrade + 1) * k_iPricePerLevel;
			if (m_Data.m_iBilliousZombieUpgrade < k_iMaxUpgradeLevel)
			{
				if (m_Data.m_iPlayerMoney >= iCost)
				{
					DecrementMoney(iCost);
					++m_Data.m_iBilliousZombieUpgrade;
					ZombieManager.Instance.UpdateBiliousZombieStats();
					
					IncrementMoneySpent(iCost);
					IncrementUpgradesAcquired();
				}
			}
		}
		
		public void UpgradeExplosiveBarrels()
		{
			// Same purchase flow, but ZombieManager refreshes barrel stats.
			int iCost = (m_Data.m_iExplosiveBarrelUpgrade + 1) * k_iPricePerLevel;
			if (m_Data.m_iExplosiveBarrelUpgrade < k_iMaxUpgradeLevel)
			{
				if (m_Data.m_iPlayerMoney >= iCost)
				{
					DecrementMoney(iCost);
					++m_Data.m_iExplosiveBarrelUpgrade;
					ZombieManager.Instance.UpdateBarrelStats();
					
					IncrementMoneySpent(iCost);
					IncrementUpgradesAcquired();
				}
			}
		}
		
		public void UpgradePlayerRifle()
		{
			// Same purchase flow, but ZombieManager refreshes player stats.
			int iCost = (m_Data.m_iPlayerRifleUpgrade + 1) * k_iPricePerLevel;
			if (m_Data.m_iPlayerRifleUpgrade < k_iMaxUpgradeLevel)
			{
				if (m_Data.m_iPlayerMoney >= iCost)
				{
					DecrementMoney(iCost);
					++m_Data.m_iPlayerRifleUpgrade;
					ZombieManager.Instance.UpdatePlayerStats();
					
					IncrementMoneySpent(iCost);
					IncrementUpgradesAcquired();
				}
			}
		}
		
		// These are used for the marketplace
		public bool CanAffordUpgradeRegularZombie(int iUpgradeLevel, ref long iCurrentMoney)
		{
			// Every CanAfford wrapper forwards unchanged. The result depends only on the level and
			// balance passed in, not on which upgrade is named.
			return CanAffordUpgrade(iUpgradeLevel, ref iCurrentMoney);
		}
		
		public bool CanAffordUpgradeFatZombie(int iUpgradeLevel, ref long iCurrentMoney)
		{
			return CanAffordUpgrade(iUpgradeLevel, ref iCurrentMoney);
		}
		
		public bool CanAffordUpgradePoliceZombie(int iUpgradeLevel, ref long iCurrentMoney)
		{
			return CanAffordUpgrade(iUpgradeLevel, ref iCurrentMoney);
		}
		
		public bool CanAffordUpgradeRiflemanZombie(int iUpgradeLevel, ref long iCurrentMoney)
		{
			return CanAffordUpgrade(iUpgradeLevel, ref iCurrentMoney);
		}
		
		public bool CanAffordUpgradeBilliousZombie(int iUpgradeLevel, ref long iCurrentMoney)
		{
			return CanAffordUpgrade(iUpgradeLevel, ref iCurrentMoney);
		}
		
		public bool CanAffordUpgradeExplosiveBarrels(int iUpgradeLevel, ref long iCurrentMoney)
		{
			return CanAffordUpgrade(iUpgradeLevel, ref iCurrentMoney);
		}
		
		public bool CanAffordUpgradePlayerRifle(int iUpgradeLevel, ref long iCurrentMoney)
		{
			return CanAffordUpgrade(iUpgradeLevel, ref iCurrentMoney);
		}
		
		// This is called by the functions above
		private bool CanAffordUpgrade(int iUpgradeLevel, ref long iCurrentMoney)
		{
			// Simulates a purchase against a balance held by the caller rather than the saved
			// money. On success it takes the cost off that balance, so successive calls can stage
			// several purchases. For example, with 300 at level 2 the cost is 150, so it returns
			// true and leaves 150. A next call at level 3 costs 200, so it returns false and
			// leaves 150 unchanged.
			int iCost = (iUpgradeLevel + 1) * k_iPricePerLevel;
			if (iUpgradeLevel < k_iMaxUpgradeLevel)
			{
				if (iCurrentMoney >= iCost)
				{
					iCurrentMoney = iCurrentMoney - iCost;
					return true;
				}
			}
			else
			{
				// At or above k_iMaxUpgradeLevel the balance is never touched.
				return false;
			}
			
			return false;
		}
		
		public void Refund(int iUpgradeLevel, ref long iCurrentMoney)
		{
			// Adds level * 50, which is exactly what CanAffordUpgrade charged to move from level-1
			// to level. For example, Refund(3) adds 150 and undoes CanAffordUpgrade(2).
			int iCost = (iUpgradeLevel) * k_iPricePerLevel;
			iCurrentMoney = iCurrentMoney + iCost;
		}
		//****************************************//
		//****************************************//
		
		//****************************************//
		// Setters
		//****************************************//
		
		public void SetEffectsVolume(float value)
		{
			m_Data.m_EffectsVolume = value;
		}
		
		public void SetMusicVolume(float value)
		{
			m_Data.m_MusicVolume = value;
		}
		
		/// <summary>
		/// Level IDs outside 1 to 81 are ignored silently. The percentage itself is stored without
		/// any clamping.
		/// </summary>
		public void SetPercentageComplete( int iPercent, uint iLevelID )
		{
			if (iLevelID >= 1 && iLevelID <= k_iNumLevels)
			{
				m_Data.m_iLevelPercentComplete[iLevelID - 1] = iPercent;
			}
		}

		/// <summary>
		/// Uses the same 1-to-81 check, so an out-of-range ID does nothing.
		/// </summary>
		public void UnlockLevel(uint iLevelID)
		{
			if (iLevelID >= 1 && iLevelID <= k_iNumLevels)
			{
				m_Data.m_bUnlockedLevels[iLevelID - 1] = true;
			}
		}
		
		/// <summary>
		/// Changes only the balance. The MoneyAccumulated statistic is kept separately through
		/// IncrementMoneyAccumulated.
		/// </summary>
		public void IncrementMoney(long iIncrement)
		{
			m_Data.m_iPlayerMoney += iIncrement;
		}
		
		public void DecrementMoney(long iDecrement)
		{
			// Has no lower bound. Callers that must not go negative check the balance first, as
			// the Upgrade methods do.
			m_Data.m_iPlayerMoney -= iDecrement;
		}
		
		/// <summary>
		/// Overwrites any earlier trophy for the level. The trophy-count statistics are raised
		/// separately through the Increment...TrophiesAcquired methods.
		/// </summary>
		public void SetLevelTrophy(uint iLevelID, eLevelTrophy _trophy)
		{
			if (iLevelID >= 1 && iLevelID <= k_iNumLevels)
			{
				m_Data.m_iTrophies[iLevelID - 1] = _trophy;
			}
		}
		
		public void UnlockEndingA()
		{
			m_Data.m_bUnlockedEndingA = true;
		}
		
		public void UnlockEndingB()
		{
			m_Data.m_bUnlockedEndingB = true;
		}
		
		public void UnlockEndingC()
		{
			m_Data.m_bUnlockedEndingC = true;
		}
		
		public void IncrementUpgradesAcquired()
		{
			// The counter is a short, unlike the long kill and shot counters.
			++m_Data.m_statsData.m_iUpgradesAcquired;
		}
		
		public void IncrementPlatinumTrophiesAcquired()
		{
			++m_Data.m_statsData.m_iPlatinumTrophies;
		}
		
		public void IncrementGoldTrophiesAcquired()
		{
			++m_Data.m_statsData.m_iGoldTrophies;
		}
		
		public void IncrementSilverTrophiesAcquired()
		{
			++m_Data.m_statsData.m_iSilverTrophies;
		}
		
		public void IncrementBronzeTrophiesAcquired()
		{
			++m_Data.m_statsData.m_iBronzeTrophies;
		}

		public void IncrementTotalZombiesKilled()
		{
			++m_Data.m_statsData.m_iTotalZombiesKilled;
		}
		
		public void IncrementPlainZombiesKilled()
		{
			++m_Data.m_statsData.m_iPlainZombiesKilled;
		}
		
		public void IncrementFatZombiesKilled()
		{
			++m_Data.m_statsData.m_iFatZombiesKilled;
		}
		
		public void IncrementPoliceZombiesKilled()
		{
			++m_Data.m_statsData.m_iPoliceZombiesKilled;
		}
		
		public void IncrementRiflemanZombiesKilled()
		{
			++m_Data.m_statsData.m_iRiflemanZombiesKilled;
		}
		
		public void IncrementBiliousZombiesKilled()
		{
			++m_Data.m_statsData.m_iBiliousZombiesKilled;
		}
		
		public void IncrementBarrelsExploded()
		{
			++m_Data.m_statsData.m_iBarrelsExploded;
		}

		public void IncrementShotsFired()
		{
			++m_Data.m_statsData.m_iShotsFired;
		}
		
		public void IncrementCopShotsFired()
		{
			++m_Data.m_statsData.m_iCopShotsFired;
		}
		
		public void IncrementRiflemanShotsFired()
		{
			++m_Data.m_statsData.m_iRiflemanShotsFired;
		}
		
		public void IncrementDeathFromBullet()
		{
			++m_Data.m_statsData.m_iDeathsFromBullets;
		}
		
		public void IncrementDeathFromFire()
		{
			++m_Data.m_statsData.m_iDeathsFromFire;
		}

		public void IncrementMoneyAccumulated(long iIncrement)
		{
			m_Data.m_statsData.m_iMoneyAccumulated += iIncrement;
		}
		
		public void IncrementMoneySpent(long iIncrement)
		{
			m_Data.m_statsData.m_iMoneySpent += iIncrement;
		}
		
		public void SetHighestChain(short iChain)
		{
			// Keeps the maximum and adds every chain to the total. For example, chains of 5 then 3
			// leave the highest at 5 and the total at 8.
			if (iChain > m_Data.m_statsData.m_iHighestChain)
				m_Data.m_statsData.m_iHighestChain = iChain;
			
			m_Data.m_statsData.m_iTotalChainKills += iChain;
		}

		public void UpdateKilledBy(GameObject pGameObject)
		{
			// Maps the killer's zombie type onto one death counter. Any type not listed falls
			// through the switch and changes nothing.
			switch (pGameObject.GetZombieType())
			{
				case eZombieType.ePlain:
					++m_Data.m_statsData.m_iDeathsFromPlain;
				break;
				
				case eZombieType.eFat:
					++m_Data.m_statsData.m_iDeathsFromFat;
				break;
				
				case eZombieType.ePolice:
					++m_Data.m_statsData.m_iDeathsFromPolice;
				break;
				
				case eZombieType.eRifleman:
					++m_Data.m_statsData.m_iDeathsFromRifleman;
				break;
				
				case eZombieType.eBillious:
					++m_Data.m_statsData.m_iDeathsFromBilious;
				break;
			}
		}
		
		//****************************************//
		//****************************************//

		SaveData m_Data;
	}
}
