/*
 * Runs a barrel that never moves and loops an idle animation until hit, then plays its explosion
 * and goes dead, after which Update and Render do nothing for it. SetupCollisions fills static
 * shapes shared by all barrels from the idle sprite's helpers. CheckEntityCollision sets on fire
 * any non-barrel entity that is not dead, dying or stunned and whose body circle overlaps the
 * explosion circle.
 */
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core;

using Nereid;

using OMGZ;
using HelperTypes = Nereid.HelperTypes;

namespace OMGZ
{
	public class ExplosiveBarrel: GameObject
	{
		/// <summary>
		/// Returns null. BilliousZombie.CheckEntityCollision returns early for barrels before
		/// asking for this clump.
		/// </summary>
		public override CollisionClump GetFeetCollisionClump ()
		{
			return null;
		}

		protected override void UpdateWalking (float time)
		{
		}

		protected override void UpdateDead (float time)
		{
		}

		protected override void RenderWalking ()
		{
		}

		protected override void RenderDead ()
		{
		}
		
		protected override void RenderOnFire()
		{
		}
		
		public ExplosiveBarrel()
		{
			m_bAwaitingCollisionResponse = false;
			m_fAnimationTime = 0;
			m_fSpeed = 0f;
			m_faceDirection = eFaceDirection.eNorth;
			m_CurrentCollisionClump = null;
		}
		
		/// <summary>
		/// Helper slot 1 is the body polygon and slot 2 the body circle. Slot 0 is the explosion
		/// circle, whose width is kept as the base for UpdateExplosiveBarrelRadius.
		/// </summary>
		public static void SetupCollisions(EditorBank editorBank)
		{
			SpriteDescriptor spriteIdle = editorBank.GetSprite((int)Assets.Barrel.Idle);
			
			HelperTypes.BaseHelper helperCollision = spriteIdle.GetHelper(1);
			HelperTypes.CirclePath helperBarrel = (HelperTypes.CirclePath)spriteIdle.GetHelper(2);
			HelperTypes.CirclePath helperExplosion = (HelperTypes.CirclePath)spriteIdle.GetHelper(0);
			
			m_barrelCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)helperCollision);

			m_barrelRadius.Setup(helperBarrel.m_X, helperBarrel.m_Y, helperBarrel.m_Width);
			m_explosionRadius.Setup(helperExplosion.m_X, helperExplosion.m_Y, helperExplosion.m_Width);
			m_fDefaultExplosionRadius = helperExplosion.m_Width;
		}
		
		public override void Setup()
		{
			m_bAwaitingCollisionResponse = false;
			m_fAnimationTime = 0;
			m_fSpeed = 0f;
			Utility.Vector2Set (ref m_v2Position, Utility.RandRange (110, 450), Utility.RandRange (80, 240));
			Utility.Vector2Set (ref m_v2TargetPosition, 0, 0);
			m_entityType = eZombieType.eBarrel;
			m_entityState = eZombieState.eIdle;	
			m_CurrentCollisionClump = m_barrelCollisionClump;
		}
		
		/// <summary>
		/// Rebuilds the shared explosion circle with the base width plus the manager's increase. It
		/// passes 0 for the first two arguments instead of the helper's X and Y.
		/// </summary>
		public static void UpdateExplosiveBarrelRadius()
		{
			m_explosionRadius.Setup (0f, 0f, m_fDefaultExplosionRadius + ZombieManager.Instance.GetBarrelRadiusIncrease());
		}
		
		public override void UpgradeToMax ()
		{
		}

		public override void Update (float fDeltaTime)
		{
			m_fAnimationTime += fDeltaTime;
			switch (m_entityState)
			{
			case eZombieState.eIdle :
				UpdateIdle (fDeltaTime);
				break;
			case eZombieState.eDying :
				UpdateDying (fDeltaTime);
				break;
			}
		}
		
		/// <summary>
		/// Ignores entities that are dead, dying or stunned, and other barrels.
		/// </summary>
		public override void CheckEntityCollision(GameObject pOtherZombie)
		{
			if (pOtherZombie.GetState() == eZombieState.eDead || 
				pOtherZombie.GetState() == eZombieState.eDying ||
				pOtherZombie.GetState() == eZombieState.eStunned) return;
			
			if (pOtherZombie.GetZombieType() == eZombieType.eBarrel) return;
			
			CollisionCircle circle = pOtherZombie.GetEntityRadius ();
			
			if (CheckCollisionRadius (ref circle))
			{
				pOtherZombie.SetOnFire();
			}
		}
		
		public override bool CheckCollision(ref CollisionClump pOtherClump, ref Vector2 pOffset)
		{
			Vector2 v2Temp = Vector2.Zero;
			Utility.Vector2Sub (ref v2Temp, pOffset, m_v2Position);
			
			if (m_CurrentCollisionClump.Collide (pOtherClump, v2Temp))
			{
				return true;
			}
			return false;
		}
		
		public override bool CheckCollisionRadius(ref CollisionCircle pOtherCircle)
		{
			CollisionCircle myCircle = GetEntityExplosionRadius ();
			if (Collision.Collide(ref myCircle, ref pOtherCircle))
				return true;
			return false;
		}
		
		/// <summary>
		/// Ignores the damage amount. Any hit starts the explosion from frame 0, raises a collision
		/// response, counts the barrel and plays the explosion sound.
		/// </summary>
		public override void Hit (uint iDamage)
		{
			m_bAwaitingCollisionResponse = true;
			m_entityState = eZombieState.eDying;
			m_fAnimationTime = 0;
			
			GameSettings.Instance.IncrementBarrelsExploded();
			
			SFXManager.PlaySoundEffect(eSFX.eExplosion);
				
		}
		
		/// <summary>
		/// Only idle and dying are drawn, so a dead barrel disappears from view.
		/// </summary>
		public override void Render ()
		{
			switch (m_entityState)
			{
			case eZombieState.eIdle :
				RenderIdle ();
				break;
			case eZombieState.eDying :
				RenderDying ();
				break;
			}
		}
		
		/// <summary>
		/// Both circles are static, so Position holds the position of whichever barrel called last.
		/// </summary>
		public override CollisionCircle GetEntityRadius()
		{
			m_barrelRadius.Position = m_v2Position;
			return m_barrelRadius;
		}
		
		public CollisionCircle GetEntityExplosionRadius()
		{
			m_explosionRadius.Position = m_v2Position;
			return m_explosionRadius;
		}
		
		
		protected override void UpdateIdle (float fDeltaTime)
		{
			if (m_fAnimationTime > kIdleLength) m_fAnimationTime = 0;
		}
		
		protected override void UpdateDying (float fDeltaTime)
		{
			if (m_fAnimationTime > kDyingLength)
			{
				m_fAnimationTime = 0;
				m_entityState = eZombieState.eDead;
			}
		}
		
		
		/// <summary>
		/// Idle frames start at bank index 0. kIdleLength is 5 frames at 6.5 fps, so frames 0 to 4
		/// play, with a third argument of 480 minus Y plus 3.
		/// </summary>
		protected override void RenderIdle ()
		{
			int iIdle = (int)FMath.Floor(m_fAnimationTime * kIdleFPS);
			EditorBankSprite.Initialise(ZombieManager.Instance.GetBarrelBank().GetSprite(iIdle));
			EditorBankSprite.Render3D (m_v2Position.X, m_v2Position.Y, (480f - m_v2Position.Y + 3));
		}
		
		/// <summary>
		/// Plays 15 frames at 15.5 fps from Assets.Barrel.Exploding, drawn with the 2D Render call
		/// instead of Render3D.
		/// </summary>
		protected override void RenderDying ()
		{			
			int iDeath = (int)FMath.Floor(m_fAnimationTime * kDyingFPS);
			EditorBankSprite.Initialise(ZombieManager.Instance.GetBarrelBank().GetSprite((int)Assets.Barrel.Exploding + iDeath));
			EditorBankSprite.Render (m_v2Position.X, m_v2Position.Y);
		}
		
		// Fixed values
		private const float kIdleFPS = 6.5f;		
		private const float kIdleLength = (0.76923076f);	
												
		private const float kDyingFPS = 15.5f;		
		private const float kDyingLength = (0.9677419f);
		
		private static float m_fDefaultExplosionRadius = 0f;
		private static CollisionCircle m_barrelRadius = new CollisionCircle();
		private static CollisionCircle m_explosionRadius = new CollisionCircle();
		
		private static CollisionClump m_barrelCollisionClump = new CollisionClump();
	}
}
