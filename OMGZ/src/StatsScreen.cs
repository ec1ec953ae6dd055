using Nereid;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace OMGZ
{
	/// <summary>
	/// The main class that handles the Global Statistics data and screen.
	/// </summary>
	public class StatsScreen : Component
	{
		#region Constant Variables
		/// <summary>
		/// Left column x for labels. Labels are left-justified from this point.
		/// </summary>
		private const	float		k_fLeftRenderPointX			= 100.0f;
		/// <summary>
		/// Right column x for values. Values are right-justified to this point.
		/// </summary>
		private const	float		k_fRightRenderPointX		= 380.0f;
		private const	float		k_fStartRenderPointY		= 7.0f;
		private const	float		k_fScrollSpeed				= 100.0f;				// The speed of the scrolling
		/// <summary>
		/// Row spacing. Twenty-three rows span 230 units down from the first row.
		/// </summary>
		private const	float		k_fTextIncrement			= 10.0f;				// The distance between each entry
		#endregion
		#region Private variables
		/// <summary>
		/// Single shared screen; the scene manager is given this instance.
		/// </summary>
		private static readonly	StatsScreen	_instance					= new StatsScreen();				// Instance pointer.

		private bool				m_bQuitRequest;
		private	short				m_iCurrentIndex;														// The current index to render
		private	short				m_iLevelsVisited;														// The levels visited
		private	float				m_fTargetPositionY;														// The current target to scroll to
		private	Vector2				m_v2CurrentRender;														// The vector to keep track of the progress of scroll
		private	Texture2D			m_pStatsTexture;														// The background image
		#endregion
		#region Constructor/Destructors
		/// <summary>
		/// Default Constructor
		/// </summary>
		public StatsScreen()
		{
			m_iLevelsVisited	= 0;
			m_pStatsTexture		= null;
		}
		#endregion
		#region Interface Functions
		/// <summary>
		/// Pre-Load the bitmap
		/// </summary>
		public void PreLoad()
		{
			// Loads only when nothing is held. Exit unloads the bank and nulls the field, so the
			// next PreLoad reloads the texture.
			if(m_pStatsTexture == null)
				m_pStatsTexture = TextureManager.LoadTexture("GameData/Menu/Stats_Screen.png", (int)TextureBanks.eTB_Stats, null);
		}
		/// <summary>
		/// Enter
		/// </summary>
		public void Enter()
		{
			m_bQuitRequest = false;
			// Reset before recounting, or every Enter would add to the previous total.
			m_iLevelsVisited = 0;
			AppMain.GlobalFader.SetFadeValue(0.0f, 2.0f);
			
			for(int i = 0; i < GameSettings.k_iNumLevels; i++)
			{
				// Level numbers start at 1, so index i asks about level i + 1. Any progress above
				// zero counts the level as visited.
				if(GameSettings.Instance.GetPercentageComplete(i + 1) > 0)
					m_iLevelsVisited++;
			}
			
			// Resets the scroll so every visit starts from the top of the list.
			Utility.Vector2Set(ref m_v2CurrentRender, k_fLeftRenderPointX, k_fStartRenderPointY);
			m_fTargetPositionY	= k_fStartRenderPointY;
			m_iCurrentIndex		= 0;

			Background.Setup(m_pStatsTexture);
		}
		/// <summary>
		/// Exit
		/// </summary>
		public void Exit()
		{
			m_bQuitRequest	= false;
			TextureManager.Unload((int)TextureBanks.eTB_Stats);
			m_pStatsTexture = null;
		}
		/// <summary>
		/// Update
		/// </summary>
		/// <param name="fDeltaTime">The delta time of the system.</param>
		public void Update(float fDeltaTime)
		{
			ProcessInput();
			// The step passed is fDeltaTime * 100, e.g. 1.6 units at 0.016 s per frame.
			m_v2CurrentRender.Y	= Utility.Seek(m_v2CurrentRender.Y, m_fTargetPositionY, fDeltaTime * k_fScrollSpeed);

			// Frames of 0.1 s or longer do not advance the fade, so one long frame cannot jump it
			// forward.
			if(fDeltaTime < 0.1f)
				AppMain.GlobalFader.Update(fDeltaTime);

			if(m_bQuitRequest)
			{
				// The scene changes only once the fader reports exactly 1.0, which is the value
				// ProcessInput fades toward.
				if(AppMain.GlobalFader.GetFade() == 1.0f)
				{
					LoadingScene.SetTargetLoad(eTargetLoad.eMainMenu);
					SceneManager.SetComponent(LoadingScene.Instance);

					// The front end state is set during the switch, so the main menu opens in the
					// options-in state.
					FrontEnd.Instance.SetCurrentState(eFrontEndState.eOptionsIn);
				}
			}
		}
		/// <summary>
		/// Render
		/// </summary>
		public void Render()
		{
			Background.Render(m_pStatsTexture);

			Vector2		v2AddPos	= Vector2.Zero;
			Vector2		v2RenderPos	= Vector2.Zero;

			v2AddPos.X	= m_v2CurrentRender.X;
			// Row y is current y plus target y. With both at the start value 7, the first row
			// draws at 14.
			v2AddPos.Y	= m_v2CurrentRender.Y + m_fTargetPositionY;

			v2RenderPos.X	= k_fRightRenderPointX;
			v2RenderPos.Y	= m_v2CurrentRender.Y + m_fTargetPositionY;

			StatsData	stats	= GameSettings.Instance.GetStatsData();

			// Labels are read from consecutive translation entries starting here. The enum order
			// must match the row order below, or labels and values fall out of step.
			int			iEntry	= (int)ETranslationEntry.eTE_TotalZombiesKilled;

			// Post-increment: this row uses the first entry, and iEntry then points to the next
			// label.
			string s1 = TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			string s2 = stats.m_iTotalZombiesKilled.ToString();

			GameFontRed.Instance.StartBatch();
			GameFontSmall.Instance.StartBatch();

			// Total zombies killed
			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total plain zombies killed
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iPlainZombiesKilled.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total fat zombies killed
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iFatZombiesKilled.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total police zombies killed
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iPoliceZombiesKilled.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total rifleman zombies killed
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iRiflemanZombiesKilled.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total bilious zombies killed
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iBiliousZombiesKilled.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total Barrel Explosions
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iBarrelsExploded.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total Shots Fired
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iShotsFired.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total Cop Shots Fired
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iCopShotsFired.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total Rifleman Shots Fired
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iRiflemanShotsFired.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total Deaths From Plain Zombies
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iDeathsFromPlain.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total Deaths From Fat Zombies
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iDeathsFromFat.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);
			// Draws the twelve rows queued so far and starts a fresh small-font batch for the
			// rest.
			GameFontSmall.Instance.RenderBatch();
			GameFontSmall.Instance.StartBatch();

			// Total Zombies Deaths From Police
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iDeathsFromPolice.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total Zombies Deaths From Riflemen
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iDeathsFromRifleman.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total Zombies Deaths from Bilious
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iDeathsFromBilious.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total Deaths From Fire
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iDeathsFromFire.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total Deaths From Bullets
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iDeathsFromBullets.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Highest kill chain
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iHighestChain.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total levels bronzed
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			// Trophy rows print as count/81, e.g. 12/81.
			s2	= stats.m_iBronzeTrophies + "/81";

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total levels silvered
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iSilverTrophies + "/81";

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total levels golded
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iGoldTrophies + "/81";

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Total levels platinumed
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iPlatinumTrophies + "/81";

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Levels visited
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			// Uses the count made in Enter, not a value from the stats data.
			s2	= m_iLevelsVisited + "/81";

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Money accumulated
			s1	= TranslationManager.GetTranslation((ETranslationEntry)iEntry++);
			s2	= stats.m_iMoneyAccumulated.ToString();

			PrintIncrement(ref s1, ref s2, ref v2AddPos, ref v2RenderPos);

			// Fixed screen position for the Back label. It does not scroll with the list.
			v2AddPos.X		= 477.0f;
			v2AddPos.Y		= 250.0f;

			GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Back), ref v2AddPos, ETextJustification.eTJ_Right, 0.4f);

			// The red batch holds only the Back label. Both batches must be drawn before the
			// fader.
			GameFontRed.Instance.RenderBatch();
			GameFontSmall.Instance.RenderBatch();

			// Drawn last so the fade covers the background and all text.
			AppMain.GlobalFader.Render();
		}
		#endregion
		#region Private functions
		/// <summary>
		/// Prints the increment of a stat.
		/// </summary>
		/// <param name="pLeftString">The left string to print.</param>
		/// <param name="pRightString">The right string to print.</param>
		/// <param name="pV2LeftPos">The left position of the left string to print to.</param>
		/// <param name="pV2RightPos">The right position of the right string to print to.</param>
		void PrintIncrement(ref string pLeftString, ref string pRightString, ref Vector2 pV2LeftPos, ref Vector2 pV2RightPos)
		{
			// Both strings are passed by ref only to match Print's signature.
			GameFontSmall.Instance.Print(ref pLeftString, ref pV2LeftPos, ETextJustification.eTJ_Left);
			GameFontSmall.Instance.Print(ref pRightString, ref pV2RightPos, ETextJustification.eTJ_Right);

			// Both positions move by the same 10 units so label and value stay on one row. They
			// are ref parameters, so the caller's vectors advance.
			pV2LeftPos.Y	+= k_fTextIncrement;
			pV2RightPos.Y	+= k_fTextIncrement;
		}
		/// <summary>
		/// Processes the input for this screen.
		/// </summary>
		private void ProcessInput()
		{
			// Back
			if(Input.IsKeyDown(GamePadButtons.Circle) && !m_bQuitRequest)
			{
				// The flag check above means the fade-out and cancel sound start only once per
				// quit request.
				m_bQuitRequest	= true;
				// Fades toward 1.0, the value Update waits for before leaving.
				AppMain.GlobalFader.SetFadeValue(1.0f, 2.0f);

				SFXManager.PlaySoundEffect(eSFX.eMenuCancel);
			}
		}
		#endregion
		#region Properties
		/// <summary>
		/// Gets the singleton instance
		/// </summary>
		public static StatsScreen Instance
		{
			get
			{
				return _instance;
			}
		}
		#endregion
	}
}
