/*
 * Runs a police zombie enemy together with the bullet it can fire, and moves each through a small
 * state machine driven by Update, Render, Hit and the collision checks. When a burning police
 * zombie takes a lethal hit, it enters the dying state, and partway through that animation it
 * spawns a single bullet in its facing direction. That bullet travels on its own, damages other
 * zombies and may pass through or ricochet. Collision shapes and sprite offsets are static and
 * shared by every instance, so PoliceZombie.SetupCollisions and Bullet.SetupCollisions must run
 * before collisions or offset-based rendering mean anything; until then every offset is zero. A
 * pooled instance is prepared for each new life with Setup, which also resets its bullets from the
 * ZombieManager upgrade levels.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;

using Nereid;
using Nereid.HelperTypes;
using HelperTypes = Nereid.HelperTypes;

namespace OMGZ
{
	public class PoliceZombie : GameObject
    {
        // members
        private const int k_iNumPoliceBullets = 1;
		
		/// <summary>
		/// Bullet damage
		/// </summary>
		private const int k_iBulletDamageBase = 3;
		
		/// <summary>
		/// Motion
		/// </summary>
		private const float kPoliceSpeed   = 10f;

        private const float kWalkingFPS = 12.0f;
        /// <summary>
        /// Ten walk frames at 12 fps, about 0.833 s. UpdateWalking wraps the animation time past
        /// this, so floor(time * 12) in RenderWalking stays within the walk frames.
        /// </summary>
        private const float kWalkingLength = 1.0f / kWalkingFPS * 10.0f;

        private const float kDyingFPS = 6.5f;
        /// <summary>
        /// Eleven dying frames at 6.5 fps, about 1.692 s. After this time UpdateDying switches the
        /// zombie to eDead.
        /// </summary>
        private const float kDyingLength = 1.0f / kDyingFPS * 11.0f;

        /// <summary>
        /// Set once the dying shot has been spawned and cleared only in Setup. Frame 4 lasts across
        /// several updates, so without this flag the zombie would fire on each of them.
        /// </summary>
        private bool m_bFired;

		private Bullet[] m_bullets = new Bullet[k_iNumPoliceBullets];
		
		/// <summary>
		/// Offset of the entity circle from the zombie position, taken from the circle helper. It
		/// is kept apart from the circle because GetEntityRadius overwrites the circle's Position
		/// on every call.
		/// </summary>
		static Vector2 m_v2ZombieRadiusOffset = Vector2.Zero;
		
		/// <summary>
		/// Offsets from the zombie position to where the dying shot is spawned, one per facing,
		/// read from helper 0 of a dying sprite.
		/// </summary>
		static Vector2 m_v2ShotNorthOffset = Vector2.Zero;
		static Vector2 m_v2ShotEastOffset = Vector2.Zero;
		static Vector2 m_v2ShotSouthOffset = Vector2.Zero;
		static Vector2 m_v2ShotWestOffset = Vector2.Zero;
		
		/// <summary>
		/// Offsets for the flame overlay drawn by RenderOnFire, one per facing, read from helper 0
		/// of each Fire sprite.
		/// </summary>
		static Vector2 m_v2NorthFirePosA = Vector2.Zero;
		static Vector2 m_v2EastFirePosA = Vector2.Zero;
		static Vector2 m_v2SouthFirePosA = Vector2.Zero;
		static Vector2 m_v2WestFirePosA = Vector2.Zero;
		
		/// <summary>
		/// One circle shared by all police zombies. Each GetEntityRadius call moves it, so a caller
		/// must finish with the result before asking another police zombie for its radius.
		/// </summary>
		static CollisionCircle m_zombieRadius = new CollisionCircle();

        /// <summary>
        /// Body shapes per facing, built from the idle sprites. UpdateCollisionClump points
        /// m_CurrentCollisionClump at one of them.
        /// </summary>
        static CollisionClump m_NorthCollisionClump = new CollisionClump();
        static CollisionClump m_EastCollisionClump = new CollisionClump();
        static CollisionClump m_SouthCollisionClump = new CollisionClump();
        static CollisionClump m_WestCollisionClump = new CollisionClump();

        /// <summary>
        /// Feet shape used for every facing, built from helper 2 of the north idle sprite.
        /// </summary>
        static CollisionClump m_FeetCollisionClump = new CollisionClump();
        

        // functions
        // public
		/// <summary>
		/// Public constructor
		/// </summary>
        public PoliceZombie()
            : base()
        {
            m_bAwaitingCollisionResponse = false;
            m_fAnimationTime = 0.0f;

            m_fSpeed = kPoliceSpeed;
            m_faceDirection = eFaceDirection.eNorth;

            // Stays null until Setup calls UpdateCollisionClump, so CheckCollision on an instance
            // that was never set up would throw a NullReferenceException.
            m_CurrentCollisionClump = null;

            // Bullets are allocated once per instance here. Setup and UpgradeToMax only reset
            // them, so no bullet is allocated later.
            for (int iLoop = 0; iLoop < k_iNumPoliceBullets; ++iLoop)
            {
                m_bullets[iLoop] = new Bullet();
            }
		}
        
		/// <summary>
		/// Sets up the zombie's collisions
		/// </summary>
		/// <param name='editorBank'>
		/// EditorBank
		/// </param>
        public static void SetupCollisions(EditorBank editorBank)
        {
            // Helpers are found by index: index 0 of each idle sprite is the body polygon, index 1
            // of IdleNorth is the radius circle, and index 2 is the feet polygon. The casts below
            // throw InvalidCastException if the bank holds helpers of other types at those
            // indices.
            SpriteDescriptor spritePoliceNorth = editorBank.GetSprite((int)Assets.PoliceZombie.IdleNorth);
            SpriteDescriptor spritePoliceEast = editorBank.GetSprite((int)Assets.PoliceZombie.IdleEast);
            SpriteDescriptor spritePoliceSouth = editorBank.GetSprite((int)Assets.PoliceZombie.IdleSouth);
            SpriteDescriptor spritePoliceWest = editorBank.GetSprite((int)Assets.PoliceZombie.IdleWest);
			
			// The feet shape is read from the north idle sprite alone, which is why a single feet
			// clump serves all facings.
			SpriteDescriptor spritePoliceFeet = editorBank.GetSprite((int)Assets.PoliceZombie.IdleNorth);

            // Muzzle positions come from helper 0 of one dying sprite per direction.
            SpriteDescriptor spriteShotNorthPos = editorBank.GetSprite((int)Assets.PoliceZombie.DyingNorth3);
            SpriteDescriptor spriteShotEastPos = editorBank.GetSprite((int)Assets.PoliceZombie.DyingEast3);
            SpriteDescriptor spriteShotSouthPos = editorBank.GetSprite((int)Assets.PoliceZombie.DyingSouth3);
            SpriteDescriptor spriteShotWestPos = editorBank.GetSprite((int)Assets.PoliceZombie.DyingWest3);

            HelperTypes.BaseHelper helperPoliceNorth = spritePoliceNorth.GetHelper(0);
            HelperTypes.BaseHelper helperPoliceEast = spritePoliceEast.GetHelper(0);
            HelperTypes.BaseHelper helperPoliceSouth = spritePoliceSouth.GetHelper(0);
            HelperTypes.BaseHelper helperPoliceWest = spritePoliceWest.GetHelper(0);
            HelperTypes.CirclePath helperPoliceRadius = (CirclePath)spritePoliceNorth.GetHelper(1); 
			
			HelperTypes.BaseHelper helperPoliceFeet = spritePoliceFeet.GetHelper(2);

            HelperTypes.GenericNode helperShotNorthPos = (GenericNode)spriteShotNorthPos.GetHelper(0);
            HelperTypes.GenericNode helperShotEastPos = (GenericNode)spriteShotEastPos.GetHelper(0);
            HelperTypes.GenericNode helperShotSouthPos = (GenericNode)spriteShotSouthPos.GetHelper(0);
            HelperTypes.GenericNode helperShotWestPos = (GenericNode)spriteShotWestPos.GetHelper(0);

            m_NorthCollisionClump.SetupFromPolygonRegion((PolygonRegion)helperPoliceNorth);
            m_EastCollisionClump.SetupFromPolygonRegion((PolygonRegion)helperPoliceEast);
            m_SouthCollisionClump.SetupFromPolygonRegion((PolygonRegion)helperPoliceSouth);
            m_WestCollisionClump.SetupFromPolygonRegion((PolygonRegion)helperPoliceWest);
			
			m_FeetCollisionClump.SetupFromPolygonRegion((PolygonRegion)helperPoliceFeet);
			
			// The circle path's X, Y and Width set up the shared circle. X and Y are also stored
			// as an offset so the circle can be placed again on each GetEntityRadius call.
			m_zombieRadius.Setup(helperPoliceRadius.m_X, helperPoliceRadius.m_Y, helperPoliceRadius.m_Width);
			
			Utility.Vector2Set(ref m_v2ZombieRadiusOffset, helperPoliceRadius.m_X, helperPoliceRadius.m_Y);
			
            Utility.Vector2Set(ref m_v2ShotNorthOffset, helperShotNorthPos.Position.X, helperShotNorthPos.Position.Y);
            Utility.Vector2Set(ref m_v2ShotEastOffset, helperShotEastPos.Position.X, helperShotEastPos.Position.Y);
            Utility.Vector2Set(ref m_v2ShotSouthOffset, helperShotSouthPos.Position.X, helperShotSouthPos.Position.Y);
            Utility.Vector2Set(ref m_v2ShotWestOffset, helperShotWestPos.Position.X, helperShotWestPos.Position.Y);
			
			SpriteDescriptor spriteNorthFireIndicator = editorBank.GetSprite((int)Assets.PoliceZombie.FireNorth);
			SpriteDescriptor spriteEastFireIndicator = editorBank.GetSprite((int)Assets.PoliceZombie.FireEast);
			SpriteDescriptor spriteSouthFireIndicator = editorBank.GetSprite((int)Assets.PoliceZombie.FireSouth);
			SpriteDescriptor spriteWestFireIndicator = editorBank.GetSprite((int)Assets.PoliceZombie.FireWest);
			
            HelperTypes.GenericNode helperNorthFireIndicator = (GenericNode)spriteNorthFireIndicator.GetHelper(0);
            HelperTypes.GenericNode helperEastFireIndicator = (GenericNode)spriteEastFireIndicator.GetHelper(0);
            HelperTypes.GenericNode helperSouthFireIndicator = (GenericNode)spriteSouthFireIndicator.GetHelper(0);
            HelperTypes.GenericNode helperWestFireIndicator = (GenericNode)spriteWestFireIndicator.GetHelper(0);
			
            Utility.Vector2Set(ref m_v2NorthFirePosA, helperNorthFireIndicator.Position.X, helperNorthFireIndicator.Position.Y);
            Utility.Vector2Set(ref m_v2EastFirePosA, helperEastFireIndicator.Position.X, helperEastFireIndicator.Position.Y);
            Utility.Vector2Set(ref m_v2SouthFirePosA, helperSouthFireIndicator.Position.X, helperSouthFireIndicator.Position.Y);
            Utility.Vector2Set(ref m_v2WestFirePosA, helperWestFireIndicator.Position.X, helperWestFireIndicator.Position.Y);				
		}

        override public void Setup()
        {
            // Clearing the flag lets a reused instance fire again in its next dying animation.
            m_bFired = false;

            m_bDisplayHealth = false;
    		m_bAwaitingCollisionResponse = false;
    		m_fAnimationTime = 0.0f;
    		
    		m_fSpeed = PoliceZombie.kPoliceSpeed;
    		// The spawn point is random, with X taken from RandRange(110, 450) and Y from
    		// RandRange(80, 240). The walk target may be anywhere on the screen.
    		Utility.Vector2Set(ref m_v2Position, Utility.RandRange(110, 450), Utility.RandRange(80, 240));
            Utility.Vector2Set(ref m_v2TargetPosition, Utility.RandRange(0, (int)Graphics.ScreenWidth), Utility.RandRange(0, (int)Graphics.ScreenHeight));
    		
    		m_entityType  = eZombieType.ePolice;
			m_entityState = eZombieState.eIdle;
            m_fHealth = GameSettings.kZombieHealth;
            m_fStunTime = k_fBaseStunTime;
            m_bOnFire = false;
            m_bUpgraded = false;
			
			for (int iLoop = 0; iLoop < k_iNumPoliceBullets; ++iLoop)
            {
                // Bullet health is 1 plus the penetration level, damage is 3 plus the damage
                // increase, and no ricochets are allowed. Example: penetration 2 and increase 1
                // give a bullet that can hit 3 zombies for 4 damage each and keeps its heading
                // between hits.
                m_bullets[iLoop].Reset((ushort)(k_iNumPoliceBullets + ZombieManager.Instance.GetPolicePenetrationLevel()),
                                       (ushort)(PoliceZombie.k_iBulletDamageBase + ZombieManager.Instance.GetPoliceDamageIncrease()),
                                       0);
            }
			
			m_Nodule.Reset();
            m_RenderNodule.Reset();
			
			// The facing must be updated first, because UpdateCollisionClump chooses the clump
			// from m_faceDirection.
			UpdateDirection();
			UpdateCollisionClump();
        }
		
        /// <summary>
        /// Upgraded bullets can hit 6 zombies at ZombieManager.k_iDamageMax damage, still without
        /// ricochets. Setup overwrites these values, so this upgrade only lasts if it is applied
        /// after Setup.
        /// </summary>
        override public void UpgradeToMax()
        {
            for (int iLoop = 0; iLoop < k_iNumPoliceBullets; ++iLoop)
            {
                m_bullets[iLoop].Reset(6,
                                       (ushort)(ZombieManager.k_iDamageMax),
                                       0);

            }
        }
		
		/// <summary>
		/// Update the specified fDeltaTime.
		/// </summary>
		/// <param name='fDeltaTime'>
		/// F delta time.
		/// </param>
        override public void Update(float fDeltaTime)
		{
            // Time accumulates in every state. The idle and dead handlers then set it back to zero
            // each frame.
            m_fAnimationTime += fDeltaTime;
			
			switch(m_entityState)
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

            // Burning is updated whatever the state, because fire is a flag rather than a state.
            if (m_bOnFire)
                UpdateOnFire(fDeltaTime);
					
			// update bullets
			for (int iLoop = 0; iLoop < k_iNumPoliceBullets; ++iLoop)
            {
                // Bullets are updated whatever the zombie state, so a shot fired while dying keeps
                // flying after the zombie is dead.
                m_bullets[iLoop].Update(fDeltaTime);
            }
		}

        override public void CheckEntityCollision(GameObject pOtherZombie)
        {
            // Targets that are already down are ignored by this zombie and its bullets.
            if (pOtherZombie.GetState() == eZombieState.eDead ||
                pOtherZombie.GetState() == eZombieState.eDying ||
                pOtherZombie.GetState() == eZombieState.eStunned)
                return;

			for (int iLoop = 0; iLoop < k_iNumPoliceBullets; ++iLoop)
            {
                // A bullet that hits calls Hit on the target, which may change the target's state
                // during this call.
                m_bullets[iLoop].CheckEntityCollision(pOtherZombie);
            }
      
      // The early return above rules out these states on entry, so this is true only when one of
      // this zombie's bullets downed the target just now. The kill is then credited to this zombie
      // as a bullet death.
      if((pOtherZombie.GetState() == eZombieState.eDying) || (pOtherZombie.GetState() == eZombieState.eStunned))
      {

        GameSettings.Instance.UpdateKilledBy(this);
          
        // extra bullet kill
        GameSettings.Instance.IncrementDeathFromBullet();
      }
        }

        override public bool CheckCollision(ref CollisionClump pOtherClump, ref Vector2 pOffset)
        {
            Vector2 v2Offset = Vector2.Zero;
            // The difference between the other clump's offset and this zombie's position places
            // the other clump relative to this zombie's current body clump.
            Nereid.Utility.Vector2Sub(ref v2Offset, pOffset, m_v2Position);

            if (m_CurrentCollisionClump.Collide(pOtherClump, v2Offset))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// A lethal hit is one that leaves health below 0.5. A zombie that is not burning becomes
        /// eStunned and is drawn with its idle pose. Only a burning zombie enters eDying, which is
        /// the state that fires the bullet. Example: health 2.5 hit for 3 drops to -0.5, so the
        /// zombie goes down.
        /// </summary>
        override public void Hit(uint iDamage)
        {
            if (!m_bOnFire)
            {
                m_fHealth -= iDamage;
                if (m_fHealth < 0.5f)
                {
                    // Both branches update the same counters and the chain. They differ only in
                    // the state chosen.
                    GameSettings.Instance.IncrementTotalZombiesKilled();
                    GameSettings.Instance.IncrementPoliceZombiesKilled();
                    LevelScene.Instance.IncrementChain();

                    m_entityState = eZombieState.eStunned;
                    m_fAnimationTime = 0.0f;

                    // The sound is picked by adding a random offset from RandRange(0, 12) to
                    // eZombieDie1, so the die effects must sit one after another in eSFX.
                    int iSFX = Utility.RandRange(0, 12);
                    SFXManager.PlaySoundEffect(eSFX.eZombieDie1 + iSFX);

                }
            }
            else
            {
                m_fHealth -= iDamage;
                if (m_fHealth < 0.5f)
                {
                    GameSettings.Instance.IncrementTotalZombiesKilled();
                    GameSettings.Instance.IncrementPoliceZombiesKilled();
                    LevelScene.Instance.IncrementChain();

                    m_entityState = eZombieState.eDying;
                    m_fAnimationTime = 0.0f;

                    int iSFX = Utility.RandRange(0, 12);
                    SFXManager.PlaySoundEffect(eSFX.eZombieDie1 + iSFX);
                }
            }
        }
		
		/// <summary>
		/// Render
		/// </summary>
        override public void Render()
        {
			// Bullets are drawn before the zombie in every state, including while it is dead.
			for (int iLoop = 0; iLoop < k_iNumPoliceBullets; ++iLoop)
            {
                m_bullets[iLoop].Render();
            }
		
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
                // A stunned zombie reuses the idle pose, flame overlay included.
                case eZombieState.eStunned:
                    RenderIdle();
                    break;
			}
		}

        override public CollisionClump GetFeetCollisionClump()
        {
            return (m_FeetCollisionClump);
        }
        
        /// <summary>
        /// World circle position = zombie position + circle offset + camera position. Example:
        /// position (200, 100), offset (10, -20) and camera (0, 5) give (210, 85).
        /// </summary>
        override public CollisionCircle GetEntityRadius()
        {
            Vector2 v2CameraPos = PointOfView.Instance.GetCurrentCameraPosition();
            
			Vector2 v2Zomb = Vector2.Zero;
			
            Nereid.Utility.Vector2Add(ref v2Zomb, ref m_v2Position, ref m_v2ZombieRadiusOffset);
			
			Vector2 v2ZombieCircle = Vector2.Zero;
			Nereid.Utility.Vector2Add(ref v2ZombieCircle, ref v2Zomb, ref v2CameraPos);
			
            // This overwrites the shared circle's position, so the returned object is valid only
            // until the next call for any police zombie.
            m_zombieRadius.Position = v2ZombieCircle;
			
			return (m_zombieRadius);
        }
		
		/// <summary>
		/// Zombie Idle state
		/// </summary>
		/// <param name='fDeltaTime'>
		/// F delta time.
		/// </param>
        override protected void UpdateIdle(float fDeltaTime)
        {
			// Holding the time at zero means walking starts from its first frame once the state
			// changes.
			m_fAnimationTime = 0.0f;
        }
		
		/// <summary>
		/// Zombie Walking state
		/// </summary>
		/// <param name='fDeltaTime'>
		/// F delta time.
		/// </param>
        override protected void UpdateWalking(float fDeltaTime)
        {
            // Each axis is sought separately with a step of m_fSpeed * fDeltaTime. At 10 units/s
            // and 1/30 s per frame, the step is about 0.33 per axis.
            m_v2Position.X = Nereid.Utility.Seek(m_v2Position.X, m_v2TargetPosition.X, m_fSpeed * fDeltaTime);
            m_v2Position.Y = Nereid.Utility.Seek(m_v2Position.Y, m_v2TargetPosition.Y, m_fSpeed * fDeltaTime);
			
			// if we are within 1 pixel of the target point set to idle
			if ((FMath.Abs(m_v2TargetPosition.X - m_v2Position.X) < 1.0f) && (FMath.Abs(m_v2TargetPosition.Y - m_v2Position.Y) < 1.0f))
				m_entityState = eZombieState.eIdle;
			
			// Facing and body clump are refreshed on each walking step, so collisions follow the
			// direction of travel.
			UpdateDirection();
			UpdateCollisionClump();

            // Wrapping the time makes the walk cycle loop and keeps the frame index in range.
            if (m_fAnimationTime > kWalkingLength)
                m_fAnimationTime = 0.0f;
        }
		
		/// <summary>
		/// Zombie Dying state
		/// </summary>
		/// <param name='fDeltaTime'>
		/// F delta time.
		/// </param>
        override protected void UpdateDying(float fDeltaTime)
        {
            int iActiveBullets = 0;
			for (int iLoop = 0; iLoop < k_iNumPoliceBullets; ++iLoop)
            {
                if (m_bullets[iLoop].IsActive())
                    iActiveBullets++;
            }

            // Set on every dying update. In the dead state it is set again only while a bullet is
            // active.
            m_bAwaitingCollisionResponse = true;
	
            // At 6.5 fps, frame 4 covers about 0.615 to 0.769 s of the dying animation. If a
            // single time step jumps from before that window to after it, no shot is fired.
            int iFrame = (int)FMath.Floor(m_fAnimationTime * kDyingFPS);
            if (((iFrame == 4) && (!m_bFired)))
            {
                switch (m_faceDirection)
                {
                    case eFaceDirection.eNorth:
                        // Bullets move along unit vectors. North moves along negative Y and west
                        // along negative X.
                        m_bullets[0].Spawn((int)(m_v2Position.X + m_v2ShotNorthOffset.X), (int)(m_v2Position.Y + m_v2ShotNorthOffset.Y), 0.0f, -1.0f);
                        break;
                    case eFaceDirection.eSouth:
                        m_bullets[0].Spawn((int)(m_v2Position.X + m_v2ShotSouthOffset.X), (int)(m_v2Position.Y + m_v2ShotSouthOffset.Y), 0.0f, 1.0f);
                        break;
                    case eFaceDirection.eWest:
                        m_bullets[0].Spawn((int)(m_v2Position.X + m_v2ShotWestOffset.X), (int)(m_v2Position.Y + m_v2ShotWestOffset.Y), -1.0f, 0.0f);
                        break;
                    case eFaceDirection.eEast:
                        m_bullets[0].Spawn((int)(m_v2Position.X + m_v2ShotEastOffset.X), (int)(m_v2Position.Y + m_v2ShotEastOffset.Y), 1.0f, 0.0f);
                        break;
                }
                m_bFired = true;
                // Marking the shooter as the last hit target stops the bullet from striking it.
                m_bullets[0].SetLastEntityCollision(this);

                SFXManager.PlaySoundEffect(eSFX.eCopShot);

                GameSettings.Instance.IncrementCopShotsFired();
            }


            // After about 1.692 s the zombie becomes eDead. Because the state changes here, the
            // render nodule is added to the dead render list only once.
            if (m_fAnimationTime > kDyingLength)
            {
                m_fAnimationTime = 0.0f;
                m_entityState = eZombieState.eDead;
  
                LevelScene.Instance.AddToDeadRenderList(m_RenderNodule);
            }
        }
		
		/// <summary>
		/// Zombie Dead state
		/// </summary>
		/// <param name='fDeltaTime'>
		/// F delta time.
		/// </param>
        override protected void UpdateDead(float fDeltaTime)
        {
            int iActiveBullets = 0;
			for (int iLoop = 0; iLoop < k_iNumPoliceBullets; ++iLoop)
            {
                if (m_bullets[iLoop].IsActive())
                    iActiveBullets++;
            }

            // While a fired bullet is still in flight, the dead zombie keeps reporting that it
            // awaits a collision response.
            if(iActiveBullets > 0)
                m_bAwaitingCollisionResponse = true;

            // The dead pose is static, so no animation time is needed.
            m_fAnimationTime = 0.0f;

        }
		
		/// <summary>
		/// Render Zombie in Idle state
		/// </summary>
        override protected void RenderIdle()
        {
            switch (m_faceDirection)
            {
				case eFaceDirection.eNorth:
					EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.IdleNorth));
					break;
				case eFaceDirection.eSouth:
					EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.IdleSouth));
					break;
				case eFaceDirection.eWest:
					EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.IdleWest));
					break;
				case eFaceDirection.eEast:
					EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.IdleEast));
					break;
            }
			
			// Zombie vision tints the sprite green through the ambient colour, then restores white
			// so later draws are not tinted.
			if (LevelScene.Instance.IsZombieVisionActive())
            {
                Graphics.AmbientColour = new Vector4(0f, 1f, 0f, 1f);
				// The depth argument is 480 minus Y, so draw depth follows vertical position.
				EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f-m_v2Position.Y);
                Graphics.AmbientColour = Vector4.One;            
            }
            else
			    EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f-m_v2Position.Y);


            if (m_bOnFire)
                RenderOnFire();
        }
		
		/// <summary>
		/// Render Zombie in Walking state
		/// </summary>
        override protected void RenderWalking()
        {
		    // The frame index is added to the first walk sprite for the facing, which needs each
		    // direction's walk frames to be consecutive in the asset enum.
		    int iFrame = (int)FMath.Floor(m_fAnimationTime * kWalkingFPS);

            switch (m_faceDirection)
            {
				case eFaceDirection.eNorth:
					EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.WalkNorth + iFrame));
					break;
				case eFaceDirection.eSouth:
					EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.WalkSouth + iFrame));
					break;
				case eFaceDirection.eWest:
					EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.WalkWest + iFrame));
					break;
				case eFaceDirection.eEast:
					EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.WalkEast + iFrame));
					break;
            }
			
			if (LevelScene.Instance.IsZombieVisionActive())
            {
                Graphics.AmbientColour = new Vector4(0f, 1f, 0f, 1f);
				EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f-m_v2Position.Y);
                Graphics.AmbientColour = Vector4.One;
            }
            else
			    EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f-m_v2Position.Y);

            if (m_bOnFire)
                RenderOnFire();
        }
		
		/// <summary>
		/// Render Zombie in Dying state
		/// </summary>
        override protected void RenderDying()
        {
            // The time stays at or below kDyingLength, so this index runs from 0 to about 11 above
            // the first dying sprite.
            int iFrame = (int)FMath.Floor(m_fAnimationTime * kDyingFPS);

            switch (m_faceDirection)
            {
                case eFaceDirection.eNorth:
                    EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.DyingNorth + iFrame));
                    break;
                case eFaceDirection.eSouth:
                    EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.DyingSouth + iFrame));
                    break;
                case eFaceDirection.eWest:
                    EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.DyingWest + iFrame));
                    break;
                case eFaceDirection.eEast:
                    EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.DyingEast + iFrame));
                    break;
            }

            // The dying sprite is drawn at depth 0, with no vision tint and no flame overlay.
            EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 0.0f);
        }
		
		/// <summary>
		/// Render Zombie in Dead state
		/// </summary>
        override protected void RenderDead()
        {
			switch (m_faceDirection)
            {
				case eFaceDirection.eNorth:
					EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.DeadNorth));
					break;
				case eFaceDirection.eSouth:
					EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.DeadSouth));
					break;
				case eFaceDirection.eWest:
					EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.DeadWest));
					break;
				case eFaceDirection.eEast:
					EditorBankSprite.Initialise(ZombieManager.Instance.GetPoliceZombieBank().GetSprite((int)Assets.PoliceZombie.DeadEast));
					break;    
            }

            // Dead bodies are drawn at a fixed depth of 480.
            EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f);
        }


        protected override void RenderOnFire()
        {
            Vector2 v2Temp = Vector2.One;
            // The flame frame comes from the zombie's fire animation time at
            // ZombieManager.kFireFPS, using sprites from the barrel bank.
            int iFrame = (int)FMath.Floor(m_fFireAnimationTime * ZombieManager.kFireFPS);
            EditorBankSprite.Initialise(ZombieManager.Instance.GetBarrelBank().GetSprite((int)eZombieAnim.eBarrelFire00 + iFrame));

            switch (m_faceDirection)
            {
                case eFaceDirection.eNorth:
                    // The flame is placed at the zombie position plus the fire offset for the
                    // current facing.
                    Utility.Vector2Add(ref v2Temp, ref m_v2Position, ref m_v2NorthFirePosA);
                    break;
                case eFaceDirection.eSouth:
                    Utility.Vector2Add(ref v2Temp, ref m_v2Position, ref m_v2SouthFirePosA);
                    break;
                case eFaceDirection.eWest:
                    Utility.Vector2Add(ref v2Temp, ref m_v2Position, ref m_v2WestFirePosA);
                    break;
                case eFaceDirection.eEast:
                    Utility.Vector2Add(ref v2Temp, ref m_v2Position, ref m_v2EastFirePosA);
                    break;
            }

            // The flame shares the body's depth of 480 minus Y.
            EditorBankSprite.Render3D(v2Temp.X, v2Temp.Y, 480.0f - m_v2Position.Y);
        }
		
        public void UpdateCollisionClump()
        {
            // A facing that matches no case leaves the previous clump in place.
            switch (m_faceDirection)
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

	/// <summary>
	/// Police bullet
	/// </summary>
	public class Bullet
    {
        /// <summary>
        /// Units per second per unit of velocity. A directional shot with velocity (1, 0) at 1/60 s
        /// per frame moves about 8.33 units.
        /// </summary>
        readonly private static float k_fBulletSpeed = 500.0f;

        /// <summary>
        /// The offset, circle and clump are static and shared by all bullets. CheckCollision and
        /// CheckCollisionRadius overwrite them on each call.
        /// </summary>
        static Vector2 m_v2BulletRadiusOffset = Vector2.Zero;

        static CollisionCircle m_bulletRadius = new CollisionCircle();
        static CollisionClump m_BulletCollisionClump = new CollisionClump();

        /// <summary>
        /// Only an active bullet moves, draws or hits anything.
        /// </summary>
        private bool m_bActive;
        /// <summary>
        /// Hits remaining. The bullet deactivates when this reaches zero.
        /// </summary>
        private ushort m_iBulletHealth;
        private ushort m_iBulletDamage;
        private ushort m_iRicochetsLeft;
        /// <summary>
        /// Heading in degrees, computed as atan2 of velocity plus 90.
        /// </summary>
        private float m_fRotation;
        
        private Vector2 m_v2Position;
        private Vector2 m_v2Velocity;

        /// <summary>
        /// The last object hit. It is skipped so the bullet does not hit the same zombie on
        /// consecutive frames while they overlap.
        /// </summary>
        private GameObject m_pLastEntityCollision;

		/// <summary>
		/// Constructor
		/// </summary>
        public Bullet()
        {
            m_bActive = false;
            m_iBulletHealth = 1;
            m_iBulletDamage = 1;
            m_pLastEntityCollision = null;
            m_iRicochetsLeft = 1;
            m_fRotation = 0.0f;

            m_v2Position = Vector2.Zero;
            m_v2Velocity = Vector2.Zero;
        }
        
		public static void SetupCollisions(EditorBank pEditorBank)
        {
            SpriteDescriptor spriteBullet = pEditorBank.GetSprite((int)Assets.Bullet.Bullet);
            
            // Helper 0 of the bullet sprite is its polygon and helper 1 its radius circle. The
            // casts throw if the types differ.
            HelperTypes.BaseHelper helperBullet = spriteBullet.GetHelper(0);
            HelperTypes.CirclePath helperBulletRadius = (CirclePath)spriteBullet.GetHelper(1); 
            
            m_BulletCollisionClump.SetupFromPolygonRegion((PolygonRegion)helperBullet);
            m_bulletRadius.Setup(helperBulletRadius.m_X, helperBulletRadius.m_Y, helperBulletRadius.m_Width);
            Utility.Vector2Set(ref m_v2BulletRadiusOffset, helperBulletRadius.m_X, helperBulletRadius.m_Y);
		}
        
        public void Reset(ushort iHealth, ushort iDamage, ushort iRicochets)
        {
            // The bullet is parked inactive off screen at (-100, -100) with zero velocity until it
            // is spawned.
            m_bActive = false;
            m_iBulletHealth = iHealth;
            m_iBulletDamage = iDamage;
            m_pLastEntityCollision = null;
            m_iRicochetsLeft = iRicochets;
            m_fRotation = 0.0f;

            Utility.Vector2Set(ref m_v2Position, -100, -100);            
            Utility.Vector2Set(ref m_v2Velocity, 0.0f, 0.0f);
            
        }
		public void Spawn(float iPosX, float iPosY)
		{
            // The float overloads truncate the position to whole units before spawning.
            Spawn((int)iPosX, (int)iPosY);
		}
		
		public void Spawn(int iPosX, int iPosY)
		{
            Utility.Vector2Set(ref m_v2Position, iPosX, iPosY);            
            // Each velocity component is random in -1 to 1, so both speed and direction vary from
            // shot to shot.
            Utility.Vector2Set(ref m_v2Velocity, Utility.RandRange(-1.0f,1.0f), Utility.RandRange(-1.0f,1.0f));
            
            // Converts the heading to degrees and adds 90. Example: velocity (0, -1) gives -90 +
            // 90 = 0 degrees, and (1, 0) gives 90 degrees.
            m_fRotation = FMath.Atan2(m_v2Velocity.Y, m_v2Velocity.X) * FMath.RadToDeg + 90.0f;

            m_bActive = true;
		}
        
		public void Spawn(float iPosX, float iPosY, float fVelocityX, float fVelocityY)
		{
            Spawn((int)iPosX, (int)iPosY, fVelocityX, fVelocityY);
		}
		
		public void Spawn(int iPosX, int iPosY, float fVelocityX, float fVelocityY)
		{
            Utility.Vector2Set(ref m_v2Position, iPosX, iPosY);
            Utility.Vector2Set(ref m_v2Velocity, fVelocityX, fVelocityY);
            
            m_fRotation = FMath.Atan2(m_v2Velocity.Y, m_v2Velocity.X) * FMath.RadToDeg + 90.0f;

            m_bActive = true;
		}
		
		public void CheckEntityCollision(GameObject pOtherObject)
		{
			if (m_bActive)
			{	
				//don't collide with same zombie if we bounced off
                if (pOtherObject != m_pLastEntityCollision)
                {
                    // Targets that are dying, dead or stunned are never hit.
                    if (pOtherObject.GetState() != eZombieState.eDying && pOtherObject.GetState() != eZombieState.eDead && pOtherObject.GetState() != eZombieState.eStunned)
                    {
                        if (CheckCollisionRadius(pOtherObject.GetEntityRadius()))
                        {
                            // The target is recorded before Hit, so the next frame's check skips
                            // it even if the two shapes still overlap.
                            m_pLastEntityCollision = pOtherObject;

                            pOtherObject.Hit(m_iBulletDamage);

                            // The impact sound plays only when this hit downed the target.
                            if (pOtherObject.GetState() == eZombieState.eDying || pOtherObject.GetState() == eZombieState.eStunned)
                            {
                                int iSFX = Utility.RandRange(0, 1);
                                SFXManager.PlaySoundEffect(eSFX.eBulletHitZombie1 + iSFX);
                            }


                            // Example: health 2 drops to 1 after the first hit, so the bullet
                            // stays active and can ricochet or carry on.
                            m_iBulletHealth--;
                            if (m_iBulletHealth <= 0)
                                m_bActive = false;

                            // ricochet bullet
                            else if (m_iRicochetsLeft > 0)
                            {
                                m_iRicochetsLeft--;
                                Vector2 v2Temp = Vector2.Zero;
                                // The velocity is rotated by a random amount taken from
                                // RandRange(0, 360). Recomputing the rotation afterwards keeps the
                                // sprite and the collision shapes aligned with the new heading.
                                v2Temp = m_v2Velocity.Rotate(Utility.RandRange(0.0f, 360.0f));

                                Utility.Vector2Copy(ref m_v2Velocity, ref v2Temp);
                                m_fRotation = FMath.Atan2(m_v2Velocity.Y, m_v2Velocity.X) * FMath.RadToDeg + 90.0f;

                                int iSFX = Utility.RandRange(0, 2);
                                SFXManager.PlaySoundEffect(eSFX.eBulletRicochet1 + iSFX);
                            }
                        }
                    }	
                }
			}				
		}
		
		/// <summary>
		/// Check bullet collision against pOtherClump
		/// </summary>
		/// <param name='pOtherClump'>
		/// P other clump.
		/// </param>
		/// <param name='pOffset'>
		/// P offset.
		/// </param>
		public bool CheckCollision(CollisionClump pOtherClump, Vector2 pOffset)
		{
            Vector2 v2Offset = Vector2.Zero;
            // Places the other clump relative to the bullet's position.
            Nereid.Utility.Vector2Sub(ref v2Offset, pOffset, m_v2Position);
			
			// The shared clump is rotated again from its own shape to the current heading before
			// the test.
			m_BulletCollisionClump.SetupForRotationFrom(m_BulletCollisionClump);
            m_BulletCollisionClump.Rotate(m_fRotation * FMath.DegToRad);
			
            if (m_BulletCollisionClump.Collide(pOtherClump, v2Offset))
            {
				return true;
            }
			
			return false;
        }
		
		public bool CheckCollisionRadius(CollisionCircle pOtherCircle)
		{
            float fSin = 0.0f;
            float fCos = 0.0f;

            Vector2 v2RotatedOffset = Vector2.Zero;
            Vector2 v2BulletRadius = Vector2.Zero;

            // The circle offset is rotated by the heading and added to the position. At 0 degrees
            // the offset is unchanged, so position (100, 200) with offset (0, -8) puts the circle
            // at (100, 192).
            Nereid.Utility.SinCos(m_fRotation * FMath.DegToRad, ref fSin, ref fCos);
            Nereid.Utility.RotatePoint(ref v2RotatedOffset, m_v2BulletRadiusOffset, fSin, fCos);
            Nereid.Utility.Vector2Add(ref v2BulletRadius, ref m_v2Position, ref v2RotatedOffset);

            m_bulletRadius.Position = v2BulletRadius;
			
            if (Nereid.Collision.Collide(ref m_bulletRadius, ref pOtherCircle))
                return true;

            return false;        
        }
        
        public void Update(float fDeltaTime)
        {
            if (m_bActive)
            {
                // The bullet moves in a straight line. Only a ricochet changes its velocity.
                m_v2Position.X += m_v2Velocity.X * k_fBulletSpeed * fDeltaTime;
                m_v2Position.Y += m_v2Velocity.Y * k_fBulletSpeed * fDeltaTime;

                // Leaving the screen bounds on either axis deactivates the bullet, which also ends
                // the dead shooter's awaiting-response flag updates.
                if (m_v2Position.X < 0 || m_v2Position.X > Graphics.ScreenWidth)
                    m_bActive = false;

                if (m_v2Position.Y < 0 || m_v2Position.Y > Graphics.ScreenHeight)
                    m_bActive = false;
            }
        }
        
        public void Render()
        {
            if (m_bActive)
            {
                EditorBankSprite.Initialise(ZombieManager.Instance.GetBulletBank().GetSprite((int)Assets.Bullet.Bullet));
                // Drawn at a depth of 480 minus Y, with the heading converted to radians.
                EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, 480.0f - m_v2Position.Y, m_fRotation * FMath.DegToRad);
            }
        }
		
		public bool IsActive()
		{
            return m_bActive;
		}
		
		public void SetLastEntityCollision(GameObject pObject)
        {
            // Lets the shooter mark itself so the new bullet skips it.
            m_pLastEntityCollision = pObject;
		}
	}
}
