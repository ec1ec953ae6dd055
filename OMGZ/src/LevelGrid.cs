/*
 * Picks points for entities to walk to on the tile grid that LevelData describes. DefaultGridSetup
 * builds one static Grid per tile as a 24x17 row-major array of 20x16-pixel rectangles. LinkTiles
 * then fills each tile's eight neighbour references, with null past the map edge; both must run
 * before any instance method indexes m_Grids. TraverseToNewPoint turns a position into a tile
 * index with ReturnCurrentGridID and walks a random straight line over walkable tiles, leaving a
 * random point inside the last tile reached. ReturnRandomTraversablePoint instead picks any
 * walkable tile at random.
 */
using System;
using Nereid;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace OMGZ
{
	public class LevelGrid
	{
		/// <summary>
		/// Insets in pixels that keep generated points away from tile borders: for a 20x16 tile at
		/// (x, y), X is drawn between x+6 and x+15 and Y between y+3 and y+8.
		/// </summary>
		private const int k_iGridLimitLeft = 6;
		private const int k_iGridLimitRight = 5;
		private const int k_iGridLimitTop = 3;
		private const int k_iGridLimitBottom = 8;
		
		// Data retrieved from level xml files
		private LevelData m_LevelData;
    	
		// Grid array
		private static Grid[] m_Grids;
		
		// Index Differences
		private int k_iNorthDiff = -LevelData.k_iNumGridsX;
		/// <summary>
		/// Offsets to the eight neighbours in the row-major array: a row is 24 tiles, so north is
		/// -24, south +24, north-east -23 and south-west +23.
		/// </summary>
		private int k_iEastDiff = 1;
		private int k_iSouthDiff = LevelData.k_iNumGridsX;
		private int k_iWestDiff = -1;
		private int k_iNorthEastDiff = -LevelData.k_iNumGridsX + 1;
		private int k_iNorthWestDiff = -LevelData.k_iNumGridsX - 1;
		private int k_iSouthEastDiff = LevelData.k_iNumGridsX + 1;
		private int k_iSouthWestDiff = LevelData.k_iNumGridsX - 1;
		
		public LevelGrid ()
		{
			// Only the level data is created here; the shared tile array comes from the static
			// setup methods.
			m_LevelData = new LevelData();
		}
		
		// Load data from a selected level xml file
    	public void LoadLevel(string fileName)
		{
	        m_LevelData.LoadLevel(fileName);
		}
		
		/// Simple accessor functions.
    	public LevelData GetLevelData () { return m_LevelData; }
		
		/// <summary>
		/// Returns true whenever a direction was tried, even if the first step was blocked and
		/// pTraversePoint keeps its old value; the walk length limit comes from RandRange(2, 7).
		/// </summary>
		public bool TraverseToNewPoint(ref Vector2 pCurrentPoint, ref Vector2 pTraversePoint)
		{
			int iCurrentTile = ReturnCurrentGridID(ref pCurrentPoint);
			int iRecurseLimit = Utility.RandRange(2, 7);
			int iRand = Utility.RandRange(0, 4);
			
			// Pick a random direction and start recursing to that direction until we hit a terminating condition
			switch(iRand)
			{
			case 0:
				// Try North
				ProcessRecursiveMove(ref pTraversePoint, iCurrentTile, k_iNorthDiff, k_iNorthEastDiff, k_iNorthWestDiff, iRecurseLimit);
				break;
			case 1:
				// Try East
				ProcessRecursiveMove(ref pTraversePoint, iCurrentTile, k_iEastDiff, k_iNorthEastDiff, k_iSouthEastDiff, iRecurseLimit);
				break;
			case 2:
				// Try South
				ProcessRecursiveMove(ref pTraversePoint, iCurrentTile, k_iSouthDiff, k_iSouthEastDiff, k_iSouthWestDiff, iRecurseLimit);
				break;
			case 3:
				// Try West
				ProcessRecursiveMove(ref pTraversePoint, iCurrentTile, k_iWestDiff, k_iNorthWestDiff, k_iSouthWestDiff, iRecurseLimit);
				break;
			// Reached only if RandRange yields a value outside 0..3; no move is attempted then.
			default:
				// If something went wrong return false
				return false;
			}
			
			// Direction successfully processed - return true
			return true;
		}
		
		/// <summary>
		/// Each call moves one tile by iFirst and puts pTraversePoint at a random spot in the tile
		/// it enters, so the final value lies in the last tile reached. iSecond and iThird are the
		/// diagonals beside the travel direction and are only bounds-checked, never tested for
		/// walkability. The walk ends when the limit reaches 0, any of the three indices leaves
		/// 0..407, the step would wrap across a side edge, or the next tile is blocked.
		/// </summary>
		private void ProcessRecursiveMove(ref Vector2 pTraversePoint, int iCurrent, int iFirst, int iSecond, int iThird, int iRecurseLimit)
		{
			if (iRecurseLimit <= 0)
				return;
			
			// Check for off-screen
			int iLast = iCurrent;
			int iMaxIndex = (LevelData.k_iNumGridsX * LevelData.k_iNumGridsY) - 1;
			// Example: from tile 50 (row 2, column 2) going north the tests are 26, 27 and 25;
			// after stepping to 26 they are 2, 3 and 1; from tile 2 the forward index is -22, so
			// the walk stops two rows on.
			int iFirstTest = iCurrent + iFirst;
			int iSecondTest = iCurrent + iSecond;
			int iThirdTest = iCurrent + iThird;
			
			// Check for indices back onto screen
			if (iFirstTest < 0 || iFirstTest > iMaxIndex)
				return;
			// Because the diagonals must also be in range, an east or west walk along the top or
			// bottom row ends before its first step.
			if (iSecondTest < 0 || iSecondTest > iMaxIndex)
				return;
			if (iThirdTest < 0 || iThirdTest > iMaxIndex)
				return;
			// and for moves off the side, which would wrap onto the other edge
			if (Math.Abs((iFirstTest % LevelData.k_iNumGridsX) - (iCurrent % LevelData.k_iNumGridsX)) > 1)
				return;
			
			Grid currentGrid = null;
			Grid newFovGrid = m_Grids[iCurrent];
			
			// If the grid is traversable, update grid to probing tile
			currentGrid = m_Grids[iFirstTest];
			// m_tileStatus uses the same row-major indexing as m_Grids, so a grid's ID indexes its
			// own flag.
			if (currentGrid != null && m_LevelData.m_tileStatus[currentGrid.m_iGridID])
			{
				newFovGrid = currentGrid;
				iLast = currentGrid.m_iGridID;
			}
			else
				return;
			
			// Probe the current tile for FOV extents
			int iWidthMin = (int)newFovGrid.m_gridDimensions.X;
			int iHeightMin = (int)newFovGrid.m_gridDimensions.Y;
			int iWidthMax = (int)(iWidthMin + newFovGrid.m_gridDimensions.Width);
			int iHeightMax = (int)(iHeightMin + newFovGrid.m_gridDimensions.Height);
			
			// Set the traversal point within an 'allowable' zone
			Utility.Vector2Set(ref pTraversePoint,
				Utility.RandRange(iWidthMin + k_iGridLimitLeft, iWidthMax - k_iGridLimitRight),
				Utility.RandRange(iHeightMin + k_iGridLimitTop, iHeightMax - k_iGridLimitBottom));
			
			ProcessRecursiveMove(ref pTraversePoint, iLast, iFirst, iSecond, iThird, iRecurseLimit-1);
		}
		
		public int ReturnRandomTraversablePoint(ref Vector2 pTraversePoint)
		{
			// Pick a grid at random from the set of all tiles
			int iMax = LevelData.k_iNumGridsX * LevelData.k_iNumGridsY;
			int iRand = Utility.RandRange(0, iMax-1);
			
			// Check for valid traversable tile
			while (!m_LevelData.m_tileStatus[iRand])
				iRand = Utility.RandRange(0, iMax-1);
			
			// Generate a random point within this level
			Rectangle fovRectangle = m_Grids[iRand].m_gridDimensions;
			// Uses the same insets as ProcessRecursiveMove; the returned index is the tile that
			// contains the point.
			int iX = (int)Utility.RandRange((fovRectangle.X + k_iGridLimitLeft), (fovRectangle.X + (fovRectangle.Width - k_iGridLimitRight)));
			int iY = (int)Utility.RandRange((fovRectangle.Y + k_iGridLimitTop), (fovRectangle.Y + (fovRectangle.Height - k_iGridLimitBottom)));
			
			// Randomly popped tile
			Utility.Vector2Set(ref pTraversePoint, iX, iY);
			
			return iRand;
		}

    	public int ReturnCurrentGridID(ref Vector2 pCurrentPosition)
		{
			// Floor division turns pixels into a tile, so (45, 40) gives column 2, row 2 and index
			// 2*24 + 2 = 50. Points left of or above the origin give negative indices, and an X of
			// 480 or more spills into the next row, so callers must pass on-screen points.
			int iGridX = (int)FMath.Floor(pCurrentPosition.X / LevelData.k_iGridsWidth);
			int iGridY = (int)FMath.Floor(pCurrentPosition.Y / LevelData.k_iGridsHeight);
			return (iGridY * LevelData.k_iNumGridsX) + iGridX;
		}
		
		/// Functions
    	public static void DefaultGridSetup()
		{
	        int locX = 0, locY = 0;
	        int width = LevelData.k_iGridsWidth, height = LevelData.k_iGridsHeight;
	        // Replaces the whole array, which drops any earlier links, so LinkTiles must run again
	        // afterwards; tile i gets the rectangle at ((i mod 24)*20, (i div 24)*16), so tile 50
	        // starts at (40, 32).
	        m_Grids = new Grid[LevelData.k_iNumGridsX * LevelData.k_iNumGridsY];
	
	        for (int Y = 0; Y < LevelData.k_iNumGridsY; ++Y)
	        {
	            for (int X = 0; X < LevelData.k_iNumGridsX; ++X)
	            {
	                int index = (Y * LevelData.k_iNumGridsX) + X;
	                m_Grids[index] = new Grid();
	                m_Grids[index].m_iGridID = index;
	                m_Grids[index].m_gridDimensions = new Rectangle(locX, locY, width, height);
	
	                locX += width;
	            }
	
	            locX = 0;
	            locY += height;
	        }
	    }
	
    	// Sets the tiles adjacent to the one passed through as a parameter
	    public static void LinkTiles()
	    {
	        for (int Y = 0; Y < LevelData.k_iNumGridsY; ++Y)
	        {
	            for (int X = 0; X < LevelData.k_iNumGridsX; ++X)
	            {
	                int index = (Y * LevelData.k_iNumGridsX) + X;
	
	                // Sorts each tile into the interior, one of the four edges without corners, or
	                // a corner; the final else only catches the bottom-right corner, because every
	                // other position matches an earlier test.
	                if ((X > 0 && X < LevelData.k_iNumGridsX - 1) && (Y > 0 && Y < LevelData.k_iNumGridsY - 1))
	                    LinkCentralTile(m_Grids[index]);
	                else if (Y == 0 && (X > 0 && X < LevelData.k_iNumGridsX - 1))
	                    LinkNorthTile(m_Grids[index]);
					else if (X == 0 && (Y > 0 && Y < LevelData.k_iNumGridsY - 1))
						LinkWestTile(m_Grids[index]);
					else if (X == LevelData.k_iNumGridsX - 1 && (Y > 0 && Y < LevelData.k_iNumGridsY - 1))
						LinkEastTile(m_Grids[index]);
					else if (Y == LevelData.k_iNumGridsY - 1 && (X > 0 && X < LevelData.k_iNumGridsX - 1))
						LinkSouthTile(m_Grids[index]);
					else if (X == 0 && Y == 0)
						LinkNorthWestTile(m_Grids[index]);
					else if (X == LevelData.k_iNumGridsX - 1 && Y == 0)
						LinkNorthEastTile(m_Grids[index]);
					else if (X == 0 && Y == LevelData.k_iNumGridsY - 1)
						LinkSouthWestTile(m_Grids[index]);
					else
	                    LinkSouthEastTile(m_Grids[index]);
	            }
	        }
	    }
	
	    /// <summary>
	    /// Interior tiles link all eight neighbours using the same row-major offsets as the
	    /// k_i...Diff fields.
	    /// </summary>
	    private static void LinkCentralTile(Grid pGrid)
	    {
	        int index = pGrid.m_iGridID;
	
	        pGrid.NorthWestGrid = m_Grids[index - LevelData.k_iNumGridsX - 1];
	        pGrid.NorthGrid = m_Grids[index - LevelData.k_iNumGridsX];
	        pGrid.NorthEastGrid = m_Grids[index - LevelData.k_iNumGridsX + 1];
	
	        pGrid.WestGrid = m_Grids[index - 1];
	        pGrid.EastGrid = m_Grids[index + 1];
	
	        pGrid.SouthWestGrid = m_Grids[index + LevelData.k_iNumGridsX - 1];
	        pGrid.SouthGrid = m_Grids[index + LevelData.k_iNumGridsX];
	        pGrid.SouthEastGrid = m_Grids[index + LevelData.k_iNumGridsX + 1];
	    }
	
		/// <summary>
		/// Top-row tiles have no row above, so the three northern links are null.
		/// </summary>
		private static void LinkNorthTile(Grid pGrid)
		{
			int index = pGrid.m_iGridID;
	
			pGrid.NorthWestGrid = null;
	        pGrid.NorthGrid = null;
	        pGrid.NorthEastGrid = null;
	
	        pGrid.WestGrid = m_Grids[index - 1];
	        pGrid.EastGrid = m_Grids[index + 1];
	
	        pGrid.SouthWestGrid = m_Grids[index + LevelData.k_iNumGridsX - 1];
	        pGrid.SouthGrid = m_Grids[index + LevelData.k_iNumGridsX];
	        pGrid.SouthEastGrid = m_Grids[index + LevelData.k_iNumGridsX + 1];
		}

	    /// <summary>
	    /// In the top-right corner only the west, south-west and south neighbours exist.
	    /// </summary>
	    private static void LinkNorthEastTile(Grid pGrid)
	    {
	        int index = pGrid.m_iGridID;
	
	        pGrid.NorthWestGrid = null;
	        pGrid.NorthGrid = null;
	        pGrid.NorthEastGrid = null;
	
	        pGrid.WestGrid = m_Grids[index - 1];
	        pGrid.EastGrid = null;
	
	        pGrid.SouthWestGrid = m_Grids[index + LevelData.k_iNumGridsX - 1];
	        pGrid.SouthGrid = m_Grids[index + LevelData.k_iNumGridsX];
	        pGrid.SouthEastGrid = null;
	    }
	
		/// <summary>
		/// In the top-left corner only the east, south and south-east neighbours exist.
		/// </summary>
		private static void LinkNorthWestTile(Grid pGrid)
		{
			int index = pGrid.m_iGridID;
	
			pGrid.NorthWestGrid = null;
	        pGrid.NorthGrid = null;
	        pGrid.NorthEastGrid = null;
	
	        pGrid.WestGrid = null;
	        pGrid.EastGrid = m_Grids[index + 1];
	
	        pGrid.SouthWestGrid = null;
	        pGrid.SouthGrid = m_Grids[index + LevelData.k_iNumGridsX];
	        pGrid.SouthEastGrid = m_Grids[index + LevelData.k_iNumGridsX + 1];
		}
		
		/// <summary>
		/// In the right column the eastern links are null; a +1 offset there would wrap to the
		/// first tile of the next row.
		/// </summary>
		private static void LinkEastTile(Grid pGrid)
	    {
	        int index = pGrid.m_iGridID;
	
	        pGrid.NorthWestGrid = m_Grids[index - LevelData.k_iNumGridsX - 1];
	        pGrid.NorthGrid = m_Grids[index - LevelData.k_iNumGridsX];
	        pGrid.NorthEastGrid = null;
	
	        pGrid.WestGrid = m_Grids[index - 1];
	        pGrid.EastGrid = null;
	
	        pGrid.SouthWestGrid = m_Grids[index + LevelData.k_iNumGridsX - 1];
	        pGrid.SouthGrid = m_Grids[index + LevelData.k_iNumGridsX];
	        pGrid.SouthEastGrid = null;
	    }
	
		/// <summary>
		/// In the left column the western links are null; a -1 offset there would wrap to the last
		/// tile of the previous row.
		/// </summary>
		private static void LinkWestTile(Grid pGrid)
		{
			int index = pGrid.m_iGridID;
	
			pGrid.NorthWestGrid = null;
	        pGrid.NorthGrid = m_Grids[index - LevelData.k_iNumGridsX];
	        pGrid.NorthEastGrid = m_Grids[index - LevelData.k_iNumGridsX + 1];
	
	        pGrid.WestGrid = null;
	        pGrid.EastGrid = m_Grids[index + 1];
	
	        pGrid.SouthWestGrid = null;
	        pGrid.SouthGrid = m_Grids[index + LevelData.k_iNumGridsX];
	        pGrid.SouthEastGrid = m_Grids[index + LevelData.k_iNumGridsX + 1];
		}
	
		/// <summary>
		/// Bottom-row tiles have no row below, so the three southern links are null.
		/// </summary>
		private static void LinkSouthTile(Grid pGrid)
		{
			int index = pGrid.m_iGridID;
	
			pGrid.NorthWestGrid = m_Grids[index - LevelData.k_iNumGridsX - 1];
	        pGrid.NorthGrid = m_Grids[index - LevelData.k_iNumGridsX];
	        pGrid.NorthEastGrid = m_Grids[index - LevelData.k_iNumGridsX + 1];
	
	        pGrid.WestGrid = m_Grids[index - 1];
	        pGrid.EastGrid = m_Grids[index + 1];
	
	        pGrid.SouthWestGrid = null;
	        pGrid.SouthGrid = null;
	        pGrid.SouthEastGrid = null;
		}
		
		/// <summary>
		/// In the bottom-right corner only the north-west, north and west neighbours exist.
		/// </summary>
		private static void LinkSouthEastTile(Grid pGrid)
	    {
	        int index = pGrid.m_iGridID;
	
	        pGrid.NorthWestGrid = m_Grids[index - LevelData.k_iNumGridsX - 1];
	        pGrid.NorthGrid = m_Grids[index - LevelData.k_iNumGridsX];
	        pGrid.NorthEastGrid = null;
	
	        pGrid.WestGrid = m_Grids[index - 1];
	        pGrid.EastGrid = null;
	
	        pGrid.SouthWestGrid = null;
	        pGrid.SouthGrid = null;
	        pGrid.SouthEastGrid = null;
	    }
	
		/// <summary>
		/// In the bottom-left corner only the north, north-east and east neighbours exist.
		/// </summary>
		private static void LinkSouthWestTile(Grid pGrid)
		{
			int index = pGrid.m_iGridID;
	
			pGrid.NorthWestGrid = null;
	        pGrid.NorthGrid = m_Grids[index - LevelData.k_iNumGridsX];
	        pGrid.NorthEastGrid = m_Grids[index - LevelData.k_iNumGridsX + 1];
	
	        pGrid.WestGrid = null;
	        pGrid.EastGrid = m_Grids[index + 1];
	
	        pGrid.SouthWestGrid = null;
	        pGrid.SouthGrid = null;
	        pGrid.SouthEastGrid = null;
		}
	}
}
