/*
 * Runs the startup splash screen. Enter hands music, sound, level and zombie-stat loading to a
 * thread-pool worker and starts fading the logo in. Update drives a small state machine: when the
 * fade-in is complete, UpdateLogo waits for the worker's signal, preloads the loading and level
 * scenes, then fades out. Once fully faded out, it sets the main menu as the loading target and
 * switches to LoadingScene. Initialise must run before Enter, because Render draws from the bank
 * and fonts it loads.
 */
using Nereid;
using Sce.PlayStation.Core;
using System.Threading;

namespace OMGZ
{
	/// <summary>
	/// Intro states.
	/// </summary>
	internal enum EIntroState
	{
		eIS_Initialise	= 0,
		eIS_FadeLogoIn,			/// Fade the logo in.
		eIS_FadeLogoOut,		/// Fade the logo out.
		eIS_WaitExit			/// Wait, then exit the intro
	};
	
	public class Intro : Component
	{
		private static readonly Intro _instance = new Intro();
		
		// Variables
		EIntroState 	m_introState;				
		float 			m_fStateTime;
		float			m_fCurrentFade;
		float			m_StartTextTime;
		EditorBank		m_introBank;
		
		/// <summary>
		/// A one-element array so WaitHandle.WaitAll can take it; it starts unsignalled and is set
		/// only at the end of Preload.
		/// </summary>
		ManualResetEvent[] 	m_resetEvent = new ManualResetEvent[1];
		
		public Intro()
		{
			m_fStateTime			= 0.0f;
			m_fCurrentFade 			= 0.0f;
			m_StartTextTime			= 0.0f;
			
			m_resetEvent[0] 		= new ManualResetEvent(false);
		}
		
		public void Initialise()
		{
			// Bundle Loading
			TextureManager.LoadTexture("GameData/Intro/WELROREN.png", (int)TextureBanks.eTB_Intro);
			
			m_introBank = new EditorBank();
			m_introBank.LoadBank ("GameData/Intro/Intro.edb");
			
			GameFontLarge.Instance.Initialise();
			GameFontRed.Instance.Initialise();
			GameFontSmall.Instance.Initialise();
			
			ZombieManager.Instance.Preload();
		}
		
		/// <summary>
		/// Runs on a worker thread; the signal is its last step, so the main thread waits for every
		/// load above to return.
		/// </summary>
		void Preload(object threadContext)
		{
			// Certain loads need to occur non-blocking.
			MusicManager.Instance.Initialise();
			SFXManager.Instance.PreLoad();
			
			LevelManager.Instance.PreLoad();
			ZombieManager.Instance.UpdateAllZombieStats();
			
			m_resetEvent[0].Set();
		}
		
		/// <summary>
		/// Enter this component.
		/// </summary>
		public void Enter()
		{
			// The worker is queued before the fade starts, so loading overlaps the fade-in.
			ThreadPool.QueueUserWorkItem(Preload);
			
			m_introState = EIntroState.eIS_FadeLogoIn;
			
			m_fCurrentFade = 0;
			m_fStateTime = 0.0f;
		}
		
		/// <summary>
		/// Exit this component.
		/// </summary>
		public void Exit()
		{
			// Unloads the intro texture bank and drops the sprite bank, so Initialise must run
			// again before the intro is reused.
			TextureManager.Unload((int)TextureBanks.eTB_Intro);
			
			m_introBank = null;
		}
		
		/// <summary>
		/// Update this component.
		/// </summary>
		/// <param name='fTime'>
		/// Time in seconds since last update.
		/// </param>
		public  void Update(float fTime)
		{
			m_fStateTime += fTime;
			
			switch (m_introState)
			{
				case EIntroState.eIS_FadeLogoIn:		
					UpdateLogo(fTime, 1.0f); 	
					break;
				case EIntroState.eIS_FadeLogoOut:		
					UpdateLogo(fTime, 0.0f); 	
					break;
				case EIntroState.eIS_WaitExit:	
					// The target is set before switching, so LoadingScene knows which scene to
					// load when it runs.
					LoadingScene.SetTargetLoad(eTargetLoad.eMainMenu);
					SceneManager.SetComponent(LoadingScene.Instance);
					break;
			}
			
			m_StartTextTime += fTime;
			// Wraps the timer back below one second, e.g. 0.9 + 0.15 = 1.05 becomes 0.05; only one
			// second is removed per update.
			if(m_StartTextTime >= 1.0f) --m_StartTextTime;
		}
		
		/// <summary>
		/// Render this component.
		/// </summary>
		public void Render()
		{
			lock (Graphics.GetContext())
			{
				switch (m_introState)
				{
					case EIntroState.eIS_FadeLogoIn:		
					case EIntroState.eIS_FadeLogoOut:		
						RenderLogo();
						break;
					case EIntroState.eIS_WaitExit:
						break;
				}
			}
		}
		
		void UpdateLogo(float fTime, float fTarget)
		{
			m_fCurrentFade = Utility.Seek(m_fCurrentFade, fTarget, fTime);
			
			// The state changes only when the fade exactly equals fTarget.
			if(m_fCurrentFade == fTarget)
			{
				if(m_introState == EIntroState.eIS_FadeLogoIn)
				{
					// Only move onto the game once other loading has complete.
					WaitHandle.WaitAll(m_resetEvent);
					
					LoadingScene.Instance.PreLoad();
					LevelScene.Instance.PreLoad();
					
					m_introState = EIntroState.eIS_FadeLogoOut;
					m_fStateTime = 0.0f;
				}
				else 
				{
					// Restores full ambient colour, since RenderLogo left it at the fade level,
					// which is 0 at the end of the fade-out.
					Graphics.AmbientColour = new Vector4(1,1,1,1);
					m_introState = EIntroState.eIS_WaitExit;
					m_fStateTime = 0.0f;
				}
			}
		}
		
		void RenderLogo()
		{
			lock (Graphics.GetContext())
			{
				// Clear the screen
				Graphics.ClearScreen();
	
				// The fade value scales all four channels, alpha included: 0 draws nothing visible
				// and 1 draws at full colour.
				Graphics.AmbientColour = new Vector4(m_fCurrentFade, m_fCurrentFade, m_fCurrentFade, m_fCurrentFade);
				
				EditorBankSprite.Initialise(m_introBank.GetSprite((int)Assets.Intro.Logo));
				EditorBankSprite.Render(240,136);
							
			}
		}
		
		public static Intro Instance { get { return _instance; } }
	};
}
