/*
 * Loads every level grid once into one shared instance and hands them out by 1-based level number,
 * so PreLoad must run before either getter. Grid is a map cell with an id, bounds and eight
 * neighbour links, all null when constructed.
 */
using Sce.PlayStation.Core;
using Nereid;

namespace OMGZ
{
	public class LevelManager
	{

		static readonly LevelManager _instance = new LevelManager();
		LevelGrid[] m_Levels;
		
		public LevelManager()
		{
		}
		
		public void PreLoad()
		{
			m_Levels = new LevelGrid[GameSettings.k_iNumLevels];

			// Shared grid setup and tile linking run once, before any level file is loaded.
			LevelGrid.DefaultGridSetup ();
			LevelGrid.LinkTiles ();

			for(int i = 0; i < GameSettings.k_iNumLevels;i++)
			{
				string filePath = string.Format(@"/Application/GameData/Level/Level_" + (i+1) + ".OMGZ");

				m_Levels[i] = new LevelGrid();
				m_Levels[i].LoadLevel(filePath);
			}
		}

		public LevelData GetLevelData(uint iLevel)
		{
			// Level numbers are 1-based: level 1 reads m_Levels[0], and the highest valid number
			// is k_iNumLevels.
			return m_Levels [iLevel - 1].GetLevelData ();
		}

		public LevelGrid GetLevelGrid(uint iLevel)
		{
			return m_Levels [iLevel - 1];
		}

		public static LevelManager Instance
		{
			get
			{
				return _instance;
			}
		}
	}
	
	
	public class Grid
	{
		public int m_iGridID;
		
		public Grid NorthGrid;
		public Grid EastGrid;
		public Grid SouthGrid;
		public Grid WestGrid;
		public Grid NorthEastGrid;
		public Grid NorthWestGrid;
		public Grid SouthEastGrid;
		public Grid SouthWestGrid;

		public Rectangle m_gridDimensions;
		public Grid()
		{
			m_iGridID = 0;
			NorthGrid = null;
			EastGrid = null;
			SouthGrid = null;
			WestGrid = null;

			NorthEastGrid = null;
			NorthWestGrid = null;
			SouthEastGrid = null;
			SouthWestGrid = null;
		}
	}
}
