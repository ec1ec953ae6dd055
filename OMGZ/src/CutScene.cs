/*
 * Plays a comic-style cut scene as a horizontal strip of full-screen panels, one panel per part,
 * through a single shared instance. SetScene must be called before PreLoad, because PreLoad and
 * Enter both switch on the chosen scene to pick textures, sprite bank, part count, music and
 * unlock. Update reads input to move a target scroll offset, then eases the drawn offset toward
 * it. Once the viewer finishes or skips, it waits for the global fader to reach full and then
 * hands over to the loading scene. Exit releases the scene textures and the bank.
 */
using Nereid;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace OMGZ
{
	/// <summary>
	/// The scene currently playing
	/// </summary>
	public enum eScene
	{
		/// <summary>
		/// With eNoScene, PreLoad loads nothing and leaves m_iSceneParts at 0, so Render draws only
		/// the fader.
		/// </summary>
		eNoScene,
		eIntro,
		eEnding1,
		eEnding2,
		eEnding3
	}
	/// <summary>
	/// The target reload
	/// </summary>
	public enum eReloadTarget
	{
		/// <summary>
		/// Update only switches away for eGame and eSceneSelect. Any other target leaves the scene
		/// faded out with no transition.
		/// </summary>
		eNoTarget,
		eGame,
		eSceneSelect,
		eStates
	}
	/// <summary>
	/// The main class that handles cut scenes.
	/// </summary>
	public class CutScene : Component
	{
		#region Constant Variables
		/// <summary>
		/// The per-frame step is this times the frame time, e.g. 800 × 0.016 = 12.8 units per
		/// frame.
		/// </summary>
		private const	float		k_fScrollSpeed				= 800.0f;
		#endregion
		#region Private variables
		private static readonly CutScene _instance = new CutScene();	// Instance pointer.

		/// <summary>
		/// Set when the last panel is passed or Start is pressed. It gates the exit in Update and
		/// keeps SaveData and the sound from repeating.
		/// </summary>
		private	bool				m_bViewedComic;
		/// <summary>
		/// Kept in 0..m_iSceneParts-1 by ProcessInput.
		/// </summary>
		private	int					m_iCurrentPart;								// The current part of cutscene being viewed.
		private	int					m_iSceneParts;								// The total parts this cut scene has.
		private	eScene				m_currentScene;								// The current cutscene we're playing.
		private	eReloadTarget		m_targetReload;								// The target to reload back to.
		/// <summary>
		/// X position of the first panel. The later panels follow at whole screen widths to its
		/// right.
		/// </summary>
		private	float				m_fRenderOffset;							// The distance to offset the parts of the scene by.
		/// <summary>
		/// Always -m_iCurrentPart × ScreenWidth, e.g. part 2 gives -2 × ScreenWidth.
		/// </summary>
		private	float				m_fRenderTarget;							// The target to reach for the render offset.
		/// <summary>
		/// Sprite i of this bank is drawn as panel i, so the bank is read by index
		/// 0..m_iSceneParts-1.
		/// </summary>
		private	EditorBank			m_pSceneBank;								// The bank containing the cut scene images.
		#endregion
		#region Constructor/Destructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public CutScene()
		{
			m_currentScene	= eScene.eNoScene;
			m_targetReload	= eReloadTarget.eNoTarget;
		}
		#endregion
		#region Interface Functions
		/// <summary>
		/// Pre-Load
		/// </summary>
		public void PreLoad()
		{
			// Reset before the switch so that an unmatched scene ends with zero parts.
			m_iCurrentPart	= 0;
			m_iSceneParts	= 0;
			// A fresh bank on every PreLoad. Exit nulls it, so Render needs a PreLoad after any
			// Exit.
			m_pSceneBank	= new EditorBank();

			switch(m_currentScene)
			{
				case eScene.eIntro:
					// All panels go into the single eTB_Scene texture bank, so Exit can free them
					// with one Unload.
					TextureManager.LoadTexture("GameData/Cutscenes/Front_1.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/Front_2.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/Front_3.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/Front_4.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/Front_5.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/Front_6.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/Front_7.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/Front_8.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/Front_9.png", (int)TextureBanks.eTB_Scene, null);

					m_pSceneBank.LoadBank("GameData/Cutscenes/Intro.edb");
					// Sets both how many sprites Render draws and where ProcessInput stops
					// advancing.
					m_iSceneParts			= 9;
					break;
				case eScene.eEnding1:
					TextureManager.LoadTexture("GameData/Cutscenes/EndingA_1.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingA_2.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingA_3.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingA_4.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingA_5.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingA_6.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingA_7.png", (int)TextureBanks.eTB_Scene, null);

					m_pSceneBank.LoadBank("GameData/Cutscenes/EndingA.edb");
					m_iSceneParts			= 7;
					break;
				case eScene.eEnding2:
					// Reuses the first two EndingA panels and swaps in EndingB panels from the
					// third on.
					TextureManager.LoadTexture("GameData/Cutscenes/EndingA_1.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingA_2.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingB_3.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingB_4.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingB_5.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingB_6.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingB_7.png", (int)TextureBanks.eTB_Scene, null);

					m_pSceneBank.LoadBank("GameData/Cutscenes/EndingB.edb");
					m_iSceneParts			= 7;
					break;
				case eScene.eEnding3:
					// Shares panels 1–5 with eEnding2, then adds three EndingC panels, making
					// eight parts.
					TextureManager.LoadTexture("GameData/Cutscenes/EndingA_1.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingA_2.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingB_3.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingB_4.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingB_5.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingC_6.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingC_7.png", (int)TextureBanks.eTB_Scene, null);
					TextureManager.LoadTexture("GameData/Cutscenes/EndingC_8.png", (int)TextureBanks.eTB_Scene, null);

					m_pSceneBank.LoadBank("GameData/Cutscenes/EndingC.edb");
					m_iSceneParts			= 8;
					break;
			}
		}
		/// <summary>
		/// Enter
		/// </summary>
		public void Enter()
		{
			// Reset here so that re-entering the same scene starts from the first panel with no
			// leftover scroll or finished flag.
			m_iCurrentPart		= 0;
			m_fRenderOffset		= 0.0f;
			m_fRenderTarget		= 0.0f;

			m_bViewedComic		= false;

			// Fades toward 0 so the panels appear. Update later waits for the value to reach 1
			// before leaving.
			AppMain.GlobalFader.SetFadeValue(0.0f, 2.0f);

			switch(m_currentScene)
			{
				case eScene.eIntro:
					MusicManager.Instance.SetMusicTrack(EMusicTrack.eMT_Intro, 1.0f);
					break;
				case eScene.eEnding1:
					MusicManager.Instance.SetMusicTrack(EMusicTrack.eMT_BadEnding, 1.0f);
					// The ending is unlocked as soon as it starts. It is persisted when
					// ProcessInput calls SaveData on finish or skip.
					GameSettings.Instance.UnlockEndingA();
					break;
				case eScene.eEnding2:
					MusicManager.Instance.SetMusicTrack(EMusicTrack.eMT_NormalEnding, 1.0f);
					GameSettings.Instance.UnlockEndingB();
					break;
				case eScene.eEnding3:
					MusicManager.Instance.SetMusicTrack(EMusicTrack.eMT_GoodEnding, 1.0f);
					GameSettings.Instance.UnlockEndingC();
					break;
			}
		}
		/// <summary>
		/// Exit
		/// </summary>
		public void Exit()
		{
			// Drops every texture in the scene bank, including those shared between endings.
			TextureManager.Unload((int)TextureBanks.eTB_Scene);
			m_pSceneBank = null;
		}
		/// <summary>
		/// Update the cut scene
		/// </summary>
		/// <param name="fDeltaTime">The time between updates.</param>
		public void Update(float fDeltaTime)
		{
			// Input runs first so a press this frame starts moving the target before the seek.
			ProcessInput();

			m_fRenderOffset	= Utility.Seek(m_fRenderOffset, m_fRenderTarget, fDeltaTime * k_fScrollSpeed);

			AppMain.GlobalFader.Update(fDeltaTime);

			if(m_bViewedComic)
			{
				// Switches only once the fade-out is complete, so the new component appears behind
				// a fully faded screen.
				if(AppMain.GlobalFader.GetFade() == 1.0f)
				{
					if(m_targetReload == eReloadTarget.eGame)
					{
						// A game target returns to level select, not to a level.
						LoadingScene.SetTargetLoad(eTargetLoad.eLevelSelect);
						SceneManager.SetComponent(LoadingScene.Instance);
					}
					else
					{
						if(m_targetReload == eReloadTarget.eSceneSelect)
						{
							LoadingScene.SetTargetLoad(eTargetLoad.eCutSceneSelection);
							SceneManager.SetComponent(LoadingScene.Instance);
						}
					}
				}
			}
		}
		/// <summary>
		/// Render
		/// </summary>
		public void Render()
		{
			// Panel i is drawn at offset + i × ScreenWidth. With an offset of -2 × ScreenWidth,
			// panel 2 lands at x 0.
			float fOffset = m_fRenderOffset;
			
			for(int i = 0; i < m_iSceneParts; i++)
			{
				EditorBankSprite.Initialise(m_pSceneBank.GetSprite(i));
				EditorBankSprite.Render(fOffset, 0.0f);
				fOffset	+= Graphics.ScreenWidth;
			}

			// Drawn after the panels so the fade covers them.
			AppMain.GlobalFader.Render();
		}
		#endregion
		#region Internal Functions
		/// <summary>
		/// Process the input for the cut scene
		/// </summary>
		private void ProcessInput()
		{
			// Skip this part
			if(Input.IsKeyDown(GamePadButtons.Cross))
			{
				// Cross moves one panel forward until the last. On the last panel, a further press
				// starts the exit fade.
				if(m_iCurrentPart < (m_iSceneParts - 1))
				{
					m_iCurrentPart++;
					m_fRenderTarget	-= Graphics.ScreenWidth;
				}
				else
				{
					// On the first finishing press only, play the sound and save, so repeat
					// presses during the fade do neither again.
					if(!m_bViewedComic)
					{
						SFXManager.PlaySoundEffect(eSFX.ePlayerRifleFire);
						GameSettings.Instance.SaveData();
					}

					m_bViewedComic = true;
					AppMain.GlobalFader.SetFadeValue(1.0f, 2.0f);
				}
			}

			// Skip the whole cut scene
			if(Input.IsKeyDown(GamePadButtons.Start) && !m_bViewedComic)
			{
				// Start skips from any panel but is ignored once the scene is already finished.
				SFXManager.PlaySoundEffect(eSFX.ePlayerRifleFire);
				GameSettings.Instance.SaveData();

				m_bViewedComic = true;
				AppMain.GlobalFader.SetFadeValue(1.0f, 2.0f);
			}
		}
		#endregion
		#region Puplic Functions
		/// <summary>
		/// Set the scene to play
		/// </summary>
		/// <param name="_scene">The scene to play.</param>
		public void SetScene(eScene _scene)
		{
			// Must precede PreLoad and Enter, which both branch on this value.
			m_currentScene = _scene;
		}
		/// <summary>
		/// Set the target to reload too.
		/// </summary>
		/// <param name="_target">The target to reload to.</param>
		public void SetTargetReload(eReloadTarget _target)
		{
			// Read by Update to choose where the loading scene goes after the fade-out.
			m_targetReload = _target;
		}
		/// <summary>
		/// Gets the target to reload too.
		/// </summary>
		/// <returns></returns>
		public eReloadTarget GetTargetReload()
		{
			return m_targetReload;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Gets the singleton instance.
		/// </summary>
		public static CutScene Instance
		{
			get
			{
				return _instance;
			}
		}
		#endregion
	}
}
