/*
 * Defines the plain zombie, a GameObject that idles, walks toward a target, is stunned or dies
 * when hit, stays dead, and can burn. SetupCollisions reads collision polygons, circles and fire
 * anchor points from editor-bank sprite helpers into static fields that every plain zombie shares,
 * so it must run before any instance collides or renders fire. Setup resets an instance for a
 * level; after that, Update runs a per-state switch each frame and Render picks the sprite for the
 * current state and facing direction. Hit lowers health and moves the zombie to stunned or dying,
 * and CheckEntityCollision damages other zombies that overlap the shared explosion circle.
 */
using Sce.PlayStation.Core;
using System.Xml.XPath;
using Nereid;

namespace OMGZ
{
#region CLASS: PlainZombie
	
public class PlainZombie:
	GameObject
{
public PlainZombie
()
{
	m_bAwaitingCollisionResponse = false;
	
	m_fAnimationTime = 0.0f;
	m_fSpeed = kPlainSpeed;
	m_faceDirection = eFaceDirection.eNorth;
	m_CurrentCollisionClump = null;
}

/// <summary>
/// Fills the static collision data shared by all plain zombies. The editor bank must hold, on the
/// north idle sprite, helper 0 as a polygon, 1 as the body path circle, 2 as the explosion circle
/// and 3 as the feet polygon. Each fire sprite must have helpers 0 and 1 as nodes; the casts fail
/// at run time if the helper types differ.
/// </summary>
static public void
SetupCollisions
(Nereid.EditorBank editorBank)
{
	// Collision Descriptors
	Nereid.SpriteDescriptor	spriteNorthCollision = editorBank.GetSprite( (int)eZombieAnim.ePlainNorthIdle );
	Nereid.SpriteDescriptor	spriteEastCollision = editorBank.GetSprite( (int)eZombieAnim.ePlainEastIdle );
	Nereid.SpriteDescriptor	spriteSouthCollision = editorBank.GetSprite( (int)eZombieAnim.ePlainSouthIdle );
	Nereid.SpriteDescriptor	spriteWestCollision = editorBank.GetSprite( (int)eZombieAnim.ePlainWestIdle );
	// The overall sprite is the north idle sprite again, so the body and explosion circles are
	// read from the same sprite as the north polygon.
	Nereid.SpriteDescriptor	spriteOverallCollision = editorBank.GetSprite((int)eZombieAnim.ePlainNorthIdle );
	
	Nereid.HelperTypes.BaseHelper			polygonNorthCollisionRegion = spriteNorthCollision.GetHelper(0);
	Nereid.HelperTypes.BaseHelper			polygonEastCollisionRegion = spriteEastCollision.GetHelper(0);
	Nereid.HelperTypes.BaseHelper			polygonSouthCollisionRegion = spriteSouthCollision.GetHelper(0);
	Nereid.HelperTypes.BaseHelper			polygonWestCollisionRegion = spriteWestCollision.GetHelper(0);
	Nereid.HelperTypes.CirclePath			circleZombiePathRegion = (Nereid.HelperTypes.CirclePath) spriteOverallCollision.GetHelper(1);
	Nereid.HelperTypes.CirclePath			circleExplosionPathRegion = (Nereid.HelperTypes.CirclePath) spriteOverallCollision.GetHelper(2);
	// Feet polygon also comes from the north idle sprite, so one feet shape serves every facing
	// direction.
	Nereid.HelperTypes.BaseHelper			polygonFeetCollisionRegion = spriteNorthCollision.GetHelper(3);

	Nereid.SpriteDescriptor		spritePlainNorth = editorBank.GetSprite( (int)eZombieAnim.ePlainNorthFire );
	Nereid.SpriteDescriptor		spritePlainEast = editorBank.GetSprite( (int)eZombieAnim.ePlainEastFire );
	Nereid.SpriteDescriptor		spritePlainSouth = editorBank.GetSprite( (int)eZombieAnim.ePlainSouthFire );
	Nereid.SpriteDescriptor		spritePlainWest = editorBank.GetSprite( (int)eZombieAnim.ePlainWestFire );
	
	Nereid.HelperTypes.GenericNode				northPlainFirePositionA = (Nereid.HelperTypes.GenericNode) spritePlainNorth.GetHelper(0);
	Nereid.HelperTypes.GenericNode				northPlainFirePositionB = (Nereid.HelperTypes.GenericNode) spritePlainNorth.GetHelper(1);
	Nereid.HelperTypes.GenericNode				southPlainFirePositionA = (Nereid.HelperTypes.GenericNode) spritePlainSouth.GetHelper(0);
	Nereid.HelperTypes.GenericNode				southPlainFirePositionB = (Nereid.HelperTypes.GenericNode) spritePlainSouth.GetHelper(1);
	Nereid.HelperTypes.GenericNode				eastPlainFirePositionA = (Nereid.HelperTypes.GenericNode) spritePlainEast.GetHelper(0);
	Nereid.HelperTypes.GenericNode				eastPlainFirePositionB = (Nereid.HelperTypes.GenericNode) spritePlainEast.GetHelper(1);
	Nereid.HelperTypes.GenericNode				westPlainFirePositionA = (Nereid.HelperTypes.GenericNode) spritePlainWest.GetHelper(0);
	Nereid.HelperTypes.GenericNode				westPlainFirePositionB = (Nereid.HelperTypes.GenericNode) spritePlainWest.GetHelper(1);
	
	// Setup the individual collision clumps
	m_NorthCollisionClump.SetupFromPolygonRegion((Nereid.HelperTypes.PolygonRegion) polygonNorthCollisionRegion);
	m_EastCollisionClump.SetupFromPolygonRegion((Nereid.HelperTypes.PolygonRegion) polygonEastCollisionRegion);
	m_SouthCollisionClump.SetupFromPolygonRegion((Nereid.HelperTypes.PolygonRegion) polygonSouthCollisionRegion);
	m_WestCollisionClump.SetupFromPolygonRegion((Nereid.HelperTypes.PolygonRegion) polygonWestCollisionRegion);
	
	// Setup feet collision clump
	m_FeetCollisionClump.SetupFromPolygonRegion((Nereid.HelperTypes.PolygonRegion) polygonFeetCollisionRegion);
	// The explosion circle's width becomes the base radius that UpdatePlainZombieRadius and
	// CheckEntityCollision add upgrade increases to.
	m_fDefaultExplosionRadius = circleExplosionPathRegion.m_Width;
	
	// Setup the circle radius
	m_zombieRadius.Setup(circleZombiePathRegion.m_X, circleZombiePathRegion.m_Y, circleZombiePathRegion.m_Width);
	m_explosionRadius.Setup(circleExplosionPathRegion.m_X, circleExplosionPathRegion.m_Y, m_fDefaultExplosionRadius);
	// The circle helpers' X and Y are kept as offsets from the zombie's position; GetEntityRadius
	// and GetEntityExplosionRadius add them back on every call.
	Nereid.Utility.Vector2Set(ref m_v2ZombieRadiusOffset, circleZombiePathRegion.m_X, circleZombiePathRegion.m_Y);
	Nereid.Utility.Vector2Set(ref m_v2ZombieExplosionOffset, circleExplosionPathRegion.m_X, circleExplosionPathRegion.m_Y);

	// Only the A positions are read by RenderOnFire; the B positions are stored alongside them.
	Nereid.Utility.Vector2Set(ref m_v2NorthFirePosA, northPlainFirePositionA.Position.X, northPlainFirePositionA.Position.Y);
	Nereid.Utility.Vector2Set(ref m_v2NorthFirePosB, northPlainFirePositionB.Position.X, northPlainFirePositionB.Position.Y);
	Nereid.Utility.Vector2Set(ref m_v2EastFirePosA, eastPlainFirePositionA.Position.X, eastPlainFirePositionA.Position.Y);
	Nereid.Utility.Vector2Set(ref m_v2EastFirePosB, eastPlainFirePositionB.Position.X, eastPlainFirePositionB.Position.Y);
	Nereid.Utility.Vector2Set(ref m_v2SouthFirePosA, southPlainFirePositionA.Position.X, southPlainFirePositionA.Position.Y);
	Nereid.Utility.Vector2Set(ref m_v2SouthFirePosB, southPlainFirePositionB.Position.X, southPlainFirePositionB.Position.Y);
	Nereid.Utility.Vector2Set(ref m_v2WestFirePosA, westPlainFirePositionA.Position.X, westPlainFirePositionA.Position.Y);
	Nereid.Utility.Vector2Set(ref m_v2WestFirePosB, westPlainFirePositionB.Position.X, westPlainFirePositionB.Position.Y);
}

/// <summary>
/// Rebuilds the shared explosion circle from the base radius plus the manager's current radius
/// increase. Because the circle is static, this changes every plain zombie at once. Its position is
/// zero here because GetEntityExplosionRadius overwrites it before each use.
/// </summary>
static public void
UpdatePlainZombieRadius
()
{
	m_explosionRadius.Setup(0.0f,0.0f,m_fDefaultExplosionRadius + ZombieManager.Instance.GetPlainZombieRadiusIncrease());
}


// Movement and states

public override void
Setup
()
{	
	m_bDisplayHealth = false;
	
	m_bAwaitingCollisionResponse = false;
	
	m_fAnimationTime = 0.0f;
	m_fFireAnimationTime = 0.0f;
	// The manager's speed decrease is added to the base speed of 10, so the final speed depends on
	// the sign of the value it returns.
	m_fSpeed = kPlainSpeed + ZombieManager.Instance.GetPlainZombieSpeedDecrease();
	// Start position is random, with X taken from RandRange(110,450) and Y from RandRange(80,240).
	// The target is also random, with both axes from RandRange(0,360).
	Nereid.Utility.Vector2Set(ref m_v2Position, (float)Utility.RandRange(110,450), (float)Utility.RandRange(80,240));
	Nereid.Utility.Vector2Set(ref m_v2TargetPosition, (float)Utility.RandRange(0,360), (float)Utility.RandRange(0,360));
	
	m_entityType = eZombieType.ePlain;
	m_entityState = eZombieState.eIdle;
	m_fHealth = 1.0f;
	m_fStunTime = GameObject.k_fBaseStunTime;
	
	m_bOnFire = false;
	
	m_bUpgraded = false;
	
	// Both list nodes are reset so a reused zombie is not still linked into old update or render
	// lists.
	m_Nodule.Reset();
	m_RenderNodule.Reset();
	
	// Direction is set first so that UpdateCollisionClump can pick the static clump for that
	// facing.
	UpdateDirection();
	UpdateCollisionClump();
}

public override void
UpgradeToMax
()
{	
	m_bUpgraded = true;
	// The upgraded speed uses four increments directly, not the manager's current value. For
	// example, with an increment of 1 the speed would be 10 + 4 = 14.
	m_fSpeed = kPlainSpeed + ZombieManager.k_fPlainSpeedDecrement * 4.0f;
}

public override void
Update
(float fDeltaTime)
{
	// Animation time advances only while walking or dying. Idle and dead states zero it, and
	// stunned updates are passed to UpdateStunned.
	switch(m_entityState)
	{
		case eZombieState.eIdle:
			UpdateIdle(fDeltaTime);
			break;
		case eZombieState.eWalking:
			m_fAnimationTime += fDeltaTime;
			UpdateWalking(fDeltaTime);
			break;
		case eZombieState.eDying:
			m_fAnimationTime += fDeltaTime;
			UpdateDying(fDeltaTime);
			break;
		case eZombieState.eDead:
			UpdateDead(fDeltaTime);
			break;
		case eZombieState.eStunned:
			UpdateStunned(fDeltaTime);
			break;
	}
	
	// Fire is updated after the state switch whatever the state is, so a burning zombie keeps its
	// fire timing while dying or dead.
	if(m_bOnFire)
		UpdateOnFire(fDeltaTime);
}

public override void
Render
()
{
	switch(m_entityState)
	{
		case eZombieState.eIdle:
			RenderIdle();
			break;
		case eZombieState.eWalking:
			RenderWalking();
			break;
		case eZombieState.eDying:
			RenderDying();
			break;
		case eZombieState.eDead:
			RenderDead();
			break;
		// Stunned zombies reuse the idle sprite for their facing direction.
		case eZombieState.eStunned:
			RenderIdle();
			break;
	}
}

// Sub-States

protected override void
UpdateIdle
(float fDeltaTime)
{
	m_fAnimationTime = 0.0f;
}

protected override void
UpdateWalking
(float fDeltaTime)
{
	// Each axis is moved separately, with a step of speed times delta given to Seek. At speed 10
	// and a delta of 0.1, the step per axis is 1.
	m_v2Position.X = Utility.Seek(m_v2Position.X, m_v2TargetPosition.X, m_fSpeed * fDeltaTime);
	m_v2Position.Y = Utility.Seek(m_v2Position.Y, m_v2TargetPosition.Y, m_fSpeed * fDeltaTime);
	
	// The zombie is counted as arrived, and goes back to idle, only when both axes are within 1
	// unit of the target.
	if(FMath.Abs(m_v2TargetPosition.X - m_v2Position.X) < 1.0f && FMath.Abs(m_v2TargetPosition.Y - m_v2Position.Y) < 1.0f)
	{
		m_entityState = eZombieState.eIdle;
	}
	UpdateDirection();
	UpdateCollisionClump();
	
	// kWalkingLength is 10/12 s, about 0.83 s. Wrapping the time there keeps floor(time × 12) in
	// RenderWalking to about ten frames after each Walk00 sprite.
	if(m_fAnimationTime > kWalkingLength)
	{
		m_fAnimationTime = 0.0f;
	}
}

protected override void
UpdateDying
(float fDeltaTime)
{
	// kDyingLength is 10/6.5 s, about 1.54 s. The state changes to dead inside this branch, so the
	// render nodule is added to the dead list only once per death.
	if(m_fAnimationTime > kDyingLength)
	{
		m_fAnimationTime = 0.0f;
		m_entityState = eZombieState.eDead;
		
		// Add to the rendering List
		// Add this gross renderlist into the scene as well
		LevelScene.Instance.AddToDeadRenderList(m_RenderNodule);
	}
}

protected override void
UpdateDead
(float fDeltaTime)
{
	m_fAnimationTime = 0.0f;
}
/// <summary>
/// Points the current clump at one of the four static direction clumps. A facing outside these four
/// cases leaves the previous clump in place.
/// </summary>
private void
UpdateCollisionClump
()
{
	switch(m_faceDirection)
	{
		case eFaceDirection.eNorth:
			m_CurrentCollisionClump = m_NorthCollisionClump;
			break;
		case eFaceDirection.eSouth:
			m_CurrentCollisionClump = m_SouthCollisionClump;
			break;
		case eFaceDirection.eWest:
			m_CurrentCollisionClump = m_WestCollisionClump;
			break;
		case eFaceDirection.eEast:
			m_CurrentCollisionClump = m_EastCollisionClump;
			break;	
	}
}

// Render states
protected override void
RenderIdle
()
{
	switch(m_faceDirection)
	{
		case eFaceDirection.eNorth:
			Nereid.EditorBankSprite.Initialise(ZombieManager.Instance.GetPlainZombieBank().GetSprite((int)eZombieAnim.ePlainNorthIdle));
			break;
		case eFaceDirection.eSouth:
			Nereid.EditorBankSprite.Initialise(ZombieManager.Instance.GetPlainZombieBank().GetSprite((int)eZombieAnim.ePlainSouthIdle));
			break;
		case eFaceDirection.eWest:
			Nereid.EditorBankSprite.Initialise(ZombieManager.Instance.GetPlainZombieBank().GetSprite((int)eZombieAnim.ePlainWestIdle));
			break;
		case eFaceDirection.eEast:
			Nereid.EditorBankSprite.Initialise(ZombieManager.Instance.GetPlainZombieBank().GetSprite((int)eZombieAnim.ePlainEastIdle));
			break;
	}
	
	// The third argument is 480 minus Y, so a zombie lower on screen (larger Y) gets a smaller
	// value. For example, Y = 200 gives 280.
	Nereid.EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f - m_v2Position.Y);
	if(m_bOnFire)
		RenderOnFire();
}
protected override void
RenderWalking
()
{
	// The frame index is added to each direction's Walk00 sprite. This depends on the walk frames
	// being consecutive in the eZombieAnim order.
	int iAnimFrame = (int)FMath.Floor(m_fAnimationTime * kWalkingFPS);
	switch(m_faceDirection)
	{
		case eFaceDirection.eNorth:
			Nereid.EditorBankSprite.Initialise(ZombieManager.Instance.GetPlainZombieBank().GetSprite((int)eZombieAnim.ePlainNorthWalk00 + iAnimFrame));
			break;
		case eFaceDirection.eSouth:
			Nereid.EditorBankSprite.Initialise(ZombieManager.Instance.GetPlainZombieBank().GetSprite((int)eZombieAnim.ePlainSouthWalk00 + iAnimFrame));
			break;
		case eFaceDirection.eWest:
			Nereid.EditorBankSprite.Initialise(ZombieManager.Instance.GetPlainZombieBank().GetSprite((int)eZombieAnim.ePlainWestWalk00 + iAnimFrame));
			break;
		case eFaceDirection.eEast:
			Nereid.EditorBankSprite.Initialise(ZombieManager.Instance.GetPlainZombieBank().GetSprite((int)eZombieAnim.ePlainEastWalk00 + iAnimFrame));
			break;
	}
	
	Nereid.EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f - m_v2Position.Y);
	if(m_bOnFire)
		RenderOnFire();
}
protected override void
RenderDying
()
{
	int iAnimFrame = (int)FMath.Floor(m_fAnimationTime * kDyingFPS);    
	
	Nereid.EditorBankSprite.Initialise(ZombieManager.Instance.GetPlainZombieBank().GetSprite((int)eZombieAnim.ePlainDeath00 + iAnimFrame));
	
	// Dying sprites pass 0 as the third argument, while RenderDead passes 480, unlike the 480 − Y
	// used by idle and walking.
	Nereid.EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 0.0f);
}

protected override void 
RenderDead
()
{
	Nereid.EditorBankSprite.Initialise(ZombieManager.Instance.GetPlainZombieBank().GetSprite((int)eZombieAnim.ePlainDead));
	
	Nereid.EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f);
}

protected override void
RenderOnFire
()
{
	// Fire frames come from the barrel bank at the manager's fire FPS, driven by
	// m_fFireAnimationTime.
	int iFireFrame = (int)FMath.Floor(m_fFireAnimationTime * ZombieManager.kFireFPS);
	Vector2 v2FirePos = Vector2.Zero;
	
	Nereid.EditorBankSprite.Initialise(ZombieManager.Instance.GetBarrelBank().GetSprite((int)eZombieAnim.eBarrelFire00 + iFireFrame));
	switch(m_faceDirection)
	{
		case eFaceDirection.eNorth:
			Utility.Vector2Add(ref v2FirePos, ref m_v2Position, ref m_v2NorthFirePosA);
			break;
		case eFaceDirection.eSouth:
			Utility.Vector2Add(ref v2FirePos, ref m_v2Position, ref m_v2SouthFirePosA);
			break;
		case eFaceDirection.eWest:
			Utility.Vector2Add(ref v2FirePos, ref m_v2Position, ref m_v2WestFirePosA);
			break;
		case eFaceDirection.eEast:
			Utility.Vector2Add(ref v2FirePos, ref m_v2Position, ref m_v2EastFirePosA);
			break;
	}
	// The fire sprite is drawn at the zombie's position plus the A anchor for its facing. It uses
	// the zombie's own 480 − Y value, not the fire position's.
	Nereid.EditorBankSprite.Render3D(v2FirePos.X, v2FirePos.Y, 480.0f - m_v2Position.Y);
}


// Collisions
public override void 
CheckEntityCollision
(GameObject pOtherZombie)
{
	// Check the other one isnt dead
	if(pOtherZombie.GetState() == eZombieState.eDead || pOtherZombie.GetState() == eZombieState.eDying || pOtherZombie.GetState() == eZombieState.eStunned)
		return;
	
	// While upgraded, the shared explosion circle is enlarged to three increments for this check
	// and then rebuilt from the manager's value below. Other zombies therefore see the normal
	// radius.
	if(m_bUpgraded)
		m_explosionRadius.Setup(0.0f,0.0f,m_fDefaultExplosionRadius + ZombieManager.k_fPlainRadiusIncrease * 3.0f);
	
	// Damage is the base of 1 plus either the manager's current increase or, when upgraded, four
	// fixed increments.
	if(CheckCollisionRadius(pOtherZombie.GetEntityRadius()))
	{
		if(!m_bUpgraded)
			pOtherZombie.Hit((uint)k_iExplosionDamageBase + (uint)ZombieManager.Instance.GetPlainZombieDamageIncrease());
		else
			pOtherZombie.Hit((uint)k_iExplosionDamageBase + (uint)(ZombieManager.k_iPlainDamageIncrement * 4));
		
		// The kill is credited to this zombie only if the hit left the other zombie dying or
		// stunned, which is what Hit sets on a kill.
		if(pOtherZombie.GetState() == eZombieState.eDying || pOtherZombie.GetState() == eZombieState.eStunned)
			GameSettings.Instance.UpdateKilledBy(this);
	}
	
	if(m_bUpgraded)
		m_explosionRadius.Setup(0.0f,0.0f,m_fDefaultExplosionRadius + ZombieManager.Instance.GetPlainZombieRadiusIncrease());
}

public override bool 
CheckCollision
(ref CollisionClump pOtherClump, ref Vector2 pOffset)
{
	Vector2	 v2Offset = Vector2.Zero;
	// Subtracting this zombie's position turns the other clump's offset into this zombie's local
	// space, which the current direction clump is tested in.
	Nereid.Utility.Vector2Sub(ref v2Offset, ref pOffset, ref m_v2Position);
	if(m_CurrentCollisionClump.Collide(pOtherClump, v2Offset))
		return true;

	return false;
}

private bool 
CheckCollisionRadius
(CollisionCircle pOtherCircle)
{
	CollisionCircle pThisCircle = GetEntityExplosionRadius();
	if(Collision.Collide(ref pThisCircle, ref pOtherCircle))
		return true;

	return false;
}

// Get Radius and other stuff
public override CollisionCircle 
GetEntityRadius
()
{
	Vector2	 result = Vector2.Zero;
	Nereid.Utility.Vector2Add(ref result, ref m_v2Position, ref m_v2ZombieRadiusOffset);
	// The circle is static and shared, so its position is rewritten from this zombie's position on
	// each call before it is returned.
	m_zombieRadius.Position = result;
	return m_zombieRadius;
}

public CollisionCircle 
GetEntityExplosionRadius
()
{
	Vector2	 result = Vector2.Zero;
	Nereid.Utility.Vector2Add(ref result, ref m_v2Position, ref m_v2ZombieExplosionOffset);
	m_explosionRadius.Position = result;
	return m_explosionRadius;
}

public override CollisionClump
GetFeetCollisionClump
()
{
	return m_FeetCollisionClump;
}


// Effect handling functions
public override void
Hit
(uint iDamage)
{
	if(!m_bOnFire)
	{
		// Health starts at 1.0 and damage is a whole number, so any hit of 1 or more drops health
		// below the 0.5 threshold and kills at once.
		m_fHealth -= iDamage; // Deal appropriate damge
		if(m_fHealth < 0.5f)
		{
			GameSettings.Instance.IncrementTotalZombiesKilled();
			GameSettings.Instance.IncrementPlainZombiesKilled();
			LevelScene.Instance.IncrementChain();
			
			// A zombie not on fire is stunned rather than dying. The burning branch below goes
			// straight to dying.
			m_entityState = eZombieState.eStunned;
			m_fAnimationTime = 0.0f;

			// Picks a random squelch sound by offsetting from Squelch01 by an index in the range
			// RandRange(0, 12) returns, so the squelch effects must be consecutive in eSFX.
			int index = Utility.RandRange(0, 12);
			SFXManager.PlaySoundEffect( eSFX.eSFX_Squelch01 + index );
		}
	}
	else
	{
		m_fHealth -= iDamage; // Deal appropriate damge
		if(m_fHealth < 0.5f)
		{
			GameSettings.Instance.IncrementTotalZombiesKilled();
			GameSettings.Instance.IncrementPlainZombiesKilled();
			LevelScene.Instance.IncrementChain();
			
			m_entityState = eZombieState.eDying;
			m_fAnimationTime = 0.0f;
			
			int index = Utility.RandRange(0, 12);
			SFXManager.PlaySoundEffect( eSFX.eSFX_Squelch01 + index );
		}
	}
}

// Private static 
	
private static int  			k_iExplosionDamageBase = 1;


private static float 			kPlainSpeed = 10.0f;


private static float 			kWalkingFPS = 12.0f;
private static float 			kWalkingLength = 10.0f / kWalkingFPS;

private static float 			kDyingFPS = 6.5f;
private static float 			kDyingLength = 10.0f / kDyingFPS;

/// <summary>
/// Replaced by the explosion circle's width in SetupCollisions; the value 1 applies only until that
/// runs.
/// </summary>
private static float			m_fDefaultExplosionRadius = 1.0f;

/// <summary>
/// These clumps and circles are static, so every plain zombie shares them. Instances only point to
/// one of them or write their own position in just before use.
/// </summary>
private static CollisionClump	m_NorthCollisionClump = new CollisionClump();
private static CollisionClump	m_EastCollisionClump = new CollisionClump();
private static CollisionClump	m_SouthCollisionClump = new CollisionClump();
private static CollisionClump	m_WestCollisionClump = new CollisionClump();
private static CollisionClump	m_FeetCollisionClump = new CollisionClump();

private static CollisionCircle	m_zombieRadius = new CollisionCircle();
private static CollisionCircle	m_explosionRadius = new CollisionCircle();

private static 	Vector2 		m_v2ZombieRadiusOffset = Vector2.Zero;
private static 	Vector2 		m_v2ZombieExplosionOffset = Vector2.Zero;
private static 	Vector2 		m_v2NorthFirePosA = Vector2.Zero;
private static 	Vector2 		m_v2NorthFirePosB = Vector2.Zero;
private static 	Vector2 		m_v2EastFirePosA = Vector2.Zero;
private static 	Vector2 		m_v2EastFirePosB = Vector2.Zero;
private static 	Vector2 		m_v2SouthFirePosA = Vector2.Zero;
private static 	Vector2 		m_v2SouthFirePosB = Vector2.Zero;
private static 	Vector2 		m_v2WestFirePosA = Vector2.Zero;
private static 	Vector2 		m_v2WestFirePosB = Vector2.Zero;
}
#endregion
}
