namespace OMGZ
{
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Nereid;
using HelperTypes = Nereid.HelperTypes;


/**
 *	@class	Cursor
 *
 *  @brief	Cursor in the game
 */
public class Cursor
{
	private static float k_fCursorMovementSpeed = 100.0f;
	private static float k_fAnalogueMovementSpeed = 200.0f;
	
	private static float k_fReloadMovementSpeed = 500.0f;
	private static float k_fPlayFrequency = 0.7f;
	
	private static float kReloadFPS = 12.0f;
	/// <summary>
	/// 8 reload frames at 12 fps make 0.667 s.
	/// </summary>
	private static float kReloadLength = 8.0f / kReloadFPS;
	
	private bool m_bReloading;
	private bool m_bMovementTriggered;

	private int m_iCursorCanvas;
	
	private float m_fRotation;
	private float m_fLastPlayTime;
	private float m_fAnimationTime;
	private Vector2 m_v2Position;
	private EditorBank m_cursorEditorBank;
	private CollisionClump m_CollisionClump;
	private CollisionCircle m_cursorRadius;


	private GameObject m_pPreviousObject;
	private GameObject m_pHighlightedObject;

	
/**
 * @name	Cursor Constructor
 * @brief	Initialises all Cursor variables.
 */
	public	Cursor()
	{
		m_v2Position = Vector2.Zero;
		// The same start position is used in Reset; keep the two in step.
		Utility.Vector2Set( ref m_v2Position, 240.0f, 136.0f );
		
		m_pHighlightedObject = null;
		m_pPreviousObject = null;
		
		m_iCursorCanvas = (int)Assets.Cursor.CursorPlain;
		m_fRotation = 0.0f;
		m_fLastPlayTime = 0.0f;
		m_fAnimationTime = 0.0f;
		
		m_cursorRadius = null;
		m_CollisionClump = null;
	}

/**
 * @name	PreLoad
 * @brief	Loads the cursor editor bank and creates a collision radius from
 * 			the bounds information.
 */
	public	void	PreLoad()
	{
		m_cursorEditorBank      = new EditorBank();
		m_cursorEditorBank.LoadBank( "GameData/GUI/Cursor.edb" );
		
		SpriteDescriptor pSprite = m_cursorEditorBank.GetSprite((int)Assets.Cursor.CursorPlain);
		
		HelperTypes.PolygonRegion pCursorPoly = (HelperTypes.PolygonRegion)pSprite.GetHelper( 0 );
		
		HelperTypes.CirclePath pCursorCircle = (HelperTypes.CirclePath)pSprite.GetHelper( 1 );
		
		m_CollisionClump = new CollisionClump();
		m_cursorRadius = new CollisionCircle();
		
		m_CollisionClump.SetupFromPolygonRegion( pCursorPoly );
		m_cursorRadius.Setup( pCursorCircle.m_X, pCursorCircle.m_Y, pCursorCircle.m_Width );
	}

/**
 * @name	Update
 * @brief	Method called each frame from player, tracks keyboard input
 * 			movement and keeps the cursor within the constraints of the screen.
 *
 *	@param	fDeltaTime
 */
	public	void	Update( float fDeltaTime )
	{
		m_fLastPlayTime += fDeltaTime;
		
		if( m_fRotation > 360.0f ) m_fRotation = 0.0f;
			
		// D-pad and stick movement add together, so one axis can move at up to 100 + 200 = 300
		// units per second. Only the d-pad sets m_bMovementTriggered, and nothing here clears it.
		if( Input.IsKeyPressed( GamePadButtons.Left ) == true )
		{
			m_v2Position.X -= k_fCursorMovementSpeed * fDeltaTime;
			m_bMovementTriggered = true;
		}
			
		if( Input.IsKeyPressed( GamePadButtons.Right ) == true )
		{
			m_v2Position.X += k_fCursorMovementSpeed * fDeltaTime;
			m_bMovementTriggered = true;
		}
			
		if( Input.IsKeyPressed( GamePadButtons.Up ) == true )
		{
			m_v2Position.Y -= k_fCursorMovementSpeed * fDeltaTime;
			m_bMovementTriggered = true;
		}
		
		if( Input.IsKeyPressed( GamePadButtons.Down ) == true )
		{
			m_v2Position.Y += k_fCursorMovementSpeed * fDeltaTime;
			m_bMovementTriggered = true;
		}
		
		m_v2Position.X += Input.LeftAnalogueX() * k_fAnalogueMovementSpeed * fDeltaTime;
		m_v2Position.Y += Input.LeftAnalogueY() * k_fAnalogueMovementSpeed * fDeltaTime;

		// The clamp is inclusive, so the cursor can sit exactly on the right or bottom edge.
		if( m_v2Position.X < 0 ) m_v2Position.X = 0;
		else if( m_v2Position.X > Graphics.ScreenWidth ) m_v2Position.X = Graphics.ScreenWidth;
		
		if( m_v2Position.Y < 0 ) m_v2Position.Y = 0;
		else if( m_v2Position.Y > Graphics.ScreenHeight ) m_v2Position.Y = Graphics.ScreenHeight;
	}

/**
 * @name	UpdateAnimation
 * @brief	Method to update the reload animation for the cursor.
 */
 	public 	void	UpdateAnimation( float fDeltaTime )
	{
		m_fAnimationTime += fDeltaTime;
		if( m_fAnimationTime > kReloadLength ) m_fAnimationTime = 0.0f;
	}

/**
 * @name	Render
 * @brief	Renders the cursor editor bank. Takes the position from
 * 			the drawing of the textures.
 */
	public	void	Render()
	{
		if( m_bReloading == false ) 
		{	
			EditorBankSprite.Initialise( m_cursorEditorBank.GetSprite(m_iCursorCanvas) );
		}
		else
		{
			int i = (int)FMath.Floor( m_fAnimationTime * kReloadFPS );
			// At exactly kReloadLength the index reaches 8, so it is clamped to the last frame, 7.
			i = Utility.Clamp<int>( i, 0, 7 );
			EditorBankSprite.Initialise( m_cursorEditorBank.GetSprite((int)Assets.Cursor.Reload + i));
		}
		EditorBankSprite.Render( m_v2Position.X, m_v2Position.Y );
	}

/**
 *	@name	ProcessCursorCollisions
 *	@brief	Method to process the collision information of the 
 *			current Cursor position. Clumps against editor bank sprite.
 *
 *	@param	List<GameObject> $Zombies:  Zombies to test against the cursor
 */
	public	void	ProcessCursorCollisions( ref NoduleList<GameObject> Zombies )
	{
		m_cursorRadius.Position = m_v2Position;
		
		// reset the editor bank
		m_iCursorCanvas = (int)Assets.Cursor.CursorPlain;

		// The previous highlight loses its health display on every call. It is remembered so the
		// taunt below plays only when the target changes.
		if( m_pHighlightedObject != null )
		{
			m_pPreviousObject = m_pHighlightedObject;
			m_pHighlightedObject.SetDisplayHealth( false );
			m_pHighlightedObject = null;
		}

		Nodule<GameObject> n = Zombies.First;
		while( n != null )
		{
			GameObject zombie = n.GetObject();

			// Dying and dead zombies cannot be targeted. The first hit in list order wins and ends
			// the search.
			if( zombie.GetState() != eZombieState.eDying && zombie.GetState() != eZombieState.eDead )
			{
				if( zombie.CheckCollision(ref m_CollisionClump, ref m_v2Position) )
				{
					m_pHighlightedObject = zombie;
					m_pHighlightedObject.SetDisplayHealth( true );
					
					// change crosshair.
					m_iCursorCanvas = (int)Assets.Cursor.CursorTargeted;

					// A taunt plays at most once per 0.7 s and only for a newly targeted zombie.
					// The eSFX enum must hold enough entries after eMonsterTaunt1 for RandRange(0,
					// 7).
					if( m_pHighlightedObject != m_pPreviousObject && m_fLastPlayTime > k_fPlayFrequency )
					{
						int iRand = Utility.RandRange( 0, 7 );
						SFXManager.PlaySoundEffect( eSFX.eMonsterTaunt1 + iRand );
						m_fLastPlayTime = 0.0f;
					}
					return;
				}
			}
			n = n.Next;
		}
	}

/**
 *	@name	WiggleCursor
 *	@brief	Method to randomly shake the cursor around its position.
 *
 *	@param	float fDeltaTime;  time in seconds from the last frame.
 */
	public	void	WiggleCursor( float fDeltaTime )
	{
		// Moves up to 500 units per second per axis with no clamping. The cursor may leave the
		// screen until the next Update clamps it.
		m_v2Position.X += Utility.RandRange(-1.0f, 1.0f) * k_fReloadMovementSpeed * fDeltaTime;
		m_v2Position.Y += Utility.RandRange(-1.0f, 1.0f) * k_fReloadMovementSpeed * fDeltaTime;
	}

/**
 *	@name	Reset
 *	@brief	Method to reset cursor position and previous objects
 */
	public	void	Reset()
	{
		// m_pHighlightedObject is left as is. The next ProcessCursorCollisions clears its health
		// display.
		m_pPreviousObject = null;
		Utility.Vector2Set( ref m_v2Position, 240.0f, 136.0f );
		m_fRotation = 0.0f;
	}

	// Return Methods
	public	Vector2 	GetCursorPosition() 		{ return m_v2Position; }
	public	GameObject 	GetHighligtedObject() 		{ return m_pHighlightedObject; }

/**
 *	@name	SetReloading
 *	@brief	Method to set the reload animation flag
 *
 *	@param	bool $bReload:  Whether the player is reloading the
 *							weapon to enable reload animation.
 */
	public	void	SetReloading( bool bReload ) 
	{ 
		m_bReloading = bReload; 
		// Either value restarts the reload animation from its first frame.
		m_fAnimationTime = 0.0f;
	}
}

}
