/*
 * Shows a horizontally scrolling set of tutorial pages, each a full-screen image with translated
 * captions. SetTutorialPage picks the set and must come before PreLoad. PreLoad loads the shared
 * helper bank once, loads that set's page images into the tutorial texture bank, and records the
 * page count and the first sprite and text indices. Enter resets to the first page and starts a
 * fade in. Each Update reads input, slides the draw offset toward the current page and, once the
 * exit fade ends, switches to the loading scene aimed at the tutorial select screen. Render lays
 * the pages side by side and captions only the settled current page, and Exit releases the page
 * images.
 */
using System;

using Nereid;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;

namespace OMGZ
{
    #region Tutorial Class
    /// <summary>
    /// A single shared instance, so the chosen page set and the loaded bank persist between visits;
    /// Enter resets the page index and scroll offset.
    /// </summary>
    public class Tutorial : Component
    {
        #region Static Single instance of this class
        private static readonly Tutorial _instance = new Tutorial();

        /// <summary>
        /// Returns the sole Instance of the Tutorial class.
        /// </summary>
        public static Tutorial Instance
        {
            get { return _instance; }
        }
        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Default constructor for the Tutorial class.
        /// </summary>
        public Tutorial()
        {
            // Starts with no page set. If PreLoad runs before SetTutorialPage, its switch matches
            // no case, the page count stays 0 and Render draws no pages.
            m_bBack = false;
	        m_tutorialPage = eTutorialPage.eNotSet;
	        m_tutorialTextStart = 0;
            m_pTutorials = new Texture2D[k_iNumTutorials];
        }
        #endregion

        #region Private Data

        /// <summary>
        /// Sized for the largest set, the eight-page gameplay tutorial. The smaller sets fill only
        /// the first three or four slots, and Render reads only slots below m_iTutorialsInScene.
        /// </summary>
        private const int k_iNumTutorials = 8;
        /// <summary>
        /// Scroll speed in units per second. With a frame delta of 1/60 s, the offset moves at most
        /// 25 units per frame.
        /// </summary>
        private const float k_fScrollSpeed = 1500.0f;
        /// <summary>
        /// Set once leaving has been requested. Update then waits for the fader before switching
        /// scene.
        /// </summary>
        private bool m_bBack;
	    /// <summary>
	    /// Bank sprite index of the set's first page. Page i uses m_iAssetStart + i unless the
	    /// gameplay remap in Render overrides it.
	    /// </summary>
	    private int m_iAssetStart;
	    private int m_iCurrentTutorial;
        private int m_iTutorialsInScene;
	    /// <summary>
	    /// Caption entry of the set's first page, offset by the page number in the same way as
	    /// m_iAssetStart.
	    /// </summary>
	    private int m_tutorialTextStart;
	    private eTutorialPage m_tutorialPage;
	    /// <summary>
	    /// Horizontal draw position of page 0. The current page is fully on screen when this equals
	    /// -m_iCurrentTutorial * ScreenWidth.
	    /// </summary>
	    private float m_fCurrentXDraw;
	    /// <summary>
	    /// Sprite bank whose helper nodes mark the caption rectangles on each page.
	    /// </summary>
	    private EditorBank m_pTutorialBank;
	    private Texture2D[] m_pTutorials;
        #endregion

        #region Public Methods

        /// <summary>
        /// Pre-loads game art.
        /// </summary>
        public void PreLoad()
        {
            // The bank is loaded only the first time. The page textures below are reloaded on
            // every PreLoad because Exit unloads their texture bank.
            if (m_pTutorialBank == null)
            {
	            m_pTutorialBank = new EditorBank();
	            m_pTutorialBank.LoadBank("GameData/Tutorial/TutorialBank.edb");
            }
	        // Resetting the count here means a page value that matches no case leaves an empty
	        // tutorial rather than the previous set's count.
	        m_iCurrentTutorial = 0;
	        m_iTutorialsInScene = 0;
	        // Each case loads its images into slots from 0 upward and records the page count and
	        // the starting sprite and caption indices. The gameplay set's eighth image is
	        // Page11.png, not Page8.png, which belongs to the controls set.
	        switch(m_tutorialPage)
	        {
		        case eTutorialPage.eGameplay:
			        m_pTutorials[0] = TextureManager.LoadTexture("GameData/Tutorial/Page1.png",	(int)TextureBanks.eTB_Tutorial, null );
			        m_pTutorials[1] = TextureManager.LoadTexture("GameData/Tutorial/Page2.png",	(int)TextureBanks.eTB_Tutorial, null );
			        m_pTutorials[2] = TextureManager.LoadTexture("GameData/Tutorial/Page3.png",	(int)TextureBanks.eTB_Tutorial, null );
			        m_pTutorials[3] = TextureManager.LoadTexture("GameData/Tutorial/Page4.png",	(int)TextureBanks.eTB_Tutorial, null );
			        m_pTutorials[4] = TextureManager.LoadTexture("GameData/Tutorial/Page5.png",	(int)TextureBanks.eTB_Tutorial, null );
			        m_pTutorials[5] = TextureManager.LoadTexture("GameData/Tutorial/Page6.png",	(int)TextureBanks.eTB_Tutorial, null );
			        m_pTutorials[6] = TextureManager.LoadTexture("GameData/Tutorial/Page7.png",	(int)TextureBanks.eTB_Tutorial, null );
			        m_pTutorials[7] = TextureManager.LoadTexture("GameData/Tutorial/Page11.png",(int)TextureBanks.eTB_Tutorial, null );
			        m_tutorialTextStart = (int)ETranslationEntry.eTE_GameplayTutorial1;
			        m_iTutorialsInScene = 8;
			        m_iAssetStart = (int)Assets.Tutorial.Tut1;
			        break;
		        case eTutorialPage.eControls:
			        m_pTutorials[0] = TextureManager.LoadTexture("GameData/Tutorial/Page8.png",	(int)TextureBanks.eTB_Tutorial, null );
			        m_pTutorials[1] =TextureManager.LoadTexture("GameData/Tutorial/Page9.png",	(int)TextureBanks.eTB_Tutorial, null );
			        m_pTutorials[2] = TextureManager.LoadTexture("GameData/Tutorial/Page10.png",	(int)TextureBanks.eTB_Tutorial, null );
			        m_tutorialTextStart = (int)ETranslationEntry.eTE_ControlTutorial1;
			        m_iTutorialsInScene = 3;
			        m_iAssetStart = (int)Assets.Tutorial.Tut9;
			        break;
		        case eTutorialPage.eLevelSelectTutorial:
			        m_pTutorials[0] = TextureManager.LoadTexture("GameData/Tutorial/Page12.png",(int)TextureBanks.eTB_Tutorial, null );
			        m_pTutorials[1] = TextureManager.LoadTexture("GameData/Tutorial/Page13.png",(int)TextureBanks.eTB_Tutorial, null );
			        m_pTutorials[2] = TextureManager.LoadTexture("GameData/Tutorial/Page14.png",(int)TextureBanks.eTB_Tutorial, null );
			        m_pTutorials[3] = TextureManager.LoadTexture("GameData/Tutorial/Page15.png",(int)TextureBanks.eTB_Tutorial, null );
			        m_tutorialTextStart = (int)ETranslationEntry.eTE_LevelSelectTutorial1;
			        m_iTutorialsInScene = 4;
			        m_iAssetStart = (int)Assets.Tutorial.Tut12;
			        break;
		        case eTutorialPage.eUpgrades:
			        m_pTutorials[0] = TextureManager.LoadTexture("GameData/Tutorial/Page16.png",(int)TextureBanks.eTB_Tutorial, null );
			        m_pTutorials[1] = TextureManager.LoadTexture("GameData/Tutorial/Page17.png",(int)TextureBanks.eTB_Tutorial, null );
			        m_pTutorials[2] = TextureManager.LoadTexture("GameData/Tutorial/Page18.png",(int)TextureBanks.eTB_Tutorial, null );
			        m_tutorialTextStart = (int)ETranslationEntry.eTE_Upgrades1;
			        m_iAssetStart = (int)Assets.Tutorial.Tut16;
			        m_iTutorialsInScene = 3;
			        break;
	        }
	
        }

        /// <summary>
        /// Enter function.
        /// </summary>
        public void Enter()
        {
            m_bBack = false;
            m_iCurrentTutorial = 0;
            m_fCurrentXDraw = 0.0f;
            // m_bBack is cleared first so an exit request left over from the last visit cannot
            // switch scene straight away. Then the global fader starts toward 0 for the fade in.
            AppMain.GlobalFader.SetFadeValue(0.0f, 2.0f);
        }

        /// <summary>
        /// Exit function.
        /// </summary>
        public void Exit()
        {
            // Releases the tutorial texture bank holding the page images. The EditorBank field is
            // kept for the next visit.
            TextureManager.Unload((int)TextureBanks.eTB_Tutorial);		
        }

        //! Update function
        /*! \param fDeltaTime the difference in time since the last update, as a factor of seconds */
        public void Update(float fDeltaTime)
        {
	        // Input is read first so a page change this frame already moves the scroll target
	        // below.
	        ProcessInput();

	        // Slides the offset toward the current page's target by a step of fDeltaTime *
	        // k_fScrollSpeed. On page 2 the target is -2 * ScreenWidth.
	        m_fCurrentXDraw = Utility.Seek(m_fCurrentXDraw, m_iCurrentTutorial * -Graphics.ScreenWidth, fDeltaTime * k_fScrollSpeed);

	        AppMain.GlobalFader.Update(fDeltaTime);
	        // Leaving waits for the exit fade started in ProcessInput to end before the scene
	        // switch.
	        if(m_bBack)
	        {
		        if(!AppMain.GlobalFader.IsFading())
		        {
			        LoadingScene.SetTargetLoad(eTargetLoad.eTutorialSelect);
			        SceneManager.SetComponent(LoadingScene.Instance);
		        }
	        }
	        else if(m_iCurrentTutorial == m_iTutorialsInScene -1)
	        {
		        if (AppMain.GlobalFader.GetFade() == 1.0f)
		        {
			        LoadingScene.SetTargetLoad(eTargetLoad.eTutorialSelect);
			        SceneManager.SetComponent(LoadingScene.Instance);
		        }
	        }
        }

        //! Render function
        public void Render()
        {
	        // A local copy advances one screen width per page, so page i is drawn at
	        // m_fCurrentXDraw + i * ScreenWidth.
	        float fCurrentXDraw = m_fCurrentXDraw;
            Vector4 textArea = new Vector4(m_fCurrentXDraw + 5.0f, 5.0f, m_fCurrentXDraw + 475.0f, 268.0f);
	        for(int i = 0; i < m_iTutorialsInScene; ++i)
	        {
		        Background.Render(m_pTutorials[i], fCurrentXDraw, 0.0f, 0.0f);
		        fCurrentXDraw += Graphics.ScreenWidth;

		        // By default page i uses the i-th sprite and caption after the set's start
		        // indices.
		        int spriteIndex = m_iAssetStart +i;
		        int textIndex = m_tutorialTextStart + i;
		        // In the gameplay set, pages 2 to 7 take explicit Tut3 to Tut8 sprites and
		        // GameplayTutorial3 to GameplayTutorial8 captions instead of start + i. Only the
		        // first two pages rely on consecutive numbering.
		        if(m_tutorialPage == eTutorialPage.eGameplay)
		        {
			        switch(i)
			        {
				        case 2:
					        spriteIndex = (int)Assets.Tutorial.Tut3;
					        textIndex = (int)ETranslationEntry.eTE_GameplayTutorial3;
					        break;
				        case 3:
					        spriteIndex = (int)Assets.Tutorial.Tut4;
					        textIndex = (int)ETranslationEntry.eTE_GameplayTutorial4;
					        break;
				        case 4:
					        spriteIndex = (int)Assets.Tutorial.Tut5;
					        textIndex = (int)ETranslationEntry.eTE_GameplayTutorial5;
					        break;
				        case 5:
					        spriteIndex = (int)Assets.Tutorial.Tut6;
					        textIndex = (int)ETranslationEntry.eTE_GameplayTutorial6;
					        break;
				        case 6:
					        spriteIndex = (int)Assets.Tutorial.Tut7;
					        textIndex = (int)ETranslationEntry.eTE_GameplayTutorial7;
					        break;
				        case 7:
					        spriteIndex = (int)Assets.Tutorial.Tut8;
					        textIndex = (int)ETranslationEntry.eTE_GameplayTutorial8;
					        break;
			        }
		        }

		        // Both font batches are begun for each page. The small font batch is rendered
		        // inside the loop only for the current page; the red batch is rendered after the
		        // loop.
		        GameFontRed.Instance.StartBatch();
		        GameFontSmall.Instance.StartBatch();
		        Nereid.SpriteDescriptor editorSprite = m_pTutorialBank.GetSprite(spriteIndex);
		        // Captions appear only on the current page, and only when the offset equals its
		        // target exactly. That page then sits at x 0, so helper positions are used as
		        // screen coordinates with no offset added.
		        if(i == m_iCurrentTutorial && m_fCurrentXDraw == m_iCurrentTutorial * -Graphics.ScreenWidth)
		        {
			        // The Tut2 page has two caption rectangles, filled with entries textIndex and
			        // textIndex + 1.
			        if(spriteIndex == (int)Assets.Tutorial.Tut2)
			        {
				        // Each rectangle comes from a pair of helper nodes. The first node gives X
				        // and Y, and Z and W are the second node's position minus the first. Nodes
				        // at (10, 20) and (210, 80) give Z 200 and W 60.
				        Nereid.HelperTypes.GenericNode nodeOne = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(0);
				        Nereid.HelperTypes.GenericNode nodeTwo = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(1);
				        textArea.X = nodeOne.Position.X;
				        textArea.Y = nodeOne.Position.Y;
				        textArea.Z = nodeTwo.Position.X - nodeOne.Position.X;
				        textArea.W = nodeTwo.Position.Y - nodeOne.Position.Y;
				        GameFontSmall.Instance.Print(TranslationManager.GetTranslation((ETranslationEntry)textIndex), ref textArea, ETextJustification.eTJ_Left);
				        nodeOne = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(2);
				        nodeTwo = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(3);
				        textArea.X = nodeOne.Position.X;
				        textArea.Y = nodeOne.Position.Y;
				        textArea.Z = nodeTwo.Position.X - nodeOne.Position.X;
				        textArea.W = nodeTwo.Position.Y - nodeOne.Position.Y;
				        GameFontSmall.Instance.Print(TranslationManager.GetTranslation((ETranslationEntry)textIndex + 1), ref textArea, ETextJustification.eTJ_Left);
			        }
			        else if(spriteIndex == (int)Assets.Tutorial.Tut6)
			        {
				        Nereid.HelperTypes.GenericNode nodeOne = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(0);
				        Nereid.HelperTypes.GenericNode nodeTwo = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(1);
				        textArea.X = nodeOne.Position.X;
				        textArea.Y = nodeOne.Position.Y;
				        textArea.Z = nodeTwo.Position.X - nodeOne.Position.X;
				        textArea.W = nodeTwo.Position.Y - nodeOne.Position.Y;
				        GameFontSmall.Instance.Print(TranslationManager.GetTranslation((ETranslationEntry)textIndex), ref textArea, ETextJustification.eTJ_Left);
				        nodeOne = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(2);
				        nodeTwo = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(3);
				        textArea.X = nodeOne.Position.X;
				        textArea.Y = nodeOne.Position.Y;
				        textArea.Z = nodeTwo.Position.X - nodeOne.Position.X;
				        textArea.W = nodeTwo.Position.Y - nodeOne.Position.Y;
				        GameFontSmall.Instance.Print(TranslationManager.GetTranslation((ETranslationEntry)textIndex + 1), ref textArea, ETextJustification.eTJ_Left);
				        nodeOne = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(4);
				        nodeTwo = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(5);
				        textArea.X = nodeOne.Position.X;
				        textArea.Y = nodeOne.Position.Y;
				        textArea.Z = nodeTwo.Position.X - nodeOne.Position.X;
				        textArea.W = nodeTwo.Position.Y - nodeOne.Position.Y;
				        GameFontSmall.Instance.Print(TranslationManager.GetTranslation((ETranslationEntry)textIndex + 2), ref textArea, ETextJustification.eTJ_Left);
				        nodeOne = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(6);
				        nodeTwo = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(7);
				        textArea.X = nodeOne.Position.X;
				        textArea.Y = nodeOne.Position.Y;
				        textArea.Z = nodeTwo.Position.X - nodeOne.Position.X;
				        textArea.W = nodeTwo.Position.Y - nodeOne.Position.Y;
				        GameFontSmall.Instance.Print(TranslationManager.GetTranslation((ETranslationEntry)textIndex + 3), ref textArea, ETextJustification.eTJ_Left);
			        }
			        else if(spriteIndex == (int)Assets.Tutorial.Tut7)
			        {
				        Nereid.HelperTypes.GenericNode nodeOne = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(0);
				        Nereid.HelperTypes.GenericNode nodeTwo = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(1);
				        textArea.X = nodeOne.Position.X;
				        textArea.Y = nodeOne.Position.Y;
				        textArea.Z = nodeTwo.Position.X - nodeOne.Position.X;
				        textArea.W = nodeTwo.Position.Y - nodeOne.Position.Y;
				        GameFontSmall.Instance.Print(TranslationManager.GetTranslation((ETranslationEntry)textIndex), ref textArea, ETextJustification.eTJ_Left);
				        nodeOne = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(2);
				        nodeTwo = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(3);
				        textArea.X = nodeOne.Position.X;
				        textArea.Y = nodeOne.Position.Y;
				        textArea.Z = nodeTwo.Position.X - nodeOne.Position.X;
				        textArea.W = nodeTwo.Position.Y - nodeOne.Position.Y;
				        GameFontSmall.Instance.Print(TranslationManager.GetTranslation((ETranslationEntry)textIndex + 1), ref textArea, ETextJustification.eTJ_Left);
				        nodeOne = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(4);
				        nodeTwo = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(5);
				        textArea.X = nodeOne.Position.X;
				        textArea.Y = nodeOne.Position.Y;
				        textArea.Z = nodeTwo.Position.X - nodeOne.Position.X;
				        textArea.W = nodeTwo.Position.Y - nodeOne.Position.Y;
				        GameFontSmall.Instance.Print(TranslationManager.GetTranslation((ETranslationEntry)textIndex + 2), ref textArea, ETextJustification.eTJ_Left);
			        }
			        else
			        {
				        Nereid.HelperTypes.GenericNode nodeOne = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(0);
				        Nereid.HelperTypes.GenericNode nodeTwo = (Nereid.HelperTypes.GenericNode) editorSprite.GetHelper(1);
				        textArea.X = nodeOne.Position.X;
				        textArea.Y = nodeOne.Position.Y;
				        textArea.Z = nodeTwo.Position.X - nodeOne.Position.X;
				        textArea.W = nodeTwo.Position.Y - nodeOne.Position.Y;
				        GameFontSmall.Instance.Print(TranslationManager.GetTranslation((ETranslationEntry)textIndex), ref textArea, ETextJustification.eTJ_Left);
			        }
			        GameFontSmall.Instance.RenderBatch();
		        }
	        }
	        // Back and Continue labels are printed on every frame, right-aligned at x 477, 18
	        // units apart, at 0.4 scale.
	        Vector2 position = new Vector2(477.0f, 232.0f);
            GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Back), ref position, ETextJustification.eTJ_Right,0.4f);
            position.Y += 18;
	        GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Continue), ref position, ETextJustification.eTJ_Right, 0.4f);
	        GameFontRed.Instance.RenderBatch();


	        // The fader is drawn last so it covers the pages, captions and labels.
	        AppMain.GlobalFader.Render();
        }

        /// <summary>
        /// Processes user input.
        /// </summary>
        private void ProcessInput()
        {
	        // Circle starts leaving from any page. The method does not return here, so Right,
	        // Cross or Left in the same frame still change the page.
	        if (Input.IsKeyDown(GamePadButtons.Circle))
	        {
		        m_bBack = true;
		        AppMain.GlobalFader.SetFadeValue(1.0f, 2.0f);
	        }
	        // Right or Cross moves to the next page. On the last page they start the same exit
	        // fade as Circle instead.
	        if (Input.IsKeyDown(GamePadButtons.Right) ||Input.IsKeyDown(GamePadButtons.Cross))
	        {
		        if( m_iCurrentTutorial < m_iTutorialsInScene -1)
			        m_iCurrentTutorial++;
		        else if(m_iCurrentTutorial == m_iTutorialsInScene -1)
		        {
			        m_bBack = true;
			        AppMain.GlobalFader.SetFadeValue(1.0f, 2.0f);
		        }
	        }
	        // Left steps back one page, never below page 0.
	        if (Input.IsKeyDown(GamePadButtons.Left))
	        {
		        if(m_iCurrentTutorial > 0)
			        m_iCurrentTutorial--;
	        }
        }
        #endregion

        #region Accessors
        //! Sets the tutorial page
        /*! \param _page the page to be displayed */
        public void SetTutorialPage( eTutorialPage _page)
        {
	        // The value is only stored here. It takes effect at the next PreLoad, which chooses
	        // images and indices from it.
	        m_tutorialPage = _page;
        }
        #endregion
    }
    #endregion
}
