/*
 * A fat zombie game object that bursts on contact with other zombies. SetupCollisions reads the
 * shared static collision shapes and flame offsets from an editor bank's sprite helpers, and every
 * instance then uses them. Setup gives an instance a random position and target and resets its
 * state. Update runs one step for the current state plus burning, and Render draws the sprite for
 * the same state. Hit sends a zombie whose health falls below 0.5 to stunned if it is not burning,
 * or to dying if it is; dying becomes dead once its animation ends.
 */
using System.Linq;
using Sce.PlayStation.Core;
using Nereid;
using HelperTypes = Nereid.HelperTypes;

namespace OMGZ
{
	public class FatZombie : GameObject
	{
		
		// PRIVATE MEMBERS =====================================================================

		private static float m_fDefaultExplosionRadius = 1.0f;

		/// <summary>
		/// Offsets from the sprite origin to the centres of the body circle and the explosion
		/// circle, filled by SetupCollisions and added to m_v2Position whenever a circle is
		/// fetched.
		/// </summary>
		private static Vector2 m_v2ZombieRadiusOffset = Vector2.Zero;
		private static Vector2 m_v2ZombieExplosionOffset = Vector2.Zero;

		/// <summary>
		/// Two flame anchor offsets per facing, read from helpers 0 and 1 of each fire sprite;
		/// RenderOnFire adds the pair for the current facing to the zombie position.
		/// </summary>
		private static Vector2 m_v2NorthFirePosA = Vector2.Zero;
		private static Vector2 m_v2NorthFirePosB = Vector2.Zero;
		private static Vector2 m_v2EastFirePosA = Vector2.Zero;
		private static Vector2 m_v2EastFirePosB = Vector2.Zero;
		private static Vector2 m_v2SouthFirePosA = Vector2.Zero;
		private static Vector2 m_v2SouthFirePosB = Vector2.Zero;
		private static Vector2 m_v2WestFirePosA = Vector2.Zero;
		private static Vector2 m_v2WestFirePosB = Vector2.Zero;

		/// <summary>
		/// Shared by every fat zombie, so GetEntityRadius and GetEntityExplosionRadius overwrite
		/// Position on each call before returning the circle.
		/// </summary>
		private static CollisionCircle m_zombieRadius = new CollisionCircle();
		private static CollisionCircle m_explosionRadius = new CollisionCircle();
	
		/// <summary>
		/// One polygon clump per facing; UpdateCollisionClump copies the one matching
		/// m_faceDirection into m_CurrentCollisionClump.
		/// </summary>
		private static CollisionClump m_NorthCollisionClump = new CollisionClump();
		private static CollisionClump m_EastCollisionClump = new CollisionClump();
		private static CollisionClump m_SouthCollisionClump = new CollisionClump();
		private static CollisionClump m_WestCollisionClump = new CollisionClump();

		/// <summary>
		/// Taken from helper 3 of the north idle sprite and returned for every facing.
		/// </summary>
		private static CollisionClump m_FeetCollisionClump = new CollisionClump();
		
		/// <summary>
		/// With FatZombie's own starting health of 1.0, one unit of damage leaves 0.0, which is
		/// below the 0.5 kill threshold in Hit.
		/// </summary>
		private const int k_iExplosionDamageBase = 1;
		
		// FatZombie's constants:
		private const float kFatSpeed		= 10.0f;
		private const float kWalkingFPS		= 12.0f;
		/// <summary>
		/// Ten walk frames at 12 fps, so one loop lasts 10 / 12 ≈ 0.833 seconds before
		/// UpdateWalking rewinds the time.
		/// </summary>
		private const float kWalkingLength	= (1.0f / kWalkingFPS) * 10.0f;
		private const float kDyingFPS		= 6.5f;
		/// <summary>
		/// Eleven burst frames at 6.5 fps, so the dying state lasts 11 / 6.5 ≈ 1.69 seconds.
		/// </summary>
		private const float kDyingLength	= (1.0f / kDyingFPS) * 11.0f;

		
		// PUBLIC METHODS ======================================================================
		
		// Constructor
		public FatZombie()
		{
			// Flag to indicate if zombie is in the process of being knocked backwards
			m_bAwaitingCollisionResponse= false;
			
			// Animation properties
			m_fAnimationTime	= 0.0f;
			// m_CurrentCollisionClump stays null until Setup calls UpdateCollisionClump, so Setup
			// must run before CheckCollision.
			m_fSpeed			= kFatSpeed;
			m_faceDirection		= eFaceDirection.eNorth;

			m_CurrentCollisionClump = null;
		}
		
		/// <summary>
		/// Must run before any instance is set up or tested, since the static shapes start empty.
		/// Helper 0 of each idle sprite must be a PolygonRegion, helpers 1 and 2 of the north idle
		/// sprite CirclePaths, and helper 3 a PolygonRegion; a direct cast throws
		/// InvalidCastException otherwise.
		/// </summary>
		public static void SetupCollisions(EditorBank editorBank)
		{
			// Collision Clumps (Centred on Sprite(0)):
			SpriteDescriptor NorthSprite		= editorBank.GetSprite((int)Assets.FatZombie.IdleNorth);
			SpriteDescriptor EastSprite			= editorBank.GetSprite((int)Assets.FatZombie.IdleEast);
			SpriteDescriptor SouthSprite		= editorBank.GetSprite((int)Assets.FatZombie.IdleSouth);
			SpriteDescriptor WestSprite			= editorBank.GetSprite((int)Assets.FatZombie.IdleWest);	
			// The same sprite as NorthSprite; the circles and feet polygon are read from it.
			SpriteDescriptor CommonSprite		= editorBank.GetSprite((int)Assets.FatZombie.IdleNorth);			// The source of all the other data
		
			HelperTypes.BaseHelper NorthColHelper		= NorthSprite.GetHelper(0);
			HelperTypes.BaseHelper EastColHelper		= EastSprite.GetHelper(0);
			HelperTypes.BaseHelper SouthColHelper		= SouthSprite.GetHelper(0);
			HelperTypes.BaseHelper WestColHelper		= WestSprite.GetHelper(0);

			HelperTypes.CirclePath ZombieCircle			= (HelperTypes.CirclePath)CommonSprite.GetHelper(1);
			HelperTypes.CirclePath ExplosionCircle		= (HelperTypes.CirclePath)CommonSprite.GetHelper(2);

			HelperTypes.BaseHelper FeetColHelper		= NorthSprite.GetHelper(3);

			m_NorthCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)NorthColHelper);
			m_EastCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)EastColHelper);
			m_SouthCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)SouthColHelper);
			m_WestCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)WestColHelper);

			m_FeetCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)FeetColHelper);

			// Each circle takes the helper's X, Y and width.
			m_zombieRadius.Setup(ZombieCircle.m_X, ZombieCircle.m_Y, ZombieCircle.m_Width);
			m_explosionRadius.Setup(ExplosionCircle.m_X, ExplosionCircle.m_Y, ExplosionCircle.m_Width);

			// The unscaled explosion width is kept so that each later resize adds its increase to
			// this base instead of to an already enlarged value.
			m_fDefaultExplosionRadius = ExplosionCircle.m_Width;

			Utility.Vector2Set(ref m_v2ZombieRadiusOffset, ZombieCircle.m_X, ZombieCircle.m_Y);
			Utility.Vector2Set(ref m_v2ZombieExplosionOffset, ExplosionCircle.m_X, ExplosionCircle.m_Y);
			
			// Fire Sprites
			SpriteDescriptor NorthFireSprite	= editorBank.GetSprite((int)Assets.FatZombie.FireNorth);
			SpriteDescriptor EastFireSprite	= editorBank.GetSprite((int)Assets.FatZombie.FireEast);
			SpriteDescriptor SouthFireSprite	= editorBank.GetSprite((int)Assets.FatZombie.FireSouth);
			SpriteDescriptor WestFireSprite	= editorBank.GetSprite((int)Assets.FatZombie.FireWest);

			// Fire Soft Anchor Nodes
			HelperTypes.GenericNode NorthFireAnchorA = NorthFireSprite.GetHelper(0) as HelperTypes.GenericNode;
			// These use as, so a helper of another type gives null and the Position reads below
			// throw NullReferenceException.
			HelperTypes.GenericNode NorthFireAnchorB = NorthFireSprite.GetHelper(1) as HelperTypes.GenericNode;
			HelperTypes.GenericNode SouthFireAnchorA = SouthFireSprite.GetHelper(0) as HelperTypes.GenericNode;
			HelperTypes.GenericNode SouthFireAnchorB = SouthFireSprite.GetHelper(1) as HelperTypes.GenericNode;

			HelperTypes.GenericNode EastFireAnchorA = EastFireSprite.GetHelper(0) as HelperTypes.GenericNode;
			HelperTypes.GenericNode EastFireAnchorB = EastFireSprite.GetHelper(1) as HelperTypes.GenericNode;
			HelperTypes.GenericNode WestFireAnchorA = WestFireSprite.GetHelper(0) as HelperTypes.GenericNode;
			HelperTypes.GenericNode WestFireAnchorB = WestFireSprite.GetHelper(1) as HelperTypes.GenericNode;
			
			// Copy to nodes vars
			Utility.Vector2Set(ref m_v2NorthFirePosA, NorthFireAnchorA.Position.X, NorthFireAnchorA.Position.Y);
			// Only the anchor positions are copied into the statics, so the helper objects are not
			// needed after this method.
			Utility.Vector2Set(ref m_v2NorthFirePosB, NorthFireAnchorB.Position.X, NorthFireAnchorB.Position.Y);
			
			Utility.Vector2Set(ref m_v2EastFirePosA, EastFireAnchorA.Position.X, EastFireAnchorA.Position.Y);
			Utility.Vector2Set(ref m_v2EastFirePosB, EastFireAnchorB.Position.X, EastFireAnchorB.Position.Y);
			
			Utility.Vector2Set(ref m_v2SouthFirePosA, SouthFireAnchorA.Position.X, SouthFireAnchorA.Position.Y);
			Utility.Vector2Set(ref m_v2SouthFirePosB, SouthFireAnchorB.Position.X, SouthFireAnchorB.Position.Y);
			
			Utility.Vector2Set(ref m_v2WestFirePosA, WestFireAnchorA.Position.X, WestFireAnchorA.Position.Y);
			Utility.Vector2Set(ref m_v2WestFirePosB, WestFireAnchorB.Position.X, WestFireAnchorB.Position.Y);
		}
		
		/// <summary>
		/// Resets an instance so it can be reused, then derives facing and collision clump from its
		/// new position and target.
		/// </summary>
		public override void Setup()
		{
			// Don't render the zombie's health
			m_bDisplayHealth = false;
			
			// Flag to indicate if zombie is in the process of being knocked backwards
			m_bAwaitingCollisionResponse= false;
			
			// Animation properties
			m_fAnimationTime	= 0.0f;
			m_fSpeed			= kFatSpeed;
			
			// Give each zombie a random position and target on screen
			Utility.Vector2Set(ref m_v2Position, (float)(Utility.RandRange(110, 450)), (float)(Utility.RandRange(80, 240)));
			// The target is drawn from 0 to 360 on both axes, independently of the position ranges
			// above, so the walk direction varies.
			Utility.Vector2Set(ref m_v2TargetPosition, (float)(Utility.RandRange(0, 360)), (float)(Utility.RandRange(0, 360)));

			m_entityType  = eZombieType.eFat;
			m_entityState = eZombieState.eIdle;
			
			// Health
			m_fHealth			= 1.0f;
			// Setup leaves the zombie idle, so the stun time set here is only read later, after a
			// hit.
			m_fStunTime			= GameObject.k_fBaseStunTime;
			
			// Burning
			m_bOnFire = false;
			m_bUpgraded			= false;
			
			// Spacial Hashing
			m_Nodule.	Reset();
			// Both spatial hash nodules are cleared so a reused zombie carries no old cell
			// membership.
			m_RenderNodule.Reset();
			
			// Update
			UpdateDirection();
			// Must follow UpdateDirection, because the clump is chosen from m_faceDirection.
			UpdateCollisionClump();
		}
		
		/// <summary>
		/// The explosion circle is static, so one call resizes it for every fat zombie; its centre
		/// is set to 0,0 here and moved again by the next GetEntityExplosionRadius.
		/// </summary>
		public static void UpdateFatZombieRadius()
		{
			m_explosionRadius.Setup(0, 0, m_fDefaultExplosionRadius + ZombieManager.Instance.GetFatZombieRadiusIncrease());
		}
		
		/// <summary>
		/// Only sets the flag; its effect is the larger blast radius applied inside
		/// CheckEntityCollision.
		/// </summary>
		public override void UpgradeToMax()
		{
			m_bUpgraded = true;
		}

		/// <summary>
		/// Time advances before the state step, so the per-state code and the renderer see this
		/// frame's time; burning is updated after the state step whatever the state.
		/// </summary>
		public override void Update(float fDeltaTime)
		{
			m_fAnimationTime += fDeltaTime;

			// Run the zombie's AI
			switch (m_entityState)
			{
			case eZombieState.eIdle:						// DO NOTHING	
				UpdateIdle(fDeltaTime);
				break;
			case eZombieState.eWalking:						// WALKING TO DEST	
				UpdateWalking(fDeltaTime);
				break;
			case eZombieState.eDying:						// BURSTING!
				UpdateDying(fDeltaTime);
				break;
			case eZombieState.eDead:						// BURST!
				UpdateDead(fDeltaTime);
				break;
			case eZombieState.eStunned:
				UpdateStunned(fDeltaTime);
				break;
			}

			// If the zombie is burning then update
			if(m_bOnFire)
				UpdateOnFire(fDeltaTime);
		}
		
		/// <summary>
		/// Targets that are already dead, dying or stunned are skipped. If the hit leaves the
		/// target dying or stunned, the kill is credited to this zombie.
		/// </summary>
		public override void CheckEntityCollision(GameObject pOtherZombie)
		{
			if(pOtherZombie.GetState() != eZombieState.eDead && pOtherZombie.GetState() != eZombieState.eDying && pOtherZombie.GetState() != eZombieState.eStunned)
			{
				if(m_bUpgraded)
				{
					// An upgraded zombie enlarges the shared explosion circle by five times the
					// manager's radius step for this one test only.
					m_explosionRadius.Setup(0, 0, m_fDefaultExplosionRadius + ZombieManager.k_fFatRadiusIncrease*5.0f);
				}
				// Check if circular radii are overlapping
				CollisionCircle pEnemyRadius = pOtherZombie.GetEntityRadius();
				if(CheckCollisionRadius(ref pEnemyRadius))
				{
					pOtherZombie.Hit(k_iExplosionDamageBase);
				
					// Fat Zombie related achievement
					if(pOtherZombie.GetState() == eZombieState.eDying || pOtherZombie.GetState() == eZombieState.eStunned)
						GameSettings.Instance.UpdateKilledBy(this);
				}

				if(m_bUpgraded)
				{
					// Restores the manager's current size even when nothing was hit, so other fat
					// zombies sharing the static circle keep the normal radius.
					m_explosionRadius.Setup(0, 0, m_fDefaultExplosionRadius + ZombieManager.Instance.GetFatZombieRadiusIncrease());
				}
			}
		}

		/// <summary>
		/// The offset is the other position minus this zombie's position, so the test runs in this
		/// zombie's local space; for example, other at (100, 50) and self at (90, 40) gives (10,
		/// 10).
		/// </summary>
		public override bool CheckCollision(ref CollisionClump pOtherClump, ref Vector2 pOffset)
		{
			Vector2 v2Offset = Vector2.Zero;
			Utility.Vector2Sub(ref v2Offset, pOffset, m_v2Position);
			if(m_CurrentCollisionClump.Collide(pOtherClump, v2Offset))
			{
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Tests against the explosion circle rather than the body circle returned by
		/// GetEntityRadius.
		/// </summary>
		public override bool CheckCollisionRadius(ref CollisionCircle pOtherCircle)
		{
			CollisionCircle entityRadius = GetEntityExplosionRadius();
			if(Collision.Collide(ref entityRadius, ref pOtherCircle))
				return true;
			else
				return false;
		}
		
		/// <summary>
		/// Both branches subtract the same damage. Any health below 0.5 counts as a kill: not
		/// burning leads to stunned, burning leads to the dying animation. Either way the kill
		/// counters and chain go up, the burst sound plays and the animation time restarts.
		/// </summary>
		public override void Hit(uint iDamage)
		{
			if(!m_bOnFire)
			{
				m_fHealth -= (float)iDamage;
			}
			else
			{
				// Zombie have autmatically burst on contact with lighter fluid
				m_fHealth -= (float)iDamage;
			}
			
			// If it's dead
			if(m_fHealth < 0.5f)
			{
				// The stunned state has no timed exit in this class; it keeps drawing the idle
				// sprite.
				if(!m_bOnFire)
				{
					GameSettings.Instance.IncrementTotalZombiesKilled();
					GameSettings.Instance.IncrementFatZombiesKilled();
					LevelScene.Instance.IncrementChain();
					m_entityState		= eZombieState.eStunned;
					m_fAnimationTime	= 0.0f;
					
					// Play the 'fss' sound
					SFXManager.PlaySoundEffect(eSFX.eFattieBurst);
					
				}
				else
				{
					GameSettings.Instance.IncrementTotalZombiesKilled();
					GameSettings.Instance.IncrementFatZombiesKilled();
					LevelScene.Instance.IncrementChain();
					m_entityState		= eZombieState.eDying;
					m_fAnimationTime	= 0.0f;
					
					// Play the 'fss' sound
					SFXManager.PlaySoundEffect(eSFX.eFattieBurst);
				}
			}
		}
		
		/// <summary>
		/// Stunned has no sprite of its own and reuses the idle frame.
		/// </summary>
		public override void Render()
		{
			switch (m_entityState)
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
			case eZombieState.eStunned:
				RenderIdle();
				break;
			}
		}
		
		public override CollisionClump GetFeetCollisionClump()
		{
			// The same feet polygon is used for every facing.
			return m_FeetCollisionClump;
		}


		/// <summary>
		/// Moves the shared body circle to position plus its offset.
		/// </summary>
		public override Nereid.CollisionCircle GetEntityRadius()
		{
			Vector2 v2cirPos = Vector2.Zero;
			Utility.Vector2Add(ref v2cirPos, ref m_v2Position, ref m_v2ZombieRadiusOffset);
			m_zombieRadius.Position = v2cirPos;
			return m_zombieRadius;
		}
		
		public Nereid.CollisionCircle GetEntityExplosionRadius()
		{
			Vector2 v2cirPos = Vector2.Zero;
			Utility.Vector2Add(ref v2cirPos, ref m_v2Position, ref m_v2ZombieExplosionOffset);
			m_explosionRadius.Position = v2cirPos;
			return m_explosionRadius;
		}

		
		// PROTECTED METHODS ===================================================================
		
		protected override void UpdateIdle(float fDeltaTime)
		{
			// Holding the time at zero while idle makes a later walk start from its first frame.
			m_fAnimationTime = 0.0f;
		}
		
		/// <summary>
		/// Each axis moves toward the target by speed × delta; at 10 units per second and a delta
		/// of 0.1 s, that is 1 unit per axis. The zombie goes idle once both axes are within 1
		/// unit.
		/// </summary>
		protected override void UpdateWalking(float fDeltaTime)
		{
			// Walking behaviour
			m_v2Position.X = Utility.Seek(m_v2Position.X, m_v2TargetPosition.X, m_fSpeed * fDeltaTime);
			m_v2Position.Y = Utility.Seek(m_v2Position.Y, m_v2TargetPosition.Y, m_fSpeed * fDeltaTime);

			// If it's reached it's destination, make it idle
			if(FMath.Abs((m_v2TargetPosition.X - m_v2Position.X)) < 1.0f && 
				FMath.Abs((m_v2TargetPosition.Y - m_v2Position.Y)) < 1.0f)
				m_entityState = eZombieState.eIdle;
			
			// Facing and collision clump are refreshed every step, because the direction to the
			// target can change as the axes converge.
			UpdateDirection();
			UpdateCollisionClump();
			
			// Loop the animation
			if(m_fAnimationTime > kWalkingLength)
				m_fAnimationTime = 0.0f;
		}

		/// <summary>
		/// After about 1.69 seconds the zombie becomes dead and is added once to the dead render
		/// list, since UpdateDying is not called again in the dead state.
		/// </summary>
		protected override void UpdateDying(float fDeltaTime)
		{
			// Detonation animation is complete
			if(m_fAnimationTime > kDyingLength)
			{
				m_fAnimationTime = 0.0f;
				m_entityState	= eZombieState.eDead;
				
				LevelScene.Instance.AddToDeadRenderList(m_RenderNodule);
			}
		}
		
		protected override void UpdateDead(float fDeltaTime)
		{
			// Holding the time at zero in the dead state keeps it from growing without bound.
			m_fAnimationTime = 0.0f;
		}
		
		
		/// <summary>
		/// Chooses the idle sprite for the facing. Zombie vision tints it blue through the ambient
		/// colour and then sets the colour back to white so later draws are not tinted. The third
		/// Render3D argument is 480 minus Y, so it falls as Y rises.
		/// </summary>
		protected override void RenderIdle()
		{
			// Render the current frame
			switch (m_faceDirection)
			{
			case eFaceDirection.eNorth:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetFatZombieBank().GetSprite((int)Assets.FatZombie.IdleNorth));
				break;
			case eFaceDirection.eSouth:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetFatZombieBank().GetSprite((int)Assets.FatZombie.IdleSouth));
				break;
			case eFaceDirection.eWest:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetFatZombieBank().GetSprite((int)Assets.FatZombie.IdleWest));
				break;
			case eFaceDirection.eEast:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetFatZombieBank().GetSprite((int)Assets.FatZombie.IdleEast));
				break;
			}

			if(LevelScene.Instance.IsZombieVisionActive())
			{
				Graphics.AmbientColour = new Vector4(0.0f, 0.0f, 1.0f, 1.0f);
				EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f - m_v2Position.Y);	
				Graphics.AmbientColour = Vector4.One;
			}
			else
				EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f - m_v2Position.Y);			

			if(m_bOnFire)
				RenderOnFire();
		}
		
		/// <summary>
		/// The frame index is floor(time × 12); for example, 0.5 s gives frame 6 of the facing's
		/// walk sequence.
		/// </summary>
		protected override void RenderWalking()
		{
			// Select the appropriate frame from the walk sequence
			int animFrame = (int)FMath.Floor(m_fAnimationTime * kWalkingFPS);
			
			// Render the current frame
			switch (m_faceDirection)
			{
			case eFaceDirection.eNorth:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetFatZombieBank().GetSprite((int)Assets.FatZombie.WalkNorth + animFrame));
				break;
			case eFaceDirection.eSouth:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetFatZombieBank().GetSprite((int)Assets.FatZombie.WalkSouth + animFrame));
				break;
			case eFaceDirection.eWest:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetFatZombieBank().GetSprite((int)Assets.FatZombie.WalkWest + animFrame));
				break;
			case eFaceDirection.eEast:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetFatZombieBank().GetSprite((int)Assets.FatZombie.WalkEast + animFrame));
				break;
			}

			if(LevelScene.Instance.IsZombieVisionActive())
			{
				Graphics.AmbientColour = new Vector4(0.0f, 0.0f, 1.0f, 1.0f);
				EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f - m_v2Position.Y);	
				Graphics.AmbientColour = Vector4.One;
			}
			else
				EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f - m_v2Position.Y);			
			
			if(m_bOnFire)
				RenderOnFire();
		}
		
		/// <summary>
		/// The frame is floor(time × 6.5); for example, 1.0 s gives burst frame 6.
		/// </summary>
		protected override void RenderDying()
		{
			// Select the appropriate frame from the flip sequence
			int animFrame = (int)FMath.Floor(m_fAnimationTime * kDyingFPS);
			
			// Render the current frame
			EditorBankSprite.Initialise(ZombieManager.Instance.GetFatZombieBank().GetSprite((int)Assets.FatZombie.Dying + animFrame));
			// Drawn with a third argument of 0, unlike the 480 − Y used by the idle and walk
			// sprites.
			EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 0);			
		}
		
		protected override void RenderDead()
		{			
			EditorBankSprite.Initialise(ZombieManager.Instance.GetFatZombieBank().GetSprite((int)Assets.FatZombie.Dead));
			// Drawn with a fixed third argument of 480.
			EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f);
		}


		/// <summary>
		/// One flame sprite from the barrel bank is drawn at both anchors for the current facing.
		/// Its frame comes from the fire time and the manager's fire rate, and both flames use the
		/// zombie's 480 − Y rather than their own Y.
		/// </summary>
		protected override void RenderOnFire()
		{
			Vector2 firePosA = Vector2.One;
			Vector2 firePosB = Vector2.One;
			
			// Flames
			int animFrame = (int)FMath.Floor(m_fFireAnimationTime * ZombieManager.kFireFPS);
			EditorBankSprite.Initialise(ZombieManager.Instance.GetBarrelBank().GetSprite((int)eZombieAnim.eBarrelFire00 + animFrame));
			switch (m_faceDirection)
			{
			case eFaceDirection.eNorth:
				Utility.Vector2Add(ref firePosA, ref m_v2Position, ref m_v2NorthFirePosA);
				Utility.Vector2Add(ref firePosB, ref m_v2Position, ref m_v2NorthFirePosB);
				break;
			case eFaceDirection.eSouth:
				Utility.Vector2Add(ref firePosA, ref m_v2Position, ref m_v2SouthFirePosA);
				Utility.Vector2Add(ref firePosB, ref m_v2Position, ref m_v2SouthFirePosB);
				break;
			case eFaceDirection.eWest:
				Utility.Vector2Add(ref firePosA, ref m_v2Position, ref m_v2WestFirePosA);
				Utility.Vector2Add(ref firePosB, ref m_v2Position, ref m_v2WestFirePosB);
				break;
			case eFaceDirection.eEast:
				Utility.Vector2Add(ref firePosA, ref m_v2Position, ref m_v2EastFirePosA);
				Utility.Vector2Add(ref firePosB, ref m_v2Position, ref m_v2EastFirePosB);
				break;
			}
			
			EditorBankSprite.Render3D(firePosA.X, firePosA.Y, 480.0f - m_v2Position.Y);
			EditorBankSprite.Render3D(firePosB.X, firePosB.Y, 480.0f - m_v2Position.Y);
		}


		/// <summary>
		/// A facing outside these four cases leaves the previous clump in place.
		/// </summary>
		private void UpdateCollisionClump()
		{
			switch (m_faceDirection )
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
	}
}
