/*
 * Holds one level's settings read from an XML file: rewards, per-type zombie counts, health,
 * max-health percentages and upgrade caps, exit links, player start, starting shots, background
 * image name, and a walkable flag for every tile. LoadLevel reads most values from attributes of
 * the root's first child. It reads the tile string from that child's first child and the exit
 * links from the next sibling, so element order in the file matters. The static grid constants fix
 * the screen at 480x272 pixels split into 20x16-pixel tiles, and LevelGrid indexes its own tiles
 * with them.
 */
using System;
using System.Xml;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace OMGZ
{
	public class LevelData
	{
		public static int k_iMaxZombies = 300;
		public static int k_iGridsWidth = 20;
		public static int k_iGridsHeight = 16;
		/// <summary>
		/// 480/20 gives 24 columns and 272/16 gives 17 rows, 408 tiles in all; these are computed
		/// from the width and height fields declared just above.
		/// </summary>
		public static int k_iNumGridsX = 480 / k_iGridsWidth;
		public static int k_iNumGridsY = 272 / k_iGridsHeight;
		
		/// <summary>
		/// One flag per tile in row-major order, as LevelGrid reads it (index = row*24 + column);
		/// true means the tile may be walked into.
		/// </summary>
		public bool[] m_tileStatus;
		public int m_iBronzeMoneyReward;
		public int m_iSilverMoneyReward;
		public int m_iGoldMoneyReward;
		public int m_iPlatinumMoneyReward;
		
		public int m_iZombieCount = 0;
		public int m_iPlainZombieCount = 0;
		public int m_iFatZombieCount = 0;
		public int m_iPoliceZombieCount = 0;
		public int m_iRifleZombieCount = 0;
		public int m_iBilliousZombieCount = 0;
		public int m_iBarrelCount = 0;
		
		public int m_iPlainZombieHealth;
		public int m_iFatZombieHealth;
		public int m_iPoliceZombieHealth;
		public int m_iRifleZombieHealth;
		public int m_iBilliousZombieHealth;
		public int m_iBarrelHealth;
		
		public int m_iPlainZombiePercentAtMaxHealth;
		public int m_iFatZombiePercentAtMaxHealth;
		public int m_iPoliceZombiePercentAtMaxHealth;
		public int m_iRifleZombiePercentAtMaxHealth;
		public int m_iBilliousZombiePercentAtMaxHealth;
		public int m_iBarrelZombiePercentAtMaxHealth;
		
		public int m_iPlainZombieMaxUpgrades;
		public int m_iFatZombieMaxUpgrades;
		public int m_iPoliceZombieMaxUpgrades;
		public int m_iRifleZombieMaxUpgrades;
		public int m_iBilliousZombieMaxUpgrades;
		public int m_iBarrelMaxUpgrades;
		
		public int m_iLevelID;
		public int m_iLevelDifficulty;
		public int m_iStartingShots;
		
		public int m_iSeed;
		public int m_iBroneLevelLink;
		public int m_iSilverLevelLink;
		public int m_iGoldLevelLink;
		
		public string m_ImageFilename;
		public string m_levelName;
		
		public Vector2 m_playerPoint;
		
		public LevelData ()
		{
		}
		
		/// <summary>
		/// A missing attribute makes the indexer return null so the .Value access throws, and a
		/// non-numeric value makes Convert.ToInt32 throw FormatException; either way the load stops
		/// partway with earlier fields already overwritten.
		/// </summary>
		public void LoadLevel(string fileName)
		{
			// Variable declarations
			XmlDocument xmlDoc = new XmlDocument();
			
			// Open the selected XML file
			xmlDoc.Load(fileName);
			
			// Access XML data
			XmlElement xmlRoot = xmlDoc.DocumentElement;
			XmlNode dataNode = xmlRoot.FirstChild.FirstChild;		// Name="GridData"
			XmlNode levelLinks = dataNode.NextSibling; 				// Name="LevelLinks"
			m_iLevelID = Convert.ToInt32(xmlRoot.FirstChild.Attributes["LevelID"].Value);
			m_iSeed = Convert.ToInt32(xmlRoot.FirstChild.Attributes["Seed"].Value);
			
			m_levelName = xmlRoot.FirstChild.Attributes["LevelName"].Value;
			
			m_iBronzeMoneyReward = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MoneyBronze"].Value);
			m_iSilverMoneyReward = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MoneySilver"].Value);
			m_iGoldMoneyReward = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MoneyGold"].Value);
			m_iPlatinumMoneyReward = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MoneyPlatinum"].Value);
			
			// Zombie section
			
			m_iZombieCount = Convert.ToInt32(xmlRoot.FirstChild.Attributes["TotalZombies"].Value);
			m_iPlainZombieCount = Convert.ToInt32(xmlRoot.FirstChild.Attributes["TotalPlain"].Value);
			m_iFatZombieCount = Convert.ToInt32(xmlRoot.FirstChild.Attributes["TotalFat"].Value);
			m_iPoliceZombieCount = Convert.ToInt32(xmlRoot.FirstChild.Attributes["TotalPolice"].Value);
			m_iRifleZombieCount = Convert.ToInt32(xmlRoot.FirstChild.Attributes["TotalRifleman"].Value);
			m_iBilliousZombieCount = Convert.ToInt32(xmlRoot.FirstChild.Attributes["TotalBillious"].Value);
			m_iBarrelCount = Convert.ToInt32(xmlRoot.FirstChild.Attributes["TotalBarrels"].Value);
			
			m_iPlainZombieHealth = Convert.ToInt32(xmlRoot.FirstChild.Attributes["HealthPlain"].Value);
			m_iFatZombieHealth = Convert.ToInt32(xmlRoot.FirstChild.Attributes["HealthFat"].Value);
			m_iPoliceZombieHealth = Convert.ToInt32(xmlRoot.FirstChild.Attributes["HealthPolice"].Value);
			m_iRifleZombieHealth = Convert.ToInt32(xmlRoot.FirstChild.Attributes["HealthRifleman"].Value);
			m_iBilliousZombieHealth = Convert.ToInt32(xmlRoot.FirstChild.Attributes["HealthBillious"].Value);
			m_iBarrelHealth = Convert.ToInt32(xmlRoot.FirstChild.Attributes["HealthBarrels"].Value);
			
			m_iPlainZombiePercentAtMaxHealth = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MaxPercentPlain"].Value);
			m_iFatZombiePercentAtMaxHealth = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MaxPercentFat"].Value);
			m_iPoliceZombiePercentAtMaxHealth = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MaxPercentPolice"].Value);
			m_iRifleZombiePercentAtMaxHealth = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MaxPercentRifleman"].Value);
			m_iBilliousZombiePercentAtMaxHealth = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MaxPercentBillious"].Value);
			m_iBarrelZombiePercentAtMaxHealth = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MaxPercentBarrels"].Value);
			
			m_iPlainZombieMaxUpgrades = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MaxUpgradePlain"].Value);
			m_iFatZombieMaxUpgrades = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MaxUpgradeFat"].Value);
			m_iPoliceZombieMaxUpgrades = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MaxUpgradePolice"].Value);
			m_iRifleZombieMaxUpgrades = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MaxUpgradeRifleman"].Value);
			m_iBilliousZombieMaxUpgrades = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MaxUpgradeBillious"].Value);
			m_iBarrelMaxUpgrades = Convert.ToInt32(xmlRoot.FirstChild.Attributes["MaxUpgradeBarrels"].Value);
			
			// The player start is shifted 18 pixels left and up from the stored coordinates; for
			// example PlayerX=100 and PlayerY=60 give (82, 42).
			m_playerPoint = new Vector2(Convert.ToInt32(xmlRoot.FirstChild.Attributes["PlayerX"].Value) - 18, Convert.ToInt32(xmlRoot.FirstChild.Attributes["PlayerY"].Value) - 18);
			
			// Split the grid string into no-space tokens
			string valueString = dataNode.Attributes["Data"].Value;
			// Tokens are split on single spaces only, so two spaces in a row produce an empty
			// token, which Convert.ToInt32 rejects.
			string[] list = valueString.Split(' ');
			
			// Assign bytes to grid bools
			m_tileStatus = new bool[k_iNumGridsX * k_iNumGridsY];
			// Exactly 408 tokens are read: a shorter list throws IndexOutOfRangeException, extra
			// tokens are ignored, and any number other than 1 marks the tile blocked.
			for (int i = 0; i < (k_iNumGridsX * k_iNumGridsY); ++i)
			{
				if (Convert.ToInt32(list[i]) == 1)
					m_tileStatus[i] = true;
				else
					m_tileStatus[i] = false;
			}
			
			// Level exits
			m_iBroneLevelLink = Convert.ToInt32(levelLinks.Attributes["BronzeExit"].Value);
			m_iSilverLevelLink = Convert.ToInt32(levelLinks.Attributes["SilverExit"].Value);
			m_iGoldLevelLink = Convert.ToInt32(levelLinks.Attributes["GoldExit"].Value);
			
			m_iLevelDifficulty = Convert.ToInt32(xmlRoot.FirstChild.Attributes["LevelDifficulty"].Value);
			m_iStartingShots = Convert.ToInt32(xmlRoot.FirstChild.Attributes["StartShots"].Value);
			string _loadDir = xmlRoot.FirstChild.Attributes["ImageLoadDir"].Value;
			// Only the last backslash-separated segment is kept, so dir\sub\bg.png yields bg.png;
			// a value with no backslash is kept whole, and forward slashes are not split.
			string[] temp = _loadDir.Split('\\');			
			m_ImageFilename = temp[temp.Length-1];
		}
	}
}
