/*
 * Drives one rifle-carrying zombie: an idle/walking/stunned/dying/dead state machine, a private
 * pool of four bullets that it fires while playing its dying animation, and per-facing sprites and
 * collision shapes. SetupCollisions fills the static collision clumps, radius circle and spawn
 * offsets once from the sprite bank, and every instance shares them. Setup then resets an instance
 * and points it at the clump for its facing, so it must run before CheckCollision. Each tick,
 * Update advances the current state and then every bullet. Render draws the bullets first and then
 * the body, so the body is drawn over them.
 */
using Sce.PlayStation.Core;
using Nereid;
using HelperTypes = Nereid.HelperTypes;

namespace OMGZ
{
	/// <summary>
	/// Health starts at 1.0. A hit that brings it below 0.5 either stuns the zombie or, if it is on
	/// fire, starts the dying animation, and the dying animation is when the shots are fired.
	/// </summary>
	public class RiflemanZombie : GameObject
	{
		/// <summary>
		/// One slot per possible shot in UpdateDying, at frames 5, 7, 9 and 10.
		/// </summary>
		const int k_iNumRiflemanBullets = 4;
		const int k_iBulletDamageBase = 2;
		
		const float kRiflemanSpeed = 10.0f;
		const float kWalkingFPS = 12;
		/// <summary>
		/// 10 frames at 12 fps is about 0.833 s per walk cycle.
		/// </summary>
		const float kWalkingLength = 10.0f / kWalkingFPS; // Frames / fps
		const float kDyingFPS = 6.5f;
		/// <summary>
		/// 11 frames at 6.5 fps is about 1.692 s before the zombie switches to eDead.
		/// </summary>
		const float kDyingLength = 11.0f / kDyingFPS;
		
		Bullet[] m_bullets;
		/// <summary>
		/// Static data is shared by every instance and stays at zero until SetupCollisions runs.
		/// </summary>
		static Vector2 m_v2ZombieRadiusOffset = Vector2.Zero;
		static Vector2 m_v2ShotNorthOffset = Vector2.Zero;
		static Vector2 m_v2ShotEastOffset = Vector2.Zero;
		static Vector2 m_v2ShotSouthOffset = Vector2.Zero;
		static Vector2 m_v2ShotWestOffset = Vector2.Zero;
		
		/// <summary>
		/// Offsets from the zombie's position to where the fire sprite is drawn for each facing,
		/// read from the Fire* sprites.
		/// </summary>
		static Vector2 m_v2NorthFirePosA = Vector2.Zero;
		static Vector2 m_v2EastFirePosA = Vector2.Zero;
		static Vector2 m_v2SouthFirePosA = Vector2.Zero;
		static Vector2 m_v2WestFirePosA = Vector2.Zero;
		
		/// <summary>
		/// A single circle shared by all instances, which GetEntityRadius repositions on every
		/// call.
		/// </summary>
		static CollisionCircle m_zombieRadius = new CollisionCircle();
		static CollisionClump m_NorthCollisionClump = new CollisionClump();
		static CollisionClump m_EastCollisionClump = new CollisionClump();
		static CollisionClump m_SouthCollisionClump = new CollisionClump();
		static CollisionClump m_WestCollisionClump = new CollisionClump();
		static CollisionClump m_FeetCollisionClump = new CollisionClump();

		/// <summary>
		/// Only allocates the bullet pool; position, state and clump are left for Setup, so
		/// m_CurrentCollisionClump stays null until then.
		/// </summary>
		public RiflemanZombie()
		{
			m_bullets = new Bullet[k_iNumRiflemanBullets];
			
			m_bAwaitingCollisionResponse = false;
			m_fAnimationTime = 0.0f;
			m_fSpeed = kRiflemanSpeed;
			
			m_faceDirection = eFaceDirection.eNorth;
			m_CurrentCollisionClump = null;
			m_bullets = new Bullet[k_iNumRiflemanBullets];

			for (int i = 0; i < k_iNumRiflemanBullets; ++i)
			{
				m_bullets[i] = new Bullet();
			}
		}

		/// <summary>
		/// Must run once before any instance calls Setup or CheckCollision, because those rely on
		/// the static clumps and offsets. The helpers are read by index: 0 on each idle sprite is
		/// the facing polygon, 1 on IdleNorth is the radius circle, and 2 on IdleNorth is the feet
		/// polygon. If a helper has a different type, the casts throw InvalidCastException.
		/// </summary>
		public static void SetupCollisions(EditorBank editorBank)
		{
			SpriteDescriptor spriteRiflemanNorth = editorBank.GetSprite((int)Assets.RiflemanZombie.IdleNorth);
			SpriteDescriptor spriteRiflemanSouth = editorBank.GetSprite((int)Assets.RiflemanZombie.IdleSouth);
			SpriteDescriptor spriteRiflemanWest = editorBank.GetSprite((int)Assets.RiflemanZombie.IdleWest);
			SpriteDescriptor spriteRiflemanEast = editorBank.GetSprite((int)Assets.RiflemanZombie.IdleEast);

			SpriteDescriptor spriteZombieRadius = editorBank.GetSprite((int)Assets.RiflemanZombie.IdleNorth);
			SpriteDescriptor shotSpawningNorth = editorBank.GetSprite((int)Assets.RiflemanZombie.DyingNorth4);
			SpriteDescriptor shotSpawningEast = editorBank.GetSprite((int)Assets.RiflemanZombie.DyingEast4);
			SpriteDescriptor shotSpawningSouth = editorBank.GetSprite((int)Assets.RiflemanZombie.DyingSouth4);
			SpriteDescriptor shotSpawningWest = editorBank.GetSprite((int)Assets.RiflemanZombie.DyingWest4);
			HelperTypes.BaseHelper polyRegionNorth = spriteRiflemanNorth.GetHelper(0);
			HelperTypes.BaseHelper polyRegionSouth = spriteRiflemanSouth.GetHelper(0);
			HelperTypes.BaseHelper polyRegionWest = spriteRiflemanWest.GetHelper(0);
			HelperTypes.BaseHelper polyRegionEast = spriteRiflemanEast.GetHelper(0);
			// The circle helper's m_Width is passed as the third argument of
			// CollisionCircle.Setup, and its X and Y are also kept as the radius offset.
			HelperTypes.CirclePath zombieRadiusHelper = (HelperTypes.CirclePath)spriteZombieRadius.GetHelper(1);
			HelperTypes.BaseHelper polyRegionFeet = spriteRiflemanNorth.GetHelper(2);

			// The shot spawn points come from helper 0 of the fourth dying-frame sprite for each
			// facing.
			HelperTypes.GenericNode shotSpawnNorth = (HelperTypes.GenericNode)shotSpawningNorth.GetHelper(0);
			HelperTypes.GenericNode shotSpawnEast = (HelperTypes.GenericNode)shotSpawningEast.GetHelper(0);
			HelperTypes.GenericNode shotSpawnSouth = (HelperTypes.GenericNode)shotSpawningSouth.GetHelper(0);
			HelperTypes.GenericNode shotSpawnWest = (HelperTypes.GenericNode)shotSpawningWest.GetHelper(0);

			m_NorthCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)polyRegionNorth);
			m_EastCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)polyRegionEast);
			m_SouthCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)polyRegionSouth);
			m_WestCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)polyRegionWest);
			m_FeetCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)polyRegionFeet);
			
			m_zombieRadius.Setup(zombieRadiusHelper.m_X, zombieRadiusHelper.m_Y, zombieRadiusHelper.m_Width);
			m_v2ZombieRadiusOffset = new Vector2(zombieRadiusHelper.m_X, zombieRadiusHelper.m_Y);

			m_v2ShotNorthOffset = new Vector2(shotSpawnNorth.Position.X, shotSpawnNorth.Position.Y);
			m_v2ShotEastOffset = new Vector2(shotSpawnEast.Position.X, shotSpawnEast.Position.Y);
			m_v2ShotSouthOffset = new Vector2(shotSpawnSouth.Position.X, shotSpawnSouth.Position.Y);
			m_v2ShotWestOffset = new Vector2(shotSpawnWest.Position.X, shotSpawnWest.Position.Y);
			
			SpriteDescriptor spriteNorthFireIndicator = editorBank.GetSprite((int)Assets.RiflemanZombie.FireNorth);
			SpriteDescriptor spriteEastFireIndicator = editorBank.GetSprite((int)Assets.RiflemanZombie.FireEast);
			SpriteDescriptor spriteSouthFireIndicator = editorBank.GetSprite((int)Assets.RiflemanZombie.FireSouth);
			SpriteDescriptor spriteWestFireIndicator = editorBank.GetSprite((int)Assets.RiflemanZombie.FireWest);
			
			HelperTypes.GenericNode fireNorth = (HelperTypes.GenericNode)spriteNorthFireIndicator.GetHelper(0);
			HelperTypes.GenericNode fireSouth = (HelperTypes.GenericNode)spriteSouthFireIndicator.GetHelper(0);
			HelperTypes.GenericNode fireEast = (HelperTypes.GenericNode)spriteEastFireIndicator.GetHelper(0);
			HelperTypes.GenericNode fireWest = (HelperTypes.GenericNode)spriteWestFireIndicator.GetHelper(0);
			
			m_v2NorthFirePosA = new Vector2(fireNorth.Position.X,fireNorth.Position.Y);
			m_v2EastFirePosA = new Vector2(fireEast.Position.X,fireEast.Position.Y);
			m_v2SouthFirePosA = new Vector2(fireSouth.Position.X,fireSouth.Position.Y);
			m_v2WestFirePosA = new Vector2(fireWest.Position.X,fireWest.Position.Y);
		}

		/// <summary>
		/// Reinitialises a pooled instance. The position is random in X 110..450 and Y 80..240, and
		/// the walk target is random in 0..360 on both axes.
		/// </summary>
		public override void Setup()
		{
			m_bDisplayHealth = false;
			m_bAwaitingCollisionResponse = false;
			m_fAnimationTime = 0.0f;
			m_fSpeed = kRiflemanSpeed;
			m_v2Position = new Vector2(Utility.RandRange(110, 450), Utility.RandRange(80,240));
			m_v2TargetPosition = new Vector2(Utility.RandRange(0, 360), Utility.RandRange(0,360));
			
			m_entityType = eZombieType.eRifleman;
			m_entityState = eZombieState.eIdle;
			m_fHealth = 1.0f;
			m_fStunTime = k_fBaseStunTime;
			m_bOnFire = false;
			m_bUpgraded = false;

			// For example, a ricochet count of 0 gives iBulletRicochetCount = 1, so each bullet is
			// Reset(3, 2, 2).
			int iBulletRicochetCount = ZombieManager.Instance.GetRiflemanRicochetCount() + 1;
			for(int i = 0; i < k_iNumRiflemanBullets; ++i)
			{
				m_bullets[i].Reset((ushort)(iBulletRicochetCount+2), (ushort)k_iBulletDamageBase, (ushort)(iBulletRicochetCount + 1));
			}

			m_Nodule.Reset();
			m_RenderNodule.Reset();

			// UpdateDirection must come before UpdateCollisionClump, because the clump is chosen
			// from m_faceDirection.
			UpdateDirection();
			UpdateCollisionClump();
		}

		/// <summary>
		/// Reset(7, 2, 6) matches what Setup produces when GetRiflemanRicochetCount returns 4 (5 +
		/// 2 and 5 + 1).
		/// </summary>
		public override void UpgradeToMax()
		{
			for(int i = 0; i < k_iNumRiflemanBullets; ++i)
			{
				m_bullets[i].Reset(7, (ushort)k_iBulletDamageBase, 6);
			}
		}
		
		/// <summary>
		/// Animation time is advanced before dispatch, so state handlers see this tick's time.
		/// </summary>
		public override void Update(float fDeltaTime)
		{
			m_fAnimationTime += fDeltaTime;

			switch (m_entityState)
			{
			case eZombieState.eIdle:
				UpdateIdle(fDeltaTime);
				break;
			case eZombieState.eWalking:
				UpdateWalking(fDeltaTime);
				break;
			case eZombieState.eDying:
				UpdateDying(fDeltaTime);
				break;
			case eZombieState.eDead:
				UpdateDead(fDeltaTime);
				break;
			case eZombieState.eStunned:
				UpdateStunned(fDeltaTime);
				break;
			}
			if (m_bOnFire)
				UpdateOnFire(fDeltaTime);
			// Bullets are updated in every state, so shots keep moving after the zombie is dead.
			for (int i = 0; i < k_iNumRiflemanBullets; ++i)
			{
				m_bullets[i].Update(fDeltaTime);
			}
		}

		/// <summary>
		/// The bullets are only tested against targets that are not already dead, dying or stunned.
		/// </summary>
		public override void CheckEntityCollision(GameObject pOtherZombie)
		{
			if (pOtherZombie.GetState() == eZombieState.eDead || pOtherZombie.GetState() == eZombieState.eDying || pOtherZombie.GetState() == eZombieState.eStunned)
				return;

			for(int i = 0; i < k_iNumRiflemanBullets; ++i)
			{
				m_bullets[i].CheckEntityCollision(pOtherZombie);
			}

			// After the early return above, this can only be true if one of this zombie's bullets
			// changed the target's state during the loop, so the kill is credited to this
			// rifleman.
			if (pOtherZombie.GetState() == eZombieState.eDying || pOtherZombie.GetState() == eZombieState.eStunned)
			{
				GameSettings.Instance.UpdateKilledBy(this);
				GameSettings.Instance.IncrementDeathFromBullet();
			}
		}

		/// <summary>
		/// Builds an offset from pOffset and this zombie's position, then tests it against the
		/// clump for the current facing. This throws if Setup has not yet assigned
		/// m_CurrentCollisionClump.
		/// </summary>
		public override bool CheckCollision(ref CollisionClump pOtherClump, ref Vector2 pOffset)
		{
			Vector2 v2Offset = Vector2.Zero;
			Utility.Vector2Sub(ref v2Offset, pOffset, m_v2Position);
			
			if (m_CurrentCollisionClump.Collide(pOtherClump, v2Offset))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Returns the shared static clump with no position applied, unlike GetEntityRadius.
		/// </summary>
		public override CollisionClump GetFeetCollisionClump()
		{
			return m_FeetCollisionClump;
		}

		/// <summary>
		/// Both branches subtract the damage and use the same 0.5 threshold. With health at 1.0,
		/// any damage of 1 or more crosses it. The only difference is the resulting state: eStunned
		/// normally, eDying when on fire.
		/// </summary>
		public override void Hit(uint iDamage)
		{
			if (m_bOnFire == false)
			{
				m_fHealth -= iDamage;
				
				if(m_fHealth < 0.5f)
				{
					GameSettings.Instance.IncrementTotalZombiesKilled();
					GameSettings.Instance.IncrementRiflemanZombiesKilled();
					LevelScene.Instance.IncrementChain();
					m_entityState = eZombieState.eStunned;
					m_fAnimationTime = 0.0f;
					// The burst sound is eZombieBurst1 plus a random index, which relies on the
					// burst entries being consecutive in eSFX.
					int rand = Utility.RandRange(0,12);
					SFXManager.PlaySoundEffect(eSFX.eZombieBurst1 + rand);
				}
			}
			else
			{
				m_fHealth -= iDamage;

				if(m_fHealth < 0.5f)
				{
					GameSettings.Instance.IncrementTotalZombiesKilled();
					GameSettings.Instance.IncrementRiflemanZombiesKilled();
					LevelScene.Instance.IncrementChain();
					m_entityState = eZombieState.eDying;
					m_fAnimationTime = 0.0f;
					int rand = Utility.RandRange(0,12);
					SFXManager.PlaySoundEffect(eSFX.eZombieBurst1 + rand);
				}
			}
		}

		public override void Render()
		{
			for (int i = 0; i < k_iNumRiflemanBullets; ++i)
			{
				m_bullets[i].Render();
			}

			// A stunned zombie reuses the idle sprite.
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

		/// <summary>
		/// Moves the shared circle to this zombie's position plus the helper offset. The returned
		/// object is the same for all instances, so it is overwritten by the next call from any
		/// zombie.
		/// </summary>
		public override CollisionCircle GetEntityRadius()
		{
			m_zombieRadius.Position = m_v2Position + m_v2ZombieRadiusOffset;
		
			return m_zombieRadius;
		}

		/// <summary>
		/// Holding the time at zero means a walk started from idle begins on frame 0.
		/// </summary>
		protected override void UpdateIdle(float fDeltaTime)
		{
			m_fAnimationTime = 0.0f;
		}

		/// <summary>
		/// Seeks each axis separately at 10 units per second, so diagonal moves are not normalised.
		/// The zombie goes idle once both axes are within 1 unit of the target.
		/// </summary>
		protected override void UpdateWalking(float fDeltaTime)
		{
			m_v2Position.X = Utility.Seek(m_v2Position.X, m_v2TargetPosition.X, m_fSpeed * fDeltaTime);
			m_v2Position.Y = Utility.Seek(m_v2Position.Y, m_v2TargetPosition.Y, m_fSpeed * fDeltaTime);

			if (FMath.Abs(m_v2TargetPosition.X - m_v2Position.X) < 1.0f && FMath.Abs(m_v2TargetPosition.Y - m_v2Position.Y) < 1.0f)
				m_entityState = eZombieState.eIdle;

			UpdateDirection();
			UpdateCollisionClump();
			
			// Wraps the cycle after about 0.833 s, keeping floor(t * 12) in the walk frame range
			// used by RenderWalking.
			if(m_fAnimationTime > kWalkingLength)
				m_fAnimationTime = 0.0f;
		}

		protected override void UpdateDying(float fDeltaTime)
		{
			int iBulletCount = 0;
			for (int i = 0; i < k_iNumRiflemanBullets; ++i)
			{
				if (m_bullets[i].IsActive())
					++iBulletCount;
			}
			
			m_bAwaitingCollisionResponse = true;

			// At 6.5 fps, frame 5 covers roughly t = 0.769..0.923 s, frame 7 covers 1.077..1.231
			// s, frame 9 covers 1.385..1.538 s, and frame 10 covers 1.538..1.692 s.
			int iFrame = (int)FMath.Floor(m_fAnimationTime * kDyingFPS);
			// The upgrade level decides how many shots are fired: 1 at level 0, 2 above 0, 3 above
			// 3, and 4 above 6.
			int iUpgradeCount = GameSettings.Instance.GetRiflemanZombieUpgrade();

			// The IsActive guard stops the slot from being respawned while its bullet is still in
			// flight, even though the same frame lasts several ticks. North shoots toward negative
			// Y, with a random sideways component between -0.5 and 0.5.
			if (iFrame == 5 && m_bullets[0].IsActive() == false)
			{
				switch (m_faceDirection)
				{
				case eFaceDirection.eNorth :
					m_bullets[0].Spawn(m_v2Position.X + m_v2ShotNorthOffset.X, m_v2Position.Y + m_v2ShotNorthOffset.Y, Utility.RandRange(-0.5f, 0.5f), -1.0f);
					break;
				case eFaceDirection.eSouth :
					m_bullets[0].Spawn(m_v2Position.X + m_v2ShotSouthOffset.X, m_v2Position.Y + m_v2ShotSouthOffset.Y, Utility.RandRange(-0.5f, 0.5f), 1.0f);
					break;
				case eFaceDirection.eWest :
					m_bullets[0].Spawn(m_v2Position.X + m_v2ShotWestOffset.X, m_v2Position.Y + m_v2ShotWestOffset.Y, -1.0f, Utility.RandRange(-0.5f, 0.5f));
					break;
				case eFaceDirection.eEast :
					m_bullets[0].Spawn(m_v2Position.X + m_v2ShotEastOffset.X, m_v2Position.Y + m_v2ShotEastOffset.Y, 1.0f, Utility.RandRange(-0.5f, 0.5f));
					break;
				}
				
				// Records this zombie as the bullet's last collision entity before the bullet
				// starts moving.
				m_bullets[0].SetLastEntityCollision(this);
				GameSettings.Instance.IncrementRiflemanShotsFired();
				SFXManager.PlaySoundEffect(eSFX.eSoldierGunshot);
			}
			else if (iUpgradeCount > 0 && iFrame == 7 && m_bullets[1].IsActive() == false)
			{
				switch (m_faceDirection)
				{
				case eFaceDirection.eNorth :
					m_bullets[1].Spawn(m_v2Position.X + m_v2ShotNorthOffset.X, m_v2Position.Y + m_v2ShotNorthOffset.Y, Utility.RandRange(-0.5f, 0.5f), -1.0f);
					break;
				case eFaceDirection.eSouth :
					m_bullets[1].Spawn(m_v2Position.X + m_v2ShotSouthOffset.X, m_v2Position.Y + m_v2ShotSouthOffset.Y, Utility.RandRange(-0.5f, 0.5f), 1.0f);
					break;
				case eFaceDirection.eWest :
					m_bullets[1].Spawn(m_v2Position.X + m_v2ShotWestOffset.X, m_v2Position.Y + m_v2ShotWestOffset.Y, -1.0f, Utility.RandRange(-0.5f, 0.5f));
					break;
				case eFaceDirection.eEast :
					m_bullets[1].Spawn(m_v2Position.X + m_v2ShotEastOffset.X, m_v2Position.Y + m_v2ShotEastOffset.Y, 1.0f, Utility.RandRange(-0.5f, 0.5f));
					break;
				}
				
				m_bullets[1].SetLastEntityCollision(this);
				GameSettings.Instance.IncrementRiflemanShotsFired();
				SFXManager.PlaySoundEffect(eSFX.eSoldierGunshot);
			}
			else if (iUpgradeCount > 3 && iFrame == 9 && m_bullets[2].IsActive() == false)
			{
				switch (m_faceDirection)
				{
				case eFaceDirection.eNorth :
					m_bullets[2].Spawn(m_v2Position.X + m_v2ShotNorthOffset.X, m_v2Position.Y + m_v2ShotNorthOffset.Y, Utility.RandRange(-0.5f, 0.5f), -1.0f);
					break;
				case eFaceDirection.eSouth :
					m_bullets[2].Spawn(m_v2Position.X + m_v2ShotSouthOffset.X, m_v2Position.Y + m_v2ShotSouthOffset.Y, Utility.RandRange(-0.5f, 0.5f), 1.0f);
					break;
				case eFaceDirection.eWest :
					m_bullets[2].Spawn(m_v2Position.X + m_v2ShotWestOffset.X, m_v2Position.Y + m_v2ShotWestOffset.Y, -1.0f, Utility.RandRange(-0.5f, 0.5f));
					break;
				case eFaceDirection.eEast :
					m_bullets[2].Spawn(m_v2Position.X + m_v2ShotEastOffset.X, m_v2Position.Y + m_v2ShotEastOffset.Y, 1.0f, Utility.RandRange(-0.5f, 0.5f));
					break;
				}
				
				m_bullets[2].SetLastEntityCollision(this);
				GameSettings.Instance.IncrementRiflemanShotsFired();
				SFXManager.PlaySoundEffect(eSFX.eSoldierGunshot);
			}
			else if (iUpgradeCount > 6 && iFrame == 10 && m_bullets[3].IsActive() == false)
			{
				switch (m_faceDirection)
				{
				case eFaceDirection.eNorth :
					m_bullets[3].Spawn(m_v2Position.X + m_v2ShotNorthOffset.X, m_v2Position.Y + m_v2ShotNorthOffset.Y, Utility.RandRange(-0.5f, 0.5f), -1.0f);
					break;
				case eFaceDirection.eSouth :
					m_bullets[3].Spawn(m_v2Position.X + m_v2ShotSouthOffset.X, m_v2Position.Y + m_v2ShotSouthOffset.Y, Utility.RandRange(-0.5f, 0.5f), 1.0f);
					break;
				case eFaceDirection.eWest :
					m_bullets[3].Spawn(m_v2Position.X + m_v2ShotWestOffset.X, m_v2Position.Y + m_v2ShotWestOffset.Y, -1.0f, Utility.RandRange(-0.5f, 0.5f));
					break;
				case eFaceDirection.eEast :
					m_bullets[3].Spawn(m_v2Position.X + m_v2ShotEastOffset.X, m_v2Position.Y + m_v2ShotEastOffset.Y, 1.0f, Utility.RandRange(-0.5f, 0.5f));
					break;
				}
				
				m_bullets[3].SetLastEntityCollision(this);
				GameSettings.Instance.IncrementRiflemanShotsFired();
				SFXManager.PlaySoundEffect(eSFX.eSoldierGunshot);
			}

			// The last shot (frame 10) ends at the same time as the dying length, so a long tick
			// can jump past it and skip that shot.
			if(m_fAnimationTime > kDyingLength)
			{
				m_fAnimationTime = 0.0f;
				m_entityState = eZombieState.eDead;
			}
		}

		/// <summary>
		/// The awaiting flag is set only while at least one bullet is active; nothing here clears
		/// it.
		/// </summary>
		protected override void UpdateDead(float fDeltaTime)
		{
			int iBulletCount = 0;
			for (int i = 0; i < k_iNumRiflemanBullets; ++i)
			{
				if (m_bullets[i].IsActive())
					++iBulletCount;
			}
			
			if (iBulletCount > 0)
				m_bAwaitingCollisionResponse = true;

			m_fAnimationTime = 0.0f;
		}

		/// <summary>
		/// Like the other Render methods, this relies on the sprite bank holding an entry for each
		/// facing.
		/// </summary>
		protected override void RenderIdle()
		{
			switch (m_faceDirection)
			{
			case eFaceDirection.eNorth:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.IdleNorth));
				break;
			case eFaceDirection.eSouth:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.IdleSouth));
				break;
			case eFaceDirection.eWest:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.IdleWest));
				break;
			case eFaceDirection.eEast:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.IdleEast));
				break;
			}
			
			// Zombie vision tints the sprite red through the global ambient colour, which is then
			// restored to white so later draws are not tinted.
			if (LevelScene.Instance.IsZombieVisionActive())
			{
				Graphics.AmbientColour = new Vector4(1.0f, 0.0f, 0.0f, 1.0f);
				// The third argument is 480 minus Y, so it changes with vertical position; for
				// example, Y = 200 gives 280.
				EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f - m_v2Position.Y);
				Graphics.AmbientColour = Vector4.One;
			}
			else
				EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f - m_v2Position.Y);

			if (m_bOnFire)
				RenderOnFire();
		}

		protected override void RenderWalking()
		{
			// The frame number is added to the first walk sprite for the facing, so each facing's
			// walk frames must be consecutive in the bank.
			int iFrame = (int)FMath.Floor(m_fAnimationTime * kWalkingFPS);
			
			switch (m_faceDirection)
			{
			case eFaceDirection.eNorth:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.WalkNorth + iFrame));
				break;
			case eFaceDirection.eSouth:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.WalkSouth + iFrame));
				break;
			case eFaceDirection.eWest:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.WalkWest + iFrame));
				break;
			case eFaceDirection.eEast:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.WalkEast + iFrame));
				break;
			}
			
			if (LevelScene.Instance.IsZombieVisionActive())
			{
				Graphics.AmbientColour = new Vector4(1.0f, 0.0f, 0.0f, 1.0f);
				EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f - m_v2Position.Y);
				Graphics.AmbientColour = Vector4.One;
			}
			else
				EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y,480.0f - m_v2Position.Y);

			if (m_bOnFire)
				RenderOnFire();
		}
		
		/// <summary>
		/// Unlike idle and walking, dying passes a fixed 0 as the third Render3D argument and has
		/// no zombie-vision tint or fire overlay.
		/// </summary>
		protected override void RenderDying()
		{
			int iFrame = (int)FMath.Floor(m_fAnimationTime * kDyingFPS);

			switch (m_faceDirection)
			{
			case eFaceDirection.eNorth:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.DyingNorth + iFrame));
				break;
			case eFaceDirection.eSouth:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.DyingSouth + iFrame));
				break;
			case eFaceDirection.eWest:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.DyingWest + iFrame));
				break;
			case eFaceDirection.eEast:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.DyingEast + iFrame));
				break;
			}
			
			EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 0.0f);
		}

		/// <summary>
		/// Dead bodies pass a fixed 480 as the third Render3D argument.
		/// </summary>
		protected override void RenderDead()
		{
			switch (m_faceDirection)
			{
			case eFaceDirection.eNorth:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.DeadNorth));
				break;
			case eFaceDirection.eSouth:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.DeadSouth));
				break;
			case eFaceDirection.eWest:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.DeadWest));
				break;
			case eFaceDirection.eEast:
				EditorBankSprite.Initialise(ZombieManager.Instance.GetRiflemanZombieBank().GetSprite((int)Assets.RiflemanZombie.DeadEast));
				break;
			}

			EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f);		
		}

		/// <summary>
		/// Borrows the fire frames from the barrel bank, using the shared fire animation time at
		/// ZombieManager.kFireFPS.
		/// </summary>
		protected override void RenderOnFire()
		{
			Vector2 v2FirePos = Vector2.One;

			int iFrame = (int)FMath.Floor(m_fFireAnimationTime * ZombieManager.kFireFPS);

			EditorBankSprite.Initialise(ZombieManager.Instance.GetBarrelBank().GetSprite((int)eZombieAnim.eBarrelFire00 + iFrame));

			switch (m_faceDirection)
			{
			case eFaceDirection.eNorth :
				// The fire sprite is drawn at the zombie's position plus the offset for its
				// facing; the Vector2.One start value is replaced in every listed case.
				Utility.Vector2Add(ref v2FirePos, ref m_v2Position, ref m_v2NorthFirePosA);
				break;
			case eFaceDirection.eSouth :
				Utility.Vector2Add(ref v2FirePos, ref m_v2Position, ref m_v2SouthFirePosA);
				break;
			case eFaceDirection.eWest :
				Utility.Vector2Add(ref v2FirePos, ref m_v2Position, ref m_v2WestFirePosA);
				break;
			case eFaceDirection.eEast :
				Utility.Vector2Add(ref v2FirePos, ref m_v2Position, ref m_v2EastFirePosA);
				break;
			}

			EditorBankSprite.Render3D(v2FirePos.X, v2FirePos.Y, 480.0f - m_v2Position.Y);
		}

		/// <summary>
		/// Points the instance at one of the shared static clumps; callers run UpdateDirection
		/// first so the facing is current.
		/// </summary>
		private void UpdateCollisionClump()
		{
			switch (m_faceDirection)
			{
			case eFaceDirection.eNorth :
				m_CurrentCollisionClump = m_NorthCollisionClump;
				break;
			case eFaceDirection.eSouth :
				m_CurrentCollisionClump = m_SouthCollisionClump;
				break;
			case eFaceDirection.eWest :
				m_CurrentCollisionClump = m_WestCollisionClump;
				break;
			case eFaceDirection.eEast :
				m_CurrentCollisionClump = m_EastCollisionClump;
				break;
			}
		}
	}
}
