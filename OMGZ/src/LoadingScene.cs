/*
 * Shows a loading screen while the next scene loads. A caller picks the next scene with
 * SetTargetLoad, and Enter queues the "LOADING" text into the red font's batch and starts a global
 * fade. Update waits until at least one frame has been rendered and the fade has finished. It then
 * runs the target's preload once, restarts the fader from 0, and switches SceneManager to the
 * target after that second fade ends. PreLoad must run before Render, which draws from its sprite
 * bank.
 */
using Nereid;
using Sce.PlayStation.Core;

namespace OMGZ
{
	public class LoadingScene : Component
	{
		private static readonly LoadingScene _instance = new LoadingScene();
		
		//Vars
		EditorBank  	m_LoadingBank;
		/// <summary>
		/// Set by Render, so the blocking load waits until the loading screen has been drawn at
		/// least once.
		/// </summary>
		bool			m_bRendered;
		/// <summary>
		/// Splits Update into two phases: the preload runs once, and the scene switch happens only
		/// after the fade that follows it.
		/// </summary>
		bool			m_bLoaded;
		eTargetLoad 	m_TargetLoad;
		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="OMGZ.LoadingScene"/> class.
		/// </summary>
		public LoadingScene()
		{
			m_TargetLoad = eTargetLoad.eNone;
		}
		
		public void PreLoad()
		{
			TextureManager.LoadTexture("GameData/Menu/Zombies_Logo.png");
			
			
			
			m_LoadingBank = new EditorBank();
			m_LoadingBank.LoadBank ("GameData/Loading/LoadingIcon.edb");
		}
		
		/// <summary>
		/// Enter this component.
		/// </summary>
		public void Enter()
		{
			// Both flags are reset on every entry, so each visit runs its own load.
			m_bRendered = false;
			m_bLoaded = false;
			
											
			// The text is queued into the batch once here; Render draws that batch each frame.
			Vector2 pos = new Vector2(475.0f, 180.0f);
			string load = "LOADING";
			
			GameFontRed.Instance.StartBatch();
			GameFontRed.Instance.PrintScaled(ref load, ref pos, ETextJustification.eTJ_Right, 0.5f);
				
			AppMain.GlobalFader.SetFadeValue(0.0f, 1.0f);
		}
		
		/// <summary>
		/// Exit this component.
		/// </summary>
		public void Exit()
		{
			
		}
		
		/// <summary>
		/// Update this component.
		/// </summary>
		/// <param name='fTime'>
		/// Time in seconds since last update.
		/// </param>
		public  void Update(float fTime)
		{
			AppMain.GlobalFader.Update(fTime);
			if(m_bRendered && !AppMain.GlobalFader.IsFading())
			{
				if(!m_bLoaded)
				{				
					// The preload runs synchronously on the update thread, so the already-drawn
					// loading screen stays up while it blocks.
					switch(m_TargetLoad)
					{
						case eTargetLoad.eMainMenu:
							FrontEnd.Instance.PreLoad();
							break;
						case eTargetLoad.eLevelSelect:
							LevelSelect.Instance.Preload();
							break;
						case eTargetLoad.eLevel:
							LevelScene.Instance.LoadLevel();
							break;
						
						case eTargetLoad.eTutorial:
							Tutorial.Instance.PreLoad();
							break;
						
						case eTargetLoad.eTutorialSelect:
							TutorialSelect.Instance.PreLoad();
							break;
						
						case eTargetLoad.eStats:
							StatsScreen.Instance.PreLoad();
							break;
						
						case eTargetLoad.eCutSceneSelection:
							CutSceneSelection.Instance.PreLoad();
							break;
						
						case eTargetLoad.eCutScene:
							CutScene.Instance.PreLoad();
							break;
						
						case eTargetLoad.eNone:
							break;
					}
					
					// Starting a fresh fade from 0 makes the scene switch below wait until this
					// fade completes.
					AppMain.GlobalFader.SetCurrentFade(0.0f);
					AppMain.GlobalFader.SetFadeValue(1.0f, 1.0f);
					
					m_bLoaded = true;
				}
				else if (!AppMain.GlobalFader.IsFading())
				{
					switch(m_TargetLoad)
					{
						case eTargetLoad.eMainMenu:
							SceneManager.SetComponent(FrontEnd.Instance);
							break;
						case eTargetLoad.eLevelSelect:
							SceneManager.SetComponent(LevelSelect.Instance);
							break;
						case eTargetLoad.eLevel:
							SceneManager.SetComponent(LevelScene.Instance);
							break;
						
						case eTargetLoad.eTutorial:
							SceneManager.SetComponent(Tutorial.Instance);
							break;
						
						case eTargetLoad.eTutorialSelect:
							SceneManager.SetComponent(TutorialSelect.Instance);
							break;
						
						case eTargetLoad.eStats:
							SceneManager.SetComponent(StatsScreen.Instance);
							break;
						
						case eTargetLoad.eCutSceneSelection:
							SceneManager.SetComponent(CutSceneSelection.Instance);
							break;
						
						case eTargetLoad.eCutScene:
							SceneManager.SetComponent(CutScene.Instance);
							break;
						
						// With eNone, neither phase changes the scene, so the loading screen stays
						// up until a target is set.
						case eTargetLoad.eNone:
							break;
					}
				}
			}
		}
		
		/// <summary>
		/// Render this component.
		/// </summary>
		public void Render()
		{
			// Clear the screen
			Graphics.ClearScreen();
			
			GameFontRed.Instance.RenderBatch();
			
			EditorBankSprite.Initialise(m_LoadingBank.GetSprite((int)Assets.LoadingIcon.Loading1));
			EditorBankSprite.Render(0f, 0f);
			
			AppMain.GlobalFader.Render();
			
			// Marks that a frame has been drawn, which unblocks the loading phase in Update.
			m_bRendered = true;
		}
		
		/// <summary>
		/// Static so other scenes, such as Intro, can set the target before switching here; Enter
		/// does not clear it, so the last target persists between visits.
		/// </summary>
		public static void SetTargetLoad(eTargetLoad _load)
		{
			_instance.m_TargetLoad = _load;
		}
		
		public static LoadingScene Instance { get { return _instance; } }
	};
}
