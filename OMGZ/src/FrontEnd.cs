/*
 * Runs the game's front-end menus as a state machine: a main menu with four entries, a yes/no
 * prompt before a new game erases saved progress, and an options screen for effects and music
 * volume with links to stats and tutorials. Update dispatches on m_frontEndState to a per-state
 * update method, and only the three resting states read the gamepad; Render dispatches on the same
 * state to a matching draw method. Transitions slide layered sprites on or off screen and often
 * wait for AppMain.GlobalFader before handing control to LoadingScene. PreLoad must run before
 * Enter and any Render, because every draw reads sprites from m_EditorBank; Exit releases them.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using System.Linq;
using Nereid;


namespace OMGZ
{
    /// <summary>
    /// Reached through the one shared Instance, so its fields persist between visits; anything
    /// Enter does not reset, such as m_iCurrentSelection, carries over to the next visit.
    /// </summary>
    public class FrontEnd: Component
    {
        /// <summary>
        /// Vertical offset at which the main-menu layers sit off screen; they slide between this
        /// and k_iEndMainAnim, while the title uses the negated value so it enters from above.
        /// </summary>
        private const float k_iStartMainAnim = 400f;
        /// <summary>
        /// Y offset from which the options back layer and hands layer slide up to 0.
        /// </summary>
        private const float k_fOptionsStartY = 300f;
        /// <summary>
        /// The police layer starts one screen width to the right; the two zombie layers use the
        /// negated value and start one width to the left.
        /// </summary>
        private const float k_fOptionsStartPosX = Graphics.ScreenWidth;
        private const float k_fOptionsStartNegX = -Graphics.ScreenWidth;
        private const float k_iEndMainAnim = 0f;
        
        /// <summary>
        /// Slide speeds for the main layers, multiplied by fDeltaTime on each update so the layers
        /// arrive at different times. At a delta of 1/60 the far layer moves 10 units a frame and
        /// covers 400 in about 0.67, while the zombie layer at 300 needs about 1.33.
        /// </summary>
        private const float k_iMainFarSpeed = 600f;
        private const float k_iMainMiddleSpeed = 500f;
        private const float k_iMainFrontSpeed = 400f;
        private const float k_iMainZombieSpeed = 300f;
        /// <summary>
        /// Matches the zombie speed, and both cover 400, so the title and the zombie layer arrive
        /// together.
        /// </summary>
        private const float k_iTitleSpeed = 300f;
        
        /// <summary>
        /// Speeds for the five options layers, applied the same way as the main-layer speeds.
        /// </summary>
        private const float k_fOptionsBackSpeed = 450f;
        private const float k_fOptionsZombiesBackSpeed = 600f;
	    private const float k_fOptionsZombiesFrontSpeed = 500f;
	    private const float k_fOptionsPoliceSpeed = 400f;
	    private const float k_fOptionsHandsSpeed = 300f;

        
        /// <summary>
        /// Title frames advance at 20 per unit of elapsed time for kTitleLength, giving 10 frames
        /// over 0.5; RenderTitle caps the index at 9 so a time of 0.5 or just over still draws the
        /// last frame.
        /// </summary>
        private const float kTitleFPS = 20f;
        /// <summary>
        /// Also used as a distance tolerance when checking whether a sliding layer has arrived.
        /// </summary>
        private const float kTitleLength = 0.5f;
        
        /// <summary>
        /// Horizontal centre for centred text; RenderText also reuses it as the Y of the unselected
        /// Scenes entry.
        /// </summary>
        private const float k_fCenter = 240f;
        
        /// <summary>
        /// Scale of the highlighted main-menu entry; the others are drawn at 0.5.
        /// </summary>
        private const float k_fSelectionScale = 0.75f;
        
        
        //Component to maintain as a singleton
        private static readonly FrontEnd _instance = new FrontEnd();
        public static FrontEnd Instance
        {
            get
            {
                return _instance;
            }
        }
        
        /// <summary>
        /// Starts with textures marked cleared so the first PreLoad loads them, the main-menu
        /// cursor on entry 1 (continue), and eMainIn as the state the first Enter will use.
        /// </summary>
        public FrontEnd ()
        {
            m_bTexturesCleared = true;
            m_EditorBank = null;
            m_iCurrentSelection = 1;
            m_forcedState = eFrontEndState.eMainIn;
            m_v2MainFarPos = new Vector2 ();
            m_vMainMiddlePos = new Vector2 ();
            m_v2MainFrontPos = new Vector2 ();
            m_v2MainZombiesFrontPos = new Vector2 ();
            m_v2TitlePos = new Vector2 ();
            m_v2OptionsBackPos = new Vector2 ();
            m_vOptionsZombiesBackPos = new Vector2 ();
            m_v2OptionsZombiesFrontPos = new Vector2 ();
            m_v2OptionsPolicePos = new Vector2 ();
            m_v2OptionsHandPos = new Vector2 ();
        }

        /// <summary>
        /// Loads the four front-end textures into the eTB_FrontEnd bank and the sprite bank
        /// FrontEnd.edb. The m_bTexturesCleared guard makes repeated calls without an Exit in
        /// between do nothing.
        /// </summary>
        public void PreLoad ()
        {
            if (m_bTexturesCleared) 
            {
                TextureManager.LoadTexture ("GameData/Menu/Sky.png", (int)TextureBanks.eTB_FrontEnd);
                TextureManager.LoadTexture ("GameData/Menu/Middle_Far_buildings.png", (int)TextureBanks.eTB_FrontEnd);
                TextureManager.LoadTexture ("GameData/Menu/Options_1.png", (int)TextureBanks.eTB_FrontEnd);
                TextureManager.LoadTexture ("GameData/Menu/Options_2.png", (int)TextureBanks.eTB_FrontEnd);

		        m_EditorBank = new EditorBank ();
		        m_EditorBank.LoadBank ("GameData/Menu/FrontEnd.edb");
		
		        m_bTexturesCleared = false;
	        }
        }

        /// <summary>
        /// Prepares a fresh visit: starts a fade toward 0, takes the state requested through
        /// SetCurrentState (eMainIn by default), and puts every layer at its off-screen start so
        /// the entry animation has somewhere to slide from. m_iCurrentSelection is left alone, so
        /// the main-menu cursor stays where it was last left.
        /// </summary>
        public void Enter ()
        {
            AppMain.GlobalFader.SetFadeValue (0f, 2.0f);

           	m_bResetSelected = false;
	        m_fTitleAnimationTime = 0f;
	        // The forced state is consumed once: it is copied into the live state, then reset so
	        // the next Enter defaults back to the slide-in.
	        m_frontEndState = m_forcedState;
	        m_forcedState = eFrontEndState.eMainIn;

	        m_fNewGameAlpha = 0f;
	        m_fMainAlpha = 0f;
	        m_fOptionsAlpha = 0f;
	
	        // Main layers begin 400 below their rest position and the title 400 above it; X stays
	        // 0 throughout.
	        Utility.Vector2Set(ref m_v2MainFarPos, 0f, k_iStartMainAnim);
	        Utility.Vector2Set(ref m_vMainMiddlePos, 0f, k_iStartMainAnim);
	        Utility.Vector2Set(ref m_v2MainFrontPos, 0f, k_iStartMainAnim);
	        Utility.Vector2Set(ref m_v2MainZombiesFrontPos, 0f, k_iStartMainAnim);
	        Utility.Vector2Set(ref m_v2TitlePos, 0f, -k_iStartMainAnim);
	        
	        // Back and hands layers begin 300 down, the zombie layers one screen width left and
	        // the police layer one screen width right.
	        Utility.Vector2Set(ref m_v2OptionsBackPos, 0f, k_fOptionsStartY);
	        Utility.Vector2Set(ref m_vOptionsZombiesBackPos, k_fOptionsStartNegX, 0f);
	        Utility.Vector2Set(ref m_v2OptionsZombiesFrontPos, k_fOptionsStartNegX, 0f);
	        Utility.Vector2Set(ref m_v2OptionsPolicePos, k_fOptionsStartPosX, 0f);
	        Utility.Vector2Set(ref m_v2OptionsHandPos, 0f, k_fOptionsStartY);

	        MusicManager.Instance.SetMusicTrack(EMusicTrack.eMT_FrontEnd, 1f);
        }

        /// <summary>
        /// Releases the bank loaded by PreLoad and marks it cleared so the next PreLoad reloads it.
        /// m_EditorBank is null afterwards, so Render needs PreLoad to run again first.
        /// </summary>
        public void Exit ()
        {
            TextureManager.Unload ((int)TextureBanks.eTB_FrontEnd);
	        m_EditorBank = null;
	        m_bTexturesCleared = true;
        }

        /// <summary>
        /// Advances whichever state is current. Input is read only in eMain, eNewGame and eOptions,
        /// after their text fade step, so transitional states ignore the pad; a state change made
        /// here is picked up by the next Render and Update.
        /// </summary>
        public void Update (float fDeltaTime)
        {
		  
	        switch (m_frontEndState)
	        {
		        case eFrontEndState.eMainIn:
			        UpdateMainIn (fDeltaTime);
			        break;
		        case eFrontEndState.eTitleAnim:
			        UpdateTitle (fDeltaTime);
			        break;
		        case eFrontEndState.eMainFlash:
			        UpdateMainFlash (fDeltaTime);
			        break;
		        case eFrontEndState.eMain:
			        UpdateMain (fDeltaTime);
			        ProcessInput ();
			        break;
		        case eFrontEndState.eMainOut:
			        UpdateMainOut (fDeltaTime);
			        break;
		        case eFrontEndState.eMainOutToOptions:
			        UpdateMainOutToOptions (fDeltaTime);
			        break;
		        case eFrontEndState.eMainOutToScene:
			        UpdateMainOutToScene (fDeltaTime);
			        break;
		        case eFrontEndState.eNewGame:
			        UpdateNewGame (fDeltaTime);
			        ProcessInputNewGame ();
			        break;
		        case eFrontEndState.eNewGameIn:
			        UpdateNewGameIn (fDeltaTime);
			        break;
		        case eFrontEndState.eNewGameOut:
			        UpdateNewGameOut (fDeltaTime);
			        break;
		        case eFrontEndState.eOptionsIn:
			        UpdateOptionsIn (fDeltaTime);
			        break;
		        case eFrontEndState.eOptions:
			        UpdateOptions (fDeltaTime);
			        ProcessInputOptions ();
			        break;
		        case eFrontEndState.eOptionsOut:
			        UpdateOptionsOut (fDeltaTime);
			        break;
		        case eFrontEndState.eOptionsOutToStats:
			        UpdateOptionsToStats (fDeltaTime);
			        break;
		        case eFrontEndState.eOptionsOutToTutorial:
			        UpdateOptionsOutToTutorial (fDeltaTime);
			        break;
	        }

        }

        /// <summary>
        /// Clears the screen and draws the current state. The three ways out of the main menu share
        /// RenderMainOut; the stats and tutorial exits from options share RenderOptionsOut plus the
        /// fader overlay, while plain eOptionsOut draws no fader.
        /// </summary>
        public void Render ()
        {
	        Graphics.ClearScreen ();
	
	        switch (m_frontEndState)
	        {
		        case eFrontEndState.eMainIn:
			        RenderMainAnimation ();
			
			        break;
		        case eFrontEndState.eTitleAnim:
			        RenderTitle ();
			        break;
		        case eFrontEndState.eMainFlash:
				        RenderMainFlash ();
			        break;
		        case eFrontEndState.eMain:
			        RenderMain ();
			        break;
		        case eFrontEndState.eMainOut:
			        RenderMainOut ();
			        break;
		        case eFrontEndState.eMainOutToOptions:
			        RenderMainOut ();
			        break;
		        case eFrontEndState.eMainOutToScene:
			        RenderMainOut ();
			        break;
		        case eFrontEndState.eNewGame:
			        RenderNewGame ();
			        break;
		        case eFrontEndState.eNewGameIn:
			        RenderNewGameIn ();
			        break;
		        case eFrontEndState.eNewGameOut:
			        RenderNewGameOut ();
			        break;
		        case eFrontEndState.eOptionsIn:
			        RenderOptionsIn ();
			        break;
		        case eFrontEndState.eOptions:
			        RenderOptions ();
			        break;
		        case eFrontEndState.eOptionsOut:
			        RenderOptionsOut ();
			        break;
		        case eFrontEndState.eOptionsOutToStats:
			        RenderOptionsOut ();
			        AppMain.GlobalFader.Render ();
			        break;
		        case eFrontEndState.eOptionsOutToTutorial:
			        RenderOptionsOut ();
			        AppMain.GlobalFader.Render ();
			        break;
	        }
        }

        /// <summary>
        /// Reads the main menu: Up and Down move a cursor kept within 0 to 3, with a click only
        /// when it actually moves, and Cross commits the entry. Each button is tested on its own,
        /// so Up and Down pressed together in the middle of the range cancel out, while at an end
        /// the blocked one does nothing and the other still moves.
        /// </summary>
        private void ProcessInput ()
        {
	        if (Input.IsKeyDown (GamePadButtons.Up))
	        {
		        if (m_iCurrentSelection > 0)
		        {
			        SFXManager.PlaySoundEffect (eSFX.eMenuMovement);
			        m_iCurrentSelection--;
		        }
	        }
	        if (Input.IsKeyDown (GamePadButtons.Down))
	        {
		        if (m_iCurrentSelection < 3)
		        {
			        SFXManager.PlaySoundEffect (eSFX.eMenuMovement);
			        m_iCurrentSelection++;
		        }
	        }

	        if (Input.IsKeyDown (GamePadButtons.Cross))
	        {
		        // Entries 0, 1 and 3 restart the fader from 0 toward 1, and their target states
		        // later call GlobalFader.Update to advance it; entry 2 goes to options with no
		        // fade. Entries 0, 2 and 3 zero the text alphas so the next screen's text fades in
		        // from transparent.
		        switch (m_iCurrentSelection)
		        {
			        // New game first slides the main layers away and then asks for confirmation;
			        // m_bResetSelected starts false, so the prompt opens with No highlighted.
			        case 0:
				        AppMain.GlobalFader.SetCurrentFade (0f);
				        AppMain.GlobalFader.SetFadeValue (1f, 2.0f);

				        m_frontEndState = eFrontEndState.eNewGameIn;
				        m_bResetSelected = false;
				        m_fNewGameAlpha = 0f;
				        m_fMainAlpha = 0f;
				        m_fOptionsAlpha = 0f;
				        //new game
				        break;
			        case 1:
				        AppMain.GlobalFader.SetCurrentFade (0f);
				        AppMain.GlobalFader.SetFadeValue (1f, 2.0f);

				        // Continue slides the layers out and, once the fade finishes, loads either
				        // the intro cutscene or level select, as decided in UpdateMainOut.
				        m_frontEndState = eFrontEndState.eMainOut;
				        //continue
				        break;
			        case 2:
				        m_frontEndState = eFrontEndState.eMainOutToOptions;
				        m_fNewGameAlpha = 0f;
				        m_fMainAlpha = 0f;
				        m_fOptionsAlpha = 0f;
				        //options
				        break;
			        case 3:
				        m_frontEndState = eFrontEndState.eMainOutToScene;
				        AppMain.GlobalFader.SetCurrentFade (0f);
				        AppMain.GlobalFader.SetFadeValue (1f, 2.0f);
				
				        m_fNewGameAlpha = 0f;
				        m_fMainAlpha = 0f;
				        m_fOptionsAlpha = 0f;
				        //Scene Selection
				        break;

		        }

		
		        // The confirm sound plays on every Cross, whichever entry is chosen.
		        SFXManager.PlaySoundEffect (eSFX.ePlayerRifleFire);
	        }
		
        }

        /// <summary>
        /// Handles the erase-progress prompt. Circle, or Cross with No highlighted, returns to
        /// eMainIn, which slides the main layers back from where UpdateNewGameIn left them. Cross
        /// with Yes resets and saves GameSettings, then moves to eNewGameOut to finish the fade
        /// started from the main menu. Circle is checked first, so pressing both buttons in one
        /// frame counts as cancel.
        /// </summary>
        private void ProcessInputNewGame ()
        {
	        if (Input.IsKeyDown(GamePadButtons.Circle))
	        {
		        m_frontEndState = eFrontEndState.eMainIn;
				m_fNewGameAlpha = 0f;
				m_fMainAlpha = 0f;
				m_fOptionsAlpha = 0f;
				
		        //goto main
		        SFXManager.PlaySoundEffect (eSFX.eMenuCancel);
	        }
	        else if (Input.IsKeyDown (GamePadButtons.Cross))
	        {
			        if (m_bResetSelected)
			        {
                        GameSettings.Instance.DefaultGameSettings();
        				GameSettings.Instance.SaveData ();

				        //reset game
    			        m_frontEndState = eFrontEndState.eNewGameOut;
				
                        SFXManager.PlaySoundEffect(eSFX.ePlayerRifleFire);
			        }
			        else
			        {
				        m_frontEndState = eFrontEndState.eMainIn;
				        m_fNewGameAlpha = 0f;
				        m_fMainAlpha = 0f;
				        m_fOptionsAlpha = 0f;
                        SFXManager.PlaySoundEffect(eSFX.eMenuCancel);
				        //goto main
				
			        }
	        }
	
	        // With only two choices, Left and Right both simply toggle; pressing both in one frame
	        // toggles twice and leaves the choice unchanged.
	        if (Input.IsKeyDown (GamePadButtons.Left))
	        {
		        m_bResetSelected = !m_bResetSelected;
		        SFXManager.PlaySoundEffect (eSFX.eMenuMovement);
	        }
	        if (Input.IsKeyDown (GamePadButtons.Right))
	        {

		        m_bResetSelected = !m_bResetSelected;
		        SFXManager.PlaySoundEffect (eSFX.eMenuMovement);
	        }
        }

        /// <summary>
        /// Handles the options list, entries 0 to 4: effects volume, music volume, stats, tutorials
        /// and back. Circle saves settings and leaves; Cross acts only on entries 2 to 4, and entry
        /// 4 behaves like Circle. Circle and Cross are tested separately, so when both are pressed
        /// and Cross has an action, its later state assignment wins.
        /// </summary>
        private void ProcessInputOptions () 
        {
	
	        if (Input.IsKeyDown (GamePadButtons.Circle))
	        {
		        m_frontEndState = eFrontEndState.eOptionsOut;
			    m_fNewGameAlpha = 0f;
			    m_fMainAlpha = 0f;
			    m_fOptionsAlpha = 0f;

		        //save
		        SFXManager.PlaySoundEffect (eSFX.eMenuCancel);
		        GameSettings.Instance.SaveData ();
		
		        //goto main
	        }
	        if (Input.IsKeyDown (GamePadButtons.Cross))
	        {
		        if (m_iOptionsSelection == 2)
		        {
			
			        // Stats and tutorials restart the fader from 0 toward 1; the matching update
			        // method advances it only once the layers have slid off.
			        AppMain.GlobalFader.SetCurrentFade (0f);
			        AppMain.GlobalFader.SetFadeValue (1f, 2.0f);
			
			        m_frontEndState = eFrontEndState.eOptionsOutToStats;
			
			        SFXManager.PlaySoundEffect (eSFX.ePlayerRifleFire);
			
		        }
		        else if (m_iOptionsSelection == 3)
		        {
			        AppMain.GlobalFader.SetCurrentFade (0f);
			        AppMain.GlobalFader.SetFadeValue (1f, 2.0f);
			
			        m_frontEndState = eFrontEndState.eOptionsOutToTutorial;
			
			        SFXManager.PlaySoundEffect (eSFX.ePlayerRifleFire);
			
		        }
		        else if (m_iOptionsSelection == 4)
		        {
			        m_frontEndState = eFrontEndState.eOptionsOut;
			        m_fNewGameAlpha = 0f;
			        m_fMainAlpha = 0f;
			        m_fOptionsAlpha = 0f;
			
			        //save
			        GameSettings.Instance.SaveData ();
			        SFXManager.PlaySoundEffect(eSFX.eMenuCancel);
			        
		        }
	        }
	
	        // The options cursor is kept within 0 to 4, and the click plays only when it moves.
	        if (Input.IsKeyDown (GamePadButtons.Up))
	        {
		        if (m_iOptionsSelection > 0)
		        {
			        m_iOptionsSelection--;
			        SFXManager.PlaySoundEffect (eSFX.eMenuMovement);
		        }
	        }
	        if (Input.IsKeyDown (GamePadButtons.Down))
	        {
		        if (m_iOptionsSelection < 4)
		        {
			        m_iOptionsSelection++;
			        SFXManager.PlaySoundEffect (eSFX.eMenuMovement);
		        }
	        }

	        // Left lowers whichever volume is selected; only the effects volume plays a step sound
	        // as feedback. Both values are clamped to 0 to 10 and written to GameSettings as
	        // tenths, so 7 becomes 0.7, then passed to the sound engine. This runs on every Left
	        // press, even with entries 2 to 4 selected and nothing changed.
	        if (Input.IsKeyDown (GamePadButtons.Left))
	        {
		        if (m_iOptionsSelection == 0)
		        {
			        m_iOptionsVolumeSFX--;
			        // Picks a step effect by a random offset from eSFX_Step01, bounded by the
			        // distance from eSFX_Step01 to eSFX_Step12.
			        SFXManager.PlaySoundEffect (eSFX.eSFX_Step01 + Utility.RandRange(0,(int)eSFX.eSFX_Step12 - (int)eSFX.eSFX_Step01));
		        }
		        else if (m_iOptionsSelection == 1)
		        {
			        m_iOptionsVolumeMusic--;
		        }

		        m_iOptionsVolumeSFX = Utility.Clamp(m_iOptionsVolumeSFX, 0, 10);
		        m_iOptionsVolumeMusic = Utility.Clamp(m_iOptionsVolumeMusic, 0, 10);
		
		        GameSettings.Instance.SetMusicVolume (m_iOptionsVolumeMusic / 10f);
		        GameSettings.Instance.SetEffectsVolume (m_iOptionsVolumeSFX / 10f);
		
		        SoundEngine.SetMasterVolumes (GameSettings.Instance.GetEffectsVolume (), GameSettings.Instance.GetMusicVolume ());

	        }
	        // Mirror of Left: raises the selected volume, with the same clamp and the same write
	        // to settings and sound engine.
	        if (Input.IsKeyDown (GamePadButtons.Right))
	        {
		        if (m_iOptionsSelection == 0)
		        {
			        m_iOptionsVolumeSFX++;
			        SFXManager.PlaySoundEffect (eSFX.eSFX_Step01 + Utility.RandRange(0,(int)eSFX.eSFX_Step12 - (int)eSFX.eSFX_Step01));
		        }
		        else if (m_iOptionsSelection == 1)
		        {
			        m_iOptionsVolumeMusic++;
		        }

		        m_iOptionsVolumeSFX = Utility.Clamp (m_iOptionsVolumeSFX, 0, 10);
		        m_iOptionsVolumeMusic = Utility.Clamp (m_iOptionsVolumeMusic, 0, 10);
		
		        GameSettings.Instance.SetMusicVolume (m_iOptionsVolumeMusic / 10f);
		        GameSettings.Instance.SetEffectsVolume (m_iOptionsVolumeSFX / 10f);
		
		        SoundEngine.SetMasterVolumes (GameSettings.Instance.GetEffectsVolume (), GameSettings.Instance.GetMusicVolume ());

	        }
        }

        /// <summary>
        /// Slides each main layer from its start toward rest at its own speed, and the title down
        /// from -400. Completion is judged on the zombie layer alone, the slowest at 300, once it
        /// is within 0.5 of rest; at a delta of 1/60 that is about 80 frames, by which time the
        /// title, moving at the same speed, has also arrived.
        /// </summary>
        private void UpdateMainIn (float fDeltaTime)
        {
	        m_v2MainFarPos.Y = Utility.Seek (m_v2MainFarPos.Y, k_iEndMainAnim, fDeltaTime * k_iMainFarSpeed);
	        m_vMainMiddlePos.Y = Utility.Seek (m_vMainMiddlePos.Y, k_iEndMainAnim, fDeltaTime * k_iMainMiddleSpeed);
	        m_v2MainFrontPos.Y = Utility.Seek (m_v2MainFrontPos.Y, k_iEndMainAnim, fDeltaTime * k_iMainFrontSpeed);
	        m_v2MainZombiesFrontPos.Y = Utility.Seek (m_v2MainZombiesFrontPos.Y, k_iEndMainAnim, fDeltaTime * k_iMainZombieSpeed);
	        m_v2TitlePos.Y = Utility.Seek (m_v2TitlePos.Y, k_iEndMainAnim, fDeltaTime * k_iTitleSpeed);
	
	        // kTitleLength serves here as a distance tolerance rather than a time.
	        if (m_v2MainZombiesFrontPos.Y - k_iEndMainAnim < kTitleLength)
	        {
		        // Starts the title animation timer and restarts the fader from 0 toward 1; this
		        // class does not advance the fader until UpdateMainFlash, so it holds still during
		        // the title frames.
		        m_fTitleAnimationTime = 0f;
		        m_frontEndState = eFrontEndState.eTitleAnim;
		        m_fMainAlpha = 0f;
       	        m_fNewGameAlpha = 0f;

		        AppMain.GlobalFader.SetCurrentFade (0f);
                AppMain.GlobalFader.SetFadeValue(1f, 2.0f);
	        }
        }

        /// <summary>
        /// Runs the flash as two fade legs: the fade toward 1 set in UpdateMainIn, then, once it
        /// stops, a new fade toward 0; when that one stops the menu becomes interactive in eMain.
        /// The 0.9 and 0.1 tests read the fade target, not the current value, to tell which leg has
        /// just ended.
        /// </summary>
        private void UpdateMainFlash (float fDeltaTime)
        {
	        AppMain.GlobalFader.Update (fDeltaTime);

	        if (!AppMain.GlobalFader.IsFading())
	        {
		        if (AppMain.GlobalFader.GetFadeTarget() > 0.9f)
                    AppMain.GlobalFader.SetFadeValue(0f, 2.0f);
		        else if (AppMain.GlobalFader.GetFadeTarget() < 0.1f)
			        m_frontEndState = eFrontEndState.eMain;
	        }
	
        }

        /// <summary>
        /// Fades the menu text in at 2 per unit of delta, so from 0 it reaches 1 after about 0.5.
        /// </summary>
        private void UpdateMain (float fDeltaTime)
        {
	        m_fMainAlpha = Utility.Seek (m_fMainAlpha, 1f, fDeltaTime * 2f);
        }

        /// <summary>
        /// Slides the main layers back to their start and the title back up. The fade started in
        /// ProcessInput advances only once the zombie layer is within 2.5 (kTitleLength times 5) of
        /// 400, so it runs after the layers have mostly left; when it stops, control passes to
        /// LoadingScene.
        /// </summary>
        private void UpdateMainOut (float fDeltaTime)
        {

	        m_v2MainFarPos.Y = Utility.Seek (m_v2MainFarPos.Y, k_iStartMainAnim, fDeltaTime * k_iMainFarSpeed);
	        m_vMainMiddlePos.Y = Utility.Seek (m_vMainMiddlePos.Y, k_iStartMainAnim, fDeltaTime * k_iMainMiddleSpeed);
	        m_v2MainFrontPos.Y = Utility.Seek (m_v2MainFrontPos.Y, k_iStartMainAnim, fDeltaTime * k_iMainFrontSpeed);
	        m_v2MainZombiesFrontPos.Y = Utility.Seek (m_v2MainZombiesFrontPos.Y, k_iStartMainAnim, fDeltaTime * k_iMainZombieSpeed);
	        m_v2TitlePos.Y = Utility.Seek (m_v2TitlePos.Y, -k_iStartMainAnim, fDeltaTime * k_iTitleSpeed);
	
	        if (k_iStartMainAnim - m_v2MainZombiesFrontPos.Y < kTitleLength * 5f)
	        {
		        AppMain.GlobalFader.Update (fDeltaTime);
		        if (!AppMain.GlobalFader.IsFading ())
		        {
			        // With zero progress reported for argument 1, the player goes through the
			        // intro cutscene, set to reload into the game; otherwise straight to level
			        // select.
			        if (GameSettings.Instance.GetPercentageComplete (1) == 0)
			        {
				        CutScene.Instance.SetScene (eScene.eIntro);
                        CutScene.Instance.SetTargetReload(eReloadTarget.eGame);
                        LoadingScene.SetTargetLoad(eTargetLoad.eCutScene);
		                SceneManager.SetComponent(LoadingScene.Instance);
			        }
			        else
			        {
                        LoadingScene.SetTargetLoad(eTargetLoad.eLevelSelect);
				        SceneManager.SetComponent(LoadingScene.Instance);
			        }
		        }
	        }
        }

        /// <summary>
        /// The same slide-out as UpdateMainOut but with the tighter 0.5 tolerance and no fader;
        /// when it finishes, the options layers begin sliding in. The main layers stay at their
        /// off-screen start, ready for UpdateOptionsOut to return to eMainIn.
        /// </summary>
        private void UpdateMainOutToOptions (float fDeltaTime)
        {
	        m_v2MainFarPos.Y = Utility.Seek (m_v2MainFarPos.Y, k_iStartMainAnim, fDeltaTime * k_iMainFarSpeed);
	        m_vMainMiddlePos.Y = Utility.Seek (m_vMainMiddlePos.Y, k_iStartMainAnim, fDeltaTime * k_iMainMiddleSpeed);
	        m_v2MainFrontPos.Y = Utility.Seek (m_v2MainFrontPos.Y, k_iStartMainAnim, fDeltaTime * k_iMainFrontSpeed);
	        m_v2MainZombiesFrontPos.Y = Utility.Seek (m_v2MainZombiesFrontPos.Y, k_iStartMainAnim, fDeltaTime * k_iMainZombieSpeed);
	        m_v2TitlePos.Y = Utility.Seek (m_v2TitlePos.Y, -k_iStartMainAnim, fDeltaTime * k_iTitleSpeed);
	
	        if (k_iStartMainAnim - m_v2MainZombiesFrontPos.Y < kTitleLength)
	        {
		        m_frontEndState = eFrontEndState.eOptionsIn;
	        }
        }

        /// <summary>
        /// Slide-out followed by the fade started for entry 3, then LoadingScene with the
        /// cutscene-selection target. Unlike UpdateMainOut it waits for the 0.5 tolerance before
        /// advancing the fader.
        /// </summary>
        private void UpdateMainOutToScene (float fDeltaTime)
        {
	        m_v2MainFarPos.Y = Utility.Seek (m_v2MainFarPos.Y, k_iStartMainAnim, fDeltaTime * k_iMainFarSpeed);
	        m_vMainMiddlePos.Y = Utility.Seek (m_vMainMiddlePos.Y, k_iStartMainAnim, fDeltaTime * k_iMainMiddleSpeed);
	        m_v2MainFrontPos.Y = Utility.Seek (m_v2MainFrontPos.Y, k_iStartMainAnim, fDeltaTime * k_iMainFrontSpeed);
	        m_v2MainZombiesFrontPos.Y = Utility.Seek (m_v2MainZombiesFrontPos.Y, k_iStartMainAnim, fDeltaTime * k_iMainZombieSpeed);
	        m_v2TitlePos.Y = Utility.Seek (m_v2TitlePos.Y, -k_iStartMainAnim, fDeltaTime * k_iTitleSpeed);
	
	        if (k_iStartMainAnim - m_v2MainZombiesFrontPos.Y < kTitleLength)
	        {
		        AppMain.GlobalFader.Update (fDeltaTime);
		        if (!AppMain.GlobalFader.IsFading ())
		        {
                    LoadingScene.SetTargetLoad(eTargetLoad.eCutSceneSelection);
	                SceneManager.SetComponent(LoadingScene.Instance);
		        }
	        }
        }

        /// <summary>
        /// Times the title animation, which RenderTitle turns into a frame index; once past
        /// kTitleLength (0.5) the flash begins.
        /// </summary>
        private void UpdateTitle (float fDeltaTime)
        {
	        m_fTitleAnimationTime += fDeltaTime;
	
	        if (m_fTitleAnimationTime > kTitleLength)
	        {
		        m_frontEndState = eFrontEndState.eMainFlash;
	        }
        }

        /// <summary>
        /// Slides the main layers off like UpdateMainOut but without advancing the fader, then
        /// shows the prompt. The fade set up for entry 0 waits until UpdateNewGameOut.
        /// </summary>
        private void UpdateNewGameIn (float fDeltaTime)
        {
	        m_v2MainFarPos.Y = Utility.Seek (m_v2MainFarPos.Y, k_iStartMainAnim, fDeltaTime * k_iMainFarSpeed);
	        m_vMainMiddlePos.Y = Utility.Seek (m_vMainMiddlePos.Y, k_iStartMainAnim, fDeltaTime * k_iMainMiddleSpeed);
	        m_v2MainFrontPos.Y = Utility.Seek (m_v2MainFrontPos.Y, k_iStartMainAnim, fDeltaTime * k_iMainFrontSpeed);
	        m_v2MainZombiesFrontPos.Y = Utility.Seek (m_v2MainZombiesFrontPos.Y, k_iStartMainAnim, fDeltaTime * k_iMainZombieSpeed);
	        m_v2TitlePos.Y = Utility.Seek (m_v2TitlePos.Y, -k_iStartMainAnim, fDeltaTime * k_iTitleSpeed);
	
	        if (k_iStartMainAnim - m_v2MainZombiesFrontPos.Y < kTitleLength)
	        {
		        m_frontEndState = eFrontEndState.eNewGame;
	        }
        }

        /// <summary>
        /// Fades the prompt text in at the same rate as the main menu text.
        /// </summary>
        private void UpdateNewGame (float fDeltaTime)
        {
	        m_fNewGameAlpha = Utility.Seek (m_fNewGameAlpha, 1f, fDeltaTime * 2f);
        }

        /// <summary>
        /// Finishes the fade started from the main menu, then resets zombie upgrades and loads the
        /// intro cutscene, set to reload into the game. GameSettings has already been reset and
        /// saved by ProcessInputNewGame.
        /// </summary>
        private void UpdateNewGameOut (float fDeltaTime)
        {
	        AppMain.GlobalFader.Update (fDeltaTime);
	        if (!AppMain.GlobalFader.IsFading ())
	        {					
				ZombieManager.Instance.DefaultUpgrades();

                CutScene.Instance.SetScene(eScene.eIntro);
                CutScene.Instance.SetTargetReload(eReloadTarget.eGame);
                LoadingScene.SetTargetLoad(eTargetLoad.eCutScene);
                SceneManager.SetComponent(LoadingScene.Instance);
	        }
        }

        /// <summary>
        /// Slides the five options layers to rest. Completion rests on an exact test of the police
        /// layer alone, so it passes once Seek returns exactly 0 for that layer, whatever the other
        /// layers' positions. On arrival the volume steps are loaded from GameSettings and the
        /// cursor is reset to entry 0.
        /// </summary>
        private void UpdateOptionsIn (float fDeltaTime)
        {
	        m_v2OptionsBackPos.Y = Utility.Seek (m_v2OptionsBackPos.Y, 0f, fDeltaTime * k_fOptionsBackSpeed);
	        m_vOptionsZombiesBackPos.X = Utility.Seek (m_vOptionsZombiesBackPos.X, 0f, fDeltaTime * k_fOptionsZombiesBackSpeed);
	        m_v2OptionsZombiesFrontPos.X = Utility.Seek (m_v2OptionsZombiesFrontPos.X, 0f, fDeltaTime * k_fOptionsZombiesFrontSpeed);
	        m_v2OptionsPolicePos.X = Utility.Seek (m_v2OptionsPolicePos.X, 0f, fDeltaTime * k_fOptionsPoliceSpeed);
	        m_v2OptionsHandPos.Y = Utility.Seek (m_v2OptionsHandPos.Y, 0f, fDeltaTime * k_fOptionsHandsSpeed);
	
	        if (m_v2OptionsPolicePos.X == 0f)
	        {
		        // Stored volumes from 0 to 1 become steps 0 to 10; the cast truncates, so a stored
		        // 0.75 shows as 7.
		        m_iOptionsVolumeSFX = (int)(GameSettings.Instance.GetEffectsVolume () * 10f);
		        m_iOptionsVolumeMusic = (int)(GameSettings.Instance.GetMusicVolume () * 10f);
		
		        m_iOptionsSelection = 0;
		
		        m_frontEndState = eFrontEndState.eOptions;
	        }
        }

        /// <summary>
        /// Fades the options text and volume bars in at 2 per unit of delta.
        /// </summary>
        private void UpdateOptions (float fDeltaTime)
        {
	        m_fOptionsAlpha = Utility.Seek (m_fOptionsAlpha, 1f, fDeltaTime * 2f);
        }

        /// <summary>
        /// Slides the options layers back out and then enters eMainIn; the main layers are still at
        /// their start offsets from UpdateMainOutToOptions, so the main menu slides back in and
        /// replays the title and flash.
        /// </summary>
        private void UpdateOptionsOut (float fDeltaTime)
        { 
	        m_v2OptionsBackPos.Y = Utility.Seek (m_v2OptionsBackPos.Y, k_fOptionsStartY, fDeltaTime * k_fOptionsBackSpeed);
	        m_vOptionsZombiesBackPos.X = Utility.Seek (m_vOptionsZombiesBackPos.X, k_fOptionsStartNegX, fDeltaTime * k_fOptionsZombiesBackSpeed);
	        m_v2OptionsZombiesFrontPos.X = Utility.Seek (m_v2OptionsZombiesFrontPos.X, k_fOptionsStartNegX, fDeltaTime * k_fOptionsZombiesFrontSpeed);
	        m_v2OptionsPolicePos.X = Utility.Seek (m_v2OptionsPolicePos.X, k_fOptionsStartPosX, fDeltaTime * k_fOptionsPoliceSpeed);
	        m_v2OptionsHandPos.Y = Utility.Seek (m_v2OptionsHandPos.Y, k_fOptionsStartY, fDeltaTime * k_fOptionsHandsSpeed);
	
	        if (m_v2OptionsPolicePos.X == k_fOptionsStartPosX)
	        {
		        m_frontEndState = eFrontEndState.eMainIn;
	        }
        }

        /// <summary>
        /// The same slide-out as UpdateOptionsOut, then advances the fader started in
        /// ProcessInputOptions; when it stops, control passes to LoadingScene with the stats
        /// target. The state is set to eOptions first, and the next Enter replaces it with
        /// m_forcedState.
        /// </summary>
        private void UpdateOptionsToStats (float fDeltaTime)
        {
	        m_v2OptionsBackPos.Y = Utility.Seek (m_v2OptionsBackPos.Y, k_fOptionsStartY, fDeltaTime * k_fOptionsBackSpeed);
	        m_vOptionsZombiesBackPos.X = Utility.Seek (m_vOptionsZombiesBackPos.X, k_fOptionsStartNegX, fDeltaTime * k_fOptionsZombiesBackSpeed);
	        m_v2OptionsZombiesFrontPos.X = Utility.Seek (m_v2OptionsZombiesFrontPos.X, k_fOptionsStartNegX, fDeltaTime * k_fOptionsZombiesFrontSpeed);
	        m_v2OptionsPolicePos.X = Utility.Seek (m_v2OptionsPolicePos.X, k_fOptionsStartPosX, fDeltaTime * k_fOptionsPoliceSpeed);
	        m_v2OptionsHandPos.Y = Utility.Seek (m_v2OptionsHandPos.Y, k_fOptionsStartY, fDeltaTime * k_fOptionsHandsSpeed);
	
	        if (m_v2OptionsPolicePos.X == k_fOptionsStartPosX)
	        {
		        AppMain.GlobalFader.Update (fDeltaTime);
		        if (!AppMain.GlobalFader.IsFading ())
		        {
			        m_frontEndState = eFrontEndState.eOptions;
                    LoadingScene.SetTargetLoad(eTargetLoad.eStats);
	                SceneManager.SetComponent(LoadingScene.Instance);
		        }
	        }
        }

        /// <summary>
        /// Identical to UpdateOptionsToStats except that LoadingScene is given the
        /// tutorial-selection target.
        /// </summary>
        private void UpdateOptionsOutToTutorial (float fDeltaTime)
        {
	        m_v2OptionsBackPos.Y = Utility.Seek (m_v2OptionsBackPos.Y, k_fOptionsStartY, fDeltaTime * k_fOptionsBackSpeed);
	        m_vOptionsZombiesBackPos.X = Utility.Seek (m_vOptionsZombiesBackPos.X, k_fOptionsStartNegX, fDeltaTime * k_fOptionsZombiesBackSpeed);
	        m_v2OptionsZombiesFrontPos.X = Utility.Seek (m_v2OptionsZombiesFrontPos.X, k_fOptionsStartNegX, fDeltaTime * k_fOptionsZombiesFrontSpeed);
	        m_v2OptionsPolicePos.X =Utility.Seek (m_v2OptionsPolicePos.X, k_fOptionsStartPosX, fDeltaTime * k_fOptionsPoliceSpeed);
	        m_v2OptionsHandPos.Y = Utility.Seek (m_v2OptionsHandPos.Y, k_fOptionsStartY, fDeltaTime * k_fOptionsHandsSpeed);
	
	        if (m_v2OptionsPolicePos.X == k_fOptionsStartPosX)
	        {
		        AppMain.GlobalFader.Update (fDeltaTime);
		        if (!AppMain.GlobalFader.IsFading ())
		        {
			        m_frontEndState = eFrontEndState.eOptions;
                    LoadingScene.SetTargetLoad(eTargetLoad.eTutorialSelect);
	                SceneManager.SetComponent(LoadingScene.Instance);
		        }
	        }
        }

        /// <summary>
        /// Draws the settled main scene and overlays one title frame at X 35. The frame is
        /// floor(time times 20), capped at 9: at 0.27 this gives floor(5.4) = 5, so sprite Title
        /// plus 5.
        /// </summary>
        private void RenderTitle ()
        {
	        RenderMain ();
	
	        int iFrame = (int)(Math.Floor (m_fTitleAnimationTime * kTitleFPS));
	        iFrame = Utility.Min (9, iFrame);
	
	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int)Assets.FrontEnd.Title + iFrame));
	        EditorBankSprite.Render (35f, 0f);
        }

        /// <summary>
        /// Draws the main scene with the fader over it, so the flash covers everything.
        /// </summary>
        private void RenderMainFlash ()
        {
	        RenderMain ();
	        AppMain.GlobalFader.Render ();
        }

        /// <summary>
        /// Draws every layer at rest with the final title sprite eMenu_Title4. The menu text is
        /// skipped while the fader is running, which keeps it hidden during the flash.
        /// </summary>
        private void RenderMain ()
        {
	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int)eFETextureEnum.eMenu_Sky));
	        EditorBankSprite.Render (0f, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int)eFETextureEnum.eMenu_FarBuildings));
	        EditorBankSprite.Render (0f, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int)eFETextureEnum.eMenu_MiddleBuildings));
	        EditorBankSprite.Render (0f, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int)eFETextureEnum.eMenu_FrontBuildings));
	        EditorBankSprite.Render (0f, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int)eFETextureEnum.eMenu_ZombieFront));
	        EditorBankSprite.Render (0f, 0f);
	        
	        EditorBankSprite.Initialise ( m_EditorBank.GetSprite( (int) eFETextureEnum.eMenu_Title4));
	        EditorBankSprite.Render (35f, 0f);



	        if (!AppMain.GlobalFader.IsFading ())
		        RenderText ();
        }

        /// <summary>
        /// Draws the sliding layers for eMainIn at their current offsets over a fixed sky. The
        /// title uses eMenu_Title1 here, while the settled menu uses eMenu_Title4; only its Y
        /// moves, and X stays at 35.
        /// </summary>
        private void RenderMainAnimation ()
        {
	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Sky));
	        EditorBankSprite.Render (0f, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_FarBuildings));
	        EditorBankSprite.Render (m_v2MainFarPos.X, m_v2MainFarPos.Y);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_MiddleBuildings));
	        EditorBankSprite.Render (m_vMainMiddlePos.X, m_vMainMiddlePos.Y);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_FrontBuildings));
	        EditorBankSprite.Render (m_v2MainFrontPos.X, m_v2MainFrontPos.Y);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_ZombieFront));
	        EditorBankSprite.Render (m_v2MainZombiesFrontPos.X, m_v2MainZombiesFrontPos.Y);

	        EditorBankSprite.Initialise ( m_EditorBank.GetSprite( (int) eFETextureEnum.eMenu_Title1));
	        EditorBankSprite.Render (35f, m_v2TitlePos.Y);
        }

        /// <summary>
        /// Like RenderMainAnimation but with the final title sprite and the fader on top, so the
        /// fade started on leaving shows as the layers slide away.
        /// </summary>
        private void RenderMainOut ()
        {
	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Sky));
	        EditorBankSprite.Render (0f, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_FarBuildings));
	        EditorBankSprite.Render (m_v2MainFarPos.X, m_v2MainFarPos.Y);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_MiddleBuildings));
	        EditorBankSprite.Render (m_vMainMiddlePos.X, m_vMainMiddlePos.Y);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_FrontBuildings));
	        EditorBankSprite.Render (m_v2MainFrontPos.X, m_v2MainFrontPos.Y);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_ZombieFront));
	        EditorBankSprite.Render (m_v2MainZombiesFrontPos.X, m_v2MainZombiesFrontPos.Y);

            EditorBankSprite.Initialise(m_EditorBank.GetSprite((int)eFETextureEnum.eMenu_Title4));
	        EditorBankSprite.Render (35f, m_v2TitlePos.Y);
	
	        AppMain.GlobalFader.Render ();
        }

        /// <summary>
        /// Same layers as RenderMainOut but without the fader overlay, matching that the fader is
        /// not advanced in this state.
        /// </summary>
        private void RenderNewGameIn ()
        {
	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Sky));
	        EditorBankSprite.Render (0f, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_FarBuildings));
	        EditorBankSprite.Render (m_v2MainFarPos.X, m_v2MainFarPos.Y);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_MiddleBuildings));
	        EditorBankSprite.Render (m_vMainMiddlePos.X, m_vMainMiddlePos.Y);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_FrontBuildings));
	        EditorBankSprite.Render (m_v2MainFrontPos.X, m_v2MainFrontPos.Y);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_ZombieFront));
	        EditorBankSprite.Render (m_v2MainZombiesFrontPos.X, m_v2MainZombiesFrontPos.Y);
	
		    EditorBankSprite.Initialise( m_EditorBank.GetSprite( (int) eFETextureEnum.eMenu_Title4));
	        EditorBankSprite.Render (35f, m_v2TitlePos.Y);
        }

        /// <summary>
        /// Draws the sky and the erase prompt. The highlighted choice is drawn at scale 1 and 10
        /// units higher (Y 140) than the other at scale 0.5 (Y 150); Yes sits at X 200 and No at X
        /// 280, with cancel, confirm and navigate hints along the bottom.
        /// </summary>
        private void RenderNewGame ()
        {
	        Vector2 v;
	        v= new Vector2();
	        v.X = k_fCenter;
	        v.Y = 70f;
	
	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Sky));
	        EditorBankSprite.Render (0f, 0f);
	
	        // All four colour components take m_fNewGameAlpha, so the whole prompt fades in
	        // together.
	        GameFontRed.Instance.SetColour( new Vector4(m_fNewGameAlpha));
	        GameFontRed.Instance.StartBatch();
	
		    string strTranslation = TranslationManager.GetTranslation(ETranslationEntry.eTE_EraseMessage);
			GameFontRed.Instance.PrintScaled(ref strTranslation, ref v, ETextJustification.eTJ_Centre, 0.4f);

	        v.Y = 180f;

	        if (m_bResetSelected)
	        {
		        v.X = 200f;
		        v.Y = 140f;
			    strTranslation = TranslationManager.GetTranslation(ETranslationEntry.eTE_Yes);
				GameFontRed.Instance.PrintScaled(ref strTranslation, ref v, ETextJustification.eTJ_Centre, 1f);

		        v.Y = 150f;
		        v.X = 280f;
			    strTranslation = TranslationManager.GetTranslation(ETranslationEntry.eTE_No);
				GameFontRed.Instance.PrintScaled(ref strTranslation, ref v, ETextJustification.eTJ_Centre, 0.5f);
	        }
	        else
	        {
		        v.Y = 150f;
		        v.X = 200f;
			    strTranslation = TranslationManager.GetTranslation(ETranslationEntry.eTE_Yes);
				GameFontRed.Instance.PrintScaled(ref strTranslation, ref v, ETextJustification.eTJ_Centre, 0.5f);

		        v.Y = 140f;
		        v.X = 280f;
			    strTranslation = TranslationManager.GetTranslation(ETranslationEntry.eTE_No);
				GameFontRed.Instance.PrintScaled(ref strTranslation, ref v, ETextJustification.eTJ_Centre, 1f);
	        }

	        v.X = 477f;
	        v.Y = 232f;
	        strTranslation = TranslationManager.GetTranslation(ETranslationEntry.eTE_Cancel);
			GameFontRed.Instance.PrintScaled(ref strTranslation, ref v, ETextJustification.eTJ_Right, 0.4f);
			
	        v.X = 477f;
	        v.Y = 250f;
	        strTranslation = TranslationManager.GetTranslation(ETranslationEntry.eTE_Confirm);
			GameFontRed.Instance.PrintScaled(ref strTranslation, ref v, ETextJustification.eTJ_Right, 0.4f);

	        v.X = 10f;
	        v.Y = 250f;
	        strTranslation = TranslationManager.GetTranslation(ETranslationEntry.eTE_Navigate);
			GameFontRed.Instance.PrintScaled(ref strTranslation, ref v, ETextJustification.eTJ_Left, 0.4f);
	
	        GameFontRed.Instance.RenderBatch();
        }

        /// <summary>
        /// Draws only the sky and the fader, so the prompt text disappears as soon as Yes is
        /// confirmed.
        /// </summary>
        private void RenderNewGameOut ()
        {
	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Sky));
	        EditorBankSprite.Render (0f, 0f);

	        AppMain.GlobalFader.Render ();
        }

        /// <summary>
        /// Draws the sky and then the five options layers back to front at their sliding offsets;
        /// layers 1 and 5 move vertically and layers 2 to 4 horizontally.
        /// </summary>
        private void RenderOptionsIn ()
        {
	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int)eFETextureEnum.eMenu_Sky));
	        EditorBankSprite.Render (0f, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Options1));
	        EditorBankSprite.Render (0f, m_v2OptionsBackPos.Y, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Options2));
	        EditorBankSprite.Render (m_vOptionsZombiesBackPos.X, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Options3));
	        EditorBankSprite.Render (m_v2OptionsZombiesFrontPos.X, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Options4));
	        EditorBankSprite.Render (m_v2OptionsPolicePos.X, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Options5));
	        EditorBankSprite.Render (0f, m_v2OptionsHandPos.Y, 0f);
        }

        /// <summary>
        /// Draws the settled options screen as the sky plus eMenu_EMPTYANIM, then the volume bars
        /// and text under an ambient colour equal to m_fOptionsAlpha so they fade in. AmbientColour
        /// is set back to Vector4.One at the end so the faded value does not carry over to later
        /// drawing.
        /// </summary>
        private void RenderOptions ()
        {
	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Sky));
	        EditorBankSprite.Render (0f, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_EMPTYANIM));
	        EditorBankSprite.Render (0f, 0f);

	        Graphics.AmbientColour = new Vector4(m_fOptionsAlpha);
	
	        if (m_iOptionsVolumeSFX > 0)
	        {
		        // Volume v from 1 to 10 picks the bar sprite v - 1 places after eMenu_OptionsSFX1,
		        // so 7 gives SFX1 plus 6; at 0 no bar is drawn, which also keeps the offset from
		        // going negative.
		        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_OptionsSFX1 + (m_iOptionsVolumeSFX - 1)));
		        EditorBankSprite.Render (170f, 55f);
	        }

	        if (m_iOptionsVolumeMusic > 0)
	        {
		        // Music bars use the same mapping from eMenu_OptionsMusic1, placed at Y 95 beside
		        // the Music label at Y 90.
		        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_OptionsMusic1 + (m_iOptionsVolumeMusic - 1)));
		        EditorBankSprite.Render (170f, 95f);
	        }
	
	        RenderOptionsText ();
	
	        Graphics.AmbientColour = Vector4.One;
        }

        /// <summary>
        /// Same layering as RenderOptionsIn, used for every way out of options; for the stats and
        /// tutorial exits Render adds the fader on top.
        /// </summary>
        private void RenderOptionsOut ()
        {
	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Sky));
	        EditorBankSprite.Render (0f, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Options1));
	        EditorBankSprite.Render (0f, m_v2OptionsBackPos.Y);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Options2));
	        EditorBankSprite.Render (m_vOptionsZombiesBackPos.X, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Options3));
	        EditorBankSprite.Render (m_v2OptionsZombiesFrontPos.X, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Options4));
	        EditorBankSprite.Render (m_v2OptionsPolicePos.X, 0f);

	        EditorBankSprite.Initialise (m_EditorBank.GetSprite ((int) eFETextureEnum.eMenu_Options5));
	        EditorBankSprite.Render (0f, m_v2OptionsHandPos.Y, 0f);
        }

	    /// <summary>
	    /// Prints the four main-menu entries centred at X 240. The entry under the cursor is drawn
	    /// at k_fSelectionScale (0.75) and 5 units higher than its resting Y of 150, 180, 210 or
	    /// 240, so entry 2 sits at 205 instead of 210. Confirm and navigate hints follow; this
	    /// screen shows no cancel hint.
	    /// </summary>
	    private void RenderText () 
	    {
		    // v is a struct local with no initialiser; X and Y are both assigned before it is
		    // first passed by ref.
		    Vector2 v;
		    v.X = k_fCenter;
		
            GameFontRed.Instance.StartBatch();
		
            GameFontRed.Instance.SetColour(new Vector4(m_fMainAlpha));
		
            if (m_iCurrentSelection== 0)
		    {
                v.Y = 145f;
                GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_NewGame), ref v, ETextJustification.eTJ_Centre, k_fSelectionScale);
		    }
		    else
		    {
                v.Y = 150f;
                GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_NewGame), ref v, ETextJustification.eTJ_Centre, 0.5f);
		    }
		    
		    if (m_iCurrentSelection== 1)
		    {
		        v.Y = 175f;
                GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_ContinueMain), ref v, ETextJustification.eTJ_Centre, k_fSelectionScale);
		    }
		    else
		    {
		        v.Y = 180f;
                GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_ContinueMain), ref v, ETextJustification.eTJ_Centre, 0.5f);
		    }
		    
		    if (m_iCurrentSelection == 2)
		    {
			    v.Y = 205f;
                GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Options), ref v, ETextJustification.eTJ_Centre, k_fSelectionScale);
		    }
		    else
		    {
			    v.Y = 210f;
                GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Options), ref v, ETextJustification.eTJ_Centre, 0.5f);
		    }
		
            if (m_iCurrentSelection == 3)
		    {
			    v.Y = 235f;
			    GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Scenes), ref v, ETextJustification.eTJ_Centre, k_fSelectionScale);
		    }
		    else
		    {
			    v.Y = k_fCenter;
                GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Scenes), ref v, ETextJustification.eTJ_Centre, 0.5f);

		    }
		
		    v.X = 477f;
		    v.Y = 250f;
            GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Confirm), ref v, ETextJustification.eTJ_Right, 0.4f);
		    v.X = 10f;
		    v.Y = 250f;
			GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Navigate), ref v, ETextJustification.eTJ_Left, 0.4f);
		
            GameFontRed.Instance.RenderBatch();
	    }

	    /// <summary>
	    /// Prints the five options entries in the order ProcessInputOptions numbers them: SFX and
	    /// Music left-aligned at X 15 (Y 50 and 90), then Stats, Tutorials and Back centred at Y
	    /// 130, 170 and 230. The selected entry is drawn at scale 1 and the others at 0.8, with no
	    /// vertical shift, followed by cancel, confirm and navigate hints.
	    /// </summary>
	    private void RenderOptionsText () 
	    {	
            GameFontRed.Instance.SetColour(new Vector4 (m_fOptionsAlpha));
            GameFontRed.Instance.StartBatch();
		    Vector2 v;

		    v.X = 15f;
		
		    if (m_iOptionsSelection == 0)
		    {
		        v.Y = 50f;
			    GameFontRed.Instance.PrintScaled (TranslationManager.GetTranslation(ETranslationEntry.eTE_SFX), ref v, ETextJustification.eTJ_Left, 1f);
		    }
		    else
		    {
		        v.Y = 50f;
			    GameFontRed.Instance.PrintScaled (TranslationManager.GetTranslation(ETranslationEntry.eTE_SFX), ref v, ETextJustification.eTJ_Left, 0.8f);
		    }
		
		    if (m_iOptionsSelection == 1)
		    {
		        v.Y = 90f;
			    GameFontRed.Instance.PrintScaled (TranslationManager.GetTranslation(ETranslationEntry.eTE_Music), ref v, ETextJustification.eTJ_Left, 1f);
		    }
		    else
		    {
		        v.Y = 90f;
			    GameFontRed.Instance.PrintScaled (TranslationManager.GetTranslation(ETranslationEntry.eTE_Music), ref v, ETextJustification.eTJ_Left, 0.8f);
		    }
		
		    if (m_iOptionsSelection == 2)
		    {
			    v.X = k_fCenter;
			    v.Y = 130f;
                GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Stats), ref v, ETextJustification.eTJ_Centre, 1f);
		    }
		    else
		    {
			    v.X = k_fCenter;
			    v.Y = 130f;
			    GameFontRed.Instance.PrintScaled (TranslationManager.GetTranslation(ETranslationEntry.eTE_Stats), ref v, ETextJustification.eTJ_Centre, 0.8f);
		    }
		
		    if (m_iOptionsSelection == 3)
		    {
			    v.X = k_fCenter;
			    v.Y = 170f;
                GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Tutorials), ref v, ETextJustification.eTJ_Centre, 1f);
		    }
		    else
		    {
			    v.X = k_fCenter;
			    v.Y = 170f;
                GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Tutorials), ref v, ETextJustification.eTJ_Centre, 0.8f);
		    }

		    if (m_iOptionsSelection == 4)
		    {
			    v.X = k_fCenter;
			    v.Y = 230f;
                GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_BackOptions), ref v, ETextJustification.eTJ_Centre, 1f);
		    }
		    else
		    {
			    v.X = k_fCenter;
			    v.Y = 230f;
                GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_BackOptions), ref v, ETextJustification.eTJ_Centre, 0.8f);
		    }

		    v.X = 477f;
		    v.Y = 232f;
            GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Cancel), ref v, ETextJustification.eTJ_Right, 0.4f);
		    v.X = 477f;
		    v.Y = 250f;
            GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Confirm), ref v, ETextJustification.eTJ_Right, 0.4f);
		    v.X = 10f;
		    v.Y = 250f;
            GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Navigate), ref v, ETextJustification.eTJ_Left, 0.4f);
		
            GameFontRed.Instance.RenderBatch();
	    }

        /// <summary>
        /// Requests the state the next Enter starts in instead of eMainIn; Enter uses it once and
        /// then clears it back to eMainIn. Calling it while the front end is already running has no
        /// effect until that Enter.
        /// </summary>
        public void SetCurrentState ( eFrontEndState eState )
        {
	        m_forcedState = eState;
        }

        /// <summary>
        /// True while Yes is highlighted in the erase prompt.
        /// </summary>
        private bool m_bResetSelected;
        /// <summary>
        /// True when the front-end textures and sprite bank are not loaded; gates PreLoad and is
        /// set again by Exit.
        /// </summary>
        private bool m_bTexturesCleared;
        /// <summary>
        /// Main-menu cursor, 0 to 3: new game, continue, options, scenes.
        /// </summary>
        private int m_iCurrentSelection;
        /// <summary>
        /// Volume steps 0 to 10 shown on the options screen and written to GameSettings as tenths.
        /// </summary>
        private int m_iOptionsVolumeSFX;
        private int m_iOptionsVolumeMusic;
        /// <summary>
        /// Options cursor, 0 to 4, reset to 0 each time the options layers finish sliding in.
        /// </summary>
        private int m_iOptionsSelection;

        private EditorBank m_EditorBank;
        
        /// <summary>
        /// Live state driving Update and Render; m_forcedState holds the one-shot start state for
        /// the next Enter.
        /// </summary>
        private eFrontEndState m_frontEndState;
        private eFrontEndState m_forcedState; 
        
        /// <summary>
        /// Time spent in eTitleAnim, compared with kTitleLength and turned into a frame by
        /// RenderTitle.
        /// </summary>
        private float m_fTitleAnimationTime;
        
        /// <summary>
        /// Text fade levels from 0 to 1 for the three text screens; each is set to 0 before its
        /// screen appears and raised by 2 times delta while it is shown.
        /// </summary>
        private float m_fNewGameAlpha;
        private float m_fMainAlpha;
        private float m_fOptionsAlpha;
        
        /// <summary>
        /// Main-menu layer offsets; only Y changes, and X stays 0.
        /// </summary>
        private Vector2 m_v2MainFarPos;
        private Vector2 m_vMainMiddlePos;
        private Vector2 m_v2MainFrontPos;
        private Vector2 m_v2MainZombiesFrontPos;
        private Vector2 m_v2TitlePos;
        
        /// <summary>
        /// Options layer offsets: the back and hands layers move in Y, the zombie and police layers
        /// in X.
        /// </summary>
        private Vector2 m_v2OptionsBackPos;
	    private Vector2 m_vOptionsZombiesBackPos;
	    private Vector2 m_v2OptionsZombiesFrontPos;
	    private Vector2 m_v2OptionsPolicePos;
	    private Vector2 m_v2OptionsHandPos;

    };
}
