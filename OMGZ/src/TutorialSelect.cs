/*
 * Runs the tutorial chooser: a menu of four tutorial sets plus a Back entry, moved through with Up
 * and Down and confirmed with Cross. Input is read only while the state is active and the global
 * fader is idle. Confirming starts a fade out and sets the state to load or exit. When that fade
 * ends, Update hands the chosen set to Tutorial.Instance and switches to the loading scene, or
 * returns to the main menu's options. PreLoad loads the background into texture bank 9 and Exit
 * releases it.
 */
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core;

using Nereid;

namespace OMGZ
{   
    /// <summary>
    /// A single shared instance; the highlighted entry survives between visits because Enter does
    /// not reset it.
    /// </summary>
    public class TutorialSelect : Component
    {
	    #region Private data
	    private static readonly TutorialSelect _instance = new TutorialSelect();
	    /// <summary>
	    /// Scale of the highlighted entry; every other entry prints at 0.8.
	    /// </summary>
	    private const float k_fSelectionScale = 1.0f;
	    /// <summary>
	    /// Highlighted entry, 0 to 4: the four tutorial sets in menu order, then Back at 4.
	    /// </summary>
	    private int m_iCurrentSelection;
	    private eTutSelectState m_tutSelectState;
	    private Texture2D m_pTexture;
	    #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Default constructor for the TutorialSelect class.
        /// </summary>
        public TutorialSelect()
        {
            m_iCurrentSelection = 0;
            m_pTexture = null;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Pre loads game art
        /// </summary>
        public void PreLoad()
        {
            // Loads only while no texture is held. Exit clears the field, so the next visit
            // reloads the image after its bank was unloaded.
            if( m_pTexture == null )m_pTexture = TextureManager.LoadTexture( "GameData/Tutorial/TutorialSelect.png", 9, null );
            Background.Setup(m_pTexture);
        }

        /// <summary>
        /// Enter function
        /// </summary>
        public void Enter()
        {
            // Returns to the active state so input is read again once the fade in ends.
            m_tutSelectState = eTutSelectState.eTutActive;
            AppMain.GlobalFader.SetFadeValue(0.0f, 2.0f);
        }

        /// <summary>
        /// Exit function
        /// </summary>
        public void Exit()
        {
	        // Unloads bank 9, the bank PreLoad loaded the background into. The field is nulled so
	        // PreLoad does not reuse a released texture.
	        TextureManager.Unload(9);
	        m_pTexture = null;
        }

        //! Update function
        /*! \param fDeltaTime the difference in time since the last update, as a factor of seconds */
        public void Update(float fDeltaTime)
        {
	        AppMain.GlobalFader.Update(fDeltaTime);

	        // While active, input is ignored until the fader stops, so no choice can be made
	        // during the fade in.
	        if (m_tutSelectState == eTutSelectState.eTutActive)
	        {
		        if( !AppMain.GlobalFader.IsFading())
			        ProcessInput();
	        }
	        else if (!AppMain.GlobalFader.IsFading())
	        {
		        if(m_tutSelectState == eTutSelectState.eLoadTut)
		        {
			        // Selections 0 to 3 map to the sets in menu order. The page is set before the
			        // scene switch because Tutorial.PreLoad chooses its images from it.
			        switch( m_iCurrentSelection)
			        {
				        case 0:
					        Tutorial.Instance.SetTutorialPage(eTutorialPage.eGameplay);
					        break;
				        case 1:
					        Tutorial.Instance.SetTutorialPage(eTutorialPage.eControls);
					        break;
				        case 2:
					        Tutorial.Instance.SetTutorialPage(eTutorialPage.eLevelSelectTutorial);
					        break;
				        case 3:
					        Tutorial.Instance.SetTutorialPage(eTutorialPage.eUpgrades);
					        break;

			        }
			        LoadingScene.SetTargetLoad(eTargetLoad.eTutorial);
			        SceneManager.SetComponent(LoadingScene.Instance);
		        }
		        else if(m_tutSelectState == eTutSelectState.eTutExit)
		        {
			        LoadingScene.SetTargetLoad(eTargetLoad.eMainMenu);
			        FrontEnd.Instance.SetCurrentState(eFrontEndState.eOptionsIn);
			        SceneManager.SetComponent(LoadingScene.Instance);
		        }
	        }			
        }

        //! Render function
        public void Render()
        {
	        Background.Render(m_pTexture);

	        GameFontRed.Instance.StartBatch();
	        // The title is centred at x 240. The entries follow at y 60, 100, 140 and 180, each 40
	        // below the last.
	        Vector2 position = new Vector2(240.0f, 5.0f);
	        GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Tutorials), ref position, ETextJustification.eTJ_Centre, 1.0f);
	        position.Y += 55.0f;
	
	        // Each entry prints at k_fSelectionScale when highlighted and at 0.8 otherwise.
	        if(m_iCurrentSelection == 0)
	        {
		        GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_GameplayTutorial), ref position, ETextJustification.eTJ_Centre, k_fSelectionScale);
	        }
	        else
	        {
		        GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_GameplayTutorial), ref position, ETextJustification.eTJ_Centre, 0.8f);	
	        }
	        position.Y += 40;

	        if(m_iCurrentSelection == 1)
	        {
		       GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_ControlsTutorial), ref position, ETextJustification.eTJ_Centre, k_fSelectionScale);
	        }
	        else
	        {
		        GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_ControlsTutorial), ref position, ETextJustification.eTJ_Centre, 0.8f);
	        }
	        position.Y += 40;

	        if(m_iCurrentSelection == 2)
	        {
		        GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_LevelSelectTutorial), ref position, ETextJustification.eTJ_Centre, k_fSelectionScale);
	        }
	        else
	        {
		        GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_LevelSelectTutorial), ref position, ETextJustification.eTJ_Centre, 0.8f);
	        }
	        position.Y += 40;

	        if(m_iCurrentSelection == 3)
	        {
		        GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_UpgradesTutorial), ref position, ETextJustification.eTJ_Centre, k_fSelectionScale);
	        }
	        else
	        {
		        GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_UpgradesTutorial), ref position, ETextJustification.eTJ_Centre, 0.8f);
	        }
	        position.Y += 40;

	        // Back is placed at y 230 in both branches, replacing the running y of 220.
	        if(m_iCurrentSelection == 4)
	        {
		        position.Y = 230;
		        GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_BackOptions), ref position, ETextJustification.eTJ_Centre, k_fSelectionScale);
	        }
	        else
	        {
		        position.Y = 230;
		        GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_BackOptions), ref position, ETextJustification.eTJ_Centre, 0.8f);
	        }

	        GameFontRed.Instance.RenderBatch();

	        AppMain.GlobalFader.Render();
        }

        /// <summary>
        /// Processes user input
        /// </summary>
        private void ProcessInput()
        {
	        // Circle exits without starting a fade, so the next Update switches scene as soon as
	        // the fader is idle. It does not return, so a Cross in the same frame replaces the
	        // state.
	        if (Input.IsKeyDown(GamePadButtons.Circle))
	        {
		        SFXManager.PlaySoundEffect( eSFX.eMenuCancel );
		        m_tutSelectState = eTutSelectState.eTutExit;
	        }
	        // Cross always starts the fade out, then picks load for entries 0 to 3 or exit for
	        // Back. Returning early skips Up and Down for this frame.
	        if (Input.IsKeyDown(GamePadButtons.Cross))
	        {
		        SFXManager.PlaySoundEffect( eSFX.ePlayerRifleFire );
		        AppMain.GlobalFader.SetFadeValue(1.0f, 2.0f);
		        switch(m_iCurrentSelection)
		        {
			        case 0:			
				        m_tutSelectState = eTutSelectState.eLoadTut;
				        break;
			        case 1:
				        m_tutSelectState = eTutSelectState.eLoadTut;
				        break;
			        case 2:
				        m_tutSelectState = eTutSelectState.eLoadTut;
				        break;
			        case 3:
				        m_tutSelectState = eTutSelectState.eLoadTut;
				        break;
			        case 4://Back
				        m_tutSelectState = eTutSelectState.eTutExit;
				        break;
		        }
		        return;
	        }
	        // Up and Down keep the selection within 0 to 4 and play the move sound only when it
	        // actually changes.
	        if (Input.IsKeyDown(GamePadButtons.Up) )
	        {
		        if(m_iCurrentSelection > 0)
		        {
			        m_iCurrentSelection--;
			        SFXManager.PlaySoundEffect( eSFX.eMenuMovement );
		        }
	        }
	        if (Input.IsKeyDown(GamePadButtons.Down))
	        {
		        if(m_iCurrentSelection < 4)
		        {
			        m_iCurrentSelection++;
			        SFXManager.PlaySoundEffect( eSFX.eMenuMovement );
		        }
	        }
        }
        #endregion

        #region Accessors

        /// <summary>
        /// Returns the sole Instance of the TutorialSelect class.
        /// </summary>
        /// <remarks>
        /// Relies on the creation of the class before Main().
        /// </remarks>
        public static TutorialSelect Instance
        {
            get { return _instance; }
        }

	    //! Function to get the current state of the Tutorial selection
	    /*! \return Returns the current state of the Tutorial selection */
        public eTutSelectState GetCurrentState()
        {
	        // Lets other code see whether the chooser is active, loading a tutorial or exiting.
	        return m_tutSelectState;
        }

	    //! Function to get the current selection
	    /*! \return Returns the current selection */
        public int GetCurrentSelection()
        {
	        return m_iCurrentSelection;
        }
        #endregion
    }
}
