using Nereid;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace OMGZ
{
	/// <summary>
	/// State of the scene select screen.
	/// </summary>
	enum eSceneSelectState
	{
		/// <summary>
		/// eEnter fades in, eActive takes input, eExit fades out to the main menu, and eExitToScene
		/// fades out to the chosen cut scene.
		/// </summary>
		eEnter,
		eActive,
		eExit,
		eExitToScene
	}
	/// <summary>
	/// The main class that handles the Scene Selection screen.
	/// </summary>
	public class CutSceneSelection : Component
	{
		#region Private variables
		/// <summary>
		/// A single instance is reused across visits, so PreLoad and Enter reset the selection and
		/// state.
		/// </summary>
		private static readonly CutSceneSelection _instance = new CutSceneSelection();	// Instance pointer.

		private	int					m_iCurrentSelection;								// The current selection we're on.
		private	eSceneSelectState	m_currentState;										// The current state of the scene
		private	EditorBank			m_pSceneSelectBank;									// The bank for the scene select
		#endregion
		#region Constructor/Destructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public CutSceneSelection()
		{
		}
		#endregion
		#region Interface Functions
		/// <summary>
		/// Pre-Load
		/// </summary>
		public void PreLoad()
		{
			// Every visit starts on the intro. The texture is loaded each time, but the bank is
			// loaded only when it is null, and Exit nulls it.
			m_iCurrentSelection		= 0;

			TextureManager.LoadTexture("GameData/Menu/SceneSelection.png", (int)TextureBanks.eTB_SceneSelection, null);

			if(m_pSceneSelectBank == null)
			{
				m_pSceneSelectBank	= new EditorBank();
				m_pSceneSelectBank.LoadBank("GameData/Menu/SceneSelect.edb");
			}
		}
		/// <summary>
		/// Enter
		/// </summary>
		public void Enter()
		{
			// The fader is only advanced in the enter and exit states. In eActive it is left
			// untouched.
			m_currentState	= eSceneSelectState.eEnter;
			AppMain.GlobalFader.SetFadeValue(0.0f, 2.0f);
		}
		/// <summary>
		/// Exit
		/// </summary>
		public void Exit()
		{
			m_pSceneSelectBank	= null;
			TextureManager.Unload((int)TextureBanks.eTB_SceneSelection);
		}
		/// <summary>
		/// Update
		/// </summary>
		/// <param name="fDeltaTime">The time between updates.</param>
		public void Update(float fDeltaTime)
		{
			switch(m_currentState)
			{
				case eSceneSelectState.eEnter:
					UpdateEnter(fDeltaTime);
					break;
				case eSceneSelectState.eExit:
					UpdateExit(fDeltaTime);
					break;
				case eSceneSelectState.eActive:
					UpdateActive(fDeltaTime);
					break;
				case eSceneSelectState.eExitToScene:
					UpdateExitToScene(fDeltaTime);
					break;
			}
		}
		/// <summary>
		/// Render
		/// </summary>
		public void Render()
		{
			switch(m_currentState)
			{
				case eSceneSelectState.eEnter:
					RenderEnter();
					break;
				case eSceneSelectState.eExit:
					RenderExit();
					break;
				case eSceneSelectState.eActive:
					RenderActive();
					break;
				// Leaving to a scene draws the same way as leaving to the menu: the active screen
				// under the fader.
				case eSceneSelectState.eExitToScene:
					RenderExit();
					break;
			}
		}
		#endregion
		#region Internal Functions
		/// <summary>
		/// Process input for the scene selection.
		/// </summary>
		private void ProcessInput()
		{
			// Back
			if(Input.IsKeyDown(GamePadButtons.Circle))
			{
				// If Circle and Cross are pressed in the same update, the later Cross handling
				// overwrites this state, unless the selection is locked.
				AppMain.GlobalFader.SetFadeValue(1.0f, 2.0f);
				m_currentState		= eSceneSelectState.eExit;

				SFXManager.PlaySoundEffect(eSFX.eMenuCancel);
			}

			if(Input.IsKeyDown(GamePadButtons.Cross))
			{
				// Check the state of the current selection, ignoring it if locked
				if(m_iCurrentSelection == 1 && !GameSettings.Instance.IsEndingAUnlocked())
					return;
				
				// A locked selection returns early, so any directional input in that same update
				// is also ignored.
				if(m_iCurrentSelection == 2 && !GameSettings.Instance.IsEndingBUnlocked())
					return;

				if(m_iCurrentSelection == 3 && !GameSettings.Instance.IsEndingCUnlocked())
					return;

				// Index 0, the intro, is never locked.
				SFXManager.PlaySoundEffect(eSFX.ePlayerRifleFire);
				AppMain.GlobalFader.SetFadeValue(1.0f, 2.0f);
				m_currentState = eSceneSelectState.eExitToScene;
			}

			if(Input.IsKeyDown(GamePadButtons.Up))
			{
				// Selections form a 2x2 grid: 0 and 1 on top, 2 and 3 below. Up on the top row
				// does nothing and plays no sound.
				if(m_iCurrentSelection == 2)
				{
					m_iCurrentSelection = 0;
					SFXManager.PlaySoundEffect(eSFX.eMenuMovement);
				}
				else
				{
					if(m_iCurrentSelection == 3)
					{
						m_iCurrentSelection = 1;
						SFXManager.PlaySoundEffect(eSFX.eMenuMovement);
					}
				}
			}

			if(Input.IsKeyDown(GamePadButtons.Down))
			{
				if(m_iCurrentSelection == 0)
				{
					m_iCurrentSelection = 2;
					SFXManager.PlaySoundEffect(eSFX.eMenuMovement);
				}
				else
				{
					if(m_iCurrentSelection == 1)
					{
						SFXManager.PlaySoundEffect(eSFX.eMenuMovement);
						m_iCurrentSelection = 3;
					}
				}
			}

			if(Input.IsKeyDown(GamePadButtons.Left))
			{
				// Left and Right step through 0 to 3 linearly and wrap, so Left from 2 goes to 1
				// on the row above. The sound plays on every press.
				m_iCurrentSelection--;

				SFXManager.PlaySoundEffect(eSFX.eMenuMovement);

				if(m_iCurrentSelection < 0)
					m_iCurrentSelection = 3;
			}

			if(Input.IsKeyDown(GamePadButtons.Right))
			{
				m_iCurrentSelection++;

				SFXManager.PlaySoundEffect(eSFX.eMenuMovement);

				if(m_iCurrentSelection > 3)
					m_iCurrentSelection = 0;
			}
		}
		/// <summary>
		/// Update the entering state
		/// </summary>
		/// <param name="fDeltaTime">The time between updates.</param>
		private void UpdateEnter(float fDeltaTime)
		{
			AppMain.GlobalFader.Update(fDeltaTime);

			// Input is only accepted once the fade-in has finished.
			if(!AppMain.GlobalFader.IsFading())
				m_currentState = eSceneSelectState.eActive;
		}
		/// <summary>
		/// Update the active state
		/// </summary>
		/// <param name="fDeltaTime">The time between udpates.</param>
		private void UpdateActive(float fDeltaTime)
		{
			ProcessInput();
		}
		/// <summary>
		/// Update the exit state
		/// </summary>
		/// <param name="fDeltaTime">The time between udpates.</param>
		private void UpdateExit(float fDeltaTime)
		{
			AppMain.GlobalFader.Update(fDeltaTime);

			if(!AppMain.GlobalFader.IsFading())
			{
				LoadingScene.SetTargetLoad(eTargetLoad.eMainMenu);
				SceneManager.SetComponent(LoadingScene.Instance);
			}
		}
		/// <summary>
		/// Update the exit to scene state
		/// </summary>
		/// <param name="fDeltaTime">The time between udpates.</param>
		private void UpdateExitToScene(float fDeltaTime)
		{
			AppMain.GlobalFader.Update(fDeltaTime);

			if(!AppMain.GlobalFader.IsFading())
			{
				// Selection is always in 0 to 3, and each index maps one-to-one to a scene.
				switch(m_iCurrentSelection)
				{
					case 0:
						CutScene.Instance.SetScene(eScene.eIntro);
						break;
					case 1:
						CutScene.Instance.SetScene(eScene.eEnding1);
						break;
					case 2:
						CutScene.Instance.SetScene(eScene.eEnding2);
						break;
					case 3:
						CutScene.Instance.SetScene(eScene.eEnding3);
						break;
				}

				// After the cut scene ends, the player comes back to this screen.
				CutScene.Instance.SetTargetReload(eReloadTarget.eSceneSelect);
				LoadingScene.SetTargetLoad(eTargetLoad.eCutScene);
				SceneManager.SetComponent(LoadingScene.Instance);
			}
		}
		/// <summary>
		/// Render the entering state
		/// </summary>
		private void RenderEnter()
		{
			RenderActive();
			AppMain.GlobalFader.Render();
		}
		/// <summary>
		/// Render the active state
		/// </summary>
		private void RenderActive()
		{
			// v2Base is passed by ref to PrintScaled, so both X and Y are set again before each
			// line.
			Vector2	v2Base	= Vector2.One;

			// Render the BG
			EditorBankSprite.Initialise(m_pSceneSelectBank.GetSprite((int)Assets.SceneSelect.Background));
			EditorBankSprite.Render(0.0f, 0.0f);

			// Render the locked checks
			if(!GameSettings.Instance.IsEndingAUnlocked())
			{
				EditorBankSprite.Initialise(m_pSceneSelectBank.GetSprite((int)Assets.SceneSelect.LockedEndingA));
				EditorBankSprite.Render(0.0f, 0.0f);
			}

			if(!GameSettings.Instance.IsEndingBUnlocked())
			{
				EditorBankSprite.Initialise(m_pSceneSelectBank.GetSprite((int)Assets.SceneSelect.LockedEndingB));
				EditorBankSprite.Render(0.0f, 0.0f);
			}

			if(!GameSettings.Instance.IsEndingCUnlocked())
			{
				EditorBankSprite.Initialise(m_pSceneSelectBank.GetSprite((int)Assets.SceneSelect.LockedEndingC));
				EditorBankSprite.Render(0.0f, 0.0f);
			}

			switch(m_iCurrentSelection)
			{
				case 0:
					EditorBankSprite.Initialise(m_pSceneSelectBank.GetSprite((int)Assets.SceneSelect.SelectionIntro));
					break;
				case 1:
					EditorBankSprite.Initialise(m_pSceneSelectBank.GetSprite((int)Assets.SceneSelect.SelectionEndingA));
					break;
				case 2:
					EditorBankSprite.Initialise(m_pSceneSelectBank.GetSprite((int)Assets.SceneSelect.SelectionEndingB));
					break;
				case 3:
					EditorBankSprite.Initialise(m_pSceneSelectBank.GetSprite((int)Assets.SceneSelect.SelectionEndingC));
					break;
			}

			EditorBankSprite.Render(0.0f, 0.0f);

			GameFontRed.Instance.StartBatch();

			// Back and Confirm are right-aligned at x 477, 18 units apart. Navigate is
			// left-aligned at x 10 on the Confirm line.
			v2Base.X = 477.0f;
			v2Base.Y = 232.0f;

			GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Back), ref v2Base, ETextJustification.eTJ_Right,0.4f);

			v2Base.X = 477.0f;
			v2Base.Y = 250.0f;

			GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Confirm), ref v2Base, ETextJustification.eTJ_Right,0.4f);

			v2Base.X = 10.0f;
			v2Base.Y = 250.0f;

			GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Navigate), ref v2Base, ETextJustification.eTJ_Left,0.4f);
		}
		/// <summary>
		/// Render the exit state
		/// </summary>
		private void RenderExit()
		{
			RenderActive();
			AppMain.GlobalFader.Render();
		}
		/// <summary>
		/// Retrieve the current selection index
		/// </summary>
		/// <returns>int</returns>
		private int GetCurrentSelection()
		{
			return m_iCurrentSelection;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Gets the singleton instance.
		/// </summary>
		public static CutSceneSelection Instance
		{
			get
			{
				return _instance;
			}
		}
		#endregion
	}
}
