/*
 * Runs the level-select menu as a single shared component. The screen has three parts: a grid of
 * levels laid out in columns of 1, 3, 5, ... entries, a panel that shows static and then a preview
 * of the highlighted level, and an upgrade panel that slides in and lets the player queue
 * purchases. Preload must run first; it reads layout helper points from the editor bank, builds
 * the level link graph and builds the preview quad. Enter then refreshes unlocks, money and
 * progress before each visit. Each frame, Update and Render dispatch on m_eCurrentState, and every
 * state change resets or presets the shared m_fAnimationTime. Purchases stay pending until
 * FinaliseUpgrades applies them to GameSettings and saves.
 */
using System;
using Nereid;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Environment;
using HelperTypes = Nereid.HelperTypes;

namespace OMGZ
{
	/// <summary>
	/// Handles level selction from the main menu.  Includes the ability
	/// to use resources to upgrade player attributes and abilities.
	/// </summary>
	public class LevelSelect : Component
	{
		//////////////////////////
		// Variables
		//////////////////////////
		#region Variables
		/// <summary> Singleton instance.</summary>
		private static readonly LevelSelect _instance = new LevelSelect();
		
		// Debug
		private bool	m_StaticStreamed	= false;
		
		// Constants
		private static int    k_iNumUpgrades			= 7;
		/// <summary>
		/// Money strings are capped at this value, so any balance of 99999 or more is shown as
		/// "$99999".
		/// </summary>
		private static int    k_iMaxMoneyDisplay		= 99999;
		/// <summary>
		/// Vertical step in pixels for one upgrade row; both the list scroll and the selection
		/// highlight move in multiples of it.
		/// </summary>
		private static float  k_fUpgradeColumnIncrement	= 52.0f;

		private static float  kAnimateInFPS				= 40.0f;
		/// <summary>
		/// 64 frames at 40 fps gives 1.6 s. The intro ends 0.3 s early, at 1.3 s. Both exit
		/// transitions start their countdown from that same 1.3 s, so the intro frames play back in
		/// reverse.
		/// </summary>
		private static float  kAnimateInLength			= (64.0f / kAnimateInFPS);

		private static float  kStaticFPS				= 10.5f;
		/// <summary>
		/// 3 frames at 10.5 fps gives about 0.286 s of static before the preview shows, which keeps
		/// RenderLevel's static frame index in the range 0..2.
		/// </summary>
		private static float  kStaticLength				= (3.0f / kStaticFPS);
		
		private static float  kUpgradeInFPS				= 120.0f;
		/// <summary>
		/// 24 frames at 120 fps gives 0.2 s. ProcessInputUpgrade starts the slide-out timer from
		/// this value.
		/// </summary>
		private static float  kUpgradeInLength			= (24.0f / kUpgradeInFPS);
		
		/// <summary>
		/// Cursor seek speed in pixels per second, applied separately to the X and Y axes in
		/// UpdateLevel.
		/// </summary>
		private static float  k_fCursorSelectSpeed		= 100.0f;
		/// <summary>
		/// Seek speed for the upgrade bar, the list scroll and the highlight. At 200 px/s, one
		/// 52-pixel row takes 0.26 s to settle.
		/// </summary>
		private static float  k_fUpgradeAnimationSpeed	= 200.0f;
		/// <summary>
		/// Units per second for both displayed money counters. At a 1/30 s frame the counter moves
		/// about 33 per frame, so a change of 500 takes 0.5 s to show fully.
		/// </summary>
		private static float  k_fMoneySeekSpeed			= 1000.0f;
		/// <summary>
		/// RenderTextUpgrades subtracts this before each cost row and adds it back afterwards. At
		/// zero the two cancel, so rows are spaced by m_fInfoRenderIncrement alone.
		/// </summary>
		private static float  k_fCostOffset				= 0.0f;
		/// <summary>
		/// Pixels per second for sliding the upgrade panel between x = ScreenWidth and x = 0. Each
		/// 100 pixels of width takes 0.05 s.
		/// </summary>
		private static float  k_fUpgradePanSpeed		= 2000.0f;
		
		// Properties
		private bool			m_bUnloaded			= true;
		/// <summary>
		/// Highlighted upgrade row, 0..6. Every switch on it uses the same order: plain, fat,
		/// police, rifleman, bilious, player rifle, barrels.
		/// </summary>
		private int				m_iCurrentUpgrade;
		/// <summary>
		/// Overall progress percent. RenderText prints it as "%N", and only while the selected
		/// level is unlocked.
		/// </summary>
		private int				m_iTotalProgress;
		/// <summary>
		/// Zero-based index into m_levelLinks. GameSettings and LevelManager lookups use this value
		/// plus one, because level IDs are 1-based.
		/// </summary>
		private uint			m_iSelectedLevel;
		/// <summary>
		/// Money as shown on the level screen. Update seeks it toward the saved player money every
		/// frame instead of jumping to it.
		/// </summary>
		private long			m_iCurrentMoney;
		
		private eLevelSelectState	m_eCurrentState;
		
		/// <summary>
		/// Pending upgrade levels bought during the current visit to the panel, one counter per
		/// row. They stack on top of the saved level for costs, bars and stat text. UpdateUpgradeIn
		/// zeroes them whenever the panel finishes sliding in, and only FinaliseUpgrades commits
		/// them.
		/// </summary>
		private ushort			m_iPreUpg_Plain;
		private ushort			m_iPreUpg_Fat;
		private ushort			m_iPreUpg_Cop;
		private ushort			m_iPreUpg_Rifleman;
		private ushort			m_iPreUpg_Bilious;
		private ushort			m_iPreUpg_Player;
		private ushort			m_iPreUpg_Barrel;
		
		/// <summary>
		/// Pending balance shown in the upgrade panel. UpdateUpgrade seeks it toward
		/// m_iPreUpg_MoneyTarget, which the affordability and refund calls receive by reference and
		/// may change.
		/// </summary>
		private long			m_iPreUpg_Money;
		private long			m_iPreUpg_MoneyTarget;
		
		// Animation
		private float			m_fAnimationTime;
		/// <summary>
		/// Horizontal step between bar segments and vertical step between upgrade rows. Preload
		/// measures both from the UpgradeStart helper.
		/// </summary>
		private float			m_fUpgradeWidthIncrement;
		private float			m_fUpgradeHeightIncrement;
		/// <summary>
		/// Vertical distance between cost rows, computed as UpgradeInfoB.Y minus UpgradeInfoA.Y.
		/// </summary>
		private float			m_fInfoRenderIncrement;
		/// <summary>
		/// Bar movement per row: the span from the top helper to the bottom helper divided by
		/// k_iNumUpgrades - 1. Row 0 therefore sits on the top helper and row 6 on the bottom
		/// helper.
		/// </summary>
		private float			m_fBarIncrement;
		/// <summary>
		/// X offset of the sliding upgrade panel: ScreenWidth when it is hidden, 0 when it is fully
		/// shown.
		/// </summary>
		private float			m_fCurrentUpgradePosition;
		
		// Positions
		private Vector2			m_v2CurrentSelectionDrawPos;
		/// <summary>
		/// Cursor destination. UpdateLevel seeks m_v2CurrentSelectionDrawPos toward it, and
		/// RenderLevel draws the cursor at the current value.
		/// </summary>
		private Vector2			m_v2TargetSelectionDrawPos;
		private Vector2			m_v2MoneyDrawPos;
		private Vector2			m_v2LevelTextDrawPos;
		/// <summary>
		/// Grid helper points A, B and C. SetupLevelLinks takes the column step from B.X - A.X and
		/// the row step from B.Y - C.Y, and places level 1 at A.
		/// </summary>
		private Vector2			m_v2LevelGridDrawPos1;
		private Vector2			m_v2LevelGridDrawPos2;
		private Vector2			m_v2LevelGridDrawPos3;
		private Vector2			m_v2ProgressDrawPos;
		/// <summary>
		/// Corner of the 240 by 136 preview quad on which vertex 0 sits.
		/// </summary>
		private Vector2			m_v2PreviewDrawPos;
		
		// UI Counting NPCs
		private Vector2			m_v2PlainCountDrawPos;
		private Vector2			m_v2FatCountDrawPos;
		private Vector2			m_v2PoliceCountDrawPos;
		private Vector2			m_v2RiflemanCountDrawPos;
		private Vector2			m_v2BiliousCountDrawPos;
		
		/// <summary>
		/// Rest positions: the bar on the first and last rows, and the highlight at its top.
		/// ProcessInputUpgrade clamps the highlight target so it never goes past
		/// m_v2TopSelectionPoint.Y.
		/// </summary>
		private Vector2			m_v2UpgradeTopPoint;
		private Vector2			m_v2UpgradeMiddlePoint;
		private Vector2			m_v2UpgradeBottomPoint;
		private Vector2			m_v2TopSelectionPoint;

		/// <summary>
		/// Animated positions. UpdateUpgrade seeks only their Y values toward the matching target
		/// fields. m_v2UpgradeRenderPoint.Y is the list scroll offset, which is 0 or negative.
		/// </summary>
		private Vector2			m_v2BarRenderPoint;
		private Vector2			m_v2UpgradeRenderPoint;
		private Vector2			m_v2SelectionRenderPoint;
		private Vector2			m_v2PlainUpgradeRenderPoint;

		/// <summary>
		/// Targets that ProcessInputUpgrade writes and UpdateUpgradeIn resets to the rest
		/// positions.
		/// </summary>
		private Vector2			m_v2BarTargetRenderPoint;
		private Vector2			m_v2UpgradeTargetRenderPoint;
		private Vector2			m_v2SelectionTargetRenderPoint;
		private Vector2			m_v2UpgradeMoneyRenderPoint;

		/// <summary>
		/// Anchor of the first cost row. Later rows step down by m_fInfoRenderIncrement.
		/// </summary>
		private Vector2			m_v2UpgradeInfoARenderPoint;
		private Vector2			m_v2UpgradeInfoBRenderPoint;
		/// <summary>
		/// Label positions and box corners for the current and next stat descriptions. The next box
		/// reuses the current box's size.
		/// </summary>
		private Vector2			m_v2CurrentTextPosition;
		private Vector2			m_v2NextTextPosition;
		private Vector2			m_v2CurrentTopLeftPosition;
		private Vector2			m_v2NextTopLeftPosition;
		private Vector2			m_v2BoxDimensions;
		
		/// <summary>
		/// Text positions for the two-row stat layout, which only the fat upgrade row uses.
		/// </summary>
		private Vector2			m_v2TwoTopTextPosition;
		private Vector2			m_v2TwoBottomTextPosition;
		
		/// <summary>
		/// Text positions for the three-row stat layout, taken from the Upgrade3Tier sprite's
		/// helpers.
		/// </summary>
		private Vector2			m_v2ThreeTopTextPosition;
		private Vector2			m_v2ThreeMiddleTextPosition;
		private Vector2			m_v2ThreeBottomTextPosition;
		
		// Links
		private Level[]			m_levelLinks;
		
		// Entities
		private EditorBank		m_pLevelSelectBank;

		// Vertex Array
		private	VertexBuffer	m_VertexBuffer;
		/// <summary>
		/// Indices 0..3 for the four-vertex triangle strip. Preload builds them once, together with
		/// m_VertexBuffer.
		/// </summary>
		private ushort[]		m_IndexBuffer;
		#endregion
		
		////////////////////////////////
		// Properties
		////////////////////////////////
		#region Properties
		public static LevelSelect Instance
		{
			// The shared instance, created by the static field initializer.
			get { return _instance; }
		}
		#endregion
		
		////////////////////////////////
		// Constructor
		////////////////////////////////
		#region Constructor
		public LevelSelect ()
		{
			// Only plain state and empty Level nodes are set up here. Banks, helper positions and
			// links wait until Preload.
			m_pLevelSelectBank		= null;
			m_iSelectedLevel		= 0;
			m_eCurrentState			= eLevelSelectState.eLevelIn;
			m_iCurrentMoney			= 0;
			
			m_iCurrentUpgrade		= 0;
			m_iTotalProgress		= 0;
			
			m_bUnloaded				= true;
			
			m_VertexBuffer			= null;
			
			// Links
			m_levelLinks		= new Level[GameSettings.k_iNumLevels];
			// One Level object per slot, created up front so that SetupLevelLinks can wire
			// references between entries that already exist.
			for (int i = 0; i < GameSettings.k_iNumLevels; ++i)
				m_levelLinks[i] = new Level();
		}
		#endregion
		
		////////////////////////////////
		// Routines
		////////////////////////////////
		#region Routines
		
		//////////////
		// Preload
		//////////////
		public void Preload()
		{
			// Runs the load only while m_bUnloaded is true, and nothing in this class sets it
			// back, so later Preload calls do nothing. The texture load sits outside the bank
			// check.
			if (m_bUnloaded)
			{	
				// Bank
				TextureManager.LoadTexture("GameData/Menu/FrontEnd_Splat.png",
						(int)TextureBanks.eTB_LevelSelect);
				// The bank and all the layout fields derived from it are read only once, the first
				// time the bank is missing.
				if (m_pLevelSelectBank == null)
				{
					// Load Bank
					m_pLevelSelectBank = new EditorBank();
					m_pLevelSelectBank.LoadBank("GameData/Menu/LevelSelect.edb");
				
					// Sprites
					SpriteDescriptor pSelectionSprite = m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.Main);
					// Three sprites supply helper points: the main level-select layout, the
					// upgrade panel, and the three-tier stat panel.
					SpriteDescriptor pUpgradesSprite  = m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.Upgrade);
					SpriteDescriptor pThreeTierSprite = m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.Upgrade3Tier);
				
					// Helpers
					HelperTypes.GenericNode levelGridA = (HelperTypes.GenericNode) pSelectionSprite.GetHelper((int)Assets.MainHelpers.LevelGridA);
					HelperTypes.GenericNode levelGridB = (HelperTypes.GenericNode) pSelectionSprite.GetHelper((int)Assets.MainHelpers.LevelGridB);
					HelperTypes.GenericNode levelGridC = (HelperTypes.GenericNode) pSelectionSprite.GetHelper((int)Assets.MainHelpers.LevelGridC);
					HelperTypes.GenericNode levelText = (HelperTypes.GenericNode) pSelectionSprite.GetHelper((int)Assets.MainHelpers.LevelText);
					HelperTypes.GenericNode moneyRenderPoint = (HelperTypes.GenericNode) pSelectionSprite.GetHelper((int)Assets.MainHelpers.MoneyRenderPoint);
					HelperTypes.GenericNode progressPoint = (HelperTypes.GenericNode) pSelectionSprite.GetHelper((int)Assets.MainHelpers.ProgressPoint);
					HelperTypes.GenericNode plainCountPoint = (HelperTypes.GenericNode) pSelectionSprite.GetHelper((int)Assets.MainHelpers.PlainCountPoint);
					HelperTypes.GenericNode fatCountPoint = (HelperTypes.GenericNode) pSelectionSprite.GetHelper((int)Assets.MainHelpers.FatCountPoint);
					HelperTypes.GenericNode policeCountPoint = (HelperTypes.GenericNode) pSelectionSprite.GetHelper((int)Assets.MainHelpers.PoliceCountPoint);
					HelperTypes.GenericNode riflemanCountPoint = (HelperTypes.GenericNode) pSelectionSprite.GetHelper((int)Assets.MainHelpers.RiflemanCountPoint);
					HelperTypes.GenericNode biliousCountPoint = (HelperTypes.GenericNode) pSelectionSprite.GetHelper((int)Assets.MainHelpers.BiliousCountPoint);
					HelperTypes.GenericNode previewPoint = (HelperTypes.GenericNode) pSelectionSprite.GetHelper((int)Assets.MainHelpers.PreviewPoint);
					
					// Helpers on the upgrade panel sprite mark the row anchors, the segment
					// spacing, the money and cost anchors, and the corners of the current and next
					// boxes.
					HelperTypes.GenericNode upgradeTop = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.UpgradeTop);
					HelperTypes.GenericNode upgradeMiddle = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.UpgradeMiddle);
					HelperTypes.GenericNode upgradeBottom = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.UpgradeBottom);
					HelperTypes.GenericNode selectionPoint = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.SelectionPoint);
					HelperTypes.GenericNode upgradeStart = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.UpgradeStart);
					HelperTypes.GenericNode upgradeWidthOffset = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.UpgradeWidthOffset);
					HelperTypes.GenericNode upgradeHeightOffset = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.UpgradeHeightOffset);
					HelperTypes.GenericNode upgradeMoneyRenderPoint = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.MoneyRenderPoint);
					HelperTypes.GenericNode upgradeInfoA = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.UpgradeInfoA);
					HelperTypes.GenericNode upgradeInfoB = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.UpgradeInfoB);
					HelperTypes.GenericNode currentRenderPoint = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.CurrentRenderPoint);
					HelperTypes.GenericNode nextRenderPoint = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.NextRenderPoint);
					HelperTypes.GenericNode currentTopLeft = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.CurrentTopLeft);
					HelperTypes.GenericNode nextTopLeft = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.NextTopLeft);
					HelperTypes.GenericNode currentBottomRight = (HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.CurrentBottomRight);
					
					// Store Values
					Utility.Vector2Set(ref m_v2LevelGridDrawPos1, levelGridA.Position.X, levelGridA.Position.Y);
					// Grid points A, B and C are kept for SetupLevelLinks. The other points anchor
					// text and the preview.
					Utility.Vector2Set(ref m_v2LevelGridDrawPos2, levelGridB.Position.X, levelGridB.Position.Y);
					Utility.Vector2Set(ref m_v2LevelGridDrawPos3, levelGridC.Position.X, levelGridC.Position.Y);
					Utility.Vector2Set(ref m_v2LevelTextDrawPos, levelText.Position.X, levelText.Position.Y);
					Utility.Vector2Set(ref m_v2MoneyDrawPos, moneyRenderPoint.Position.X, moneyRenderPoint.Position.Y);
					Utility.Vector2Set(ref m_v2ProgressDrawPos, progressPoint.Position.X, progressPoint.Position.Y);
					Utility.Vector2Set(ref m_v2PreviewDrawPos, previewPoint.Position.X, previewPoint.Position.Y);
					
					Utility.Vector2Set(ref m_v2PlainCountDrawPos, plainCountPoint.Position.X, plainCountPoint.Position.Y);
					Utility.Vector2Set(ref m_v2FatCountDrawPos, fatCountPoint.Position.X, fatCountPoint.Position.Y);
					Utility.Vector2Set(ref m_v2PoliceCountDrawPos, policeCountPoint.Position.X, policeCountPoint.Position.Y);
					Utility.Vector2Set(ref m_v2RiflemanCountDrawPos, riflemanCountPoint.Position.X, riflemanCountPoint.Position.Y);
					Utility.Vector2Set(ref m_v2BiliousCountDrawPos, biliousCountPoint.Position.X, biliousCountPoint.Position.Y);
					
					// The cursor starts on level 1's grid point with current equal to target, so
					// it does not slide on first show.
					Utility.Vector2Set(ref m_v2CurrentSelectionDrawPos, levelGridA.Position.X, levelGridA.Position.Y);
					Utility.Vector2Set(ref m_v2TargetSelectionDrawPos, levelGridA.Position.X, levelGridA.Position.Y);
					
					Utility.Vector2Set(ref m_v2UpgradeTopPoint, upgradeTop.Position.X, upgradeTop.Position.Y);
					Utility.Vector2Set(ref m_v2UpgradeMiddlePoint, upgradeMiddle.Position.X, upgradeMiddle.Position.Y);
					Utility.Vector2Set(ref m_v2UpgradeBottomPoint, upgradeBottom.Position.X, upgradeBottom.Position.Y);
					Utility.Vector2Set(ref m_v2TopSelectionPoint, selectionPoint.Position.X, selectionPoint.Position.Y);
					
					// The bar, list scroll and highlight start at rest. UpdateUpgradeIn resets
					// them again every time the panel opens.
					Utility.Vector2Set(ref m_v2BarRenderPoint, upgradeTop.Position.X, upgradeTop.Position.Y);
					Utility.Vector2Set(ref m_v2UpgradeRenderPoint, 0, 0);
					Utility.Vector2Set(ref m_v2SelectionRenderPoint, selectionPoint.Position.X, selectionPoint.Position.Y);
					Utility.Vector2Set(ref m_v2PlainUpgradeRenderPoint, upgradeStart.Position.X, upgradeStart.Position.Y);
					
					Utility.Vector2Set(ref m_v2BarTargetRenderPoint, m_v2UpgradeTopPoint.X, m_v2UpgradeTopPoint.Y);
					Utility.Vector2Set(ref m_v2UpgradeTargetRenderPoint, 0, 0);
					Utility.Vector2Set(ref m_v2SelectionTargetRenderPoint, m_v2TopSelectionPoint.X, m_v2TopSelectionPoint.Y);
					
					// Spacing is each offset helper minus UpgradeStart. For example, UpgradeStart
					// at x 100 and UpgradeWidthOffset at x 112 give a 12-pixel segment step.
					m_fUpgradeWidthIncrement	= upgradeWidthOffset.Position.X - upgradeStart.Position.X;
					m_fUpgradeHeightIncrement	= upgradeHeightOffset.Position.Y - upgradeStart.Position.Y;
					
					Utility.Vector2Copy(ref m_v2UpgradeMoneyRenderPoint, upgradeMoneyRenderPoint.Position);
					Utility.Vector2Copy(ref m_v2UpgradeInfoARenderPoint, upgradeInfoA.Position);
					Utility.Vector2Copy(ref m_v2UpgradeInfoBRenderPoint, upgradeInfoB.Position);
					Utility.Vector2Copy(ref m_v2CurrentTextPosition, currentRenderPoint.Position);
					Utility.Vector2Copy(ref m_v2NextTextPosition, nextRenderPoint.Position);
					Utility.Vector2Copy(ref m_v2CurrentTopLeftPosition, currentTopLeft.Position);
					Utility.Vector2Copy(ref m_v2NextTopLeftPosition, nextTopLeft.Position);
					// Box size is bottom-right minus top-left. For example, corners (260,100) and
					// (300,120) give a box 40 wide and 20 high.
					Utility.Vector2Set(ref m_v2BoxDimensions, currentBottomRight.Position.X - m_v2CurrentTopLeftPosition.X, currentBottomRight.Position.Y - m_v2CurrentTopLeftPosition.Y);
					
					Utility.Vector2Copy(ref m_v2TwoTopTextPosition, ((HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.TwoUpgradeTop)).Position);
					Utility.Vector2Copy(ref m_v2TwoBottomTextPosition, ((HelperTypes.GenericNode) pUpgradesSprite.GetHelper((int)Assets.UpgradeHelpers.TwoUpgradeBottom)).Position);
					
					Utility.Vector2Copy(ref m_v2ThreeTopTextPosition, ((HelperTypes.GenericNode) pThreeTierSprite.GetHelper((int)Assets.Upgrade3TierHelpers.ThreeUpgradeTop)).Position);
					Utility.Vector2Copy(ref m_v2ThreeMiddleTextPosition, ((HelperTypes.GenericNode) pThreeTierSprite.GetHelper((int)Assets.Upgrade3TierHelpers.ThreeUpgradeMiddle)).Position);
					Utility.Vector2Copy(ref m_v2ThreeBottomTextPosition, ((HelperTypes.GenericNode) pThreeTierSprite.GetHelper((int)Assets.Upgrade3TierHelpers.ThreeUpgradeBottom)).Position);
					
					// These values and the grid positions above must be set before
					// SetupLevelLinks, which reads m_v2LevelGridDrawPos1-3, and before the vertex
					// buffer is built, because it reads m_v2PreviewDrawPos.
					m_fInfoRenderIncrement = m_v2UpgradeInfoBRenderPoint.Y - m_v2UpgradeInfoARenderPoint.Y;
					// Dividing by k_iNumUpgrades - 1 = 6 spreads the 7 rows over the span. A
					// 120-pixel span gives 20 pixels per row, so row 3 sits 60 below the top
					// helper.
					m_fBarIncrement = (upgradeBottom.Position.Y - upgradeTop.Position.Y) / (k_iNumUpgrades - 1);
					
					// Setup Level Links
					SetupLevelLinks();
				
					// Unlock First
					m_levelLinks[0].m_bUnlocked = true;
				
					// Setup VertexBuffer
					if (m_VertexBuffer == null)
					{
						// Index
						m_IndexBuffer = new ushort[4];
					
						// Sequential indices 0,1,2,3 draw the vertices in array order as a single
						// strip.
						for (ushort i = 0; i < 4; ++i)
							m_IndexBuffer[i] = i;
				
						// Buffers
						m_VertexBuffer	= new VertexBuffer(4, 4, VertexFormat.Float3,
														VertexFormat.Float2, VertexFormat.Float4);
					
						// The vertices are (x,y), (x,y+136), (x+240,y) and (x+240,y+136). Taken as
						// a strip, this order forms two triangles that cover the whole 240 by 136
						// rectangle.
						VertexPTC[] vertexArray = new VertexPTC[4];
					
						// Left Bottom
						VertexPTC.SetPosition( ref vertexArray[0], m_v2PreviewDrawPos.X, m_v2PreviewDrawPos.Y, 0);
						VertexPTC.SetPosition( ref vertexArray[1], m_v2PreviewDrawPos.X, m_v2PreviewDrawPos.Y + 136.0f, 0);
						VertexPTC.SetPosition( ref vertexArray[2], m_v2PreviewDrawPos.X + 240.0f, m_v2PreviewDrawPos.Y, 0);
						VertexPTC.SetPosition( ref vertexArray[3], m_v2PreviewDrawPos.X + 240.0f, m_v2PreviewDrawPos.Y + 136.0f, 0);
	
						// Texture coordinates run from 0 to 0.9375 across and from 0 to 0.53125
						// down, so only that corner region of the background texture fills the
						// quad.
						VertexPTC.SetUVs( ref vertexArray[0], 0.0f, 0.0f);
						VertexPTC.SetUVs( ref vertexArray[1], 0.0f, 0.53125f);
						VertexPTC.SetUVs( ref vertexArray[2], 0.9375f, 0.0f);
						VertexPTC.SetUVs( ref vertexArray[3], 0.9375f, 0.53125f);

						VertexPTC.SetColour( ref vertexArray[0], 1.0f, 1.0f, 1.0f, 1.0f);
						VertexPTC.SetColour( ref vertexArray[1], 1.0f, 1.0f, 1.0f, 1.0f);
						VertexPTC.SetColour( ref vertexArray[2], 1.0f, 1.0f, 1.0f, 1.0f);
						VertexPTC.SetColour( ref vertexArray[3], 1.0f, 1.0f, 1.0f, 1.0f);
	
						int iVertexStride = 36;
						// Each stream reads the same 36-byte VertexPTC records at its own byte
						// offset: position (Float3, stream 0) at 8, UVs (Float2, stream 1) at 0,
						// and colour (Float4, stream 2) at 20. These offsets and the stride must
						// match VertexPTC's field layout.
						m_VertexBuffer.SetVertices( 0, vertexArray, 8, iVertexStride);
						m_VertexBuffer.SetVertices( 1, vertexArray, 0, iVertexStride);
						m_VertexBuffer.SetVertices( 2, vertexArray, 20, iVertexStride);
				
						// Indices
						m_VertexBuffer.SetIndices(m_IndexBuffer);
					}
				}
			
				// Cleared even when the bank already existed, so the guard at the top skips every
				// later call.
				m_bUnloaded = false;
			}
		}
		
		//////////////
		// Enter
		//////////////
		public void Enter()
		{
			// Unlock flags are refreshed from saved data before anything draws, which overwrites
			// the level-0 flag that Preload set. The preview for the current selection is then
			// restarted, which clears m_StaticStreamed.
			UpdateLevelData();
			LoadLevelPreview();
			
			// Font colours go back to white on every entry.
			GameFontRed.Instance.SetColour(Vector4.One);
			GameFontSmall.Instance.SetColour(Vector4.One);
			GameFontLarge.Instance.SetColour(Vector4.One);
			
			// During the intro, the fader is advanced only by UpdateLevelIn.
			AppMain.GlobalFader.SetFadeValue(0.0f, 2.0f);
			
			// Every visit starts in the intro state at time 0, so the 1.3 s intro animation
			// replays each time.
			m_eCurrentState		= eLevelSelectState.eLevelIn;
			m_fAnimationTime	= 0.0f;
			
			// Parks the upgrade panel beyond the right edge, so a later eUpgradeIn slides it in
			// from there.
			m_fCurrentUpgradePosition	= Graphics.ScreenWidth;
			m_iCurrentUpgrade 			= 0;
			
			// Takes a snapshot of the saved money so the counter starts at the real balance
			// instead of seeking from a stale value.
			m_iCurrentMoney		= GameSettings.Instance.GetPlayerMoney();
			m_iTotalProgress	= GameSettings.Instance.GetGameProgressPercent();
			
			MusicManager.Instance.SetMusicTrack(EMusicTrack.eMT_LevelSelect, 1.0f);
		}
		
		//////////////
		// Exit
		//////////////
		public void Exit()
		{
		}
		
		//////////////
		// Update
		//////////////
		public void Update(float fDeltaTime)
		{
			// After the state handler runs, the displayed level-screen money is seeked toward the
			// saved balance every frame in every state.
			switch(m_eCurrentState)
			{
			case eLevelSelectState.eLevel:
				UpdateLevel(fDeltaTime);
				break;
			case eLevelSelectState.eLevelIn:
				UpdateLevelIn(fDeltaTime);
				break;
			case eLevelSelectState.eLevelOutMain:
				UpdateLevelOutToMain(fDeltaTime);
				break;
			case eLevelSelectState.eLevelOutToGame:
				UpdateLevelOutToGame(fDeltaTime);
				break;
			case eLevelSelectState.eUpgrade:
				UpdateUpgrade(fDeltaTime);
				break;
			case eLevelSelectState.eUpgradeIn:
				UpdateUpgradeIn(fDeltaTime);
				break;
			case eLevelSelectState.eUpgradeOut:
				UpdateUpgradeOut(fDeltaTime);
				break;
			}
			
			// Update Money displayed
			m_iCurrentMoney = (long) Utility.Seek(m_iCurrentMoney, GameSettings.Instance.GetPlayerMoney(), fDeltaTime * k_fMoneySeekSpeed);
		}
		
		//////////////
		// Render
		//////////////
		public void Render()
		{
			// The screen is cleared every frame before drawing. Both exit states share
			// RenderLevelOut, because both play the intro in reverse.
			Graphics.ClearScreen();
			switch(m_eCurrentState)
			{
			case eLevelSelectState.eLevel:
				RenderLevel();
				break;
			case eLevelSelectState.eLevelIn:
				RenderLevelIn();
				break;
			case eLevelSelectState.eLevelOutMain:
				RenderLevelOut();
				break;
			case eLevelSelectState.eLevelOutToGame:
				RenderLevelOut();
				break;
			case eLevelSelectState.eUpgrade:
				RenderUpgrade();
				break;
			case eLevelSelectState.eUpgradeIn:
				RenderUpgradeIn();
				break;
			case eLevelSelectState.eUpgradeOut:
				RenderUpgradeOut();
				break;
			}
		}
		
		//////////////
		// Input
		//////////////
		private void ProcessInputLevel()
		{
			// Back
			if (Input.IsKeyDown(GamePadButtons.Circle))
			{
				// Circle is tested first, and while it is pressed no other button is handled that
				// frame. The timer ends at the 1.3 s point where the intro stops, and
				// UpdateLevelOutToMain counts it down from there.
				m_fAnimationTime	= 0.0f;
				m_eCurrentState		= eLevelSelectState.eLevelOutMain;
				
				AppMain.GlobalFader.SetFadeValue(1.0f, 2.0f);
				m_fAnimationTime = kAnimateInLength - 0.30f;
				
				SFXManager.PlaySoundEffect(eSFX.eMenuCancel);
			}
			
			else
			{
				// Start
				if (Input.IsKeyDown(GamePadButtons.Cross))
				{
					// Cross starts a level only if that level is unlocked. On a locked level the
					// press is ignored without any sound.
					Level level = m_levelLinks[m_iSelectedLevel];
					
					// Make Sure it is unlocked
					if (level.m_bUnlocked)
					{
						AppMain.GlobalFader.SetFadeValue(1.1f, 2.0f);
						m_fAnimationTime	= kAnimateInLength - 0.30f;
						m_eCurrentState		= eLevelSelectState.eLevelOutToGame;
						
						SFXManager.PlaySoundEffect(eSFX.ePlayerRifleFire);
					}
				}
				
				// Upgrades
				if (Input.IsKeyDown(GamePadButtons.R))
				{
					// R opens the upgrade panel from off-screen. It is tested after Cross, so if
					// both are pressed in one frame on an unlocked level, the state ends up as
					// eUpgradeIn.
					m_fAnimationTime			= 0.0f;
					m_fCurrentUpgradePosition	= Graphics.ScreenWidth;
					m_eCurrentState				= eLevelSelectState.eUpgradeIn;
				}
				
				// Down
				if (Input.IsKeyDown(GamePadButtons.Down))
				{
					// Down, Up, Left and Right form an else-if chain, so only one direction acts
					// per frame, with Down checked first. Down moves to the next index, which
					// carries on into the next grid column after a column's last entry, and it
					// stops at the final level.
					if (m_iSelectedLevel < (GameSettings.k_iNumLevels - 1))
					{
						SFXManager.PlaySoundEffect(eSFX.eMenuMovement);
						m_iSelectedLevel++;
				
						// Only the target is set here; UpdateLevel slides the cursor to it.
						// LoadLevelPreview restarts the static for the new level.
						Utility.Vector2Copy(ref m_v2TargetSelectionDrawPos, m_levelLinks[m_iSelectedLevel].m_v2Position);
						
						// Restart Preview
						LoadLevelPreview();
					}
				}
				
				// Up
				else if (Input.IsKeyDown(GamePadButtons.Up))
				{
					// Up stops at index 0, so the unsigned index never goes below zero.
					if (m_iSelectedLevel != 0)
					{
						SFXManager.PlaySoundEffect(eSFX.eMenuMovement);
						m_iSelectedLevel--;
				
						Utility.Vector2Copy(ref m_v2TargetSelectionDrawPos, m_levelLinks[m_iSelectedLevel].m_v2Position);
						
						// Restart Preview
						LoadLevelPreview();
					}
				}
				
				// Left
				else if (Input.IsKeyDown(GamePadButtons.Left))
				{
					// Left follows the previous link, which SetupLevelLinks set to the last parent
					// that linked this entry. Only index 0 is left with no previous link.
					Level level = m_levelLinks[m_iSelectedLevel];
					
					if (level.pPreviousLevelLink != null)
					{
						// One larger level earlier
						if (m_iSelectedLevel == 4 || m_iSelectedLevel == 9 || m_iSelectedLevel == 16 || m_iSelectedLevel == 25 || m_iSelectedLevel == 36 ||
							m_iSelectedLevel == 49 || m_iSelectedLevel == 64)
						{
							// Indices 4, 9, 16 ... 64 are the first entry of each column from the
							// third column on. For these, the new index is the previous level's
							// 1-based ID, which is the previous level's index + 1. From index 4
							// (previous is index 1, ID 2) the cursor goes to index 2.
							m_iSelectedLevel = level.pPreviousLevelLink.m_iLevelID;	
						}
						
						else
						{
							// In all other cases the new index is the previous level's ID minus 2,
							// which is its index - 1. From index 5 (previous is index 2, ID 3)
							// this gives index 1. From index 1 (previous is ID 1) the unsigned
							// result wraps to a value far above k_iNumLevels, and the range test
							// below turns it into 0.
							m_iSelectedLevel = level.pPreviousLevelLink.m_iLevelID - 2;
							
							// Correct for wrapping
							if (!(m_iSelectedLevel >= 0 && m_iSelectedLevel <= GameSettings.k_iNumLevels))
								m_iSelectedLevel = 0;	
						}
			
						SFXManager.PlaySoundEffect(eSFX.eMenuMovement);
					
						Utility.Vector2Copy(ref m_v2TargetSelectionDrawPos, m_levelLinks[m_iSelectedLevel].m_v2Position);
						
						// Restart Preview
						LoadLevelPreview();
					}
					
					else
					{
						// With no previous link, only index 1 moves (to 0). Any other index stays
						// where it is, but the sound, the cursor target and the preview restart
						// still run.
						if (m_iSelectedLevel == 1)
							m_iSelectedLevel = 0;
			
						SFXManager.PlaySoundEffect(eSFX.eMenuMovement);
					
						Utility.Vector2Copy(ref m_v2TargetSelectionDrawPos, m_levelLinks[m_iSelectedLevel].m_v2Position);
						
						// Restart Preview
						LoadLevelPreview();
					}
				}
				
				// Right
				else if (Input.IsKeyDown(GamePadButtons.Right))
				{
					Level level = m_levelLinks[m_iSelectedLevel];
					
					// Right follows the middle of the three children. Level IDs are 1-based, so ID
					// - 1 gives its index: from index 0 the cursor goes to index 2, and from index
					// 1 to index 5. Entries without children ignore Right.
					if (level.pMiddleLevelLink != null)
					{
						SFXManager.PlaySoundEffect(eSFX.eMenuMovement);
				
						m_iSelectedLevel = level.pMiddleLevelLink.m_iLevelID - 1;
				
						Utility.Vector2Copy(ref m_v2TargetSelectionDrawPos, m_levelLinks[m_iSelectedLevel].m_v2Position);
						
						// Restart Preview
						LoadLevelPreview();
					}
				}
			}
		}

		/// <summary>
		/// Buttons are not chained: R, Cross, Circle, Up and Down are each tested in turn, so
		/// several can act in the same frame. Cross buys one pending level for the highlighted row,
		/// Circle refunds the newest pending level, and Up and Down move the highlight and scroll
		/// the list.
		/// </summary>
		private void ProcessInputUpgrade()
		{
			// Back
			if (Input.IsKeyDown(GamePadButtons.R))
			{
				// Leaving the panel commits pending levels at once. The level-screen money then
				// snaps to the saved balance instead of counting toward it.
				m_fAnimationTime			= kUpgradeInLength;
				m_eCurrentState				= eLevelSelectState.eUpgradeOut;
				
				// The pending counters keep their values after this call. UpdateUpgradeIn clears
				// them the next time the panel opens.
				FinaliseUpgrades();
				m_iCurrentMoney = GameSettings.Instance.GetPlayerMoney();
			}
			
			// Confirm
			if (Input.IsKeyDown(GamePadButtons.Cross))
			{
				switch (m_iCurrentUpgrade)
				{
				case 0:
					// The level passed is the saved level plus the pending count, so each extra
					// purchase is checked one level higher than the last. The pending money target
					// is passed by reference for the call to update. When the check fails, the
					// cancel sound plays and the counter is unchanged.
					if (GameSettings.Instance.CanAffordUpgradeRegularZombie(GameSettings.Instance.GetRegularZombieUpgrade() + m_iPreUpg_Plain, ref m_iPreUpg_MoneyTarget))
					{
						m_iPreUpg_Plain++;
						SFXManager.PlaySoundEffect(eSFX.ePlayerRifleFire);
					}
					else SFXManager.PlaySoundEffect(eSFX.eMenuCancel);
					break;
				case 1:
					if (GameSettings.Instance.CanAffordUpgradeFatZombie(GameSettings.Instance.GetFatZombieUpgrade() + m_iPreUpg_Fat, ref m_iPreUpg_MoneyTarget))
					{
						m_iPreUpg_Fat++;
						SFXManager.PlaySoundEffect(eSFX.ePlayerRifleFire);
					}
					else SFXManager.PlaySoundEffect(eSFX.eMenuCancel);
					break;
				case 2:
					if (GameSettings.Instance.CanAffordUpgradePoliceZombie(GameSettings.Instance.GetPoliceZombieUpgrade() + m_iPreUpg_Cop, ref m_iPreUpg_MoneyTarget))
					{
						m_iPreUpg_Cop++;
						SFXManager.PlaySoundEffect(eSFX.ePlayerRifleFire);
					}
					else SFXManager.PlaySoundEffect(eSFX.eMenuCancel);
					break;
				case 3:
					if (GameSettings.Instance.CanAffordUpgradeRiflemanZombie(GameSettings.Instance.GetRiflemanZombieUpgrade()  + m_iPreUpg_Rifleman, ref m_iPreUpg_MoneyTarget))
					{
						m_iPreUpg_Rifleman++;
						SFXManager.PlaySoundEffect(eSFX.ePlayerRifleFire);
					}
					else SFXManager.PlaySoundEffect(eSFX.eMenuCancel);
					break;
				case 4:
					if (GameSettings.Instance.CanAffordUpgradeBilliousZombie(GameSettings.Instance.GetBilliousZombieUpgrade()  + m_iPreUpg_Bilious, ref m_iPreUpg_MoneyTarget))
					{
						m_iPreUpg_Bilious++;
						SFXManager.PlaySoundEffect(eSFX.ePlayerRifleFire);
					}
					else SFXManager.PlaySoundEffect(eSFX.eMenuCancel);
					break;
				case 5:
					if (GameSettings.Instance.CanAffordUpgradePlayerRifle(GameSettings.Instance.GetPlayerRifleUpgrade()  + m_iPreUpg_Player, ref m_iPreUpg_MoneyTarget))
					{
						m_iPreUpg_Player++;
						SFXManager.PlaySoundEffect(eSFX.ePlayerRifleFire);
					}
					else SFXManager.PlaySoundEffect(eSFX.eMenuCancel);
					break;
				case 6:
					if (GameSettings.Instance.CanAffordUpgradeExplosiveBarrels(GameSettings.Instance.GetExplosiveBarrelUpgrade() + m_iPreUpg_Barrel, ref m_iPreUpg_MoneyTarget))
					{
						m_iPreUpg_Barrel++;
						SFXManager.PlaySoundEffect(eSFX.ePlayerRifleFire);
					}
					else SFXManager.PlaySoundEffect(eSFX.eMenuCancel);
					break;
				}
			}
			
			// Refund
			if (Input.IsKeyDown(GamePadButtons.Circle))
			{
				switch (m_iCurrentUpgrade)
				{
				case 0:	if (m_iPreUpg_Plain > 0)
					{
						// Only pending levels can be refunded, never saved ones. The level passed
						// is saved plus pending before the decrement: with saved level 2 and one
						// pending, the call gets 3 and the counter drops to 0. At zero pending,
						// Circle does nothing.
						GameSettings.Instance.Refund(GameSettings.Instance.GetRegularZombieUpgrade() + m_iPreUpg_Plain, ref m_iPreUpg_MoneyTarget);
						m_iPreUpg_Plain--;
						SFXManager.PlaySoundEffect(eSFX.eReload);
					}
					break;
				case 1:	if (m_iPreUpg_Fat > 0)
					{
						GameSettings.Instance.Refund(GameSettings.Instance.GetFatZombieUpgrade() + m_iPreUpg_Fat, ref m_iPreUpg_MoneyTarget);
						m_iPreUpg_Fat--;
						SFXManager.PlaySoundEffect(eSFX.eReload);
					}
					break;
				case 2:	if (m_iPreUpg_Cop > 0)
					{
						GameSettings.Instance.Refund(GameSettings.Instance.GetPoliceZombieUpgrade() + m_iPreUpg_Cop, ref m_iPreUpg_MoneyTarget);
						m_iPreUpg_Cop--;
						SFXManager.PlaySoundEffect(eSFX.eReload);
					}
					break;
				case 3:	if (m_iPreUpg_Rifleman > 0)
					{
						GameSettings.Instance.Refund(GameSettings.Instance.GetRiflemanZombieUpgrade() + m_iPreUpg_Rifleman, ref m_iPreUpg_MoneyTarget);
						m_iPreUpg_Rifleman--;
						SFXManager.PlaySoundEffect(eSFX.eReload);
					}
					break;
				case 4:	if (m_iPreUpg_Bilious > 0)
					{
						GameSettings.Instance.Refund(GameSettings.Instance.GetBilliousZombieUpgrade() + m_iPreUpg_Bilious, ref m_iPreUpg_MoneyTarget);
						m_iPreUpg_Bilious--;
						SFXManager.PlaySoundEffect(eSFX.eReload);
					}
					break;
				case 5:	if (m_iPreUpg_Player > 0)
					{
						GameSettings.Instance.Refund(GameSettings.Instance.GetPlayerRifleUpgrade() + m_iPreUpg_Player, ref m_iPreUpg_MoneyTarget);
						m_iPreUpg_Player--;
						SFXManager.PlaySoundEffect(eSFX.eReload);
					}
					break;
				case 6:	if (m_iPreUpg_Barrel > 0)
					{
						GameSettings.Instance.Refund(GameSettings.Instance.GetExplosiveBarrelUpgrade() + m_iPreUpg_Barrel, ref m_iPreUpg_MoneyTarget);
						m_iPreUpg_Barrel--;
						SFXManager.PlaySoundEffect(eSFX.eReload);
					}
					break;
				}
			}
			
			// Up
			if (Input.IsKeyDown(GamePadButtons.Up))
			{
				// The index is decremented first, so every test below sees the new row.
				if (m_iCurrentUpgrade > 0)
				{
					m_iCurrentUpgrade--;
					
					SFXManager.PlaySoundEffect(eSFX.eMenuMovement);
					
					// Change based on what would best
					// keep users on screen
					if (m_iCurrentUpgrade <= 1)
					{
						// Trying to go into off-screen area
						// that is only 1 line down
						if (m_iCurrentUpgrade == 1 && m_v2UpgradeRenderPoint.Y == -k_fUpgradeColumnIncrement)
						{
						}
						
						// Just Lower the off-screen area
						else if (m_v2UpgradeRenderPoint.Y < 0)
						{
							// Scrolls the list back one row only when arriving at row 0 or 1 while
							// it is scrolled. The empty branch leaves the scroll alone when
							// arriving at row 1 with the list exactly one row up.
							m_v2UpgradeTargetRenderPoint.Y += k_fUpgradeColumnIncrement;
						}
					}
					
					// How far the highlight moves depends on the new row and the current scroll.
					// The tests read m_v2UpgradeRenderPoint, which is the animated value, so a
					// press made mid-scroll can take a different branch than one made after the
					// scroll settles.
					if (m_iCurrentUpgrade >= 1)
					{
						if (m_v2UpgradeRenderPoint.Y < 0)
							m_v2SelectionTargetRenderPoint.Y -= k_fUpgradeColumnIncrement;
						
						if (m_iCurrentUpgrade == 1 && m_v2UpgradeRenderPoint.Y < 0)
							m_v2SelectionTargetRenderPoint.Y = m_v2TopSelectionPoint.Y;
						
						else
						{
							if (m_iCurrentUpgrade >= 1 && m_iCurrentUpgrade <= 2)
							{
								m_v2SelectionTargetRenderPoint.Y -= k_fUpgradeColumnIncrement;
								
								if (m_iCurrentUpgrade == 2 && m_v2UpgradeRenderPoint.Y < 0)
									m_v2SelectionTargetRenderPoint.Y += k_fUpgradeColumnIncrement;
							}
							
							else
							{
								if (m_iCurrentUpgrade == 3 && m_v2UpgradeRenderPoint.Y == 0)
									m_v2SelectionTargetRenderPoint.Y -= k_fUpgradeColumnIncrement;
							}
						}
					}
					
					// Go to minimum point for 0
					else
					{
						if (m_iCurrentUpgrade == 0)
							m_v2SelectionTargetRenderPoint.Y = m_v2TopSelectionPoint.Y;
						
						else
							m_v2SelectionTargetRenderPoint.Y -= k_fUpgradeColumnIncrement;
					}
					
					// Can't go too high
					if (m_v2SelectionTargetRenderPoint.Y < m_v2TopSelectionPoint.Y)
						m_v2SelectionTargetRenderPoint.Y = m_v2TopSelectionPoint.Y;
					
					// The bar target depends on the row alone: row n sits n * m_fBarIncrement
					// below the top helper.
					m_v2BarTargetRenderPoint.Y = m_iCurrentUpgrade * m_fBarIncrement + m_v2UpgradeTopPoint.Y;
				}
			}
			
			// Down
			if (Input.IsKeyDown(GamePadButtons.Down))
			{
				// Down stops at row 6, the last of k_iNumUpgrades rows.
				if (m_iCurrentUpgrade < (k_iNumUpgrades - 1))
				{
					SFXManager.PlaySoundEffect(eSFX.eMenuMovement);
					m_iCurrentUpgrade++;
				
					// Change based on what would best
					// keep users on screen
					if (m_iCurrentUpgrade >= 5)
					{
						// Trying to go into off-screen area
						// that is only 1 line down
						if (m_iCurrentUpgrade == 5 && m_v2UpgradeTargetRenderPoint.Y == -k_fUpgradeColumnIncrement)
						{
						}
						
						// Just Lower the off-screen area
						else if (m_v2UpgradeRenderPoint.Y > -(k_fUpgradeColumnIncrement * 2))
						{
							// Arriving at row 5 or 6 scrolls the list up one row while the
							// animated scroll is above -104. The exception is arriving at row 5
							// when the target is already -52, which the empty branch leaves alone.
							m_v2UpgradeTargetRenderPoint.Y -= k_fUpgradeColumnIncrement;
						}
					}
					
					if (m_iCurrentUpgrade <= 5)
					{
						// Trace from a settled top (scroll 0): rows 1 to 4 each add 52 to the
						// highlight target. Reaching row 5 adds 52 and then sets the target to
						// 208, four row steps measured from 0 rather than from
						// m_v2TopSelectionPoint, while the list target drops to -52. Row 6 keeps
						// 208 and drops the list target to -104.
						if (m_v2UpgradeRenderPoint.Y == 0)
							m_v2SelectionTargetRenderPoint.Y += k_fUpgradeColumnIncrement;
						
						if (m_iCurrentUpgrade == 5 && m_v2UpgradeRenderPoint.Y == 0)
							m_v2SelectionTargetRenderPoint.Y = k_fUpgradeColumnIncrement * 4;
								
						else if (m_iCurrentUpgrade >= 2 && m_v2UpgradeRenderPoint.Y < 0)
							m_v2SelectionTargetRenderPoint.Y += k_fUpgradeColumnIncrement;
					}
					
					// Go to previous point
					else
					{
						if (m_iCurrentUpgrade == 6)
							m_v2SelectionTargetRenderPoint.Y = k_fUpgradeColumnIncrement * 4;
						
						else
							m_v2SelectionTargetRenderPoint.Y += k_fUpgradeColumnIncrement;
					}

					m_v2BarTargetRenderPoint.Y = m_iCurrentUpgrade * m_fBarIncrement + m_v2UpgradeTopPoint.Y;
				}
			}
		}
		
		//////////////
		// Update
		//////////////
		private void UpdateLevelIn(float fDeltaTime)
		{
			// Frames of 0.2 s or longer are not counted, so a hitch cannot skip part of the intro
			// animation or the fade.
			if (fDeltaTime < 0.20f)
			{
				m_fAnimationTime += fDeltaTime;
				AppMain.GlobalFader.Update(fDeltaTime);
			}
			
			// End When Done
			if (m_fAnimationTime > (kAnimateInLength - 0.30f))
			{
				// The intro ends after 1.3 s (kAnimateInLength - 0.3). Zeroing the timer here lets
				// it restart as the static timer in eLevel.
				m_fAnimationTime = 0.0f;
				m_eCurrentState = eLevelSelectState.eLevel;
			}
		}
		
		private void UpdateLevel(float fDeltaTime)
		{
			// Frames of 0.5 s or longer do not advance the static timer.
			if (fDeltaTime < 0.50f)
				m_fAnimationTime += fDeltaTime;
			
			// After about 0.286 s the preview replaces the static. The timer keeps cycling
			// afterwards, but it only matters again once LoadLevelPreview clears m_StaticStreamed.
			if (m_fAnimationTime > kStaticLength)
			{
				m_StaticStreamed	= true;	
				m_fAnimationTime = 0.0f;
			}
			
			// Input
			ProcessInputLevel();
			
			// Animate Cursor
			m_v2CurrentSelectionDrawPos.X = Utility.Seek(m_v2CurrentSelectionDrawPos.X, m_v2TargetSelectionDrawPos.X, fDeltaTime * k_fCursorSelectSpeed);
			// Input runs before this seek, so a target chosen this frame starts moving
			// immediately.
			m_v2CurrentSelectionDrawPos.Y = Utility.Seek(m_v2CurrentSelectionDrawPos.Y, m_v2TargetSelectionDrawPos.Y, fDeltaTime * k_fCursorSelectSpeed);
		}
		
		private void UpdateLevelOutToGame(float fDeltaTime)
		{
			// Counts down from 1.3 s. Clamping at 0 holds the reversed intro on frame 0 while the
			// fade finishes.
			m_fAnimationTime -= fDeltaTime;
			
			if (m_fAnimationTime < 0.0f)
				m_fAnimationTime = 0.0f;
			
			// The fader advances only in the last 0.1 s of the countdown. When it stops fading,
			// the state is reset to eLevelIn for the next visit and the loading scene takes over
			// with a level as its target.
			if (m_fAnimationTime < 0.10f)
			{
				AppMain.GlobalFader.Update(fDeltaTime);	
				
				if (!AppMain.GlobalFader.IsFading())
				{
					m_eCurrentState = eLevelSelectState.eLevelIn; 
					LoadingScene.SetTargetLoad(eTargetLoad.eLevel);
					SceneManager.SetComponent(LoadingScene.Instance);
				}
			}
		}
		
		private void UpdateLevelOutToMain(float fDeltaTime)
		{
			// Same reversed intro as the path into a game, but the fader starts advancing once the
			// timer drops below 0.5 s, and the loading scene is then pointed at the main menu.
			m_fAnimationTime -= fDeltaTime;
			
			if (m_fAnimationTime < 0.50f)
			{
				AppMain.GlobalFader.Update(fDeltaTime);	
				
				if (!AppMain.GlobalFader.IsFading())
				{
					LoadingScene.SetTargetLoad(eTargetLoad.eMainMenu); 
					SceneManager.SetComponent(LoadingScene.Instance);
				}
			}
		}
		
		private void UpdateUpgradeIn(float fDeltaTime)
		{
			if (fDeltaTime < 0.50f)
				m_fAnimationTime += fDeltaTime;
			
			// The panel slides left toward x = 0.
			m_fCurrentUpgradePosition = Utility.Seek(m_fCurrentUpgradePosition, 0, fDeltaTime * k_fUpgradePanSpeed);
			if (m_fCurrentUpgradePosition <= 0)
			{
				// On arrival, the panel state is reset: row 0, bar, scroll and highlight (both
				// current and target values) at rest, and all pending counts at zero.
				m_fCurrentUpgradePosition	= 0;
				m_fAnimationTime			= 0;
				m_eCurrentState				= eLevelSelectState.eUpgrade;
				m_iCurrentUpgrade			= 0;
				
				Utility.Vector2Set(ref m_v2BarRenderPoint, m_v2UpgradeTopPoint.X, m_v2UpgradeTopPoint.Y);
				Utility.Vector2Set(ref m_v2UpgradeRenderPoint, 0, 0);
				Utility.Vector2Set(ref m_v2SelectionRenderPoint, m_v2TopSelectionPoint.X, m_v2TopSelectionPoint.Y);
				
				Utility.Vector2Set(ref m_v2BarTargetRenderPoint, m_v2UpgradeTopPoint.X, m_v2UpgradeTopPoint.Y);
				Utility.Vector2Set(ref m_v2UpgradeTargetRenderPoint, 0, 0);
				Utility.Vector2Set(ref m_v2SelectionTargetRenderPoint, m_v2TopSelectionPoint.X, m_v2TopSelectionPoint.Y);
				
				m_iPreUpg_Plain		= 0;
				m_iPreUpg_Fat		= 0;
				m_iPreUpg_Cop		= 0;
				m_iPreUpg_Rifleman	= 0;
				m_iPreUpg_Bilious	= 0;
				m_iPreUpg_Player	= 0;
				m_iPreUpg_Barrel	= 0;
				
				// The pending display and its target both start at the saved balance. Purchases
				// move only the target, and UpdateUpgrade seeks the display after it.
				m_iPreUpg_Money 		= GameSettings.Instance.GetPlayerMoney();
				m_iPreUpg_MoneyTarget	= m_iPreUpg_Money;
			}
		}

		/// <summary>
		/// Input is read first, so the money and position seeks below already head for any targets
		/// it just changed.
		/// </summary>
		private void UpdateUpgrade(float fDeltaTime)
		{
			// Update
			ProcessInputUpgrade();
			
			// Update Money displayed
			m_iPreUpg_Money = (long) Utility.Seek(m_iPreUpg_Money, m_iPreUpg_MoneyTarget, fDeltaTime * k_fMoneySeekSpeed);
			
			// Animate Cursor
			m_v2BarRenderPoint.Y		  = Utility.Seek(m_v2BarRenderPoint.Y, m_v2BarTargetRenderPoint.Y, fDeltaTime * k_fUpgradeAnimationSpeed);
			m_v2UpgradeRenderPoint.Y	  = Utility.Seek(m_v2UpgradeRenderPoint.Y, m_v2UpgradeTargetRenderPoint.Y, fDeltaTime * k_fUpgradeAnimationSpeed);
			m_v2SelectionRenderPoint.Y	  = Utility.Seek(m_v2SelectionRenderPoint.Y, m_v2SelectionTargetRenderPoint.Y, fDeltaTime * k_fUpgradeAnimationSpeed);
		}
		
		private void UpdateUpgradeOut(float fDeltaTime)
		{
			// The slide-out mirrors the slide-in. RenderUpgradeOut keeps drawing the panel until
			// it reaches ScreenWidth, and then the state returns to eLevel with the timer at 0.
			if (fDeltaTime < 0.50f)
				m_fAnimationTime -= fDeltaTime;
			
			m_fCurrentUpgradePosition = Utility.Seek(m_fCurrentUpgradePosition, Graphics.ScreenWidth, fDeltaTime * k_fUpgradePanSpeed);
			if (m_fCurrentUpgradePosition >= Graphics.ScreenWidth)
			{
				m_fCurrentUpgradePosition	= Graphics.ScreenWidth;
				m_fAnimationTime			= 0;
				m_eCurrentState				= eLevelSelectState.eLevel;
			}
		}
		
		//////////////
		// Render
		//////////////
		private void RenderLevelIn()
		{
			// Level
			int frame = (int) FMath.Floor(m_fAnimationTime * kAnimateInFPS);
			// The frame index is the bank sprite index itself, floor(t * 40). At t = 1.3 s this is
			// frame 52. The exit states count t down, so the same sprites play in reverse order.
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite(frame));
			EditorBankSprite.Render(0, 0);
			
			// Text
			string text = "";
			// Money is capped at the same limit that RenderText uses.
			if (m_iCurrentMoney < k_iMaxMoneyDisplay)
				text = "$"+m_iCurrentMoney;
			else
				text = "$"+k_iMaxMoneyDisplay;
			
			// The large-font batch is opened and flushed just for the money. The fader is then
			// drawn over everything.
			GameFontLarge.Instance.StartBatch();
			GameFontLarge.Instance.PrintScaled(ref text, ref m_v2MoneyDrawPos, ETextJustification.eTJ_Left, 0.75f);
			GameFontLarge.Instance.RenderBatch();
			
			// Fade
			AppMain.GlobalFader.Render();
		}

		private void RenderLevel()
		{
			// Layers are drawn in this order: background, then either the locked overlay or the
			// static/preview, then the cursor, difficulty skulls, trophy, grid markers and finally
			// text.
			Level level = m_levelLinks[m_iSelectedLevel];

			// Level
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.Main));
			EditorBankSprite.Render(0, 0);
			
			// Locked/Unlocked
			if (!level.m_bUnlocked)
			{
				EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.LevelLocked));
				EditorBankSprite.Render(0, 0);
			}
			else
			{
				// Preview/Static
				if (m_StaticStreamed)
				{
					// The preview appears only after the static finishes. It shows whatever
					// background LoadLevelPreview last requested.
					RenderLevelPreview();
				}
				
				else
				{
					// floor(t * 10.5) stays at 0, 1 or 2 while t < 0.286 s. For example, t = 0.2
					// gives frame 2, which draws sprite Static + 2.
					int frame = (int) FMath.Floor(m_fAnimationTime * kStaticFPS);
					EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.Static + frame));
					EditorBankSprite.Render(0, 0);
				}
			}
			
			// Cursor
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.LevelSelect));
			// Drawn at the animated position, so the cursor visibly slides between grid points.
			EditorBankSprite.Render(m_v2CurrentSelectionDrawPos.X, m_v2CurrentSelectionDrawPos.Y);
			
			// Difficulty
			if (level.m_bUnlocked)
			{
				// Difficulty d selects sprite Skulls + d - 1, so difficulty 1 uses Skulls itself.
				// The lookup uses the level's 1-based ID.
				EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.Skulls + (LevelManager.Instance.GetLevelData(level.m_iLevelID).m_iLevelDifficulty - 1)));
				EditorBankSprite.Render(0, 0);
			}
			
			// Trophy
			if (GameSettings.Instance.GetLevelTrophy(level.m_iLevelID) != eLevelTrophy.eNone)
			{
				// The trophy's enum value is added to the bronze award sprite index, so those
				// sprites must follow eLevelTrophy's numeric order. eNone draws nothing.
				EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.LevelAwardBronze + (int) GameSettings.Instance.GetLevelTrophy(level.m_iLevelID)));
				EditorBankSprite.Render(0, 0);
			}

			// Progress
			RenderLevelProgress();
			
			// Text
			RenderText();
		}
		
		private void RenderLevelOut()
		{
			// Both exit states reuse the intro drawing with the timer counting down.
			RenderLevelIn();
		}
		
		private void RenderUpgradeIn()
		{
			// The level screen stays drawn underneath, with the panel shifted right by the current
			// slide offset.
			RenderLevel();
			
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.Upgrade));
			EditorBankSprite.Render(m_fCurrentUpgradePosition, 0);
		}
		
		private void RenderUpgrade()
		{
			// The full level screen goes first, then the panel layers on top of it.
			RenderLevel();
			
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.Upgrade));
			EditorBankSprite.Render(0, 0);
			
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.UpgradeBar));
			EditorBankSprite.Render(m_v2BarRenderPoint.X, m_v2BarRenderPoint.Y);
			
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.UpgradeMenu));
			// The list sprite moves only vertically. The cost text and bar rows add the same
			// scroll offset, so they stay aligned with it.
			EditorBankSprite.Render(0, m_v2UpgradeRenderPoint.Y);
			
			RenderTextUpgrades();
			RenderPlayerUpgrades();
			
			// Stat text and bars are drawn before the highlight, so the highlight and row overlay
			// sit above them.
			RenderExtraUpgradeInfo();
			RenderExtraUpgradeStats();
			
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.UpgradeSelection));
			EditorBankSprite.Render(m_v2SelectionRenderPoint.X, m_v2SelectionRenderPoint.Y);
			
			// Picks one overlay per row index. The Render call after the switch draws whichever
			// sprite was initialised.
			switch (m_iCurrentUpgrade)
			{
			case 0:
				EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.PlainSelect));
				break;
			case 1:
				EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.FatSelect));
				break;
			case 2:
				EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.CopSelect));
				break;
			case 3:
				EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.RiflemanSelect));
				break;
			case 4:
				EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.BiliousSelect));
				break;
			case 5:
				EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.PlayerSelect));
				break;
			case 6:
				EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.BarrelSelect));
				break;
			}
			
			EditorBankSprite.Render(0, 0);
		}
		
		private void RenderUpgradeOut()
		{
			RenderUpgradeIn();
		}
		
		//////////////
		// Level Progress
		//////////////
		private void RenderLevelProgress()
		{			
			// Draws a marker at every unlocked level's grid point, chosen by that level's trophy.
			// Locked levels get no marker.
			int i = 0;
			for (i = 0; i < GameSettings.k_iNumLevels; ++i)
			{
				Level level = m_levelLinks[i];
				
				if (level.m_bUnlocked)
				{
					switch (GameSettings.Instance.GetLevelTrophy(level.m_iLevelID))
					{
					case eLevelTrophy.eNone:
						EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.LevelUnlocked));
						break;
					case eLevelTrophy.eBronze:
						EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.LevelUnlockedBronze));
						break;
					case eLevelTrophy.eSilver:
						EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.LevelUnlockedSilver));
						break;
					case eLevelTrophy.eGold:
						EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.LevelUnlockedGold));
						break;
					case eLevelTrophy.ePlatinum:
						EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.LevelUnlockedPlatinum));
						break;
					}
			
					EditorBankSprite.Render(level.m_v2Position.X, level.m_v2Position.Y);
				}
			}
		}
		
		//////////////
		// Level Preview
		//////////////
		private void RenderLevelPreview()
		{
			// Binds the background texture requested by LoadLevelPreview and draws the four-vertex
			// strip built in Preload.
			Graphics.SetTexture(LevelScene.Instance.GetLevelBackground());
			Graphics.GetContext().SetVertexBuffer(0, m_VertexBuffer);
			Graphics.GetContext().DrawArrays(Sce.PlayStation.Core.Graphics.DrawMode.TriangleStrip, 0, 4);
		}
		
		//////////////
		// Text
		//////////////
		private void RenderText()
		{
			// Strings are queued for all three fonts between StartBatch and RenderBatch, then
			// flushed in small, large, red order.
			Level level = m_levelLinks[m_iSelectedLevel];

			GameFontSmall.Instance.StartBatch();
			GameFontLarge.Instance.StartBatch();
			GameFontRed.Instance.StartBatch();
			
			// Progress
			if (level.m_bUnlocked)
			{
				// A progress of 42 prints as "%42".
				string progressText = "%" + m_iTotalProgress;
				GameFontSmall.Instance.Print(ref progressText, ref m_v2ProgressDrawPos, ETextJustification.eTJ_Left);

				// Box at x 10, y 69, 116 wide and 16 high, in the same (x, y, width, height) form
				// that RenderExtraUpgradeInfo builds.
				Vector4 extendedTextPosition = new Vector4(10.0f, 69.0f, 116.0f, 16.0f);
				// Level names follow eTE_LevelsStart in order. Index 0 uses LevelsStart + 1 and
				// prints as "1-" followed by that text.
				int levelNameID = (int) ETranslationEntry.eTE_LevelsStart + ((int) m_iSelectedLevel + 1);
				string levelName = (m_iSelectedLevel+1) + "-" + TranslationManager.GetTranslation((ETranslationEntry) levelNameID);
				GameFontSmall.Instance.Print(ref levelName, ref extendedTextPosition, ETextJustification.eTJ_Left);
			}	
			
			// Money
			string moneyText = "";
			if (m_iCurrentMoney < k_iMaxMoneyDisplay)
				moneyText = "$"+m_iCurrentMoney;
			else
				moneyText = "$"+k_iMaxMoneyDisplay;
				
			GameFontLarge.Instance.PrintScaled(ref moneyText, ref m_v2MoneyDrawPos, ETextJustification.eTJ_Left, 0.75f);
			
			// Counters
			if (level.m_bUnlocked)
			{
				// Zombie counts come from LevelManager by the 1-based ID.
				string plainCount    = "" + LevelManager.Instance.GetLevelData(m_iSelectedLevel + 1).m_iPlainZombieCount;
				string fatCount      = "" + LevelManager.Instance.GetLevelData(m_iSelectedLevel + 1).m_iFatZombieCount;
				string policeCount   = "" + LevelManager.Instance.GetLevelData(m_iSelectedLevel + 1).m_iPoliceZombieCount;
				string riflemanCount = "" + LevelManager.Instance.GetLevelData(m_iSelectedLevel + 1).m_iRifleZombieCount;
				string biliousCount  = "" + LevelManager.Instance.GetLevelData(m_iSelectedLevel + 1).m_iBilliousZombieCount;
				
				GameFontSmall.Instance.Print(ref plainCount, ref m_v2PlainCountDrawPos, ETextJustification.eTJ_Left);
				GameFontSmall.Instance.Print(ref fatCount, ref m_v2FatCountDrawPos, ETextJustification.eTJ_Left);
				GameFontSmall.Instance.Print(ref policeCount, ref m_v2PoliceCountDrawPos, ETextJustification.eTJ_Left);
				GameFontSmall.Instance.Print(ref riflemanCount, ref m_v2RiflemanCountDrawPos, ETextJustification.eTJ_Left);
				GameFontSmall.Instance.Print(ref biliousCount, ref m_v2BiliousCountDrawPos, ETextJustification.eTJ_Left);
			}
			
			// Descriptions
			Vector2 pos = new Vector2(477, 214);
			// Button hints are right-aligned at x 477 on rows 214, 232 and 250, at scale 0.4.
			GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Navigate), ref pos, ETextJustification.eTJ_Right, 0.4f);
			pos.X = 477; pos.Y = 232;
			GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Cancel), ref pos, ETextJustification.eTJ_Right, 0.4f);
			pos.X = 477; pos.Y = 250;
			GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Confirm), ref pos, ETextJustification.eTJ_Right, 0.4f);
			
			pos.X = 404; pos.Y = 28;
			GameFontSmall.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Upgrades), ref pos, ETextJustification.eTJ_Left, 1.0f);
			
			// Upgrade Descriptions
			if (m_eCurrentState == eLevelSelectState.eUpgrade)
			{
				// RenderUpgrade draws the level screen first, so these extra panel hints at x 245
				// are added in eUpgrade.
				pos.X = 245; pos.Y = 232;
				GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Navigate), ref pos, ETextJustification.eTJ_Right, 0.4f);
				pos.X = 245; pos.Y = 250;
				GameFontRed.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_Confirm), ref pos, ETextJustification.eTJ_Right, 0.4f);
			}
			
			GameFontSmall.Instance.RenderBatch();
			GameFontLarge.Instance.RenderBatch();
			GameFontRed.Instance.RenderBatch();
		}

		private void RenderTextUpgrades()
		{
			// Batches the panel's text: the pending balance, one cost per row, and the header.
			GameFontSmall.Instance.StartBatch();
			GameFontLarge.Instance.StartBatch();
			GameFontRed.Instance.StartBatch();
			
			// Text
			string moneyText = "";
			if (m_iPreUpg_Money < k_iMaxMoneyDisplay)
				moneyText = "$"+m_iPreUpg_Money;
			else
				moneyText = "$"+k_iMaxMoneyDisplay;
			
			GameFontLarge.Instance.PrintScaled(ref moneyText, ref m_v2UpgradeMoneyRenderPoint, ETextJustification.eTJ_Left, 0.75f);
			
			// Costs
			string text;
			int iCurrentLevel = 0;
			Vector2 v2CostDrawPos = Vector2.Zero;
			Utility.Vector2Copy(ref v2CostDrawPos, ref m_v2UpgradeInfoARenderPoint);
			// Cost rows follow the list scroll, the same way the list sprite does.
			v2CostDrawPos.Y += m_v2UpgradeRenderPoint.Y;
			
			for (int i = 0; i < k_iNumUpgrades; ++i)
			{
				switch (i)
				{
				case 0: iCurrentLevel = GameSettings.Instance.GetRegularZombieUpgrade() + m_iPreUpg_Plain;
					break;
				case 1: iCurrentLevel = GameSettings.Instance.GetFatZombieUpgrade() + m_iPreUpg_Fat;
					break;
				case 2: iCurrentLevel = GameSettings.Instance.GetPoliceZombieUpgrade() + m_iPreUpg_Cop;
					break;
				case 3: iCurrentLevel = GameSettings.Instance.GetRiflemanZombieUpgrade() + m_iPreUpg_Rifleman;
					break;
				case 4: iCurrentLevel = GameSettings.Instance.GetBilliousZombieUpgrade() + m_iPreUpg_Bilious;
					break;
				case 5: iCurrentLevel = GameSettings.Instance.GetPlayerRifleUpgrade() + m_iPreUpg_Player;
					break;
				case 6: iCurrentLevel = GameSettings.Instance.GetExplosiveBarrelUpgrade() + m_iPreUpg_Barrel;
					break;
				}
				
				// Render Cost
				v2CostDrawPos.Y -= k_fCostOffset;
				
				// The next level costs (level + 1) * k_iPricePerLevel, so level 2 with a price of
				// 100 per level shows "$300". A row at max level prints nothing but still moves
				// the position down.
				if (iCurrentLevel < GameSettings.k_iMaxUpgradeLevel)
				{
					// Display Cost
					text = "$" + ((iCurrentLevel+1) * GameSettings.k_iPricePerLevel);
					GameFontSmall.Instance.Print(ref text, ref v2CostDrawPos, ETextJustification.eTJ_Centre);
				}

				// Increment Position
				v2CostDrawPos.Y += (m_fInfoRenderIncrement + k_fCostOffset);
			}
			
			// Back/Options
			Vector2 pos = new Vector2(21, 28);
			// Header text at x 21, y 28, at full scale.
			GameFontSmall.Instance.PrintScaled(TranslationManager.GetTranslation(ETranslationEntry.eTE_BackOptions), ref pos, ETextJustification.eTJ_Left, 1.0f);
			
			GameFontSmall.Instance.RenderBatch();
			GameFontLarge.Instance.RenderBatch();
			GameFontRed.Instance.RenderBatch();
		}
		
		//////////////
		// Player Upgrades Rendering
		//////////////
		private void RenderPlayerUpgrades()
		{
			// Each row draws its saved segments, then its pending segments, left to right, offset
			// by the list scroll.
			Vector2 v = Vector2.Zero;
			Utility.Vector2Copy(ref v, ref m_v2PlainUpgradeRenderPoint);
			v.Y += m_v2UpgradeRenderPoint.Y;
			
			for (int i = 0; i < k_iNumUpgrades; ++i)
			{
				int currentLevel = 0;
				int upgradeAmnt = 0;
				switch (i)
				{
				case 0: currentLevel = GameSettings.Instance.GetRegularZombieUpgrade();  upgradeAmnt = m_iPreUpg_Plain;
					break;
				case 1: currentLevel = GameSettings.Instance.GetFatZombieUpgrade();      upgradeAmnt = m_iPreUpg_Fat;
					break;
				case 2: currentLevel = GameSettings.Instance.GetPoliceZombieUpgrade();   upgradeAmnt = m_iPreUpg_Cop;
					break;
				case 3: currentLevel = GameSettings.Instance.GetRiflemanZombieUpgrade(); upgradeAmnt = m_iPreUpg_Rifleman;
					break;
				case 4: currentLevel = GameSettings.Instance.GetBilliousZombieUpgrade(); upgradeAmnt = m_iPreUpg_Bilious;
					break;
				case 5: currentLevel = GameSettings.Instance.GetPlayerRifleUpgrade();    upgradeAmnt = m_iPreUpg_Player;
					break;
				case 6: currentLevel = GameSettings.Instance.GetExplosiveBarrelUpgrade();upgradeAmnt = m_iPreUpg_Barrel;
					break;
				}
		
				// Example: saved 3 and pending 2 draw UpgradeBar for j = 0..2 and UpgradeBarBlue
				// for j = 3..4, five segments in all.
				for (int j = 0; j < (currentLevel + upgradeAmnt); ++j)
				{
					// Activated
					if (j < currentLevel)
						EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.UpgradeBar));
					
					// Deactivated
					else
						EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.UpgradeBarBlue));
					
					EditorBankSprite.Render(v.X, v.Y);

					// Increment Render Points
					v.X += m_fUpgradeWidthIncrement;	
				}
				
				// Next Column
				v.X = m_v2PlainUpgradeRenderPoint.X;
				// X returns to the row start and Y moves down one row.
				v.Y += m_fUpgradeHeightIncrement;
			}
		}
		
		//////////////
		// Render Extra Upgrade Information
		//////////////
		private void RenderExtraUpgradeInfo()
		{
			// The current box shows text for the level including pending purchases. The next box
			// shows that level + 1 unless the level is already k_iMaxUpgradeLevel.
			GameFontSmall.Instance.StartBatch();
			
			// Current + Next
			string txtCurrent	= TranslationManager.GetTranslation(ETranslationEntry.eTE_Current);
			string txtNext		= TranslationManager.GetTranslation(ETranslationEntry.eTE_Next);

			GameFontSmall.Instance.Print(ref txtCurrent, ref m_v2CurrentTextPosition, ETextJustification.eTJ_Centre);
			GameFontSmall.Instance.Print(ref txtNext, ref m_v2NextTextPosition, ETextJustification.eTJ_Centre);
			
			Vector4 extendedTextPosition = Vector4.Zero;
			extendedTextPosition.X = m_v2CurrentTopLeftPosition.X;
			extendedTextPosition.Y = m_v2CurrentTopLeftPosition.Y;
			extendedTextPosition.Z = m_v2BoxDimensions.X;
			extendedTextPosition.W = m_v2BoxDimensions.Y;

			switch (m_iCurrentUpgrade)
			{
			case 0:
				// The entry is computed as base + level, so each row's translations must run
				// consecutively by level from its base entry; level 0 uses the base itself.
				GameFontSmall.Instance.Print(TranslationManager.GetTranslation(ETranslationEntry.eTE_PlainBaseHeath + (GameSettings.Instance.GetRegularZombieUpgrade() + m_iPreUpg_Plain)), ref extendedTextPosition, ETextJustification.eTJ_Centre);
				break;

			case 1:
				GameFontSmall.Instance.Print(TranslationManager.GetTranslation(ETranslationEntry.eTE_FatBaseHeath + (GameSettings.Instance.GetFatZombieUpgrade() + m_iPreUpg_Fat)), ref extendedTextPosition, ETextJustification.eTJ_Centre);
				break;

			case 2:
				GameFontSmall.Instance.Print(TranslationManager.GetTranslation(ETranslationEntry.eTE_PoliceBaseHeath + (GameSettings.Instance.GetPoliceZombieUpgrade() + m_iPreUpg_Cop)), ref extendedTextPosition, ETextJustification.eTJ_Centre);
				break;

			case 3:
				GameFontSmall.Instance.Print(TranslationManager.GetTranslation(ETranslationEntry.eTE_RiflemanBaseHeath + (GameSettings.Instance.GetRiflemanZombieUpgrade() + m_iPreUpg_Rifleman)), ref extendedTextPosition, ETextJustification.eTJ_Centre);
				break;

			case 4:
				GameFontSmall.Instance.Print(TranslationManager.GetTranslation(ETranslationEntry.eTE_BilliousBaseHeath + (GameSettings.Instance.GetBilliousZombieUpgrade() + m_iPreUpg_Bilious)), ref extendedTextPosition, ETextJustification.eTJ_Centre);
				break;

			case 5:
				GameFontSmall.Instance.Print(TranslationManager.GetTranslation(ETranslationEntry.eTE_RifleAmmoSize + (GameSettings.Instance.GetPlayerRifleUpgrade() + m_iPreUpg_Player)), ref extendedTextPosition, ETextJustification.eTJ_Centre);
				break;

			case 6:
				GameFontSmall.Instance.Print(TranslationManager.GetTranslation(ETranslationEntry.eTE_BarrelExplosionSize + (GameSettings.Instance.GetExplosiveBarrelUpgrade() + m_iPreUpg_Barrel)), ref extendedTextPosition, ETextJustification.eTJ_Centre);
				break;
			}
			
			// The next box keeps the width and height set above.
			extendedTextPosition.X = m_v2NextTopLeftPosition.X;
			extendedTextPosition.Y = m_v2NextTopLeftPosition.Y;
			switch (m_iCurrentUpgrade)
			{
			case 0:
				// At max level the switch breaks before printing, which leaves the next box empty.
				if (GameSettings.Instance.GetRegularZombieUpgrade() + m_iPreUpg_Plain == GameSettings.k_iMaxUpgradeLevel)
					break;
				GameFontSmall.Instance.Print(TranslationManager.GetTranslation(ETranslationEntry.eTE_PlainBaseHeath + ((GameSettings.Instance.GetRegularZombieUpgrade() + m_iPreUpg_Plain) + 1)), ref extendedTextPosition, ETextJustification.eTJ_Centre);
				break;
				
			case 1:
				if (GameSettings.Instance.GetFatZombieUpgrade() + m_iPreUpg_Fat == GameSettings.k_iMaxUpgradeLevel)
					break;
				GameFontSmall.Instance.Print(TranslationManager.GetTranslation(ETranslationEntry.eTE_FatBaseHeath + ((GameSettings.Instance.GetFatZombieUpgrade() + m_iPreUpg_Fat) + 1)), ref extendedTextPosition, ETextJustification.eTJ_Centre);
				break;

			case 2:
				if (GameSettings.Instance.GetPoliceZombieUpgrade() + m_iPreUpg_Cop == GameSettings.k_iMaxUpgradeLevel)
					break;
				GameFontSmall.Instance.Print(TranslationManager.GetTranslation(ETranslationEntry.eTE_PoliceBaseHeath + ((GameSettings.Instance.GetPoliceZombieUpgrade() + m_iPreUpg_Cop) + 1)), ref extendedTextPosition, ETextJustification.eTJ_Centre);
				break;

			case 3:
				if (GameSettings.Instance.GetRiflemanZombieUpgrade() + m_iPreUpg_Rifleman == GameSettings.k_iMaxUpgradeLevel)
					break;
				GameFontSmall.Instance.Print(TranslationManager.GetTranslation(ETranslationEntry.eTE_RiflemanBaseHeath + ((GameSettings.Instance.GetRiflemanZombieUpgrade() + m_iPreUpg_Rifleman) + 1)), ref extendedTextPosition, ETextJustification.eTJ_Centre);
				break;

			case 4:
				if (GameSettings.Instance.GetBilliousZombieUpgrade() + m_iPreUpg_Bilious == GameSettings.k_iMaxUpgradeLevel)
					break;
				GameFontSmall.Instance.Print(TranslationManager.GetTranslation(ETranslationEntry.eTE_BilliousBaseHeath + ((GameSettings.Instance.GetBilliousZombieUpgrade() + m_iPreUpg_Bilious) + 1)), ref extendedTextPosition, ETextJustification.eTJ_Centre);
				break;

			case 5:
				if (GameSettings.Instance.GetPlayerRifleUpgrade() + m_iPreUpg_Player == GameSettings.k_iMaxUpgradeLevel)
					break;
				GameFontSmall.Instance.Print(TranslationManager.GetTranslation(ETranslationEntry.eTE_RifleAmmoSize + ((GameSettings.Instance.GetPlayerRifleUpgrade() + m_iPreUpg_Player) + 1)), ref extendedTextPosition, ETextJustification.eTJ_Centre);
				break;

			case 6:
				if (GameSettings.Instance.GetExplosiveBarrelUpgrade() + m_iPreUpg_Barrel == GameSettings.k_iMaxUpgradeLevel)
					break;
				GameFontSmall.Instance.Print(TranslationManager.GetTranslation(ETranslationEntry.eTE_BarrelExplosionSize + ((GameSettings.Instance.GetExplosiveBarrelUpgrade() + m_iPreUpg_Barrel) + 1)), ref extendedTextPosition, ETextJustification.eTJ_Centre);
				break;
			}
			
			GameFontSmall.Instance.RenderBatch();
		}
		
		//////////////
		// Render Extra Upgrade Stats
		//////////////
		private void RenderExtraUpgradeStats()
		{
			// Shows stat segments for the highlighted row: saved ones first, pending ones after,
			// with the row's stat labels.
			GameFontSmall.Instance.StartBatch();
			
			// Clean Underneath
			// Render Background Before Doing Stats Ontop
			if (m_iCurrentUpgrade != 1)
			{
				// The three-tier background is drawn for every row except row 1, which uses the
				// two-row layout.
				EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.Upgrade3Tier));
				EditorBankSprite.Render(0, 0);
			}
			
			// Saved (Count) and pending (Extra) segment totals for each stat row.
			int iTopCount		= 0;
			int iMiddleCount		= 0;
			int iBottomCount		= 0;
			int iExtraTop		= 0;
			int iExtraMiddle		= 0;
			int iExtraBottom		= 0;
			int currentUpg	= 0;
			switch (m_iCurrentUpgrade)
			{
			case 0:
				switch (GameSettings.Instance.GetRegularZombieUpgrade())
				{
				// Each goto-case chain falls from the saved level down to 1, so level L counts the
				// pattern for levels 1..L. In this pattern, level 5 gives top 2 (levels 1 and 4),
				// middle 2 (2 and 5) and bottom 1 (3). Levels of 0 or above 10 add nothing.
				case 10:	iBottomCount++;	goto case 9;
				case 9:		iBottomCount++;	goto case 8;
				case 8:		iMiddleCount++;	goto case 7;
				case 7:		iTopCount++;	goto case 6;
				case 6:		iBottomCount++;	goto case 5;
				case 5:		iMiddleCount++;	goto case 4;
				case 4:		iTopCount++;	goto case 3;
				case 3:		iBottomCount++;	goto case 2;
				case 2:		iMiddleCount++;	goto case 1;
				case 1:		iTopCount++;
					break;
				default:
					break;
				}
				
				// Each pending level, from L+1 to L+pending, adds one Extra using the same
				// pattern. Saved 5 with 2 pending covers levels 6 and 7, which adds one extra
				// bottom and one extra top.
				for (currentUpg = m_iPreUpg_Plain; currentUpg > 0; --currentUpg)
				{
					switch (GameSettings.Instance.GetRegularZombieUpgrade() + currentUpg)
					{
					case 10: iExtraBottom++;
						break;
					case 9:	 iExtraBottom++;
						break;
					case 8:	 iExtraMiddle++;
						break;
					case 7:	 iExtraTop++;
						break;
					case 6:	 iExtraBottom++;
						break;
					case 5:	 iExtraMiddle++;
						break;
					case 4:	 iExtraTop++;
						break;
					case 3:	 iExtraBottom++;
						break;
					case 2:	 iExtraMiddle++;
						break;
					case 1:	 iExtraTop++;
						break;
					}
				}
				
				RenderThreeTierUpgrades(iTopCount, iMiddleCount, iBottomCount, iExtraTop, iExtraMiddle, iExtraBottom);
				
				// Text
				string plainText1 = TranslationManager.GetTranslation(ETranslationEntry.eTE_PopulationIncrease);
				string plainText2 = TranslationManager.GetTranslation(ETranslationEntry.eTE_ExplosionRadius);
				string plainText3 = TranslationManager.GetTranslation(ETranslationEntry.eTE_DamageIncrease);
				GameFontSmall.Instance.Print(ref plainText1, ref m_v2ThreeTopTextPosition, ETextJustification.eTJ_Centre);
				GameFontSmall.Instance.Print(ref plainText2, ref m_v2ThreeMiddleTextPosition, ETextJustification.eTJ_Centre);
				GameFontSmall.Instance.Print(ref plainText3, ref m_v2ThreeBottomTextPosition, ETextJustification.eTJ_Centre);
				break;
				
			case 1:
				switch (GameSettings.Instance.GetFatZombieUpgrade())
				{
				// Fat alternates top for odd levels and bottom for even ones, with 10 on the
				// bottom. Level 4 gives top 2 and bottom 2.
				case 10:	iBottomCount++;	goto case 9;
				case 9:		iTopCount++;	goto case 8;
				case 8:		iBottomCount++;	goto case 7;
				case 7:		iTopCount++;	goto case 6;
				case 6:		iBottomCount++;	goto case 5;
				case 5:		iTopCount++;	goto case 4;
				case 4:		iBottomCount++;	goto case 3;
				case 3:		iTopCount++;	goto case 2;
				case 2:		iBottomCount++;	goto case 1;
				case 1:		iTopCount++;
					break;
				default:
					break;
				}
				
				for (currentUpg = m_iPreUpg_Fat; currentUpg > 0; --currentUpg)
				{
					switch (GameSettings.Instance.GetFatZombieUpgrade() + currentUpg)
					{
					case 10: iExtraBottom++;
						break;
					case 9:	 iExtraTop++;
						break;
					case 8:	 iExtraBottom++;
						break;
					case 7:	 iExtraTop++;
						break;
					case 6:	 iExtraBottom++;
						break;
					case 5:	 iExtraTop++;
						break;
					case 4:	 iExtraBottom++;
						break;
					case 3:	 iExtraTop++;
						break;
					case 2:	 iExtraBottom++;
						break;
					case 1:	 iExtraTop++;
						break;
					}
				}
				
				RenderTwoTierUpgrades(iTopCount, iBottomCount, iExtraTop, iExtraBottom);
				
				// Text
				string fatText1 = TranslationManager.GetTranslation(ETranslationEntry.eTE_ExplosionRadius);
				string fatText2 = TranslationManager.GetTranslation(ETranslationEntry.eTE_PopulationIncrease);
				GameFontSmall.Instance.Print(ref fatText1, ref m_v2TwoTopTextPosition, ETextJustification.eTJ_Centre);
				GameFontSmall.Instance.Print(ref fatText2, ref m_v2TwoBottomTextPosition, ETextJustification.eTJ_Centre);
				break;
				
			case 2:
				switch (GameSettings.Instance.GetPoliceZombieUpgrade())
				{
				case 10:	iBottomCount++;	goto case 9;
				case 9:		iBottomCount++;	goto case 8;
				case 8:		iMiddleCount++;	goto case 7;
				case 7:		iTopCount++;	goto case 6;
				case 6:		iBottomCount++;	goto case 5;
				case 5:		iMiddleCount++;	goto case 4;
				case 4:		iTopCount++;	goto case 3;
				case 3:		iBottomCount++;	goto case 2;
				case 2:		iMiddleCount++;	goto case 1;
				case 1:		iTopCount++;
					break;
				default:
					break;
				}
				
				for (currentUpg = m_iPreUpg_Cop; currentUpg > 0; --currentUpg)
				{
					switch (GameSettings.Instance.GetPoliceZombieUpgrade() + currentUpg)
					{
					case 10: iExtraBottom++;
						break;
					case 9:	 iExtraBottom++;
						break;
					case 8:	 iExtraMiddle++;
						break;
					case 7:	 iExtraTop++;
						break;
					case 6:	 iExtraBottom++;
						break;
					case 5:	 iExtraMiddle++;
						break;
					case 4:	 iExtraTop++;
						break;
					case 3:	 iExtraBottom++;
						break;
					case 2:	 iExtraMiddle++;
						break;
					case 1:	 iExtraTop++;
						break;
					}
				}
				
				RenderThreeTierUpgrades(iTopCount, iMiddleCount, iBottomCount, iExtraTop, iExtraMiddle, iExtraBottom);
				
				// Text
				string policeText1 = TranslationManager.GetTranslation(ETranslationEntry.eTE_DamageIncrease);
				string policeText2 = TranslationManager.GetTranslation(ETranslationEntry.eTE_PopulationIncrease);
				string policeText3 = TranslationManager.GetTranslation(ETranslationEntry.eTE_Penetration);
				GameFontSmall.Instance.Print(ref policeText1, ref m_v2ThreeTopTextPosition, ETextJustification.eTJ_Centre);
				GameFontSmall.Instance.Print(ref policeText2, ref m_v2ThreeMiddleTextPosition, ETextJustification.eTJ_Centre);
				GameFontSmall.Instance.Print(ref policeText3, ref m_v2ThreeBottomTextPosition, ETextJustification.eTJ_Centre);
				break;
				
			case 3:
				switch (GameSettings.Instance.GetRiflemanZombieUpgrade())
				{
				case 10:	iBottomCount++;	goto case 9;
				case 9:		iBottomCount++;	goto case 8;
				case 8:		iMiddleCount++;	goto case 7;
				case 7:		iTopCount++;	goto case 6;
				case 6:		iBottomCount++;	goto case 5;
				case 5:		iMiddleCount++;	goto case 4;
				case 4:		iTopCount++;	goto case 3;
				case 3:		iBottomCount++;	goto case 2;
				case 2:		iMiddleCount++;	goto case 1;
				case 1:		iTopCount++;
					break;
				default:
					break;
				}
				
				for (currentUpg = m_iPreUpg_Rifleman; currentUpg > 0; --currentUpg)
				{
					switch (GameSettings.Instance.GetRiflemanZombieUpgrade() + currentUpg)
					{
					case 10: iExtraBottom++;
						break;
					case 9:	 iExtraBottom++;
						break;
					case 8:	 iExtraMiddle++;
						break;
					case 7:	 iExtraTop++;
						break;
					case 6:	 iExtraBottom++;
						break;
					case 5:	 iExtraMiddle++;
						break;
					case 4:	 iExtraTop++;
						break;
					case 3:	 iExtraBottom++;
						break;
					case 2:	 iExtraMiddle++;
						break;
					case 1:	 iExtraTop++;
						break;
					}
				}
				
				RenderThreeTierUpgrades(iTopCount, iMiddleCount, iBottomCount, iExtraTop, iExtraMiddle, iExtraBottom);

				// Text
				string rifText1 = TranslationManager.GetTranslation(ETranslationEntry.eTE_ShotsFired);
				string rifText2 = TranslationManager.GetTranslation(ETranslationEntry.eTE_PopulationIncrease);
				string rifText3 = TranslationManager.GetTranslation(ETranslationEntry.eTE_RicochetCount);
				GameFontSmall.Instance.Print(ref rifText1, ref m_v2ThreeTopTextPosition, ETextJustification.eTJ_Centre);
				GameFontSmall.Instance.Print(ref rifText2, ref m_v2ThreeMiddleTextPosition, ETextJustification.eTJ_Centre);
				GameFontSmall.Instance.Print(ref rifText3, ref m_v2ThreeBottomTextPosition, ETextJustification.eTJ_Centre);
				break;
				
			case 4:
				switch (GameSettings.Instance.GetBilliousZombieUpgrade())
				{
				// The bilious pattern starts at the bottom: 1 bottom, 2 middle, 3 top, repeating,
				// with 10 on the bottom. Level 3 gives one of each.
				case 10:	iBottomCount++;	goto case 9;
				case 9:		iTopCount++;	goto case 8;
				case 8:		iMiddleCount++;	goto case 7;
				case 7:		iBottomCount++;	goto case 6;
				case 6:		iTopCount++;	goto case 5;
				case 5:		iMiddleCount++;	goto case 4;
				case 4:		iBottomCount++;	goto case 3;
				case 3:		iTopCount++;	goto case 2;
				case 2:		iMiddleCount++;	goto case 1;
				case 1:		iBottomCount++;
					break;
				default:
					break;
				}
				
				for (currentUpg = m_iPreUpg_Bilious; currentUpg > 0; --currentUpg)
				{
					switch (GameSettings.Instance.GetBilliousZombieUpgrade() + currentUpg)
					{
					case 10: iExtraBottom++;
						break;
					case 9:	 iExtraTop++;
						break;
					case 8:	 iExtraMiddle++;
						break;
					case 7:	 iExtraBottom++;
						break;
					case 6:	 iExtraTop++;
						break;
					case 5:	 iExtraMiddle++;
						break;
					case 4:	 iExtraBottom++;
						break;
					case 3:	 iExtraTop++;
						break;
					case 2:	 iExtraMiddle++;
						break;
					case 1:	 iExtraBottom++;
						break;
					}
				}
				
				RenderThreeTierUpgrades(iTopCount, iMiddleCount, iBottomCount, iExtraTop, iExtraMiddle, iExtraBottom);

				// Text
				string bilText1 = TranslationManager.GetTranslation(ETranslationEntry.eTE_PoolDuration);
				string bilText2 = TranslationManager.GetTranslation(ETranslationEntry.eTE_PopulationIncrease);
				string bilText3 = TranslationManager.GetTranslation(ETranslationEntry.eTE_DamageIncrease);
				GameFontSmall.Instance.Print(ref bilText1, ref m_v2ThreeTopTextPosition, ETextJustification.eTJ_Centre);
				GameFontSmall.Instance.Print(ref bilText2, ref m_v2ThreeMiddleTextPosition, ETextJustification.eTJ_Centre);
				GameFontSmall.Instance.Print(ref bilText3, ref m_v2ThreeBottomTextPosition, ETextJustification.eTJ_Centre);
				break;
				
			case 5:
				// The player rifle uses the same top, middle, bottom pattern as plain, police and
				// rifleman.
				switch (GameSettings.Instance.GetPlayerRifleUpgrade())
				{
				case 10:	iBottomCount++;	goto case 9;
				case 9:		iBottomCount++;	goto case 8;
				case 8:		iMiddleCount++;	goto case 7;
				case 7:		iTopCount++;	goto case 6;
				case 6:		iBottomCount++;	goto case 5;
				case 5:		iMiddleCount++;	goto case 4;
				case 4:		iTopCount++;	goto case 3;
				case 3:		iBottomCount++;	goto case 2;
				case 2:		iMiddleCount++;	goto case 1;
				case 1:		iTopCount++;
					break;
				default:
					break;
				}
				
				for (currentUpg = m_iPreUpg_Player; currentUpg > 0; --currentUpg)
				{
					switch (GameSettings.Instance.GetPlayerRifleUpgrade() + currentUpg)
					{
					case 10: iExtraBottom++;
						break;
					case 9:	 iExtraBottom++;
						break;
					case 8:	 iExtraMiddle++;
						break;
					case 7:	 iExtraTop++;
						break;
					case 6:	 iExtraBottom++;
						break;
					case 5:	 iExtraMiddle++;
						break;
					case 4:	 iExtraTop++;
						break;
					case 3:	 iExtraBottom++;
						break;
					case 2:	 iExtraMiddle++;
						break;
					case 1:	 iExtraTop++;
						break;
					}
				}
				
				RenderThreeTierUpgrades(iTopCount, iMiddleCount, iBottomCount, iExtraTop, iExtraMiddle, iExtraBottom);				

				// Text
				string playerText1 = TranslationManager.GetTranslation(ETranslationEntry.eTE_AmmoIncrease);
				string playerText2 = TranslationManager.GetTranslation(ETranslationEntry.eTE_ReloadSpeed);
				string playerText3 = TranslationManager.GetTranslation(ETranslationEntry.eTE_DamageIncrease);
				GameFontSmall.Instance.Print(ref playerText1, ref m_v2ThreeTopTextPosition, ETextJustification.eTJ_Centre);
				GameFontSmall.Instance.Print(ref playerText2, ref m_v2ThreeMiddleTextPosition, ETextJustification.eTJ_Centre);
				GameFontSmall.Instance.Print(ref playerText3, ref m_v2ThreeBottomTextPosition, ETextJustification.eTJ_Centre);
				break;
				
			case 6:
				switch (GameSettings.Instance.GetExplosiveBarrelUpgrade())
				{
				case 10:	iBottomCount++;	goto case 9;
				case 9:		iBottomCount++;	goto case 8;
				case 8:		iMiddleCount++;	goto case 7;
				case 7:		iTopCount++;	goto case 6;
				case 6:		iBottomCount++;	goto case 5;
				case 5:		iMiddleCount++;	goto case 4;
				case 4:		iTopCount++;	goto case 3;
				case 3:		iBottomCount++;	goto case 2;
				case 2:		iMiddleCount++;	goto case 1;
				case 1:		iTopCount++;
					break;
				default:
					break;
				}
				
				for (currentUpg = m_iPreUpg_Barrel; currentUpg > 0; --currentUpg)
				{
					switch (GameSettings.Instance.GetExplosiveBarrelUpgrade() + currentUpg)
					{
					case 10: iExtraBottom++;
						break;
					case 9:	 iExtraBottom++;
						break;
					case 8:	 iExtraMiddle++;
						break;
					case 7:	 iExtraTop++;
						break;
					case 6:	 iExtraBottom++;
						break;
					case 5:	 iExtraMiddle++;
						break;
					case 4:	 iExtraTop++;
						break;
					case 3:	 iExtraBottom++;
						break;
					case 2:	 iExtraMiddle++;
						break;
					case 1:	 iExtraTop++;
						break;
					}
				}
				
				RenderThreeTierUpgrades(iTopCount, iMiddleCount, iBottomCount, iExtraTop, iExtraMiddle, iExtraBottom);

				// Text
				string barText1 = TranslationManager.GetTranslation(ETranslationEntry.eTE_PopulationIncrease);
				string barText2 = TranslationManager.GetTranslation(ETranslationEntry.eTE_DamageIncrease);
				string barText3 = TranslationManager.GetTranslation(ETranslationEntry.eTE_ExplosionRadius);
				GameFontSmall.Instance.Print(ref barText1, ref m_v2ThreeTopTextPosition, ETextJustification.eTJ_Centre);
				GameFontSmall.Instance.Print(ref barText2, ref m_v2ThreeMiddleTextPosition, ETextJustification.eTJ_Centre);
				GameFontSmall.Instance.Print(ref barText3, ref m_v2ThreeBottomTextPosition, ETextJustification.eTJ_Centre);
				break;
			}
			
			// One flush covers every label queued by whichever case ran.
			GameFontSmall.Instance.RenderBatch();
		}
		
		//////////////
		// Render Two Tier Stats
		//////////////
		private void RenderTwoTierUpgrades(int iTopCount, int iBottomCount, int iExtraTop, int iExtraBottom)
		{
			// Each row draws its saved segments, then its pending ones, continuing from where the
			// saved ones stopped, 22 px apart. Rows sit at y 221 and 241, starting at x 353. For
			// example, top 2 with 1 extra draws at x 353, 375 and 397.
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.SmallBar));
			
			// Top Level
			Vector2 v = Vector2.Zero;
			v.X = 353; v.Y = 221;
			for (int i = 0; i < iTopCount; ++i)
			{
				EditorBankSprite.Render(v.X, v.Y);
				v.X += 22;
			}
			
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.SmallBarBlue));
			for (int i = 0; i < iExtraTop; ++i)
			{
				EditorBankSprite.Render(v.X, v.Y);
				v.X += 22;
			}
			
			// Bottom Level
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.SmallBar));
			v.X = 353; v.Y = 241;
			for (int i = 0; i < iBottomCount; ++i)
			{
				EditorBankSprite.Render(v.X, v.Y);
				v.X += 22;
			}
			
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.SmallBarBlue));
			for (int i = 0; i < iExtraBottom; ++i)
			{
				EditorBankSprite.Render(v.X, v.Y);
				v.X += 22;
			}
		}
		
		//////////////
		// Render Three Tier Stats
		//////////////
		private void RenderThreeTierUpgrades(int iTopCount, int iMediumCount, int iBottomCount, int iExtraTop,
											 int iExtraMiddle, int iExtraBottom)
		{
			// Top and middle rows use BigBar segments 38 apart, at y 208 and 228 from x 351. The
			// bottom row uses MediumBar segments 28 apart, at y 247 from x 352. Pending segments
			// again continue after the saved ones.
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.BigBar));
			
			// Top Level
			Vector2 v = Vector2.Zero;
			v.X = 351; v.Y = 208;
			for (int i = 0; i < iTopCount; ++i)
			{
				EditorBankSprite.Render(v.X, v.Y);
				v.X += 38;
			}

			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.BigBarBlue));
			for (int i = 0; i < iExtraTop; ++i)
			{
				EditorBankSprite.Render(v.X, v.Y);
				v.X += 38;
			}
			
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.BigBar));
			v.X = 351; v.Y = 228;
			for (int i = 0; i < iMediumCount; ++i)
			{
				EditorBankSprite.Render(v.X, v.Y);
				v.X += 38;
			}
			
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.BigBarBlue));
			for (int i = 0; i < iExtraMiddle; ++i)
			{
				EditorBankSprite.Render(v.X, v.Y);
				v.X += 38;
			}
			
			// Lower Level
			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.MediumBar));
			v.X = 352; v.Y = 247;
			for (int i = 0; i < iBottomCount; ++i)
			{
				EditorBankSprite.Render(v.X, v.Y);
				v.X += 28;
			}

			EditorBankSprite.Initialise(m_pLevelSelectBank.GetSprite((int)Assets.LevelSelect.MediumBarBlue));
			for (int i = 0; i < iExtraBottom; ++i)
			{
				EditorBankSprite.Render(v.X, v.Y);
				v.X += 28;
			}
		}
		
		//////////////
		// Finalise
		//////////////
		private void FinaliseUpgrades()
		{
			// Upgrade		
			for (int j = 0; j < m_iPreUpg_Plain; ++j)
				GameSettings.Instance.UpgradeRegularZombie();
			
			// Like the plain loop above, each pending level is applied by one upgrade call per
			// level. Settings are saved once after all rows.
			for (int j = 0; j < m_iPreUpg_Fat; ++j)
				GameSettings.Instance.UpgradeFatZombie();
			
			for (int j = 0; j < m_iPreUpg_Cop; ++j)
				GameSettings.Instance.UpgradePoliceZombie();
			
			for (int j = 0; j < m_iPreUpg_Rifleman; ++j)
				GameSettings.Instance.UpgradeRiflemanZombie();
			
			for (int j = 0; j < m_iPreUpg_Bilious; ++j)
				GameSettings.Instance.UpgradeBilliousZombie();
			
			for (int j = 0; j < m_iPreUpg_Player; ++j)
				GameSettings.Instance.UpgradePlayerRifle();
			
			for (int j = 0; j < m_iPreUpg_Barrel; ++j)
				GameSettings.Instance.UpgradeExplosiveBarrels();
			
			// Save
			GameSettings.Instance.SaveData();
		}
		#endregion
		
		////////////////////////////////
		// Helper Routines
		////////////////////////////////
		#region Helper Routines
		private void SetupLevelLinks()
		{
			// Lays levels out in columns of 1, 3, 5, 7, ... entries and links each entry to three
			// consecutive entries of the next column. currentRowPositionInt rises once per level
			// and is never reset, so it is the 1-based ID. currentRowTotal is one past a column's
			// last ID (2, 5, 10, 17, ...), so column n ends at ID n².
			int currentRowWidth			= 1;
			int currentRowPositionInt	= 1;
			int currentRowTotal			= 2;
			int currentThreeCount		= 0;
			// The row step comes from helpers B and C, and the column step from helpers A and B.
			int heightIncrement			= (int) (m_v2LevelGridDrawPos2.Y - m_v2LevelGridDrawPos3.Y);
			int widthIncrement			= (int) (m_v2LevelGridDrawPos2.X - m_v2LevelGridDrawPos1.X);
			
			Vector2 p = Vector2.Zero;
			Utility.Vector2Set(ref p, m_v2LevelGridDrawPos1.X, m_v2LevelGridDrawPos1.Y);
			
			for (int i = 0; i < GameSettings.k_iNumLevels; ++i)
			{
				Level thisLevel		= m_levelLinks[i];
				// Child IDs are this ID plus the column size plus 0, 1 or 2. For ID 2 in the
				// column of 3, the children are IDs 5, 6 and 7, which are indices 4, 5 and 6.
				int indexUpper		= currentRowPositionInt + currentRowWidth + 0;
				int indexMiddle		= currentRowPositionInt + currentRowWidth + 1;
				int indexLower		= currentRowPositionInt + currentRowWidth + 2;
				
				thisLevel.m_bUnlocked		= false;
				// Equal to i + 1, because the counter rises by exactly one per iteration.
				thisLevel.m_iLevelID		= (uint) currentRowPositionInt;
				Utility.Vector2Set(ref thisLevel.m_v2Position, p.X, p.Y);
				
				// An entry gets children only while its upper child's ID is below k_iNumLevels.
				// Entries without children ignore Right.
				if (indexUpper < GameSettings.k_iNumLevels)
				{
					// Neighbouring entries share children, and each child's previous link is
					// overwritten by the last parent processed. Index 6, for example, is linked by
					// indices 1, 2 and 3, and ends up with index 3 (ID 4) as its previous.
					thisLevel.pUpperLevelLink		= m_levelLinks[indexUpper - 1];
					thisLevel.pMiddleLevelLink		= m_levelLinks[indexMiddle - 1];
					thisLevel.pLowerLevelLink		= m_levelLinks[indexLower - 1];
					
					thisLevel.pUpperLevelLink.pPreviousLevelLink = thisLevel;
					thisLevel.pMiddleLevelLink.pPreviousLevelLink = thisLevel;
					thisLevel.pLowerLevelLink.pPreviousLevelLink = thisLevel;
				}
				
				else
				{
					thisLevel.pUpperLevelLink	= null;
					thisLevel.pMiddleLevelLink	= null;
					thisLevel.pLowerLevelLink	= null;
				}
				
				// Parents always come earlier in the array, so children already hold their
				// previous link by the time they are visited. Only ID 1 is cleared here.
				if (currentRowPositionInt == 1)
					thisLevel.pPreviousLevelLink = null;
				
				// Currnet Row Position
				currentRowPositionInt++;
				// Each entry within a column sits one row step further than the last.
				p.Y += heightIncrement;
				
				// New Row
				if (currentRowPositionInt == currentRowTotal)
				{
					// Column sizes grow by 2 each time. A new column moves one column step over
					// and starts currentThreeCount row steps back from A's Y. A column of 2n+1
					// entries therefore spans A.Y - n*h to A.Y + n*h, centred on level 1.
					currentRowWidth += 2;
					currentRowTotal += currentRowWidth;
					
					currentThreeCount++;
					
					Utility.Vector2Set(ref p, p.X + widthIncrement, m_v2LevelGridDrawPos1.Y - currentThreeCount*heightIncrement);
				}
			}
		}
		
		private void UpdateLevelData()
		{
			// Unlock
			for (int i = 0; i < GameSettings.k_iNumLevels; ++i)
			{
				// Unlock state comes only from saved data, looked up by 1-based ID, and replaces
				// any flag set earlier.
				Level level			= m_levelLinks[i];
				level.m_bUnlocked	= GameSettings.Instance.IsLevelUnlocked((uint) (i+1));
			}
		}
		
		private void LoadLevelPreview()
		{
			// Requests the background for the 1-based ID and restarts the static. RenderLevel then
			// shows static frames until about 0.286 s pass, and it clears the shared animation
			// timer as well.
			LevelScene.Instance.LoadBackgroundTexture(m_iSelectedLevel+1);	
			m_StaticStreamed		= false;
			m_fAnimationTime		= 0.0f;
		}
		#endregion
	}
}
