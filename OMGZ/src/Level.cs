/*
 * Holds one level's unlock state, ID and position, with links to upper, middle, lower and previous
 * levels.
 */
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core;

namespace OMGZ
{
    public class Level
    {
        public bool m_bUnlocked;
        public uint m_iLevelID;
        public Vector2 m_v2Position;
        public Level pUpperLevelLink;
        public Level pMiddleLevelLink;
        public Level pLowerLevelLink;
        public Level pPreviousLevelLink;

        /// <summary>
        /// Starts locked, with ID 0, at the zero vector, and with no links.
        /// </summary>
        public Level()
        {
            m_bUnlocked = false;
            m_iLevelID = 0;
            m_v2Position = new Vector2();
            pUpperLevelLink = null;
            pMiddleLevelLink = null;
            pLowerLevelLink = null;
            pPreviousLevelLink = null;
        }
    }
}
