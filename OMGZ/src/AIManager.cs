using Sce.PlayStation.Core;
using Nereid;

namespace OMGZ
{
	/// <summary>
	/// Singleton that hands out walk orders to idle zombies in small batches. m_LastProcessed
	/// persists between calls, so each batch resumes where the previous one stopped and wraps to
	/// the head of the list.
	/// </summary>
	public class AIManager
	{
		// Singleton functions
	   private static readonly AIManager _instance = new AIManager();
       public static AIManager Instance
       {
          get { return _instance; }
       }
       
		// Constructor
		public AIManager()
		{
			m_fLastProccessTime = 0.0f;
			m_LastProcessed = null;
		}
		
		// Functions
		public void
		SceneStart()
		{
			m_fLastProccessTime = 0.0f;
			m_iNumberOfZombiesInScene = LevelScene.Instance.GetTotalNumberOfZombies();
			m_LastProcessed = null;
			
			MakeZombiesWalk();
		}
		
		public void
		ProcessZombieAI
		(float fTime)
		{
			m_fLastProccessTime += fTime;
			// Runs at most once per 0.5 s. The timer is reset to zero rather than reduced, so any
			// time past the interval is dropped.
			if(m_fLastProccessTime > AIManager.k_fAIProcessInterval)
			{
				m_fLastProccessTime = 0.0f;
				MakeZombiesWalk();
			}
		}
		
		private void
		MakeZombiesWalk
		()
		{
			ushort iMaxWalkers = AIManager.k_iMaxWalkers;
			ushort iTotalWalking = 0;
			
			// The walker cap can never exceed the zombie count taken at SceneStart.
			if(iMaxWalkers > m_iNumberOfZombiesInScene) iMaxWalkers = (ushort)m_iNumberOfZombiesInScene;
			ushort iStartWalkers = iMaxWalkers;
			
			LevelGrid	grid = LevelScene.Instance.GetLevelGrid();
			Vector2		v2Spot = Vector2.Zero;
			
			// 30% of the zombie count. With 50 zombies, fTarget is 15, so a batch stops once 35
			// zombies have been counted as dying, dead or walking.
			float		fTarget = ((float)m_iNumberOfZombiesInScene / 100.0f) * 30.0f;
			
			if(m_LastProcessed == null)
				m_LastProcessed = LevelScene.Instance.Zombies().First;
				
			int	nNumZombies = LevelScene.Instance.Zombies().GetCount();
			
			while(m_LastProcessed != null)
			{
				// Get object
				GameObject pZombie = m_LastProcessed.GetObject();
				eZombieState	state = pZombie.GetState();
			
				// We don't generate paths for dying or already dead zombies or zombies that are already walking
				if(!(state == eZombieState.eDying || state == eZombieState.eDead || state == eZombieState.eWalking))
				{
					// We dont give barrels walk paths
					if(state == eZombieState.eIdle && pZombie.GetZombieType() != eZombieType.eBarrel)
					{
						Nereid.Utility.Vector2Set(ref v2Spot, pZombie.GetPosition().X, pZombie.GetPosition().Y);
							
						Vector2 pos = pZombie.GetPosition();
						if(grid.TraverseToNewPoint(ref pos, ref v2Spot)) // Can we get there
						{
							pZombie.AIStartWalk(v2Spot); // Set off path finding
						}
						// The budget is spent even when TraverseToNewPoint fails, so unreachable
						// spots still count against the cap.
						iMaxWalkers--; // Reduce limit
					}
				}
				else
				{
					iTotalWalking++;
				}
				m_LastProcessed = m_LastProcessed.Next;
				
				// Check for end of count or if we found already some walking
				if(iTotalWalking >= (float)m_iNumberOfZombiesInScene - fTarget)
					return;
				if(iMaxWalkers <= 0)
					return;
				// Or if a whole round of the list found none walking, dying, dead or set walking
				if(iTotalWalking == 0 && iMaxWalkers == iStartWalkers && --nNumZombies <= 0)
					return;
				
				if(m_LastProcessed == null)
					m_LastProcessed = LevelScene.Instance.Zombies().First;
			}
		}
		
		// Private statics
		static private float k_fAIProcessInterval = 0.5f;
		
		static private ushort k_iMaxWalkers = 30; // Process only x number
		
		// Locals
		uint m_iNumberOfZombiesInScene;
		
		private float m_fLastProccessTime;
		Nereid.Nodule<GameObject> m_LastProcessed;
	}
}
