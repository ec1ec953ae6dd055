/*
 * Owns fixed pools of every zombie type and of explosive barrels, plus the sprite banks and
 * upgrade bonuses they use, behind one static instance. Preload must run first: it loads textures
 * and banks, sets up each type's collisions from its bank, and builds every pooled object up
 * front. The Update…Stats methods turn each upgrade level read from GameSettings into cumulative
 * bonus totals, which the getters expose. The Fill methods then take objects from the front of
 * each pool, set their health and upgrades from LevelData plus the population bonus, and append
 * them to a caller's list and to the level's live render list.
 */
using Sce.PlayStation.Core;
using Nereid;

namespace OMGZ
{
	public class ZombieManager
	{
		/// <summary>
		/// Pools are created once in Preload and reused; each Fill call restarts at index 0, so the
		/// objects handed out by an earlier fill are handed out again.
		/// </summary>
		PlainZombie[] m_PlainZombies;
		PoliceZombie[]m_PoliceZombies;
		FatZombie[]	  m_FatZombies;
		RiflemanZombie[]m_RiflemanZombies;
		BilliousZombie[] m_BilliousZombies;
		ExplosiveBarrel[] m_Barrels;

		/// <summary>
		/// Single shared instance; the constructor does nothing, so nothing is loaded until Preload
		/// is called.
		/// </summary>
		static readonly ZombieManager _instance = new ZombieManager();
		public static int k_iMaxPlainZombies = 300;
		public static int k_iMaxFatZombies = 105;
		public static int k_iMaxPoliceZombies = 105;
		public static int k_iMaxRiflemanZombies = 105;
		public static int k_iMaxBilliousZombies = 105;
		public static int k_iMaxExplosiveBarrels = 105;
		/// <summary>
		/// Total pool size across the six arrays: 300 + 5 × 105 = 825. Static fields initialise in
		/// text order, so this line must stay below the six limits it sums.
		/// </summary>
		public static int k_iMaxEntities = k_iMaxPlainZombies + k_iMaxFatZombies + k_iMaxPoliceZombies + k_iMaxRiflemanZombies + k_iMaxBilliousZombies + k_iMaxExplosiveBarrels;

		/// <summary>
		/// One bank per type; six of them are passed to a SetupCollisions call, while the bullet
		/// bank is only loaded and handed out through GetBulletBank.
		/// </summary>
		EditorBank m_plainZombieEditorBank;
		EditorBank m_fatZombieEditorBank;
		EditorBank m_policeZombieEditorBank;
		EditorBank m_riflemanZombieEditorBank;
		EditorBank m_billiousZombieEditorBank;
		EditorBank m_bulletEditorBank;
		EditorBank m_barrelEditorBank;

		//ZombieStats
		ushort m_iPlainDamageIncrease;
		/// <summary>
		/// Bonus totals are rebuilt from scratch by the matching Update…Stats method and zeroed
		/// together by DefaultUpgrades; they start at zero.
		/// </summary>
		ushort m_iPlainPopulationIncrease;
		float m_fPlainZombieSpeedDecrease;
		float m_fPlainRadiusIncrease;
		
		ushort m_iFatPopulationIncrease;
		float m_fFatRadiusIncrease;
		
		ushort m_iPoliceDamageIncrease;
		ushort m_iPolicePenetrationLevel;
		ushort m_iPolicePopulationIncrease;
		
		ushort m_iRiflemanShotsFired;
		ushort m_iRiflemanPopulationIncrease;
		ushort m_iRiflemanRicochetCount;
		
		float m_iBiliousDamageIncrease;
		ushort m_iBiliousPopulationIncrease;
		float m_iBiliousPoolDurationExtra;

		ushort m_iPlayerDamageIncrease;
		ushort m_iPlayerExtraBullets;
		float m_iReloadTimeDecrease;

		ushort m_iBarrelPopulationIncrease;
		float m_iBarrelDamageIncrease;
		float m_fBarrelRadiusIncrease;

		public static int k_iDamageMax = 5;
		/// <summary>
		/// Step sizes added at each matching plain zombie upgrade tier; k_fFatRadiusIncrease plays
		/// the same role for fat zombies, while the other types use fixed increments written inside
		/// their switch.
		/// </summary>
		public static ushort k_iPlainDamageIncrement = 1;
		public static ushort k_iPlainPopIncrement = 2;
		public static float k_fPlainSpeedDecrement = 0.01f;
		public static float k_fPlainRadiusIncrease = 2.0f;

		public static float k_fFatRadiusIncrease = 4.0f;

		public static float kFireFPS = 5.0f;
		/// <summary>
		/// 4.5 / 5 = 0.9. This depends on kFireFPS being declared above it: static fields
		/// initialise in text order, and moving this line up would divide by 0 and give infinity.
		/// </summary>
		public static float kFireLength = 4.5f / kFireFPS;

		public ZombieManager()
		{
		}

		/// <summary>
		/// Call once before any Fill or bank getter: collisions are set up from the loaded banks,
		/// so LoadBank must come before SetupCollisions, and the Fill methods index into the pools
		/// built at the end.
		/// </summary>
		public void Preload()
		{
			TextureManager.LoadTexture ("GameData/Sprites/zombies.png");
			TextureManager.LoadTexture ("GameData/Sprites/death.png");
			TextureManager.LoadTexture ("GameData/Sprites/death2.png");
			TextureManager.LoadTexture ("GameData/Menu/Upgrades_GUI.png");
			TextureManager.LoadTexture ("GameData/Sprites/player.png");

			m_plainZombieEditorBank = new EditorBank();
			m_fatZombieEditorBank = new EditorBank();
			m_policeZombieEditorBank = new EditorBank();
			m_riflemanZombieEditorBank = new EditorBank();
			m_billiousZombieEditorBank = new EditorBank();
			m_bulletEditorBank = new EditorBank();
			m_barrelEditorBank = new EditorBank();

			m_plainZombieEditorBank.LoadBank("GameData/Sprites/PlainZombie.edb");
			m_fatZombieEditorBank.LoadBank("GameData/Sprites/FatZombie.edb");
			m_policeZombieEditorBank.LoadBank("GameData/Sprites/PoliceZombie.edb");
			m_riflemanZombieEditorBank.LoadBank ("GameData/Sprites/RiflemanZombie.edb");
			m_billiousZombieEditorBank.LoadBank("GameData/Sprites/BilliousZombie.edb");
			m_bulletEditorBank.LoadBank("GameData/Sprites/Bullet.edb");
			m_barrelEditorBank.LoadBank("GameData/Sprites/Barrels.edb");

			PlainZombie.SetupCollisions (m_plainZombieEditorBank);
			PoliceZombie.SetupCollisions (m_policeZombieEditorBank);
			FatZombie.SetupCollisions (m_fatZombieEditorBank);
			RiflemanZombie.SetupCollisions (m_riflemanZombieEditorBank);
			BilliousZombie.SetupCollisions (m_billiousZombieEditorBank);
			ExplosiveBarrel.SetupCollisions (m_barrelEditorBank);
			
			// Every pooled object is built here, so later fills allocate nothing; pool sizes come
			// from the k_iMax limits.
			m_PlainZombies = new PlainZombie[k_iMaxPlainZombies];
			m_PoliceZombies = new PoliceZombie[k_iMaxPoliceZombies];
			m_FatZombies = new FatZombie[k_iMaxFatZombies];
			m_RiflemanZombies = new RiflemanZombie[k_iMaxRiflemanZombies];
			m_BilliousZombies = new BilliousZombie[k_iMaxBilliousZombies];
			m_Barrels = new ExplosiveBarrel[k_iMaxExplosiveBarrels];

			for (int i = 0; i < k_iMaxPlainZombies;i++)
				m_PlainZombies[i] = new PlainZombie ();
			for (int i = 0; i < k_iMaxPoliceZombies;i++)
				m_PoliceZombies[i] = new PoliceZombie ();
			for (int i = 0; i < k_iMaxFatZombies;i++)
				m_FatZombies[i] = new FatZombie ();
			for (int i = 0; i < k_iMaxRiflemanZombies;i++)
				m_RiflemanZombies[i] = new RiflemanZombie ();
			for (int i = 0; i < k_iMaxBilliousZombies;i++)
				m_BilliousZombies[i] = new BilliousZombie ();
			for (int i = 0; i < k_iMaxExplosiveBarrels;i++)
				m_Barrels[i] = new ExplosiveBarrel ();
		}

		/// <summary>
		/// Zeroes every bonus total without reading GameSettings; each Update…Stats method also
		/// resets its own totals before adding, so this is only needed for a plain reset.
		/// </summary>
		public void DefaultUpgrades()
		{
			m_iPlainDamageIncrease = 0;
			m_fPlainZombieSpeedDecrease = 0;
			m_fPlainRadiusIncrease = 0;
			m_iPlainPopulationIncrease = 0;

			m_iFatPopulationIncrease = 0;
			m_fFatRadiusIncrease = 0;

			m_iPoliceDamageIncrease = 0;
			m_iPolicePenetrationLevel =0;
			m_iPolicePopulationIncrease = 0;

			m_iRiflemanShotsFired = 0;
			m_iRiflemanPopulationIncrease = 0;
			m_iRiflemanRicochetCount = 0;

			m_iBiliousDamageIncrease = 0;
			m_iBiliousPopulationIncrease = 0;
			m_iBiliousPoolDurationExtra = 0;

			m_iBarrelPopulationIncrease = 0;
			m_iBarrelDamageIncrease = 0;
			m_fBarrelRadiusIncrease = 0;

			m_iPlayerDamageIncrease = 0;
			m_iPlayerExtraBullets = 0;
			m_iReloadTimeDecrease = 0;
		}

		/// <summary>
		/// Rebuilds every bonus from the current GameSettings levels; the Fill methods add the
		/// population bonuses to each level's counts, so they spawn numbers based on whichever
		/// levels were last applied here.
		/// </summary>
		public void UpdateAllZombieStats()
		{
			UpdateRegularZombieStats ();
			UpdateFatZombieStats ();
			UpdatePoliceZombieStats ();
			UpdateRiflemanZombieStats ();
			UpdateBiliousZombieStats ();
			UpdateBarrelStats ();
			UpdatePlayerStats ();
		}

		public void UpdateRegularZombieStats()
		{
			// Totals are reset first because the switch only adds to them.
			m_iPlainDamageIncrease = 0;
			m_fPlainZombieSpeedDecrease = 0;
			m_fPlainRadiusIncrease = 0;
			m_iPlainPopulationIncrease = 0;

			// Each case adds its own tier's bonus and jumps to the case below, so level n sums
			// tiers 1 to n, and case 1 breaks to end the chain. Level 4: pop 2, then damage 1,
			// radius 2 and pop 2, giving pop 4, damage 1, radius 2. Level 10 gives damage 4, pop
			// 6, radius 6. Any other value hits default and keeps all zeros.
			switch(GameSettings.Instance.GetRegularZombieUpgrade())
			{
			case 0: 
				break;
			case 1: 
				m_iPlainPopulationIncrease += k_iPlainPopIncrement;
				break;
			case 2: 
				m_fPlainRadiusIncrease += k_fPlainRadiusIncrease;
				 goto case 1;
			case 3: 
				m_iPlainDamageIncrease+= k_iPlainDamageIncrement;
				 goto case 2;
			case 4: 
				m_iPlainPopulationIncrease += k_iPlainPopIncrement;
				 goto case 3;
			case 5: 
				m_fPlainRadiusIncrease += k_fPlainRadiusIncrease;
				 goto case 4;
			case 6: 
				m_iPlainDamageIncrease+= k_iPlainDamageIncrement;
				 goto case 5;
			case 7: 
				m_iPlainPopulationIncrease += k_iPlainPopIncrement;
				 goto case 6;
			case 8: 
				m_fPlainRadiusIncrease += k_fPlainRadiusIncrease;
				 goto case 7;
			case 9: 
				m_iPlainDamageIncrease+= k_iPlainDamageIncrement;
				 goto case 8;
			case 10: 
				m_iPlainDamageIncrease+= k_iPlainDamageIncrement;
				 goto case 9;
			default: break;
			}

			// Runs after the switch, so the plain zombie radius is refreshed only once the totals
			// are final.
			PlainZombie.UpdatePlainZombieRadius ();
		}

		public void UpdateFatZombieStats()
		{
			m_iFatPopulationIncrease = 0;
			m_fFatRadiusIncrease = 0;

			// Same cumulative chain: odd tiers add 4.0 radius and even tiers add one fat zombie.
			// Level 3 gives population 1 and radius 8; level 10 gives population 5 and radius 20.
			switch(GameSettings.Instance.GetFatZombieUpgrade())
			{
			case 0: 
				break;
			case 1: 
				m_fFatRadiusIncrease += k_fFatRadiusIncrease;
				break;
			case 2: 
				m_iFatPopulationIncrease ++;
				 goto case 1;
			case 3: 
				m_fFatRadiusIncrease += k_fFatRadiusIncrease;
				 goto case 2;
			case 4: 
				m_iFatPopulationIncrease ++;
				 goto case 3;
			case 5: 
				m_fFatRadiusIncrease += k_fFatRadiusIncrease;
				 goto case 4;
			case 6: 
				m_iFatPopulationIncrease ++;
				 goto case 5;
			case 7: 
				m_fFatRadiusIncrease += k_fFatRadiusIncrease;
				 goto case 6;
			case 8: 
				m_iFatPopulationIncrease ++;
				 goto case 7;
			case 9: 
				m_fFatRadiusIncrease += k_fFatRadiusIncrease;
				 goto case 8;
			case 10: 
				m_iFatPopulationIncrease ++;
				 goto case 9;
			default: break;
			}

			// Runs after the switch, so the fat zombie radius is refreshed once the totals are
			// final.
			FatZombie.UpdateFatZombieRadius ();

		}

		public void UpdatePoliceZombieStats()
		{
			m_iPoliceDamageIncrease = 0;
			m_iPolicePenetrationLevel = 0;
			m_iPolicePopulationIncrease = 0;

			// Tiers cycle damage (1, 4, 7), population (2, 5, 8) and penetration (3, 6, 9, 10),
			// each adding one. Level 5 gives damage 2, population 2, penetration 1; level 10 gives
			// damage 3, population 3, penetration 4.
			switch(GameSettings.Instance.GetPoliceZombieUpgrade())
			{
			case 0: 
				break;
			case 1: 
				m_iPoliceDamageIncrease ++;
				break;
			case 2: 
				m_iPolicePopulationIncrease++;
				 goto case 1;
			case 3: 
				m_iPolicePenetrationLevel++;
				 goto case 2;
			case 4: 
				m_iPoliceDamageIncrease ++;
				 goto case 3;
			case 5: 
				m_iPolicePopulationIncrease++;
				 goto case 4;
			case 6: 
				m_iPolicePenetrationLevel++;
				 goto case 5;
			case 7: 
				m_iPoliceDamageIncrease ++;
				 goto case 6;
			case 8: 
				m_iPolicePopulationIncrease++;
				 goto case 7;
			case 9: 
				m_iPolicePenetrationLevel++;
				 goto case 8;
			case 10: 
				m_iPolicePenetrationLevel++;
				 goto case 9;
			default: break;
			}
		}

		public void UpdateRiflemanZombieStats()
		{
			m_iRiflemanShotsFired = 0;
			m_iRiflemanPopulationIncrease = 0;
			m_iRiflemanRicochetCount = 0;

			// Tiers 1, 4 and 7 add a shot, 2, 5 and 8 add population, and 3, 6, 9 and 10 add a
			// ricochet. Level 10 gives shots 3, population 3, ricochets 4.
			switch(GameSettings.Instance.GetRiflemanZombieUpgrade())
			{
			case 0: 
				break;
			case 1: 
				m_iRiflemanShotsFired++;
				break;
			case 2: 
				m_iRiflemanPopulationIncrease++;
				 goto case 1;
			case 3: 
				m_iRiflemanRicochetCount++;
				 goto case 2;
			case 4: 
				m_iRiflemanShotsFired++;
				 goto case 3;
			case 5: 
				m_iRiflemanPopulationIncrease++;
				 goto case 4;
			case 6: 
				m_iRiflemanRicochetCount++;
				 goto case 5;
			case 7: 
				m_iRiflemanShotsFired++;
				 goto case 6;
			case 8: 
				m_iRiflemanPopulationIncrease++;
				 goto case 7;
			case 9: 
				m_iRiflemanRicochetCount++;
				 goto case 8;
			case 10: 
				m_iRiflemanRicochetCount++;
				 goto case 9;
			default: break;
			}
		}

		public void UpdateBiliousZombieStats()
		{
			m_iBiliousDamageIncrease = 0;
			m_iBiliousPopulationIncrease = 0;
			m_iBiliousPoolDurationExtra = 0;

			// Damage grows by 0.5 at tiers 1, 4, 7 and 10; population grows by one at 2, 5 and 8,
			// and pool duration by one at 3, 6 and 9. Level 4 gives damage 1.0, population 1,
			// duration 1; level 10 gives damage 2.0, population 3, duration 3.
			switch(GameSettings.Instance.GetBilliousZombieUpgrade())
			{
			case 0: 
				break;
			case 1: 
				m_iBiliousDamageIncrease += 0.5f;
				break;
			case 2: 
				m_iBiliousPopulationIncrease ++;
				 goto case 1;
			case 3: 
				m_iBiliousPoolDurationExtra ++;
				 goto case 2;
			case 4: 
				m_iBiliousDamageIncrease += 0.5f;
				 goto case 3;
			case 5: 
				m_iBiliousPopulationIncrease ++;
				 goto case 4;
			case 6: 
				m_iBiliousPoolDurationExtra ++;
				 goto case 5;
			case 7: 
				m_iBiliousDamageIncrease += 0.5f;
				 goto case 6;
			case 8: 
				m_iBiliousPopulationIncrease ++;
				 goto case 7;
			case 9: 
				m_iBiliousPoolDurationExtra ++;
				 goto case 8;
			case 10: 
				m_iBiliousDamageIncrease += 0.5f;
				 goto case 9;
			default: break;
			}
		}

		public void UpdateBarrelStats()
		{
			m_iBarrelPopulationIncrease = 0;
			m_iBarrelDamageIncrease = 0;
			m_fBarrelRadiusIncrease = 0;
			// Population grows by one at tiers 1, 4 and 7, damage by 0.2 at 2, 5 and 8, and radius
			// by 1 at 3, 6, 9 and 10. Level 10 gives population 3, damage about 0.6 (three float
			// additions of 0.2) and radius 4.
			switch(GameSettings.Instance.GetExplosiveBarrelUpgrade())
			{
			case 0: 
				break;
			case 1: 
				m_iBarrelPopulationIncrease ++;
				break;
			case 2: 
				m_iBarrelDamageIncrease +=0.2f;
				 goto case 1;
			case 3: 
				m_fBarrelRadiusIncrease ++;
				 goto case 2;
			case 4: 
				m_iBarrelPopulationIncrease ++;
				 goto case 3;
			case 5: 
				m_iBarrelDamageIncrease +=0.2f;
				 goto case 4;
			case 6: 
				m_fBarrelRadiusIncrease ++;
				 goto case 5;
			case 7: 
				m_iBarrelPopulationIncrease ++;
				 goto case 6;
			case 8: 
				m_iBarrelDamageIncrease +=0.2f;
				 goto case 7;
			case 9: 
				m_fBarrelRadiusIncrease ++;
				 goto case 8;
			case 10: 
				m_fBarrelRadiusIncrease ++;
				 goto case 9;
			default: break;
			}

			// Refreshes the barrel radius once the totals are final.
			ExplosiveBarrel.UpdateExplosiveBarrelRadius ();
		}

		public void UpdatePlayerStats()
		{
			m_iPlayerDamageIncrease = 0;
			m_iPlayerExtraBullets = 0;
			m_iReloadTimeDecrease = 0;
			// An extra bullet at tiers 1, 4 and 7, a 0.5 reload cut at 2, 5 and 8, and +1 damage
			// at 3, 6, 9 and 10. Level 10 gives bullets 3, reload cut 1.5, damage 4.
			switch(GameSettings.Instance.GetPlayerRifleUpgrade())
			{
			case 0: 
				break;
			case 1: 
				m_iPlayerExtraBullets ++;
				break;
			case 2: 
				m_iReloadTimeDecrease+=0.5f;
				 goto case 1;
			case 3: 
				m_iPlayerDamageIncrease ++;
				 goto case 2;
			case 4: 
				m_iPlayerExtraBullets ++;
				 goto case 3;
			case 5: 
				m_iReloadTimeDecrease+=0.5f;
				 goto case 4;
			case 6: 
				m_iPlayerDamageIncrease ++;
				 goto case 5;
			case 7: 
				m_iPlayerExtraBullets ++;
				 goto case 6;
			case 8: 
				m_iReloadTimeDecrease+=0.5f;
				 goto case 7;
			case 9: 
				m_iPlayerDamageIncrease ++;
				 goto case 8;
			case 10: 
				m_iPlayerDamageIncrease ++;
				 goto case 9;
			default: break;
			}
		}

		/// <summary>
		/// Spawns the base count plus the population bonus, taken from the front of the pool. Only
		/// the base count decides how many get full health: 50 zombies at 20% gives (int)(50 / 100
		/// × 20) = 10, so the first 10 get full health and the rest get lower health. The first
		/// m_iPlainZombieMaxUpgrades also get UpgradeToMax. Count plus bonus must not exceed
		/// k_iMaxPlainZombies, or indexing the pool throws.
		/// </summary>
		public void FillPlainZombies(NoduleList<GameObject> list, LevelData levelData)
		{
			int iPlainZombCount = levelData.m_iPlainZombieCount;
			// A base count of zero spawns nothing, even when the population bonus is positive.
			if(iPlainZombCount == 0) return;

			else
				iPlainZombCount += ZombieManager.Instance.GetPlainZombiePopulationIncrease ();

			int zombsInMaxHealth = (int)((float)levelData.m_iPlainZombieCount / 100.0f * (float)levelData.m_iPlainZombiePercentAtMaxHealth);

			int iRemainingUpgrades = levelData.m_iPlainZombieMaxUpgrades;
			for(int i = 0; i < iPlainZombCount ; i++)
			{
				m_PlainZombies[i].Setup();

				if(zombsInMaxHealth > 0)
					m_PlainZombies[i].SetHealth((ushort)levelData.m_iPlainZombieHealth);
				else
				{
					// Health of 1 or less leaves no lower value, so these zombies get 1; otherwise
					// the value comes from RandRange(1, health - 1).
					int remainingHealth = levelData.m_iPlainZombieHealth-1;
					if(remainingHealth < 1)
						m_PlainZombies[i].SetHealth(1);
					else
						m_PlainZombies[i].SetHealth((ushort)Utility.RandRange(1, remainingHealth));
				}

				if(iRemainingUpgrades > 0)
					m_PlainZombies[i].UpgradeToMax();

				// Both counters drop on every pass, so full health and upgrades go to the first
				// entities in pool order and stop once used up; going negative does no harm since
				// only > 0 is tested.
				iRemainingUpgrades--;
				zombsInMaxHealth--;
				// Each entity joins both the caller's list and the level's live render list.
				list.AddTail(m_PlainZombies[i].GetNodule());
				LevelScene.Instance.AddToLiveRenderList(m_PlainZombies[i].GetRenderNodule());
			}
		}

		/// <summary>
		/// Same steps as FillPlainZombies, using fat zombie data and the fat population bonus; the
		/// full-health share is taken from the base count, not the boosted one.
		/// </summary>
		public void FillFatZombies(NoduleList<GameObject> list, LevelData levelData)
		{
			int iFatZombCount = levelData.m_iFatZombieCount;
			
			// A zero or negative base count spawns nothing, whatever the bonus.
			if(iFatZombCount <= 0) return;
			else
				iFatZombCount += GetFatZombiePopulationIncrease ();
			
			
			int zombsInMaxHealth = (int)((float)levelData.m_iFatZombieCount / 100.0f * (float)levelData.m_iFatZombiePercentAtMaxHealth);
			
			int iRemainingUpgrades = levelData.m_iFatZombieMaxUpgrades;
			
			for(int i = 0; i < iFatZombCount ; i++)
			{
				m_FatZombies[i].Setup();
				
				if(zombsInMaxHealth > 0)
					m_FatZombies[i].SetHealth((ushort)levelData.m_iFatZombieHealth);
				else
				{
					int remainingHealth = levelData.m_iFatZombieHealth-1;
					if(remainingHealth < 1)
						m_FatZombies[i].SetHealth(1);
					else
						m_FatZombies[i].SetHealth((ushort)Utility.RandRange(1, remainingHealth));
				}
				
				if(iRemainingUpgrades > 0)
					m_FatZombies[i].UpgradeToMax();
				
				iRemainingUpgrades--;
				zombsInMaxHealth--;
				list.AddTail(m_FatZombies[i].GetNodule());
				LevelScene.Instance.AddToLiveRenderList(m_FatZombies[i].GetRenderNodule());
			}
		}

		/// <summary>
		/// Same steps as FillPlainZombies for police zombies; count plus bonus must not exceed
		/// k_iMaxPoliceZombies.
		/// </summary>
		public void FillPoliceZombies(NoduleList<GameObject> list, LevelData levelData)
		{
			int iZombCount = levelData.m_iPoliceZombieCount;
			
			if(iZombCount <= 0) return;
			else
				iZombCount += GetPolicePopulationIncrease ();
			
			
			int zombsInMaxHealth = (int)((float)levelData.m_iPoliceZombieCount / 100.0f * (float)levelData.m_iPoliceZombiePercentAtMaxHealth);
			
			int iRemainingUpgrades = levelData.m_iPoliceZombieMaxUpgrades;
			
			for(int i = 0; i < iZombCount ; i++)
			{
				m_PoliceZombies[i].Setup();
				
				if(zombsInMaxHealth > 0)
					m_PoliceZombies[i].SetHealth((ushort)levelData.m_iPoliceZombieHealth);
				else
				{
					int remainingHealth = levelData.m_iPoliceZombieHealth-1;
					if(remainingHealth < 1)
						m_PoliceZombies[i].SetHealth(1);
					else
						m_PoliceZombies[i].SetHealth((ushort)Utility.RandRange(1, remainingHealth));
				}
				
				if(iRemainingUpgrades > 0)
					m_PoliceZombies[i].UpgradeToMax();
				
				iRemainingUpgrades--;
				zombsInMaxHealth--;
				list.AddTail(m_PoliceZombies[i].GetNodule());
				LevelScene.Instance.AddToLiveRenderList(m_PoliceZombies[i].GetRenderNodule());
			}
		}

		/// <summary>
		/// Same steps as FillPlainZombies for rifleman zombies; count plus bonus must not exceed
		/// k_iMaxRiflemanZombies.
		/// </summary>
		public void FillRiflemanZombies(NoduleList<GameObject> list, LevelData levelData)
		{
			int iZombCount = levelData.m_iRifleZombieCount;
			
			if(iZombCount <= 0) return;
			else
				iZombCount += GetRiflemanPopulationIncrease ();
			
			
			int zombsInMaxHealth = (int)((float)levelData.m_iRifleZombieCount / 100.0f * (float)levelData.m_iRifleZombiePercentAtMaxHealth);
			
			int iRemainingUpgrades = levelData.m_iRifleZombieMaxUpgrades;
			
			for(int i = 0; i < iZombCount ; i++)
			{
				m_RiflemanZombies[i].Setup();
				
				if(zombsInMaxHealth > 0)
					m_RiflemanZombies[i].SetHealth((ushort)levelData.m_iRifleZombieHealth);
				else
				{
					int remainingHealth = levelData.m_iRifleZombieHealth-1;
					if(remainingHealth < 1)
						m_RiflemanZombies[i].SetHealth(1);
					else
						m_RiflemanZombies[i].SetHealth((ushort)Utility.RandRange(1, remainingHealth));
				}
				
				if(iRemainingUpgrades > 0)
					m_RiflemanZombies[i].UpgradeToMax();
				
				iRemainingUpgrades--;
				zombsInMaxHealth--;
				list.AddTail(m_RiflemanZombies[i].GetNodule());
				LevelScene.Instance.AddToLiveRenderList(m_RiflemanZombies[i].GetRenderNodule());
			}
		}

		/// <summary>
		/// Same steps as FillPlainZombies for billious zombies; count plus bonus must not exceed
		/// k_iMaxBilliousZombies.
		/// </summary>
		public void FillBilliousZombies(NoduleList<GameObject> list, LevelData levelData)
		{
			int iZombCount = levelData.m_iBilliousZombieCount;
			
			if(iZombCount <= 0) return;
			else
				iZombCount += GetBiliousPopulationIncrease ();
			
			
			int zombsInMaxHealth = (int)((float)levelData.m_iBilliousZombieCount / 100.0f * (float)levelData.m_iBilliousZombiePercentAtMaxHealth);
			
			int iRemainingUpgrades = levelData.m_iBilliousZombieMaxUpgrades;
			
			for(int i = 0; i < iZombCount ; i++)
			{
				m_BilliousZombies[i].Setup();
				
				if(zombsInMaxHealth > 0)
					m_BilliousZombies[i].SetHealth((ushort)levelData.m_iBilliousZombieHealth);
				else
				{
					int remainingHealth = levelData.m_iBilliousZombieHealth-1;
					if(remainingHealth < 1)
						m_BilliousZombies[i].SetHealth(1);
					else
						m_BilliousZombies[i].SetHealth((ushort)Utility.RandRange(1, remainingHealth));
				}
				
				if(iRemainingUpgrades > 0)
					m_BilliousZombies[i].UpgradeToMax();
				
				iRemainingUpgrades--;
				zombsInMaxHealth--;
				list.AddTail(m_BilliousZombies[i].GetNodule());
				LevelScene.Instance.AddToLiveRenderList(m_BilliousZombies[i].GetRenderNodule());
			}
		}

		/// <summary>
		/// Same steps as the zombie fills, except that reduced health comes straight from
		/// RandRange(1, m_iBarrelHealth) rather than from health - 1.
		/// </summary>
		public void FillBarrels(NoduleList<GameObject> list, LevelData levelData)
		{
			int iZombCount = levelData.m_iBarrelCount;
			
			if(iZombCount <= 0) return;
			else
				iZombCount += GetBarrelPopulationIncrease ();
			
			
			int zombsInMaxHealth = (int)((float)levelData.m_iBarrelCount / 100.0f * (float)levelData.m_iBarrelZombiePercentAtMaxHealth);
			
			int iRemainingUpgrades = levelData.m_iBarrelMaxUpgrades;
			
			for(int i = 0; i < iZombCount ; i++)
			{
				m_Barrels[i].Setup();
				
				if(zombsInMaxHealth > 0)
					m_Barrels[i].SetHealth((ushort)levelData.m_iBarrelHealth);
				else
				{
					m_Barrels[i].SetHealth((ushort)Utility.RandRange(1, levelData.m_iBarrelHealth));
				}
				
				if(iRemainingUpgrades > 0)
					m_Barrels[i].UpgradeToMax();
				
				iRemainingUpgrades--;
				zombsInMaxHealth--;
				list.AddTail(m_Barrels[i].GetNodule());
				LevelScene.Instance.AddToLiveRenderList(m_Barrels[i].GetRenderNodule());
			}
		}

		public EditorBank GetPlainZombieBank()
		{
			return m_plainZombieEditorBank;
		}
		public EditorBank GetFatZombieBank()
		{
			return m_fatZombieEditorBank;
		}
		public EditorBank GetPoliceZombieBank()
		{
			return m_policeZombieEditorBank;
		}
		public EditorBank GetRiflemanZombieBank()
		{
			return m_riflemanZombieEditorBank;
		}
		public EditorBank GetBilliousZombieBank()
		{
			return m_billiousZombieEditorBank;
		}
		public EditorBank GetBulletBank()
		{
			return m_bulletEditorBank;
		}
		public EditorBank GetBarrelBank()
		{
			return m_barrelEditorBank;
		}

		public static ZombieManager Instance
		{
			get
			{
				return _instance;
			}
		}

		//getters!
		public ushort GetPlainZombieDamageIncrease()
		{
			return m_iPlainDamageIncrease;
		}
		public ushort GetPlainZombiePopulationIncrease()
		{
			return m_iPlainPopulationIncrease;
		}
		public float GetPlainZombieSpeedDecrease()
		{
			return m_fPlainZombieSpeedDecrease;
		}
		public float GetPlainZombieRadiusIncrease()
		{
			return m_fPlainRadiusIncrease;
		}

		public ushort GetFatZombiePopulationIncrease()
		{
			return m_iFatPopulationIncrease;
		}
		public float GetFatZombieRadiusIncrease()
		{
			return m_fFatRadiusIncrease;
		}

		public ushort GetPoliceDamageIncrease()
		{
			return m_iPoliceDamageIncrease;
		}
		public ushort GetPolicePenetrationLevel()
		{
			return m_iPolicePenetrationLevel;
		}
		public ushort GetPolicePopulationIncrease()
		{
			return m_iPolicePopulationIncrease;
		}

		public ushort GetRifleManShotsFired()
		{
			return m_iRiflemanShotsFired;
		}
		public ushort GetRiflemanPopulationIncrease()
		{
			return m_iRiflemanPopulationIncrease;
		}
		public ushort GetRiflemanRicochetCount()
		{
			return m_iRiflemanRicochetCount;
		}
		
		public float GetBiliousDamageIncrease()
		{
			return m_iBiliousDamageIncrease;
		}
		public ushort GetBiliousPopulationIncrease()
		{
			return m_iBiliousPopulationIncrease;
		}
		public float GetBiliousDurationExta()
		{
			return m_iBiliousPoolDurationExtra;
		}

		public ushort GetPlayerDamageIncrease()
		{
			return m_iPlayerDamageIncrease;
		}
		public ushort GetPlayerExtraBullets()
		{
			return m_iPlayerExtraBullets;
		}
		/// <summary>
		/// Base reload of 1.5 minus the upgrade cut: level 2 gives 1.0 and level 10 gives 0.0.
		/// </summary>
		public float GetPlayerReloadTime()
		{
			return 1.5f-m_iReloadTimeDecrease;
		}
		
		public ushort GetBarrelPopulationIncrease()
		{
			return m_iBarrelPopulationIncrease;
		}
		public float GetBarrelDamageIncrease()
		{
			return m_iBarrelDamageIncrease;
		}
		public float GetBarrelRadiusIncrease()
		{
			return m_fBarrelRadiusIncrease;
		}

		/// <summary>
		/// Picks the sprite iHealth entries past Assets.PlainZombie.Health in the plain zombie
		/// bank, so iHealth 3 reads index Health + 3.
		/// </summary>
		public SpriteDescriptor GetHealthBar(int iHealth)
		{
			return m_plainZombieEditorBank.GetSprite ((int)Assets.PlainZombie.Health+iHealth);

		}


	}
}
