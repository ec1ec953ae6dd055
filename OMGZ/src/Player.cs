namespace OMGZ
{
using System;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;

using Nereid;


/**
 *	@class	Player
 *	@brief	Player Class
 */
public class Player
{
	// Base damage of player
	private const int k_iBaseDamage = 1;
	
	// Timings
	private const float kShootFPS = 6.5f;
	/// <summary>
	/// Four shooting frames at 6.5 fps, about 0.615 s. Render adds floor(time × 6.5) to the base
	/// shooting sprite, giving offsets 0 to 3.
	/// </summary>
	private const float kShootLength = 1.0f / kShootFPS * 4.0f;
	
	private const float kVictoryFPS = 7.5f;
	/// <summary>
	/// Seven victory frames at 7.5 fps, about 0.933 s. After the first pass Update rewinds to frame
	/// 5, so frames 5 and 6 then loop.
	/// </summary>
	private const float kVictoryLength = 1.0f / kVictoryFPS * 7.0f;
	
	
	private bool m_bLevelOver;  	// whether level is over (has survived!)
	private bool m_bShooting;   	// whether the gun is shooting
	private bool m_bReloading;		// whether the gun is currently reloading
	private float m_fReloadTime;	// the time remaining before reloaded

	private int m_iCurrentSprite;   // current animation sprite to draw

	/// <summary>
	/// Indexed by the 28-way direction sector computed in Update; each entry is a sprite number in
	/// the player bank.
	/// </summary>
	int[] m_iDirectionRefsIdle;		// Reference array of sprite numbers
	/// <summary>
	/// Each entry is the first of four consecutive shooting frames for that sector.
	/// </summary>
	int[] m_iDirectionRefsShooting;	// Array of shooting sprite numbers

	int m_iShotsLeft;				// Number of shots remaining
	
	float m_fRotation;		// rotation of the gun
	float m_fAnimationTime;	// time in which the animation has been running

	Vector2 m_v2Position;	// Position of the player
	Cursor m_Cursor;    	// Player's cursor

	EditorBank m_playerEditorBank; // Editor bank for all player sprites
	
	
	public Player()
	{
		m_bLevelOver =  false;
		m_bShooting = false;
		m_bReloading = false;
		
		m_iCurrentSprite = 1;
		
		m_v2Position = Vector2.Zero;

		m_fRotation = 0.0f;
		m_fReloadTime = 0.0f;
		
		m_iShotsLeft = 3;
		
		m_Cursor = null;
		m_playerEditorBank = null;

		// One entry per 12.857° sector (360 / 28), filled by FillDirectionRefs from PreLoad.
		m_iDirectionRefsIdle 		= new int[28];
		m_iDirectionRefsShooting 	= new int[28];
	}


/**
 *	@name	PreLoad - Loads assets
 */
	public void PreLoad()
	{
		// load in the player bank and cursor, if they are not already
		if( m_playerEditorBank == null ) 
		{
			m_playerEditorBank = new EditorBank();
			m_playerEditorBank.LoadBank( "GameData/Sprites/Player.edb" );
		
			// The tables are filled only with the first bank load.
			FillDirectionRefs();
		}
		
		if( m_Cursor == null )
		{
			m_Cursor = new Cursor();
			m_Cursor.PreLoad();
		}
	}

/**
 *	@name Reset	Resets the player to managed beginning state
 */
	public void Reset( int iLevelShots )
	{
		// Upgrade bullets are added on every reset, e.g. 3 level shots plus 2 extra gives 5.
		m_iShotsLeft = iLevelShots + ZombieManager.Instance.GetPlayerExtraBullets();
		m_bLevelOver =  false;
		m_bShooting = false;
		m_bReloading = false;
		
		// Starts past the reload threshold as long as GetPlayerReloadTime is under 10 s, so the
		// first idle Update clears the cursor's reload state; no reload sound plays since
		// m_bReloading is false.
		m_fReloadTime = 10.0f;

		// PreLoad must have run first; m_Cursor is null until then.
		m_Cursor.Reset();
	}

/**
 *	@name	FillDirectionREfs - Fills out the direction references
 * 						    	for the 28 different angles possible.
 */
	private void FillDirectionRefs()
	{
		// Inc = 1
		m_iDirectionRefsIdle[0] = 1;
		
		// Inc = -2
		m_iDirectionRefsIdle[1] = 25;
		m_iDirectionRefsIdle[2] = 26;
		m_iDirectionRefsIdle[3] = 27;
		
		// Inc = -1
		m_iDirectionRefsIdle[4] = 21;
		m_iDirectionRefsIdle[5] = 20;
		m_iDirectionRefsIdle[6] = 19;
		
	
		// Inc = 2
		m_iDirectionRefsIdle[7] = 3;
		
		// Inc = -3
		m_iDirectionRefsIdle[8] = 16;
		m_iDirectionRefsIdle[9] = 17;
		m_iDirectionRefsIdle[10] = 18;
		
		// Inc = -4
		m_iDirectionRefsIdle[11] = 6;
		m_iDirectionRefsIdle[12] = 5;
		m_iDirectionRefsIdle[13] = 4;
	
		// Inc = 4
		m_iDirectionRefsIdle[14] = 0;
		
		// Inc = -5
		m_iDirectionRefsIdle[15] = 7;
		m_iDirectionRefsIdle[16] = 8;
		m_iDirectionRefsIdle[17] = 9;
		
		// Inc = 5
		m_iDirectionRefsIdle[18] = 12;
		m_iDirectionRefsIdle[19] = 11;
		m_iDirectionRefsIdle[20] = 10;
		
		// Inc = -6
		m_iDirectionRefsIdle[21] = 2;
		m_iDirectionRefsIdle[22] = 13;
		m_iDirectionRefsIdle[23] = 14;
		m_iDirectionRefsIdle[24] = 15;
		
		// Inc = 7
		m_iDirectionRefsIdle[25] = 24;
		
		// Inc = -7
		m_iDirectionRefsIdle[26] = 23;
		m_iDirectionRefsIdle[27] = 22;
		
		
		// Again for the shooting Frames - 4 sprites for each one

		// Inc = 1
		m_iDirectionRefsShooting[0] = 39;
		
		// Inc = -2
		m_iDirectionRefsShooting[1] = 75;
		m_iDirectionRefsShooting[2] = 79;
		m_iDirectionRefsShooting[3] = 83;
		
		// Inc = -1
		m_iDirectionRefsShooting[4] = 143;
		m_iDirectionRefsShooting[5] = 139;
		m_iDirectionRefsShooting[6] = 135;
		
	
		// Inc = 2
		m_iDirectionRefsShooting[7] = 47;
		
		// Inc = -3
		m_iDirectionRefsShooting[8] = 123;
		m_iDirectionRefsShooting[9] = 127;
		m_iDirectionRefsShooting[10] = 131;
		
		// Inc = -4
		m_iDirectionRefsShooting[11] = 59;
		m_iDirectionRefsShooting[12] = 55;
		m_iDirectionRefsShooting[13] = 51;
	
		// Inc = 4
		m_iDirectionRefsShooting[14] = 35;
		
		// Inc = -5
		m_iDirectionRefsShooting[15] = 63;
		m_iDirectionRefsShooting[16] = 67;
		m_iDirectionRefsShooting[17] = 71;
		
		// Inc = 5
		m_iDirectionRefsShooting[18] = 107;
		m_iDirectionRefsShooting[19] = 103;
		m_iDirectionRefsShooting[20] = 99;
		
		// Inc = -6
		m_iDirectionRefsShooting[21] = 43;
		m_iDirectionRefsShooting[22] = 111;
		m_iDirectionRefsShooting[23] = 115;
		m_iDirectionRefsShooting[24] = 119;
		
		// Inc = 7
		m_iDirectionRefsShooting[25] = 95;
		
		// Inc = -7
		m_iDirectionRefsShooting[26] = 91;
		m_iDirectionRefsShooting[27] = 87;
	}

/**
 * @name	Update - Update method called each fram from MainWorld.
 *
 * @param	float $fDeltaTime:  Time in seconds since the last frame
 */
	public void Update( float fDeltaTime )
	{
		// Shooting of gun
		if( Input.IsKeyDown( GamePadButtons.Cross ) == true && m_bShooting == false )
		{	
			// check shots left to even fire and collision with cursor
			if( m_Cursor.GetHighligtedObject() != null && m_iShotsLeft > 0 && m_bReloading == false)
			{
				// track a shot fired
				GameSettings.Instance.IncrementShotsFired();
				
				// Hit the highlighted object !
				m_Cursor.GetHighligtedObject().Hit( (uint)(k_iBaseDamage + ZombieManager.Instance.GetPlayerDamageIncrease()) );
				
				// set the trigger to play the reload animation
				m_Cursor.SetReloading( true );
				
				// Bangdabang
				m_bShooting = true;
				// Reload time restarts here but only advances in the idle branch below, so the
				// reload wait begins once the shoot animation ends.
				m_fAnimationTime = 0.0f;
				m_fReloadTime = 0.0f;
				m_bReloading = true;
				m_iShotsLeft--;
				
				// play shooting sound
				SFXManager.PlaySoundEffect( eSFX.ePlayerRifleFire );
			}
		}
		
		if( m_bShooting == true )
		{
			m_fAnimationTime += fDeltaTime;
			// No new shot is taken until the animation passes kShootLength, and the cursor is not
			// updated meanwhile.
			if( m_fAnimationTime > kShootLength )
			{
				// prepare for next hit
				m_fAnimationTime = 0.0f;
				m_bShooting = false;
			}	
		}
		else if( m_bLevelOver == true )
		{
			m_fAnimationTime += fDeltaTime;
			if( m_fAnimationTime > kVictoryLength )
			{
				// alternate between two facing different directions!
				m_fAnimationTime = 1.0f / kVictoryFPS * 5.0f;
			}
		}
		else
		{
			m_fReloadTime += fDeltaTime;
			if( m_fReloadTime > ZombieManager.Instance.GetPlayerReloadTime() )
			{
				if( m_bReloading == true ) SFXManager.PlaySoundEffect( eSFX.eReload );
				m_Cursor.SetReloading( false );
				m_bReloading = false;	
			}
			
			m_fAnimationTime = 0.0f;
			
			// allow movement if not reloading
			if( m_bReloading == false ) m_Cursor.Update( fDeltaTime );
			else m_Cursor.UpdateAnimation( fDeltaTime );
		}
		
		// Angle from player to cursor in degrees; +90 moves the zero so a cursor straight along -Y
		// gives 0. Negative results are wrapped into 0–360.
		m_fRotation = FMath.Atan2( m_Cursor.GetCursorPosition().Y - m_v2Position.Y, m_Cursor.GetCursorPosition().X - m_v2Position.X) * FMath.RadToDeg + 90f;
		if( m_fRotation < 0 ) m_fRotation = 360f + m_fRotation;

		// calculate direction
		int iSprite = (int)FMath.Ceiling( m_fRotation / 12.857142f ) - 1;
		if( iSprite < 0 ) iSprite = 0;
		
		if( m_bShooting == false ) m_iCurrentSprite = m_iDirectionRefsIdle[iSprite];
		else m_iCurrentSprite = m_iDirectionRefsShooting[iSprite];
	}

/**
 *	@name	Render - Method called to pass the player to the renderer.
 */
	public void Render()
	{
		// Victory frames count from Assets.Player.Victory using the time Update keeps looping.
		if( m_bLevelOver == true )
		{
			int i = (int)FMath.Floor( m_fAnimationTime * kVictoryFPS );
			EditorBankSprite.Initialise( m_playerEditorBank.GetSprite((int)Assets.Player.Victory + i));
		}
		else if( m_bShooting == false )
		{
			EditorBankSprite.Initialise( m_playerEditorBank.GetSprite(m_iCurrentSprite));
		}
		else
		{
			int i = (int)FMath.Floor( m_fAnimationTime * kShootFPS );
			EditorBankSprite.Initialise( m_playerEditorBank.GetSprite(m_iCurrentSprite + i));
		}
		EditorBankSprite.Render( m_v2Position.X, m_v2Position.Y );
	}

/**
 *	@name	GetCursor
 *	@brief	Returns the player's cursor object
 */
	public Cursor GetCursor()
	{
		return m_Cursor;
	}

/**
 * @name	IsShooting
 * @brief	Returns a bool representing if the gun is shooting
 */
	public bool IsShooting()
	{
		return m_bShooting;
	}

/**
 *	@name	GetShotsLeft
 *	@brief	Method to return the shots left over
 */
	public int GetShotsLeft()
	{
		return m_iShotsLeft;
	}

/**
 *	@name	LevelOver
 *	@brief	Method to easily set the level condition - player wins.
 */
	public void LevelOver()
	{
		// Cancelling the shot lets Update take the victory branch next frame; from here the reload
		// timer and cursor updates stop.
		m_bLevelOver = true;
		m_bShooting = false;
		m_fAnimationTime = 0.0f;
	}
	
/**
 *	@name Player::SetPosition
 *	@brief	Method to set the position of the player
 *
 *	@param	float iX:  The X position
 *	@param	float iY:  The Y position
 */
	public void SetPosition( float iX, float iY )	{ Utility.Vector2Set( ref m_v2Position, iX, iY ); }
}
}
