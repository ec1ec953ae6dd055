/*
 * Runs one playable level as a scene component. LoadBackgroundTexture picks the level and loads
 * its background, PreLoad loads the UI bank and player and caches text positions from the bank's
 * helper nodes, LoadLevel builds the object list from the level grid's data, and Enter starts the
 * fade-in and music. Each frame Update reads the pad in ProcessInput and then dispatches on
 * m_eCurrentState, and Render draws the screen for that same state. Play moves from eEnter through
 * eInProgress to eOver, where LevelCompletion tallies kills once, grades the completion percentage
 * into bronze, silver, gold or platinum bands, and pays and saves rewards while the results screen
 * counts them up. From eOver or ePaused the player can restart (eRestartIn, then RestartLevel back
 * to eEnter) or leave (eExiting), which unloads the level and hands control to the loading scene.
 */
using System;
using Nereid;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Nereid.HelperTypes;

namespace OMGZ
{
    /// <summary>
    /// Shared through Instance, and every method works on the fields below. LoadBackgroundTexture
    /// and PreLoad must run before LoadLevel, because LoadLevel uses m_BackgroundTexture, m_Player
    /// and m_iCurrentLevel. Render needs the overlay bank that LoadLevel creates.
    /// </summary>
    public class LevelScene : Component
    {
        /// <summary>
        /// True only while ProcessInput sees R pressed in the current frame; other code reads it
        /// through IsZombieVisionActive.
        /// </summary>
        private bool m_bZombieVisionActive;
        /// <summary>
        /// Guards LevelCompletion so it runs only once per stay in eOver. LoadLevel, RestartLevel
        /// and Enter clear it.
        /// </summary>
        private bool m_bLevelOver;
        /// <summary>
        /// Set only when the player quits from the pause menu; it stops UpdateLevelExiting from
        /// choosing an ending cut scene.
        /// </summary>
        private bool m_bQuitRequest;
        /// <summary>
        /// Drives both Update and Render dispatch, and ProcessInput also rewrites it before the
        /// state's update runs.
        /// </summary>
        private eLevelState m_eCurrentState;
        /// <summary>
        /// Total objects minus those counted dead this frame, shown in the HUD. Barrels count as
        /// dead from the start, so a level with 13 objects, 2 of them barrels, shows 11 before any
        /// shot.
        /// </summary>
        private int m_iZombiesAlive;
        /// <summary>
        /// Zeroed at level start, then recounted by LevelCompletion as dead, dying or stunned
        /// objects plus every barrel; that count divided by the total gives the completion
        /// percentage.
        /// </summary>
        private int m_iZombiesKilled;
        /// <summary>
        /// Current chain length. IncrementChain raises it, and UpdateLevelInProgress zeroes it
        /// after 2 seconds pass with neither IncrementChain nor RenewChain being called.
        /// </summary>
        private int m_iChain;
        /// <summary>
        /// Channel of the money-counter sound effect, or -1 when none has been started since Enter.
        /// </summary>
        private int m_iMoneyChannel;
        /// <summary>
        /// Level index set by LoadBackgroundTexture or SetCurrentLevel; LoadLevel uses it to pick
        /// the level grid and build the overlay bank file name.
        /// </summary>
        private uint m_iCurrentLevel;
        /// <summary>
        /// Base object count taken straight from the level data's m_iZombieCount.
        /// </summary>
        private uint m_iZombiesInScene;
        /// <summary>
        /// Base count plus the ZombieManager population increase for each object type the level
        /// contains. For example, a base of 10 with plain and fat present and increases of 2 and 1
        /// gives 13. This value is the total used for the end-of-level checks and for completion.
        /// </summary>
        private uint m_iZombiesInSceneWithUpgrades;

        /// <summary>
        /// Created when the type initialises and returned by Instance.
        /// </summary>
        static private readonly LevelScene _instance = new LevelScene();

        /// <summary>
        /// Because the limit is zero, LevelCompletion runs on the first eOver update after state
        /// time has accumulated above zero.
        /// </summary>
        static float k_fLevelOverLimit = 0.0f;
        /// <summary>
        /// Step per second passed to Utility.Seek when raising the results-screen alpha toward 1.
        /// </summary>
        static float k_fFadeSpeed = 0.9f;
        /// <summary>
        /// Step per second for the progress bar and for every reward and kill counter on the
        /// results screen.
        /// </summary>
        static float k_fBarIncrementSpeed = 20.0f;
        /// <summary>
        /// Seconds without a chain event before the chain is recorded and reset.
        /// </summary>
        static float k_fChainReset = 2.0f;
        /// <summary>
        /// Step per second for the on-screen chain number as it chases m_iChain.
        /// </summary>
        static float k_fChainSeekSpeed = 30.0f;
        /// <summary>
        /// The progress bar is drawn only above this percentage, and it fills across the remaining
        /// 40 points.
        /// </summary>
        static float k_fMinPercent = 60.0f;
        /// <summary>
        /// Clip distance per completion point above 60. At 100% the clip is 40 × 8.4 = 336.
        /// </summary>
        static float k_fOnePercent = 8.4f;

        /// <summary>
        /// Displayed chain value; it trails m_iChain through Utility.Seek and is truncated to an
        /// int when printed.
        /// </summary>
        float m_iChainRender;
        float m_fChainReset;
        /// <summary>
        /// Results-screen kill counters, one per object type. They start at zero and seek toward
        /// the matching targets set in LevelCompletion.
        /// </summary>
        float m_iPlainKilled;
        float m_iFatKilled;
        float m_iPoliceKilled;
        float m_iRifleKilled;
        float m_iBiliousKilled;
        /// <summary>
        /// Kill totals per type counted by LevelCompletion. The barrel target is counted but has no
        /// matching counter or screen position.
        /// </summary>
        float m_iPlainKilledTarget;
        float m_iFatKilledTarget;
        float m_iPoliceKilledTarget;
        float m_iRifleKilledTarget;
        float m_iBiliousKilledTarget;
        float m_iBarrelKilledTarget;
        /// <summary>
        /// Money shown on the results screen. It counts up from 0 toward m_iRewardTarget, the sum
        /// paid this run.
        /// </summary>
        float m_iReward;
        float m_iRewardTarget;
        /// <summary>
        /// Each tier's shown value and target start equal to the level's reward amount, so a tier
        /// left alone displays that amount unchanged. A tier paid this run gets target 0, so its
        /// figure counts down while m_iReward counts up. A tier earned on an earlier run is zeroed
        /// outright.
        /// </summary>
        float m_iBronzeReward;
        float m_iBronzeRewardTarget;
        float m_iSilverReward;
        float m_iSilverRewardTarget;
        float m_iGoldReward;
        float m_iGoldRewardTarget;
        float m_iPlatinumReward;
        float m_iPlatinumRewardTarget;
        /// <summary>
        /// Time spent in eOver. It is reset only by Enter, not by LoadLevel or RestartLevel.
        /// </summary>
        float m_fStateTime;
        /// <summary>
        /// Alpha for the results panel and its text. Counters start moving once it passes 0.95, and
        /// input is accepted only once it equals 1.0.
        /// </summary>
        float m_fLevelOverAlpha;
        /// <summary>
        /// Percentage from LevelCompletion, clamped to 100. It sets the bar length, the ending
        /// cut-scene check, and the saved best.
        /// </summary>
        float m_fCompletionPercent;
        /// <summary>
        /// Bar fill in points above 60, seeking toward m_fCompletionPercent - 60.
        /// </summary>
        float m_fBarRenderPercent;

        /// <summary>
        /// Screen positions copied once in PreLoad from helper nodes in the LevelUI bank's
        /// LevelOver and LevelStats sprites.
        /// </summary>
        Vector2 m_v2BulletRenderPosition;
        Vector2 m_v2ZombieCountRenderPosition;
        Vector2 m_v2TitleRenderPosition;
        Vector2 m_v2MoneyRewardPosition;
        Vector2 m_v2PlatinumAwardPosition;
        Vector2 m_v2GoldAwardPosition;
        Vector2 m_v2SilverAwardPosition;
        Vector2 m_v2BronzeAwardPosition;
        Vector2 m_v2PlainKilledPosition;
        Vector2 m_v2FatKilledPosition;
        Vector2 m_v2PoliceKilledPosition;
        Vector2 m_v2RiflemanKilledPosition;
        Vector2 m_v2BiliousKilledPosition;

        /// <summary>
        /// Owns every object in the level: it is filled by ZombieManager, updated and
        /// collision-tested each frame, and scanned by LevelCompletion.
        /// </summary>
        NoduleList<GameObject> m_WorldList;
        /// <summary>
        /// Render lists that only set draw order. The AddTo*RenderList methods move nodules into
        /// them, and they are emptied together with the world list.
        /// </summary>
        NoduleList<GameObject> m_LiveList;
        NoduleList<GameObject> m_DyingList;
        NoduleList<GameObject> m_DeadList;

        /// <summary>
        /// Per-level data from m_LevelGrid. It supplies counts, seed, player start, shots, reward
        /// amounts and level links.
        /// </summary>
        LevelData m_LevelData;
        LevelGrid m_LevelGrid;
        /// <summary>
        /// Created once in PreLoad and reused for every level; Reset and SetPosition prepare it in
        /// LoadLevel and RestartLevel.
        /// </summary>
        Player m_Player;

        /// <summary>
        /// Held in the background texture bank; replaced by LoadBackgroundTexture and unloaded by
        /// UnloadLevel.
        /// </summary>
        Texture2D m_BackgroundTexture;
        /// <summary>
        /// LevelUI bank loaded once in PreLoad and used for HUD, pause and results sprites.
        /// </summary>
        EditorBank m_LevelBank;
        /// <summary>
        /// Per-level overlay sprites, reloaded in LoadLevel from a file named by m_iCurrentLevel.
        /// </summary>
        EditorBank m_OverlayBank;
        
        /// <summary>
        /// Draws the translucent grey wash used under the pause and results screens.
        /// </summary>
        Fader m_Darkener;

        //  Constructor

        public LevelScene()
        {
            m_LevelBank = null;
            m_OverlayBank = null;
            m_BackgroundTexture = null;
            m_Player = null;
            m_LevelData = null;
            m_LevelGrid = null;
            m_iCurrentLevel = 0;

            // The constructor creates only the containers and fader; banks, player and level data
            // stay null until PreLoad and LoadLevel.
            m_Darkener = new Fader(0.0f);

            m_WorldList = new NoduleList<GameObject>();
            m_LiveList = new NoduleList<GameObject>();
            m_DyingList = new NoduleList<GameObject>();
            m_DeadList = new NoduleList<GameObject>();

            m_v2BulletRenderPosition = Vector2.Zero;
            m_v2ZombieCountRenderPosition = Vector2.Zero;
            m_v2TitleRenderPosition = Vector2.Zero;
            m_v2MoneyRewardPosition = Vector2.Zero;
            m_v2PlatinumAwardPosition = Vector2.Zero;
            m_v2GoldAwardPosition = Vector2.Zero;
            m_v2SilverAwardPosition = Vector2.Zero;
            m_v2BronzeAwardPosition = Vector2.Zero;
            m_v2PlainKilledPosition = Vector2.Zero;
            m_v2FatKilledPosition = Vector2.Zero;
            m_v2PoliceKilledPosition = Vector2.Zero;
            m_v2RiflemanKilledPosition = Vector2.Zero;
            m_v2BiliousKilledPosition = Vector2.Zero;
        }

        // Used in menus to load all level data belonging to that specific menu 

        public void PreLoad() 
        {
            // Loads the front-end GUI texture each call; the bank and player below are created
            // only on the first call.
            TextureManager.LoadTexture("GameData/Menu/FrontEnd_GUI.png");

            if (m_LevelBank == null)
            {
                m_LevelBank = new EditorBank();
                m_LevelBank.LoadBank("GameData/Menu/LevelUI.edb");
            }

            if (m_Player == null)
            {
                m_Player = new Player();
                m_Player.PreLoad();
            }

            // Helper nodes are looked up and cast to GenericNode, so both sprites must carry these
            // helpers in the bank data.
            SpriteDescriptor levelOverSprite = m_LevelBank.GetSprite((int)Assets.LevelUI.LevelOver);
            SpriteDescriptor levelStatsSprite = m_LevelBank.GetSprite((int)Assets.LevelUI.LevelStats);
            GenericNode monetaryLocation = (GenericNode)levelOverSprite.GetHelper((int)Assets.LevelOverHelpers.MoneyPosition);
            GenericNode platinumLocation = (GenericNode)levelOverSprite.GetHelper((int)Assets.LevelOverHelpers.PlatinumRewardPos);
            GenericNode goldLocation = (GenericNode)levelOverSprite.GetHelper((int)Assets.LevelOverHelpers.GoldRewardPos);
            GenericNode silverLocation = (GenericNode)levelOverSprite.GetHelper((int)Assets.LevelOverHelpers.SilverRewardPos);
            GenericNode bronzeLocation = (GenericNode)levelOverSprite.GetHelper((int)Assets.LevelOverHelpers.BronzeRewardPos);
            GenericNode plainZombiesKilled = (GenericNode)levelOverSprite.GetHelper((int)Assets.LevelOverHelpers.PlainCountPos);
            GenericNode fatZombiesKilled = (GenericNode)levelOverSprite.GetHelper((int)Assets.LevelOverHelpers.FatCountPos);
            GenericNode policeZombiesKilled = (GenericNode)levelOverSprite.GetHelper((int)Assets.LevelOverHelpers.PoliceCountPos);
            GenericNode rifleZombiesKilled = (GenericNode)levelOverSprite.GetHelper((int)Assets.LevelOverHelpers.RiflemanCountPos);
            GenericNode biliousZombiesKilled = (GenericNode)levelOverSprite.GetHelper((int)Assets.LevelOverHelpers.BiliousCountPos);
            GenericNode titleLocation = (GenericNode)levelOverSprite.GetHelper((int)Assets.LevelOverHelpers.TitleRenderPos);
            GenericNode bulletCountLocation = (GenericNode)levelStatsSprite.GetHelper((int)Assets.LevelStatsHelpers.BulletCount);
            GenericNode zombieCountLocation = (GenericNode)levelStatsSprite.GetHelper((int)Assets.LevelStatsHelpers.ZombieCount);

            // Positions are copied into the fields, so later renders do not go back to the bank's
            // helper nodes.
            Utility.Vector2Copy(ref m_v2TitleRenderPosition, titleLocation.Position);
            Utility.Vector2Copy(ref m_v2MoneyRewardPosition, monetaryLocation.Position);
            Utility.Vector2Copy(ref m_v2PlatinumAwardPosition, platinumLocation.Position);
            Utility.Vector2Copy(ref m_v2GoldAwardPosition, goldLocation.Position);
            Utility.Vector2Copy(ref m_v2SilverAwardPosition, silverLocation.Position);
            Utility.Vector2Copy(ref m_v2BronzeAwardPosition, bronzeLocation.Position);
            Utility.Vector2Copy(ref m_v2PlainKilledPosition, plainZombiesKilled.Position);
            Utility.Vector2Copy(ref m_v2FatKilledPosition, fatZombiesKilled.Position);
            Utility.Vector2Copy(ref m_v2PoliceKilledPosition, policeZombiesKilled.Position);
            Utility.Vector2Copy(ref m_v2RiflemanKilledPosition, rifleZombiesKilled.Position);
            Utility.Vector2Copy(ref m_v2BiliousKilledPosition, biliousZombiesKilled.Position);
            Utility.Vector2Copy(ref m_v2BulletRenderPosition, bulletCountLocation.Position);
            Utility.Vector2Copy(ref m_v2ZombieCountRenderPosition, zombieCountLocation.Position);
        }

        // Called before a level is to be played, prepares all the data for the current level which helps with transitions
        
        public void LoadLevel()
        {
            // The grid is fetched fresh for m_iCurrentLevel, and the level data comes from that
            // grid rather than from LevelManager directly.
            m_LevelGrid = LevelManager.Instance.GetLevelGrid(m_iCurrentLevel);
            m_LevelData = m_LevelGrid.GetLevelData();

            // The uint cast assumes a non-negative count. Upgrades are added only for types whose
            // level count is positive, so a level without fat objects gets no fat increase.
            m_iZombiesInScene = (uint)m_LevelData.m_iZombieCount;
            m_iZombiesInSceneWithUpgrades = m_iZombiesInScene;

            if(m_LevelData.m_iPlainZombieCount > 0)
                m_iZombiesInSceneWithUpgrades += ZombieManager.Instance.GetPlainZombiePopulationIncrease();

            if(m_LevelData.m_iFatZombieCount > 0)
                m_iZombiesInSceneWithUpgrades += ZombieManager.Instance.GetFatZombiePopulationIncrease();

            if (m_LevelData.m_iPoliceZombieCount > 0)
                m_iZombiesInSceneWithUpgrades += ZombieManager.Instance.GetPolicePopulationIncrease();

            if (m_LevelData.m_iRifleZombieCount > 0)
                m_iZombiesInSceneWithUpgrades += ZombieManager.Instance.GetRiflemanPopulationIncrease();

            if (m_LevelData.m_iBilliousZombieCount > 0)
                m_iZombiesInSceneWithUpgrades += ZombieManager.Instance.GetBiliousPopulationIncrease();

            if (m_LevelData.m_iBarrelCount > 0)
                m_iZombiesInSceneWithUpgrades += ZombieManager.Instance.GetBarrelPopulationIncrease();

            // Uses the texture that LoadBackgroundTexture loaded for this level.
            Background.Setup(m_BackgroundTexture);

            // The seed is set before placement, so RandomisePositions repeats the same spots per
            // level until it reseeds at the first barrel.
            Utility.SeedRand(m_LevelData.m_iSeed);

            // The player is placed 18 units right of and below the level's player point on both
            // axes, then reset with the level's starting shots.
            m_Player.SetPosition(m_LevelData.m_playerPoint.X + 18.0f, m_LevelData.m_playerPoint.Y + 18.0f);
            m_Player.Reset(m_LevelData.m_iStartingShots);

            // The overlay bank is rebuilt from the file for the current level index, for example
            // Level_3.edb for level 3.
            m_OverlayBank = null;
            m_OverlayBank = new EditorBank();
            m_OverlayBank.LoadBank("GameData/Level/Overlays/Level_"+ m_iCurrentLevel +".edb");

            // All four lists are cleared before filling, so no object from a previous level
            // remains in any of them.
            m_DyingList.Empty();
            m_DeadList.Empty();
            m_LiveList.Empty();
            m_WorldList.Empty();

            // Fill order sets the world list order, which decides which objects RandomisePositions
            // places before and after its reseed.
            ZombieManager.Instance.FillPlainZombies(m_WorldList, m_LevelData);
            ZombieManager.Instance.FillFatZombies(m_WorldList, m_LevelData);
            ZombieManager.Instance.FillPoliceZombies(m_WorldList, m_LevelData);
            ZombieManager.Instance.FillRiflemanZombies(m_WorldList, m_LevelData);
            ZombieManager.Instance.FillBilliousZombies(m_WorldList, m_LevelData);
            ZombieManager.Instance.FillBarrels(m_WorldList, m_LevelData);

            // Positions are set before AIManager starts the scene.
            RandomisePositions();
            AIManager.Instance.SceneStart();

            // Counters and chain are reset here as well as in Enter, because RestartLevel and
            // LoadLevel can run without Enter.
            m_iPlainKilled = 0.0f;
            m_iFatKilled = 0.0f;
            m_iPoliceKilled = 0.0f;
            m_iRifleKilled = 0.0f;
            m_iBiliousKilled = 0.0f;

            m_iZombiesKilled = 0;

            m_bLevelOver = false;

            m_fLevelOverAlpha = 0.0f;

            // Every load starts in eEnter, which waits on the global fader before play begins.
            m_eCurrentState = eLevelState.eEnter;

            m_fBarRenderPercent = 0.0f;
            m_fChainReset = 0.0f;
            m_iChain = 0;
        }

        // When we leave a level, the overlay and the level textures are released

        private void UnloadLevel()
        {
            // Drops the overlay bank and releases the background texture bank. The UI bank and
            // player are kept for the next level.
            m_OverlayBank = null;

            // The background texture field itself is left as it is; LoadBackgroundTexture replaces
            // it on the next level pick.
            TextureManager.Unload((int)TextureBanks.eTB_Background);
        }

        // After its come back from the loading screen, it restarts the level but this time
        // Does not need to unload the texture or tear down the UI 

        private void RestartLevel()
        {
            // Re-runs LoadLevel's setup from the same grid and data, without reloading the
            // background, overlay bank or grid. It does nothing when no level has been loaded.
            if (m_LevelGrid != null)
            {
                // The total is rebuilt from the base count, so upgrade increases are added to it
                // afresh rather than on top of the last run's figure.
                m_iZombiesInScene = (uint)m_LevelData.m_iZombieCount;
                m_iZombiesInSceneWithUpgrades = m_iZombiesInScene;

                // The same seed as LoadLevel, so placements before the first barrel match the
                // previous attempt.
                Utility.SeedRand(m_LevelData.m_iSeed);

                m_Player.SetPosition(m_LevelData.m_playerPoint.X + 18.0f, m_LevelData.m_playerPoint.Y + 18.0f);
                m_Player.Reset(m_LevelData.m_iStartingShots);

                if (m_LevelData.m_iPlainZombieCount > 0)
                    m_iZombiesInSceneWithUpgrades += ZombieManager.Instance.GetPlainZombiePopulationIncrease();

                if (m_LevelData.m_iFatZombieCount > 0)
                    m_iZombiesInSceneWithUpgrades += ZombieManager.Instance.GetFatZombiePopulationIncrease();

                if (m_LevelData.m_iPoliceZombieCount > 0)
                    m_iZombiesInSceneWithUpgrades += ZombieManager.Instance.GetPolicePopulationIncrease();

                if (m_LevelData.m_iRifleZombieCount > 0)
                    m_iZombiesInSceneWithUpgrades += ZombieManager.Instance.GetRiflemanPopulationIncrease();

                if (m_LevelData.m_iBilliousZombieCount > 0)
                    m_iZombiesInSceneWithUpgrades += ZombieManager.Instance.GetBiliousPopulationIncrease();

                if (m_LevelData.m_iBarrelCount > 0)
                    m_iZombiesInSceneWithUpgrades += ZombieManager.Instance.GetBarrelPopulationIncrease();

                // All lists are cleared before refilling, because the old objects from the failed
                // or finished run are discarded.
                m_WorldList.Empty();
                m_DyingList.Empty();
                m_DeadList.Empty();
                m_LiveList.Empty();

                ZombieManager.Instance.FillPlainZombies(m_WorldList, m_LevelData);
                ZombieManager.Instance.FillFatZombies(m_WorldList, m_LevelData);
                ZombieManager.Instance.FillPoliceZombies(m_WorldList, m_LevelData);
                ZombieManager.Instance.FillRiflemanZombies(m_WorldList, m_LevelData);
                ZombieManager.Instance.FillBilliousZombies(m_WorldList, m_LevelData);
                ZombieManager.Instance.FillBarrels(m_WorldList, m_LevelData);

                RandomisePositions();
                AIManager.Instance.SceneStart();
                m_iPlainKilled = 0.0f;
                m_iFatKilled = 0.0f;
                m_iPoliceKilled = 0.0f;
                m_iRifleKilled = 0.0f;
                m_iBiliousKilled = 0.0f;

                m_iZombiesKilled = 0;

                m_bLevelOver = false;

                m_fLevelOverAlpha = 0.0f;

                m_eCurrentState = eLevelState.eEnter;

                m_fBarRenderPercent = 0.0f;
                m_fChainReset = 0.0f;
                m_iChain = 0;
            }
        }

        // When we come back from the menu, or when we died in a level and we wish
        // to retry it, we need to create any required functionality up front

        public void Enter()
        {
            // Resets per-visit state. Unlike LoadLevel, it also clears state time, chain display,
            // quit request and money channel.
            m_bZombieVisionActive = false;
            m_bLevelOver = false;
            m_eCurrentState = eLevelState.eEnter;

            m_iChainRender = 0.0f;
            m_fChainReset = 0.0f;
            m_fStateTime = 0.0f;
            m_iPlainKilled = 0.0f;
            m_iFatKilled = 0.0f;
            m_iPoliceKilled = 0.0f;
            m_iRifleKilled = 0.0f;
            m_iBiliousKilled = 0.0f;
            m_iZombiesKilled = 0;
            m_fBarRenderPercent = 0.0f;
            m_bQuitRequest = false;
            // -1 means no money sound is playing, which UpdateLevelExit checks before stopping or
            // restarting the effect.
            m_iMoneyChannel = -1;
            m_fLevelOverAlpha = 0.0f;

            // Starts the global fade toward 0 at speed 2. eEnter waits until this fade ends before
            // entering play.
            AppMain.GlobalFader.SetFadeValue(0.0f, 2.0f);

            // AIManager.SceneStart is also called in LoadLevel and RestartLevel, so it runs again
            // on entry.
            AIManager.Instance.SceneStart();

            MusicManager.Instance.SetMusicTrack(EMusicTrack.eMT_Game, 1.0f);

            // Depth compare is set to less-or-equal, so equal-depth fragments pass; RenderZombies
            // relies on this when it turns depth testing on for live objects.
            Nereid.Graphics.GetContext().SetDepthFunc(DepthFuncMode.LEqual, true);
        }

        // We exit the level because we died, quit or we finished the level. 
        // We need to remove any relevant game objects because we dont need them anymore

        public void Exit()
        {
            // Restores the large font to opaque white, since the results text and HUD tint it.
            GameFontLarge.Instance.SetColour(Vector4.One);

            // Clears every list so no objects outlive the scene; LoadLevel refills them on the
            // next level.
            m_DyingList.Empty();
            m_DeadList.Empty();
            m_LiveList.Empty();
            m_WorldList.Empty();
        }

        // Update cycle, delegates update speciailisation to specific state functions

        public void Update(float fTime)
        {
            // Input runs first and can change the state, so the update chosen below already
            // reflects this frame's button presses.
            ProcessInput();

            // States with no case here get no update.
            switch (m_eCurrentState)
            {
                case eLevelState.eInProgress:
                    UpdateLevelInProgress(fTime);
                    break;
                case eLevelState.eEnter:
                    UpdateLevelEntry(fTime);
                    break;
                case eLevelState.eOver:
                    UpdateLevelExit(fTime);
                    break;
                case eLevelState.ePaused:
                    UpdateLevelPaused(fTime);
                    break;
                case eLevelState.eExiting:
                    UpdateLevelExiting(fTime);
                    break;
                case eLevelState.eRestartIn:
                    UpdateRestartIn(fTime);
                    break;
                case eLevelState.eRestartOut:
                    UpdateRestartOut(fTime);
                    break;
            }
        }

        // Render cycle, delegates rendering speciailisation to specific state functions

        public void Render()
        {
            // eExiting reuses the results screen so it stays visible while the global fade runs;
            // states with no case draw nothing.
            switch (m_eCurrentState)
            {
                case eLevelState.eInProgress:
                    RenderLevelInProgress();
                    break;
                case eLevelState.eEnter:
                    RenderLevelEntry();
                    break;
                case eLevelState.eOver:
                    RenderLevelExit();
                    break;
                case eLevelState.ePaused:
                    RenderLevelPaused();
                    break;
                case eLevelState.eExiting:
                    RenderLevelExit();
                    break;
                case eLevelState.eRestartIn:
                    RenderRestart();
                    break;
            }
        }

        /// <summary>
        /// Objects animate and AI runs during the fade-in, but the player does not update and no
        /// collisions are checked.
        /// </summary>
        private void UpdateLevelEntry(float fDeltaTime)
        {        
            AppMain.GlobalFader.Update(fDeltaTime);

            AIManager.Instance.ProcessZombieAI(fDeltaTime);

            UpdateZombies(fDeltaTime);

            // Play starts as soon as the global fader reports it has finished.
            if(!AppMain.GlobalFader.IsFading())
                m_eCurrentState = eLevelState.eInProgress;
        }

        /// <summary>
        /// One frame of play: it advances objects, AI and player, resolves collisions, checks the
        /// two end conditions, and times out the chain.
        /// </summary>
        private void UpdateLevelInProgress(float fDeltaTime)
        {
            // The chain timer grows every frame; IncrementChain and RenewChain set it back to
            // zero.
            m_fChainReset += fDeltaTime;

            int iIdleCount = 0;
            int iDeadCount = 0;
            int iDyingCount = 0;

            UpdateZombies(fDeltaTime);
            AIManager.Instance.ProcessZombieAI(fDeltaTime);
            m_Player.Update(fDeltaTime);
            // Collision processing also counts idle, dead and dying objects for the end checks
            // below.
            ProcessCollisions(ref iIdleCount, ref iDeadCount, ref iDyingCount);

            // Cursor collisions are tested against the world list after object collisions, passed
            // by reference.
            m_Player.GetCursor().ProcessCursorCollisions(ref m_WorldList);

            // The level ends when every object is idle, no shots remain, nothing is dying, stunned
            // or burning, and the chain is zero. Because the chain must be zero, the end can wait
            // up to 2 seconds after the last chain event.
            if (iIdleCount == m_iZombiesInSceneWithUpgrades && m_Player.GetShotsLeft() <= 0 && iDyingCount == 0 && m_iChain == 0)
            {
                m_eCurrentState = eLevelState.eOver;
                m_Player.LevelOver();
            }
            else
            {
                // The other ending: every object counts as dead. Barrels count as dead whenever
                // idle, so a level with 10 objects including 2 barrels ends when the other 8 are
                // dead.
                if (iDeadCount == m_iZombiesInSceneWithUpgrades)
                {
                    m_eCurrentState = eLevelState.eOver;
                    m_Player.LevelOver();
                }
            }

            // After 2 seconds without a chain event, the current chain is handed to GameSettings
            // as a possible highest chain and then reset.
            if (m_fChainReset > k_fChainReset)
            {
                GameSettings.Instance.SetHighestChain((short)m_iChain);
                m_iChain = 0;
            }

            // The displayed chain moves toward the real chain by up to 30 × delta through
            // Utility.Seek.
            m_iChainRender = Utility.Seek(m_iChainRender, m_iChain, fDeltaTime * k_fChainSeekSpeed);

            Console.WriteLine(m_iChainRender + " ---- "+ m_iChain);

            // Alive is the total minus this frame's dead count, so barrels never appear in it.
            m_iZombiesAlive = (int)m_iZombiesInSceneWithUpgrades - iDeadCount;
        }

        /// <summary>
        /// Results screen update. It fades the panel in, runs LevelCompletion once, animates the
        /// counters, and keeps the world running behind the panel.
        /// </summary>
        private void UpdateLevelExit(float fDeltaTime)
        {
            m_fStateTime += fDeltaTime;
            m_fLevelOverAlpha = Utility.Seek(m_fLevelOverAlpha, 1.0f, fDeltaTime * k_fFadeSpeed);

            // Counters only start moving once the panel is almost fully visible.
            if(m_fLevelOverAlpha > 0.95f)
            {
                // The bar target is the completion minus 60, so 92.3% drives the bar toward 32.3.
                m_fBarRenderPercent = Utility.Seek(m_fBarRenderPercent, m_fCompletionPercent - k_fMinPercent, fDeltaTime * k_fBarIncrementSpeed);
                m_iReward = Utility.Seek(m_iReward, m_iRewardTarget, fDeltaTime * k_fBarIncrementSpeed);

                m_iBronzeReward = Utility.Seek(m_iBronzeReward, m_iBronzeRewardTarget, fDeltaTime * k_fBarIncrementSpeed);
                m_iSilverReward = Utility.Seek(m_iSilverReward, m_iSilverRewardTarget, fDeltaTime * k_fBarIncrementSpeed);
                m_iGoldReward = Utility.Seek(m_iGoldReward, m_iGoldRewardTarget, fDeltaTime * k_fBarIncrementSpeed);
                m_iPlatinumReward = Utility.Seek(m_iPlatinumReward, m_iPlatinumRewardTarget, fDeltaTime * k_fBarIncrementSpeed);

                m_iPlainKilled = Utility.Seek(m_iPlainKilled, m_iPlainKilledTarget, fDeltaTime * k_fBarIncrementSpeed);
                m_iFatKilled = Utility.Seek(m_iFatKilled, m_iFatKilledTarget, fDeltaTime * k_fBarIncrementSpeed);
                m_iPoliceKilled = Utility.Seek(m_iPoliceKilled, m_iPoliceKilledTarget, fDeltaTime * k_fBarIncrementSpeed);
                m_iRifleKilled = Utility.Seek(m_iRifleKilled, m_iRifleKilledTarget, fDeltaTime * k_fBarIncrementSpeed);
                m_iBiliousKilled = Utility.Seek(m_iBiliousKilled, m_iBiliousKilledTarget, fDeltaTime * k_fBarIncrementSpeed);

                // While the money counter is still moving, the counting sound is restarted
                // whenever it is not playing. Once the counter reaches its target, the channel is
                // stopped.
                if (m_iReward != m_iRewardTarget && (m_iMoneyChannel == -1 || !SoundEngine.IsPlaying(m_iMoneyChannel)))
                    m_iMoneyChannel = SFXManager.PlaySoundEffect(eSFX.eMoneyCounter);
                else if (m_iReward == m_iRewardTarget)
                {
                    if(m_iMoneyChannel != -1)
                        SoundEngine.StopSound(m_iMoneyChannel);
                }
            }

            // LevelCompletion runs once per eOver stay because m_bLevelOver is set right after it.
            if (m_fStateTime > k_fLevelOverLimit && !m_bLevelOver)
            {
                LevelCompletion();
                m_bLevelOver = true;
            }

            // Objects and player keep updating so that animations and effects finish behind the
            // results panel.
            UpdateZombies(fDeltaTime);

            m_Player.Update(fDeltaTime);
            // One throwaway variable takes all three counts, because no end checks run in this
            // state.
            int iSink = 0;
            ProcessCollisions(ref iSink, ref iSink, ref iSink);
        }

        /// <summary>
        /// Waits for the fade to black, then unloads the level and chooses the next scene.
        /// </summary>
        private void UpdateLevelExiting(float fDeltaTime)
        {
            AppMain.GlobalFader.Update(fDeltaTime);
            
            // When the fade started by Cross has finished, the level is unloaded. Pause-quit sets
            // no fade target, so it proceeds once the fader reports it is not fading.
            if (!AppMain.GlobalFader.IsFading())
            {
                UnloadLevel();

                // A negative bronze link marks a final level. Completion above 65% without
                // quitting plays ending 1, 2 or 3 for links -1, -2 and -3, then reloads into the
                // game through the loading scene. Other negative links fall through with no scene
                // set.
                if (m_LevelData.m_iBroneLevelLink < 0 && m_fCompletionPercent > 65f && !m_bQuitRequest)
                {
                    switch (m_LevelData.m_iBroneLevelLink)
                    {
                        case -1:
                            CutScene.Instance.SetScene(eScene.eEnding1);
                            break;
                        case -2:
                            CutScene.Instance.SetScene(eScene.eEnding2);
                            break;
                        case -3:
                            CutScene.Instance.SetScene(eScene.eEnding3);
                            break;
                    }

                    CutScene.Instance.SetTargetReload(eReloadTarget.eGame);
                    LoadingScene.SetTargetLoad(eTargetLoad.eCutScene);
                    SceneManager.SetComponent(LoadingScene.Instance);
                }
                else
                {
                    // Every other exit goes through the loading scene to level select.
                    LoadingScene.SetTargetLoad(eTargetLoad.eLevelSelect);
                    SceneManager.SetComponent(LoadingScene.Instance);
                }
            }
        }

        /// <summary>
        /// Paused has no update, so objects, AI, player and chain timer all stand still;
        /// ProcessInput still runs.
        /// </summary>
        private void UpdateLevelPaused(float fDeltaTime)
        {

        }

        /// <summary>
        /// Waits for the fade to black, then starts the fade back in and rebuilds the level.
        /// RestartLevel sets eEnter, which completes the fade.
        /// </summary>
        private void UpdateRestartIn(float fDeltaTime)
        {
            AppMain.GlobalFader.Update(fDeltaTime);
            
            if (!AppMain.GlobalFader.IsFading())
            {
                AppMain.GlobalFader.SetFadeValue(0.0f, 2.0f);

                RestartLevel();
            }
        }

        /// <summary>
        /// Waits for the fade to end, then returns to play.
        /// </summary>
        private void UpdateRestartOut(float fDeltaTime)
        {
            AppMain.GlobalFader.Update(fDeltaTime);

            if (!AppMain.GlobalFader.IsFading())
            {
                m_eCurrentState = eLevelState.eInProgress;
            }
        }

        /// <summary>
        /// Updates every world object, whatever render list its nodule sits in.
        /// </summary>
        void UpdateZombies(float fDeltaTime)
        {
            for (Nodule<GameObject> listItem = m_WorldList.First; listItem != null; listItem = listItem.Next)
            {
                listItem.GetObject().Update(fDeltaTime);

                if (m_eCurrentState == eLevelState.eInProgress)
                {
                    // During play, each object's health display follows whether L is pressed; in
                    // other states the flag is left as it was.
                    listItem.GetObject().SetDisplayHealth(Input.IsKeyPressed(GamePadButtons.L));
                }
            }
        }

        /// <summary>
        /// Walks the world list once and adds to the three counters passed in: idle, dead, and
        /// dying. Objects waiting on a collision response are tested against every world entry,
        /// itself included, and are not counted as idle.
        /// </summary>
        void ProcessCollisions(ref int iIdleCount, ref int iDeadCount, ref int iDyingCount)
        {
            for (Nodule<GameObject> listItem = m_WorldList.First; listItem != null; )
            {
                GameObject zombieA = listItem.GetObject();
                // The next link is read before this object's methods run, so the walk still
                // continues if those calls detach the current node.
                listItem = listItem.Next;

                if (zombieA.IsAwaitingCollisionResponse())
                {
                    // Pairwise pass: the waiting object is checked against every object in the
                    // list.
                    for (Nodule<GameObject> innerlistItem = m_WorldList.First; innerlistItem != null; )
                    {
                        GameObject zombieB = innerlistItem.GetObject();
                        innerlistItem = innerlistItem.Next;
                        zombieA.CheckEntityCollision(zombieB);
                    }

                    // Marks the response handled, so on the next frame the object counts as idle
                    // unless it is flagged again.
                    zombieA.CollisionResponseProcessed();

                    // A bilious object still waiting on a response already counts toward the dead
                    // total.
                    if (zombieA.GetZombieType() == eZombieType.eBillious)
                        iDeadCount++;
                }
                else
                {
                    // Every object not waiting on a response is idle. Idle objects are further
                    // split into dead (dead state or any barrel) or dying (dying, stunned or on
                    // fire).
                    iIdleCount++;

                    if (zombieA.GetState() == eZombieState.eDead || zombieA.GetZombieType() == eZombieType.eBarrel)
                        iDeadCount++;
                    else if (zombieA.GetState() == eZombieState.eDying || zombieA.GetState() == eZombieState.eStunned || zombieA.IsOnFire())
                        iDyingCount++;
                }
            }
        }

        /// <summary>
        /// Runs before every state update and is the only place that starts pause, restart and exit
        /// transitions.
        /// </summary>
        void ProcessInput()
        {
            // Start toggles between play and pause only; in other states it does nothing.
            if (Input.IsKeyDown(GamePadButtons.Start))
            {
                if(m_eCurrentState == eLevelState.eInProgress)
                    m_eCurrentState = eLevelState.ePaused;
                else if(m_eCurrentState == eLevelState.ePaused)
                    m_eCurrentState = eLevelState.eInProgress;
            }

            // Zombie vision is on only in frames where R reads as pressed.
            if (Input.IsKeyPressed(GamePadButtons.R))
                m_bZombieVisionActive = true;
            else
                m_bZombieVisionActive = false;

            // Results-screen buttons work only once the panel alpha equals exactly 1.0, so the
            // player cannot skip before the fade-in ends.
            if (m_eCurrentState == eLevelState.eOver && m_fLevelOverAlpha == 1.0f)
            {
                if (Input.IsKeyDown(GamePadButtons.Cross))
                {
                    AppMain.GlobalFader.SetFadeValue(1.0f, 2.0f);
                    m_eCurrentState = eLevelState.eExiting;
                }

                // Select on the results screen fades to black and restarts the same level through
                // eRestartIn.
                if (Input.IsKeyDown(GamePadButtons.Select))
                {
                    AppMain.GlobalFader.SetFadeValue(1.0f, 2.0f);
                    m_eCurrentState = eLevelState.eRestartIn;
                }
            }

            if(m_eCurrentState == eLevelState.ePaused)
            {
                // Circle quits from pause. m_bQuitRequest blocks the ending cut scene even on a
                // final level.
                if (Input.IsKeyDown(GamePadButtons.Circle))
                {
                    m_eCurrentState = eLevelState.eExiting;
                    m_bQuitRequest = true;
                }

                // Select from pause restarts the level the same way as from the results screen.
                if (Input.IsKeyDown(GamePadButtons.Select))
                {
                    AppMain.GlobalFader.SetFadeValue(1.0f, 2.0f);
                    m_eCurrentState = eLevelState.eRestartIn;
                }
            }
        }

        /// <summary>
        /// Counts kills per type, turns them into a completion percentage, unlocks linked levels,
        /// sets the trophy, pays money for newly reached bands, saves the best percentage, and sets
        /// every counter the results screen animates.
        /// </summary>
        void LevelCompletion()
        {
            m_iPlainKilledTarget = 0.0f;
            m_iFatKilledTarget = 0.0f;
            m_iPoliceKilledTarget = 0.0f;
            m_iRifleKilledTarget = 0.0f;
            m_iBiliousKilledTarget = 0.0f;
            m_iBarrelKilledTarget = 0.0f;
            m_iPlainKilled = 0.0f;
            m_iFatKilled = 0.0f;
            m_iPoliceKilled = 0.0f;
            m_iRifleKilled = 0.0f;
            m_iBiliousKilled = 0.0f;
            m_iZombiesKilled = 0;
            m_fBarRenderPercent = 0.0f;

            m_iReward = 0.0f;
            m_iRewardTarget = 0.0f;

            // Each tier starts with shown value equal to target, so a tier that no branch touches
            // is drawn at its full amount without counting.
            m_iBronzeReward = m_LevelData.m_iBronzeMoneyReward;
            m_iBronzeRewardTarget = m_LevelData.m_iBronzeMoneyReward;
            m_iSilverReward = m_LevelData.m_iSilverMoneyReward;
            m_iSilverRewardTarget = m_LevelData.m_iSilverMoneyReward;
            m_iGoldReward = m_LevelData.m_iGoldMoneyReward;
            m_iGoldRewardTarget = m_LevelData.m_iGoldMoneyReward;
            m_iPlatinumReward = m_LevelData.m_iPlatinumMoneyReward;
            m_iPlatinumRewardTarget = m_LevelData.m_iPlatinumMoneyReward;

            // Counting scans the world list. Dead, dying and stunned objects count as killed by
            // type, and barrels always count as killed.
            for (Nodule<GameObject> listItem = m_WorldList.First; listItem != null; listItem = listItem.Next)
            {
                GameObject go = listItem.GetObject();

                if (go.GetState() == eZombieState.eDead || go.GetState() == eZombieState.eDying || go.GetState() == eZombieState.eStunned)
                {
                    switch (go.GetZombieType())
                    {
                        case eZombieType.ePlain:
                            m_iPlainKilledTarget++;
                            break;
                        case eZombieType.eFat:
                            m_iFatKilledTarget++;
                            break;
                        case eZombieType.ePolice:
                            m_iPoliceKilledTarget++;
                            break;
                        case eZombieType.eRifleman:
                            m_iRifleKilledTarget++;
                            break;
                        case eZombieType.eBillious:
                            m_iBiliousKilledTarget++;
                            break;
                        case eZombieType.eBarrel:
                            m_iBarrelKilledTarget++;
                            break;
                    }
                    m_iZombiesKilled++;
                }
                else
                {
                    // A barrel in any other state still counts as killed, so barrels never lower
                    // completion.
                    if (go.GetZombieType() == eZombieType.eBarrel)
                    {
                        m_iBarrelKilledTarget++;
                        m_iZombiesKilled++;
                    }
                }
            }

            // Float copies keep the division below from truncating.
            float zCount = m_iZombiesInSceneWithUpgrades;
            float zK = m_iZombiesKilled;

            float bronzeLimit = 65;
            float silverLimit = 75;
            float goldLimit = 90;
            float platinumLimit = 100;

            // For example, 12 killed of 13 gives 92.3. With zero objects, 0/0 gives NaN, which
            // matches no band and fails every comparison below.
            float completion = ((zK / zCount) * 100);

            // Kill counts at or above the total land exactly on 100, the only value that takes the
            // platinum branch.
            if (completion > 100.0f)
                completion = 100.0f;

            m_fCompletionPercent = completion;

            // The previous best for this level. Band payments below depend on it, so a band is
            // paid only the first time its threshold is crossed.
            int currentPercent = GameSettings.Instance.GetPercentageComplete(m_LevelData.m_iLevelID);

            // At 100%, the bronze, silver and gold links are all unlocked and the platinum trophy
            // is set, even on repeat clears.
            if (completion == platinumLimit)
            {
                GameSettings.Instance.UnlockLevel((uint)m_LevelData.m_iBroneLevelLink);
                GameSettings.Instance.UnlockLevel((uint)m_LevelData.m_iSilverLevelLink);
                GameSettings.Instance.UnlockLevel((uint)m_LevelData.m_iGoldLevelLink);
                GameSettings.Instance.SetLevelTrophy((uint)m_LevelData.m_iLevelID, eLevelTrophy.ePlatinum);

                // On a first platinum, the platinum reward is paid plus every lower band the
                // previous best had not reached. For example, a previous best of 70 pays platinum,
                // gold and silver, and zeroes bronze.
                if (currentPercent != platinumLimit)
                {
                    m_iRewardTarget += m_LevelData.m_iPlatinumMoneyReward;
                    m_iPlatinumReward = m_LevelData.m_iPlatinumMoneyReward;
                    m_iPlatinumRewardTarget = 0;
                    GameSettings.Instance.IncrementPlatinumTrophiesAcquired();

                    if (currentPercent < goldLimit)
                        {
                            m_iRewardTarget += m_LevelData.m_iGoldMoneyReward;
                            m_iGoldReward = m_LevelData.m_iGoldMoneyReward;
                            m_iGoldRewardTarget = 0;
                            GameSettings.Instance.IncrementGoldTrophiesAcquired();
                        }
                        else
                        {
                            m_iGoldReward = 0;
                            m_iGoldRewardTarget = 0;
                        }

                        if (currentPercent < silverLimit)
                        {
                            m_iRewardTarget += m_LevelData.m_iSilverMoneyReward;
                            m_iSilverReward = m_LevelData.m_iSilverMoneyReward;
                            m_iSilverRewardTarget = 0;
                            GameSettings.Instance.IncrementSilverTrophiesAcquired();
                        }
                        else
                        {
                            m_iSilverReward = 0;
                            m_iSilverRewardTarget = 0;
                        }

                        if (currentPercent < bronzeLimit)
                        {
                            m_iRewardTarget += m_LevelData.m_iBronzeMoneyReward;
                            m_iBronzeReward = m_LevelData.m_iBronzeMoneyReward;
                            m_iBronzeRewardTarget = 0;
                            GameSettings.Instance.IncrementBronzeTrophiesAcquired();
                        }
                        else
                        {
                            m_iBronzeReward = 0;
                            m_iBronzeRewardTarget = 0;
                        }

                        // The sum paid in this branch is added to the accumulated money total.
                        GameSettings.Instance.IncrementMoneyAccumulated((long)m_iRewardTarget);
                }
                else
                {
                    m_iPlatinumReward = 0;
                    m_iPlatinumRewardTarget = 0;
                }
            }

            // Gold band, 90 up to but not including 100. It unlocks all three linked levels, and
            // sets the gold trophy only when this run beats the previous best.
            if (completion >= goldLimit && completion < platinumLimit)
            {
                GameSettings.Instance.UnlockLevel((uint)m_LevelData.m_iBroneLevelLink);
                GameSettings.Instance.UnlockLevel((uint)m_LevelData.m_iSilverLevelLink);
                GameSettings.Instance.UnlockLevel((uint)m_LevelData.m_iGoldLevelLink);

                if(completion > currentPercent)
                    GameSettings.Instance.SetLevelTrophy((uint)m_LevelData.m_iLevelID, eLevelTrophy.eGold);

                // Gold is paid only if the previous best was under 90, along with silver below 75
                // and bronze below 65. For example, a previous best of 70 and a run of 92 pay gold
                // and silver.
                if (currentPercent < goldLimit)
                {
                    m_iRewardTarget += m_LevelData.m_iGoldMoneyReward;
                    m_iGoldReward = m_LevelData.m_iGoldMoneyReward;
                    m_iGoldRewardTarget = 0;
                    GameSettings.Instance.IncrementGoldTrophiesAcquired();

                    if (currentPercent < silverLimit)
                    {
                        m_iRewardTarget += m_LevelData.m_iSilverMoneyReward;
                        m_iSilverReward = m_LevelData.m_iSilverMoneyReward;
                        m_iSilverRewardTarget = 0;
                        GameSettings.Instance.IncrementSilverTrophiesAcquired();
                    }
                    else
                    {
                        m_iSilverReward = 0;
                        m_iSilverRewardTarget = 0;
                    }

                    if (currentPercent < bronzeLimit)
                    {
                        m_iRewardTarget += m_LevelData.m_iBronzeMoneyReward;
                        m_iBronzeReward = m_LevelData.m_iBronzeMoneyReward;
                        m_iBronzeRewardTarget = 0;
                        GameSettings.Instance.IncrementBronzeTrophiesAcquired();
                    }
                    else
                    {
                        m_iBronzeReward = 0;
                        m_iBronzeRewardTarget = 0;
                    }

                    GameSettings.Instance.IncrementMoneyAccumulated((long)m_iRewardTarget);
                }
                else
                {
                    m_iGoldReward = 0;
                    m_iGoldRewardTarget = 0;
                }
            }

            // Silver band, 75 to under 90. It unlocks the bronze and silver links, and pays silver
            // plus bronze when the previous best was under 65.
            if (completion >= silverLimit && completion < goldLimit)
            {
                GameSettings.Instance.UnlockLevel((uint)m_LevelData.m_iBroneLevelLink);
                GameSettings.Instance.UnlockLevel((uint)m_LevelData.m_iSilverLevelLink);

                if (completion > currentPercent)
                    GameSettings.Instance.SetLevelTrophy((uint)m_LevelData.m_iLevelID, eLevelTrophy.eSilver);

                if (currentPercent < silverLimit)
                {
                    m_iRewardTarget += m_LevelData.m_iSilverMoneyReward;
                    m_iSilverReward = m_LevelData.m_iSilverMoneyReward;
                    m_iSilverRewardTarget = 0;
                    GameSettings.Instance.IncrementSilverTrophiesAcquired();

                    if (currentPercent < bronzeLimit)
                    {
                        m_iRewardTarget += m_LevelData.m_iBronzeMoneyReward;
                        m_iBronzeReward = m_LevelData.m_iBronzeMoneyReward;
                        m_iBronzeRewardTarget = 0;
                        GameSettings.Instance.IncrementBronzeTrophiesAcquired();
                    }
                    else
                    {
                        m_iBronzeReward = 0;
                        m_iBronzeRewardTarget = 0;
                    }

                    GameSettings.Instance.IncrementMoneyAccumulated((long)m_iRewardTarget);
                }
                else
                {
                    m_iSilverReward = 0;
                    m_iSilverRewardTarget = 0;
                }
            }

            // Bronze band, 65 to under 75. Only the bronze link is unlocked, and bronze is paid
            // only on the first crossing.
            if (completion >= bronzeLimit && completion < silverLimit)
            {
                GameSettings.Instance.UnlockLevel((uint)m_LevelData.m_iBroneLevelLink);

                if (completion > currentPercent)
                    GameSettings.Instance.SetLevelTrophy((uint)m_LevelData.m_iLevelID, eLevelTrophy.eBronze);

                if (currentPercent < bronzeLimit)
                {
                    m_iRewardTarget += m_LevelData.m_iBronzeMoneyReward;
                    m_iBronzeReward = m_LevelData.m_iBronzeMoneyReward;
                    m_iBronzeRewardTarget = 0;
                    GameSettings.Instance.IncrementBronzeTrophiesAcquired();

                    GameSettings.Instance.IncrementMoneyAccumulated((long)m_iRewardTarget);
                }
                else
                {
                    m_iBronzeReward = 0;
                    m_iBronzeRewardTarget = 0;
                }
            }

            // Zeroes the tiers earned on earlier runs. A previous best of 100 zeroes all four;
            // above 90 zeroes gold, silver and bronze; above 75 zeroes silver and bronze; above 65
            // zeroes bronze.
            if (currentPercent == platinumLimit)
            {
                m_iPlatinumReward = 0;
                m_iPlatinumRewardTarget = 0;
                m_iGoldReward = 0;
                m_iGoldRewardTarget = 0;
                m_iSilverReward = 0;
                m_iSilverRewardTarget = 0;
                m_iBronzeReward = 0;
                m_iBronzeRewardTarget = 0;
            }
            else if (currentPercent > goldLimit)
            {
                m_iGoldReward = 0;
                m_iGoldRewardTarget = 0;
                m_iSilverReward = 0;
                m_iSilverRewardTarget = 0;
                m_iBronzeReward = 0;
                m_iBronzeRewardTarget = 0;
            }
            else if (currentPercent > silverLimit)
            {
                m_iSilverReward = 0;
                m_iSilverRewardTarget = 0;
                m_iBronzeReward = 0;
                m_iBronzeRewardTarget = 0;
            }
            else if (currentPercent > bronzeLimit)
            {
                m_iBronzeReward = 0;
                m_iBronzeRewardTarget = 0;
            }

            // Adds the run's total payment to money; this is zero when no band was newly reached.
            GameSettings.Instance.IncrementMoney((uint)m_iRewardTarget);

            // The saved percentage is truncated to an int and written only when this run beats the
            // previous best.
            if (completion > currentPercent)
            {
                GameSettings.Instance.SetPercentageComplete((int)completion, (uint)m_LevelData.m_iLevelID);

                // The counting sound starts here when the run is above 65%; UpdateLevelExit keeps
                // it going until the counter arrives.
                if (completion > bronzeLimit)
                    m_iMoneyChannel = SFXManager.PlaySoundEffect(eSFX.eMoneyCounter);
            }

            // Saves settings once, after all unlocks, trophies and money changes.
            GameSettings.Instance.SaveData();
        }

        /// <summary>
        /// Same layers as play, minus the HUD, with the global fade drawn on top.
        /// </summary>
        void RenderLevelEntry()
        {
            RenderBackground();
            RenderZombies();
            RenderLevelOverlay();

            m_Player.GetCursor().Render();

            AppMain.GlobalFader.Render();
        }
       
        /// <summary>
        /// Draws background, objects, overlay and player, then health bars, cursor and the stats
        /// HUD. The ambient colour is restored to white at the end.
        /// </summary>
        private void RenderLevelInProgress()
        {
            RenderBackground();
            RenderZombies();
            RenderLevelOverlay();

            // Health bars are drawn only for objects in the live render list that have their
            // display flag set.
            for (Nodule<GameObject> go = m_LiveList.First; go != null; go = go.Next)
            {
                if (go.GetObject().IsHealthDisplayed())
                    go.GetObject().RenderHealth();
            }

            m_Player.GetCursor().Render();

            // The stats panel and its text are dimmed to half whenever the cursor is inside the
            // region x < 140, y > 226.
            float shade = 1.0f;

            if (m_Player.GetCursor().GetCursorPosition().X < 140.0f && m_Player.GetCursor().GetCursorPosition().Y > 226.0f)
                shade = 0.5f;

            Vector4 amb = new Vector4(shade);

            Nereid.Graphics.AmbientColour = amb;
            GameFontLarge.Instance.SetColour(amb);
            GameFontRed.Instance.SetColour(amb);
            GameFontRed.Instance.StartBatch();
            GameFontLarge.Instance.StartBatch();

            // The chain label sits at a fixed 26, 210 and is printed at scale 0.4.
            Vector2 chainScaleLocation = Vector2.Zero;
            chainScaleLocation.X = 26.0f;
            chainScaleLocation.Y = 210.0f;

            EditorBankSprite.Initialise(m_LevelBank.GetSprite((int)Assets.LevelUI.LevelStats));
            EditorBankSprite.Render();

            string shotsLeft = "" + m_Player.GetShotsLeft();
            string zombiesAlive = "" + m_iZombiesAlive;
            // The chain number is the truncated displayed value, so it climbs smoothly toward the
            // real chain.
            string chainText = TranslationManager.GetTranslation(ETranslationEntry.eTE_Chain) + " " +(int)m_iChainRender;

            GameFontLarge.Instance.Print(ref shotsLeft, ref m_v2BulletRenderPosition, ETextJustification.eTJ_Left);
            GameFontLarge.Instance.Print(ref zombiesAlive, ref m_v2ZombieCountRenderPosition, ETextJustification.eTJ_Left);
            GameFontRed.Instance.PrintScaled(ref chainText, ref chainScaleLocation, ETextJustification.eTJ_Left, 0.4f);

            GameFontRed.Instance.RenderBatch();
            GameFontLarge.Instance.RenderBatch();
            // Reset so that later drawing is not tinted by the HUD shade.
            Nereid.Graphics.AmbientColour = Vector4.One;
        }

        /// <summary>
        /// Draws the play frame, darkens it, then prints the pause text and level name before
        /// drawing the Paused sprite.
        /// </summary>
        private void RenderLevelPaused()
        {
            RenderLevelInProgress();
            RenderScreenDarken();

            // Fixed screen positions: the title is centred at 240, 115, and the menu labels are
            // right-aligned at x 435.
            Vector2 location = new Vector2(240f, 115f);

            GameFontRed.Instance.StartBatch();
            string message = TranslationManager.GetTranslation(ETranslationEntry.eTE_Paused);
            GameFontRed.Instance.Print(ref message, ref location, ETextJustification.eTJ_Centre);

            location.X = 435.0f;
            location.Y = 206.0f;
            GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Restart), ref location, ETextJustification.eTJ_Right, 0.4f);

            location.Y = 227.0f;
            GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Quit), ref location, ETextJustification.eTJ_Right, 0.4f);

            location.Y = 250.0f;           
            GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Resume), ref location, ETextJustification.eTJ_Right, 0.4f);

            // The name is the level ID, a dash, and the translation found at the level-start entry
            // offset by the ID.
            string levelName = m_LevelData.m_iLevelID + "-" + TranslationManager.GetTranslation(ETranslationEntry.eTE_LevelsStart + m_LevelData.m_iLevelID);

            GameFontRed.Instance.PrintScaled(ref levelName, ref m_v2TitleRenderPosition, ETextJustification.eTJ_Centre, 0.4f);
            GameFontRed.Instance.RenderBatch();

            EditorBankSprite.Initialise(m_LevelBank.GetSprite((int)Assets.LevelUI.Paused));
            EditorBankSprite.Render();
        }

        /// <summary>
        /// Results screen, also used during eExiting. The scene is darkened, the panel is drawn at
        /// the fade alpha, then text and the global fade go on top.
        /// </summary>
        private void RenderLevelExit()
        {
            RenderBackground();
            RenderZombies();
            RenderLevelOverlay();
            RenderScreenDarken();

            // Ambient colour carries the panel alpha, so the bar and panel sprites fade in
            // together.
            Nereid.Graphics.AmbientColour = new Vector4(m_fLevelOverAlpha);

            // The bar is drawn only above 60%, matching the range that m_fBarRenderPercent seeks
            // over.
            if (m_fCompletionPercent > k_fMinPercent)
            {
                // For example, at 92.3% the bar fill reaches 32.3 and the clip is 32.3 × 8.4 ≈
                // 271.3. It is passed negated at the fixed position 408, 142.
                float clipAmount = m_fBarRenderPercent * k_fOnePercent;

                EditorBankSprite.Initialise(m_LevelBank.GetSprite((int)Assets.LevelUI.LevelProgress));
                EditorBankSprite.Render(408f, 142f, -clipAmount);
            }

            EditorBankSprite.Initialise(m_LevelBank.GetSprite((int)Assets.LevelUI.LevelOver));
            EditorBankSprite.Render();

            EditorBankSprite.Initialise(m_LevelBank.GetSprite((int)Assets.LevelUI.LevelOverButtons));
            EditorBankSprite.Render();

            Nereid.Graphics.AmbientColour = Vector4.One;

            RenderLevelExitText();

            AppMain.GlobalFader.Render();
        }

        /// <summary>
        /// Prints the level name, per-type kill counts, money and tier rewards, and the button
        /// labels, all faded by the panel alpha.
        /// </summary>
        void RenderLevelExitText()
        {
            Vector2 location = Vector2.Zero;

            GameFontRed.Instance.StartBatch();
            GameFontLarge.Instance.StartBatch();

            // Both fonts stay tinted after this; Exit and the HUD set them back.
            GameFontRed.Instance.SetColour(new Vector4(m_fLevelOverAlpha));
            GameFontLarge.Instance.SetColour(new Vector4(m_fLevelOverAlpha));

            string levelName = m_LevelData.m_iLevelID + "-" + TranslationManager.GetTranslation(ETranslationEntry.eTE_LevelsStart + m_LevelData.m_iLevelID);

            GameFontLarge.Instance.Print(ref levelName, ref m_v2TitleRenderPosition, ETextJustification.eTJ_Centre);

            string plainKilled = "" + (int)m_iPlainKilled;
            string fatKilled = "" + (int)m_iFatKilled;
            string policeKilled = "" + (int)m_iPoliceKilled;
            string rifleKilled = "" + (int)m_iRifleKilled;
            string biliousKilled = "" + (int)m_iBiliousKilled;

            GameFontLarge.Instance.Print(ref plainKilled, ref m_v2PlainKilledPosition, ETextJustification.eTJ_Left);
            GameFontLarge.Instance.Print(ref fatKilled, ref m_v2FatKilledPosition, ETextJustification.eTJ_Left);
            GameFontLarge.Instance.Print(ref policeKilled, ref m_v2PoliceKilledPosition, ETextJustification.eTJ_Left);
            GameFontLarge.Instance.Print(ref rifleKilled, ref m_v2RiflemanKilledPosition, ETextJustification.eTJ_Left);
            GameFontLarge.Instance.Print(ref biliousKilled, ref m_v2BiliousKilledPosition, ETextJustification.eTJ_Left);

            // Counters are floats animated by Seek and truncated for display, so they tick up or
            // down in whole steps.
            string baseReward = "" + (int)m_iReward;

            string bronzeReward = "" + (int)m_iBronzeReward;
            string silverReward = "" + (int)m_iSilverReward;
            string goldReward = "" + (int)m_iGoldReward;
            string platinumReward = "" + (int)m_iPlatinumReward;

            GameFontLarge.Instance.Print(ref baseReward, ref m_v2MoneyRewardPosition, ETextJustification.eTJ_Left);
            GameFontLarge.Instance.Print(ref bronzeReward, ref m_v2BronzeAwardPosition, ETextJustification.eTJ_Left);
            GameFontLarge.Instance.Print(ref silverReward, ref m_v2SilverAwardPosition, ETextJustification.eTJ_Left);
            GameFontLarge.Instance.Print(ref goldReward, ref m_v2GoldAwardPosition, ETextJustification.eTJ_Left);
            GameFontLarge.Instance.Print(ref platinumReward, ref m_v2PlatinumAwardPosition, ETextJustification.eTJ_Left);

            location.X = 435.0f;
            location.Y = 227.0f;

            GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Restart), ref location, ETextJustification.eTJ_Right, 0.4f);

            location.Y = 250.0f;
            GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Finish), ref location, ETextJustification.eTJ_Right, 0.4f);

            GameFontRed.Instance.RenderBatch();
            GameFontLarge.Instance.RenderBatch();
        }

        /// <summary>
        /// Restart fade frame: the play screen under the global fader.
        /// </summary>
        void RenderRestart()
        {
            RenderLevelInProgress();
            AppMain.GlobalFader.Render();
        }

        /// <summary>
        /// Draws every overlay sprite in bank order, with the player drawn just after the first
        /// one, so that sprite sits under the player and the rest sit over it.
        /// </summary>
        void RenderLevelOverlay()
        {
            if (m_OverlayBank.GetSpriteCount() == 0)
                Console.WriteLine("No overlay in current level");


            for (int i = 0; i < m_OverlayBank.GetSpriteCount(); ++i)
            {
                EditorBankSprite.Initialise(m_OverlayBank.GetSprite(i));
                EditorBankSprite.Render();

                // The player is slotted in after overlay sprite 0 only.
                if (i == 0)
                    m_Player.Render();

            }

            // With no overlay sprites the loop draws nothing, so the player is drawn here instead.
            if (m_OverlayBank.GetSpriteCount() == 0)
                m_Player.Render();
        }

        /// <summary>
        /// Dead, then dying objects are drawn without depth testing. Live objects are then drawn
        /// with a cleared depth buffer, so they sort only among themselves and cover the others.
        /// </summary>
        void RenderZombies()
        {
            for (Nodule<GameObject> go = m_DeadList.First; go != null; go = go.Next)
            {
                go.GetObject().Render();
            }

            for (Nodule<GameObject> go = m_DyingList.First; go != null; go = go.Next)
            {
                go.GetObject().Render();
            }

            // The depth clear keeps the background and earlier layers from hiding live objects.
            // Depth testing is turned off again afterwards for the overlay and HUD.
            Nereid.Graphics.GetContext().Enable(EnableMode.DepthTest);
            Nereid.Graphics.GetContext().Clear(ClearMask.Depth);

            for (Nodule<GameObject> go = m_LiveList.First; go != null; go = go.Next)
            {
                go.GetObject().Render();
            }

            Nereid.Graphics.GetContext().Disable(EnableMode.DepthTest);
        }
        
        void RenderBackground()
        {
            // Drawn at origin with depth -1000.
            Background.Render(m_BackgroundTexture, 0f, 0f, -1000f);
        }

        void RenderScreenDarken()
        {
            // Mid-grey at half alpha over the whole fader area.
            m_Darkener.RenderWithColour(new Vector4(0.176f, 0.176f, 0.176f, 0.5f));
        }

        // Called in the menu when the user selects a level from the level select menu

        public void LoadBackgroundTexture(uint iLevel)
        {
            // Also records the level index that LoadLevel and the overlay file name use later.
            m_iCurrentLevel = iLevel;

            // Any previous background is released first, so the background bank holds one level
            // texture at a time.
            if (m_BackgroundTexture != null)
            {
                m_BackgroundTexture = null;
                TextureManager.Unload((int)TextureBanks.eTB_Background);
            }

            // The file name comes from LevelManager's data for this index, under GameData/Level.
            string levelBackground = "GameData/Level/" + LevelManager.Instance.GetLevelData(iLevel).m_ImageFilename;

            m_BackgroundTexture = TextureManager.LoadTexture(levelBackground, (int)TextureBanks.eTB_Background);
        }

        // Cycles through and randomises the positions of all the objects loaded into the level

        void RandomisePositions()
        {
            // Places each world object at a random traversable grid point, in list order.
            bool bSeedResolved = false;
            Vector2 randomPosition = Vector2.Zero;

            for (Nodule<GameObject> go = m_WorldList.First; go != null; go = go.Next)
            {
                GameObject gameObject = go.GetObject();

                // At the first barrel, the generator is reseeded from the clock, so that object
                // and every one after it get placements that differ between runs, while earlier
                // objects keep the level-seeded positions.
                if (!bSeedResolved && gameObject.GetZombieType() == eZombieType.eBarrel)
                {
                    DateTime dt = DateTime.Now;
                    // The seed is second × minute × hour. At 14:05:30 that is 30 × 5 × 14 = 2100,
                    // and it is 0 whenever any of the three is 0.
                    int seed = dt.Second * dt.Minute * dt.Hour;
                    Utility.SeedRand(seed);
                    bSeedResolved = true;
                }

                // One shared vector is filled by reference and passed on to SetPosition each time.
                m_LevelGrid.ReturnRandomTraversablePoint(ref randomPosition);

                gameObject.SetPosition(randomPosition);
            }
        }

        // Accessors below

        public Texture2D GetLevelBackground() { return m_BackgroundTexture; }
        /// <summary>
        /// Includes upgrade increases, so it matches the total used for completion and the end
        /// checks.
        /// </summary>
        public uint GetTotalNumberOfZombies() { return m_iZombiesInSceneWithUpgrades; }
        public LevelGrid GetLevelGrid() { return m_LevelGrid; }
        public NoduleList<GameObject> Zombies() { return m_WorldList; }
        public bool IsZombieVisionActive() { return m_bZombieVisionActive; }
        public void SetCurrentLevel(uint iLevel) { m_iCurrentLevel = iLevel; }
        /// <summary>
        /// Called for each chain event. It lengthens the chain and restarts its 2 second timeout.
        /// </summary>
        public void IncrementChain() { m_iChain++; m_fChainReset = 0.0f; }
        /// <summary>
        /// Keeps the chain alive without lengthening it.
        /// </summary>
        public void RenewChain() { m_fChainReset = 0.0f; }

        /// <summary>
        /// Unlinks the nodule from whatever list holds it and appends it to the live list, so later
        /// moves draw last within their layer.
        /// </summary>
        public void AddToLiveRenderList(Nodule<GameObject> go)
        {
            go.Remove();
            m_LiveList.AddTail(go);
        }

        public void AddToDyingRenderList(Nodule<GameObject> go)
        {
            go.Remove();
            m_DyingList.AddTail(go);
        }

        public void AddToDeadRenderList(Nodule<GameObject> go)
        {
            go.Remove();
            m_DeadList.AddTail(go);
        }

        // Instance acces

        static public LevelScene Instance { get { return _instance; } }
    }
}
