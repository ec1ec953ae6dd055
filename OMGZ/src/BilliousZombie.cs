/*
 * Runs one bile-pool zombie through idle, walking, stunned, dying and dead states and draws the
 * sprite frame for each. SetupCollisions must run once first. It fills static collision shapes and
 * flame offsets, shared by every instance, from helpers in the editor bank sprites. Setup then
 * resets an instance and picks the clump for its facing, and Update and Render each switch on
 * m_entityState. Hit stuns the zombie, or sends it straight to dying when it is on fire.
 * CheckEntityCollision damages other zombies whose feet clump overlaps this one's death clump.
 */
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core;

using Nereid;

using OMGZ;
using HelperTypes = Nereid.HelperTypes;

namespace OMGZ
{
	public class BilliousZombie: GameObject
	{
		/// <summary>
		/// This leaves m_CurrentCollisionClump null, so Setup, which calls UpdateCollisionClump,
		/// must run before CheckCollision.
		/// </summary>
		public BilliousZombie()
		{
			m_bAwaitingCollisionResponse = false;
			m_fAnimationTime = 0;
			m_fSpeed = kBilliousSpeed;
			m_faceDirection = eFaceDirection.eNorth;
			m_CurrentCollisionClump = null;
		}
		
		/// <summary>
		/// Reads fixed helper slots. Slot 0 of each idle sprite is that facing's polygon, and slot
		/// 1 of the north idle sprite is the body circle. Slot 3 of the north idle sprite is the
		/// feet polygon, slot 0 of the dead sprite is the death polygon, and slot 0 of each fire
		/// sprite is the flame anchor. A cast fails if a slot holds another helper type. The fields
		/// are static, so calling this again replaces the shapes for every instance.
		/// </summary>
		public static void SetupCollisions(EditorBank editorBank)
		{
			SpriteDescriptor spriteNorth = editorBank.GetSprite((int)Assets.BilliousZombie.IdleNorth);
					
			SpriteDescriptor spriteEast = editorBank.GetSprite((int)Assets.BilliousZombie.IdleEast);

			SpriteDescriptor spriteSouth = editorBank.GetSprite((int)Assets.BilliousZombie.IdleSouth);

			SpriteDescriptor spriteWest = editorBank.GetSprite((int)Assets.BilliousZombie.IdleWest);
			
			SpriteDescriptor spriteBase = editorBank.GetSprite((int)Assets.BilliousZombie.IdleNorth);
			
			SpriteDescriptor spriteDeath = editorBank.GetSprite((int)Assets.BilliousZombie.Dead);
		
			HelperTypes.BaseHelper helperNorth = spriteNorth.GetHelper(0);
			HelperTypes.BaseHelper helperEast = spriteEast.GetHelper(0);
			HelperTypes.BaseHelper helperSouth = spriteSouth.GetHelper(0);
			HelperTypes.BaseHelper helperWest = spriteWest.GetHelper(0);
			
			HelperTypes.CirclePath helperZombieRadius = (HelperTypes.CirclePath)spriteBase.GetHelper(1);
			
			HelperTypes.BaseHelper helperDeath = spriteDeath.GetHelper(0);
			HelperTypes.BaseHelper helperFeet = spriteNorth.GetHelper(3);
			
			m_NorthCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)helperNorth);
			m_EastCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)helperEast);
			m_SouthCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)helperSouth);
			m_WestCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)helperWest);
			m_DeathCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)helperDeath);
			m_FeetCollisionClump.SetupFromPolygonRegion((HelperTypes.PolygonRegion)helperFeet);

			// GetEntityRadius later overwrites the circle's Position with the zombie position plus
			// this same helper X/Y, which is kept in m_v2ZombieRadiusOffset.
			m_zombieRadius.Setup(helperZombieRadius.m_X, helperZombieRadius.m_Y, helperZombieRadius.m_Width);
			
			Utility.Vector2Set (ref m_v2ZombieRadiusOffset, helperZombieRadius.m_X, helperZombieRadius.m_Y);
			
			SpriteDescriptor spriteNorthFire = editorBank.GetSprite((int)Assets.BilliousZombie.FireNorth);
			SpriteDescriptor spriteEastFire = editorBank.GetSprite((int)Assets.BilliousZombie.FireEast);
			SpriteDescriptor spriteSouthFire = editorBank.GetSprite((int)Assets.BilliousZombie.FireSouth);
			SpriteDescriptor spriteWestFire = editorBank.GetSprite((int)Assets.BilliousZombie.FireWest);
			
			HelperTypes.GenericNode helperNorthFire = (HelperTypes.GenericNode)spriteNorthFire.GetHelper(0);
			HelperTypes.GenericNode helperSouthFire = (HelperTypes.GenericNode)spriteSouthFire.GetHelper(0);
			HelperTypes.GenericNode helperEastFire = (HelperTypes.GenericNode)spriteEastFire.GetHelper(0);
			HelperTypes.GenericNode helperWestFire = (HelperTypes.GenericNode)spriteWestFire.GetHelper(0);
			
			
			// Anchors are offsets from the zombie; RenderOnFire adds them to m_v2Position.
			Utility.Vector2Set (ref m_v2NorthFirePosA, helperNorthFire.Position.X, helperNorthFire.Position.Y);
			Utility.Vector2Set (ref m_v2EastFirePosA, helperEastFire.Position.X, helperEastFire.Position.Y);
			Utility.Vector2Set (ref m_v2SouthFirePosA, helperSouthFire.Position.X, helperSouthFire.Position.Y);
			Utility.Vector2Set (ref m_v2WestFirePosA, helperWestFire.Position.X, helperWestFire.Position.Y);
		}

		/// <summary>
		/// Position X comes from RandRange(110, 450) and Y from RandRange(80, 240).
		/// UpdateCollisionClump picks the clump from m_faceDirection, so it runs after
		/// UpdateDirection.
		/// </summary>
		public override void Setup ()
		{
			m_bDisplayHealth = false;
			m_bStopRender = false;
			m_bAwaitingCollisionResponse = false;
			m_fAnimationTime = 0;
			m_fSpeed = kBilliousSpeed;
			Utility.Vector2Set (ref m_v2Position, Utility.RandRange (110, 450), Utility.RandRange (80, 240));
			Utility.Vector2Set (ref m_v2TargetPosition, Utility.RandRange (0, 360), Utility.RandRange (0, 360));
			m_entityType = eZombieType.eBillious;
			m_entityState = eZombieState.eIdle;
			// With health at 1 and Hit's threshold at 0.5, any hit of 1 or more brings the zombie
			// down, while a hit of 0 does nothing.
			m_fHealth = 1f;
			m_fStunTime = k_fBaseStunTime;
			m_bOnFire = false;
			m_bUpgraded = false;
			m_fDeathTime = 0;
			m_Nodule.Reset ();
			m_RenderNodule.Reset ();
			UpdateDirection ();	
			UpdateCollisionClump ();
		}
		
		/// <summary>
		/// The flag raises pool damage to k_fMaxPoolDamage and adds 4 seconds to the dead phase.
		/// </summary>
		public override void UpgradeToMax()
		{
			m_bUpgraded = true;
		}

		/// <summary>
		/// Animation time advances before the state handler, so any length check sees the new
		/// value. Fire is updated after the state switch, so it keeps running in every state.
		/// </summary>
		public override void Update (float fDeltaTime)
		{
			m_fAnimationTime += fDeltaTime;

			switch (m_entityState)
			{
			case eZombieState.eIdle :
				UpdateIdle (fDeltaTime);
				break;
			case eZombieState.eWalking :
				UpdateWalking (fDeltaTime);
				break;
			case eZombieState.eDying :
				UpdateDying (fDeltaTime);
				break;
			case eZombieState.eDead :
				UpdateDead (fDeltaTime);
				break;
			case eZombieState.eStunned :
				UpdateStunned (fDeltaTime);
				break;
			}
			
			if (m_bOnFire) UpdateOnFire(fDeltaTime);
		}
		
		/// <summary>
		/// Skips targets that are dead, dying or stunned, and skips barrels, whose
		/// GetFeetCollisionClump returns null. Otherwise it tests the target's feet clump, placed
		/// at the target's position, against this zombie's death clump.
		/// </summary>
		public override void CheckEntityCollision(GameObject pOtherZombie)
		{
			if (pOtherZombie.GetState() == eZombieState.eDead || 
				pOtherZombie.GetState() == eZombieState.eDying ||
				pOtherZombie.GetState() == eZombieState.eStunned) return;
				
			
			if (pOtherZombie.GetZombieType() == eZombieType.eBarrel) return;
			
			if (CheckPoolCollision (pOtherZombie.GetFeetCollisionClump(), pOtherZombie.GetPosition()))
			{
				// Without the upgrade, damage is 1 plus the manager's increase, truncated by the
				// uint cast, so an increase of 1.5 gives 2. With the upgrade it is a flat 5.
				if (!m_bUpgraded)
					pOtherZombie.Hit ((uint)(k_iBasePoolDamage + ZombieManager.Instance.GetBiliousDamageIncrease()));
				else
					pOtherZombie.Hit ((uint)k_fMaxPoolDamage);
					
					
				// The early return already excluded stunned and dying targets, so finding either
				// state here means this hit brought the target down, and this zombie is credited
				// with the kill.
				if (pOtherZombie.GetState() == eZombieState.eDying || pOtherZombie.GetState() == eZombieState.eStunned)
					GameSettings.Instance.UpdateKilledBy(this);

				return;
			}
		}
		
		/// <summary>
		/// Subtracting this zombie's position puts the other clump in this zombie's local space.
		/// For example, with this zombie at (100,50) and pOffset at (110,60), the test uses
		/// (10,10).
		/// </summary>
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
		
		/// <summary>
		/// Uses the same local-space test as CheckCollision, but always against the static death
		/// clump, whatever the facing.
		/// </summary>
		public bool CheckPoolCollision(CollisionClump pOtherClump, Vector2 pOffset)
		{
			Vector2 v2Temp = Vector2.Zero;
			Utility.Vector2Sub (ref v2Temp, pOffset, m_v2Position);
			
			if (m_DeathCollisionClump.Collide (pOtherClump, v2Temp))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// When health drops below 0.5, the kill is counted, the chain advances and a death sound
		/// offset from eBiliousDeath0 by RandRange(0, 12) plays. A zombie that is not on fire
		/// becomes stunned and only starts dying when its stun timer runs out; a burning one starts
		/// dying at once.
		/// </summary>
		public override void Hit (uint iDamage)
		{
			if (!m_bOnFire)
			{
				m_fHealth -= (float)iDamage;
				
				if (m_fHealth < 0.5f)
				{
					GameSettings.Instance.IncrementTotalZombiesKilled();
					GameSettings.Instance.IncrementBiliousZombiesKilled();
					LevelScene.Instance.IncrementChain();
					m_entityState = eZombieState.eStunned;
					m_fAnimationTime = 0;
					int iDeath = Utility.RandRange(0, 12);
					SFXManager.PlaySoundEffect(eSFX.eBiliousDeath0 + iDeath);
				}
			}
			else
			{
				m_fHealth -= (float)iDamage;
				
				if (m_fHealth < 0.5f)
				{
					GameSettings.Instance.IncrementTotalZombiesKilled();
					GameSettings.Instance.IncrementBiliousZombiesKilled();
					LevelScene.Instance.IncrementChain();
					m_entityState = eZombieState.eDying;
					m_fAnimationTime = 0;
					int iDeath = Utility.RandRange(0, 12);
					SFXManager.PlaySoundEffect(eSFX.eBiliousDeath0 + iDeath);
				}
			}
		}
		
		public override void Render ()
		{
			switch (m_entityState)
			{
			case eZombieState.eIdle :
				RenderIdle ();
				break;
			case eZombieState.eWalking :
				RenderWalking ();
				break;
			case eZombieState.eDying :
				RenderDying ();
				break;
			case eZombieState.eDead :
				RenderDead ();
				break;
			case eZombieState.eStunned :
				RenderIdle();
				break;
			}
		}
		
		/// <summary>
		/// The circle is static, so its Position holds the position of whichever zombie called
		/// last. Use the result before another zombie calls this.
		/// </summary>
		public override CollisionCircle GetEntityRadius()
		{
			Vector2 v2Temp = Vector2.Zero;
			Utility.Vector2Add (ref v2Temp, ref m_v2Position, ref m_v2ZombieRadiusOffset);
			m_zombieRadius.Position = v2Temp;
			return m_zombieRadius;
		}
		
		public override CollisionClump GetFeetCollisionClump()
		{
			return m_FeetCollisionClump;
		}
		
		
		/// <summary>
		/// Holding the clock at 0 makes a later walk start at frame 0.
		/// </summary>
		protected override void UpdateIdle (float fDeltaTime)
		{
			m_fAnimationTime = 0;
		}
		
		/// <summary>
		/// Each axis moves toward the target on its own, with a step of m_fSpeed * fDeltaTime (10
		/// per second). Once both axes are within 1 unit, the zombie switches to idle.
		/// </summary>
		protected override void UpdateWalking (float fDeltaTime)
		{
			m_v2Position.X = Utility.Seek (m_v2Position.X, m_v2TargetPosition.X, m_fSpeed * fDeltaTime);
			m_v2Position.Y = Utility.Seek (m_v2Position.Y, m_v2TargetPosition.Y, m_fSpeed * fDeltaTime);
			
			if (FMath.Abs (m_v2TargetPosition.X - m_v2Position.X) < 1f && 
				FMath.Abs (m_v2TargetPosition.Y - m_v2Position.Y) < 1f)
				m_entityState = eZombieState.eIdle;
			
			UpdateDirection ();
			UpdateCollisionClump();
			
			// kWalkingLength is 10 frames at 12 fps. After this wrap, RenderWalking sees at most
			// about 0.833 s and draws frames 0 to 9.
			if (m_fAnimationTime > kWalkingLength) m_fAnimationTime = 0;
		}
		
		/// <summary>
		/// Renews the chain every frame. After kDyingLength (11 frames at 6.5 fps) the zombie turns
		/// dead, raises a collision response and zeroes both dead timers.
		/// </summary>
		protected override void UpdateDying (float fDeltaTime)
		{
			LevelScene.Instance.RenewChain();
			
			m_entityState = eZombieState.eDying;
			
			if (m_fAnimationTime > kDyingLength)
			{
				m_bAwaitingCollisionResponse = true;
				
				m_fAnimationTime = 0;
				m_entityState = eZombieState.eDead;
				
				m_fDeathTime = 0f;
				m_fLastCheck = 0;
			}
		}
		
		/// <summary>
		/// The dead phase lasts k_fDeathTime (3 s) plus the manager's extra, or 7 s when upgraded.
		/// During it the chain is renewed each frame, a collision response is raised every second
		/// of m_fLastCheck, and the animation loops at kDeadLength (10 frames). After it ends the
		/// clock is no longer wrapped, so frames run on until kFullDeadLength (15 frames at 6.5
		/// fps), and then rendering stops.
		/// </summary>
		protected override void UpdateDead (float fDeltaTime)
		{
			m_fLastCheck += fDeltaTime;
			m_fDeathTime += fDeltaTime;
			float fDeathDuration = k_fDeathTime;
			if (!m_bUpgraded)
				fDeathDuration += ZombieManager.Instance.GetBiliousDurationExta();
			else
				fDeathDuration += 4f;

			if (m_fDeathTime < fDeathDuration)
			{
				LevelScene.Instance.RenewChain();
				
				if (m_fLastCheck >= 1f)
				{
					m_fLastCheck = 0;
					LevelScene.Instance.RenewChain();
					m_bAwaitingCollisionResponse = true;
				}
				
				if (m_fAnimationTime > kDeadLength) m_fAnimationTime = 0;
			}
			else
			{
				if (m_fAnimationTime > kFullDeadLength) 
				{
					m_bStopRender = true;
				}
			}
		}
		
		/// <summary>
		/// When the timer drops below zero, the zombie starts dying from frame 0 and its render
		/// nodule joins the level's dying render list.
		/// </summary>
		protected override void UpdateStunned (float fDeltaTime)
		{
			m_fStunTime -= fDeltaTime;
			
			if (m_fStunTime < 0)
			{
				m_entityState = eZombieState.eDying;
				m_fAnimationTime = 0;
				LevelScene.Instance.AddToDyingRenderList(m_RenderNodule);
			}
		}
		
		
		/// <summary>
		/// Draws the single idle frame for the current facing. The third Render3D argument is 480
		/// minus Y, so Y of 200 gives 280.
		/// </summary>
		protected override void RenderIdle ()
		{
			switch (m_faceDirection)
			{
			case eFaceDirection.eNorth :
				EditorBankSprite.Initialise (ZombieManager.Instance.GetBilliousZombieBank().GetSprite((int)Assets.BilliousZombie.IdleNorth));
				break;
			case eFaceDirection.eSouth :
				EditorBankSprite.Initialise (ZombieManager.Instance.GetBilliousZombieBank().GetSprite((int)Assets.BilliousZombie.IdleSouth));
				break;
			case eFaceDirection.eWest :
				EditorBankSprite.Initialise (ZombieManager.Instance.GetBilliousZombieBank().GetSprite((int)Assets.BilliousZombie.IdleWest));
				break;
			case eFaceDirection.eEast :
				EditorBankSprite.Initialise (ZombieManager.Instance.GetBilliousZombieBank().GetSprite((int)Assets.BilliousZombie.IdleEast));
				break;
			}
			
			// Zombie vision tints the sprite through the ambient colour. The colour is reset to
			// Vector4.One afterward so later draws are not tinted.
			if (LevelScene.Instance.IsZombieVisionActive())
			{
				Graphics.AmbientColour = new Vector4(0.75f, 0.5f, 0.0f, 1.0f);
				EditorBankSprite.Render3D (m_v2Position.X, m_v2Position.Y, (480f - m_v2Position.Y));
				Graphics.AmbientColour = Vector4.One; 
			}
			else
				EditorBankSprite.Render3D (m_v2Position.X, m_v2Position.Y, (480f - m_v2Position.Y));
				
			if (m_bOnFire) RenderOnFire ();
		}
		
		protected override void RenderWalking ()
		{
			// The frame is animation time times 12 fps, offset from the facing's first walk frame;
			// 0.5 s gives frame 6.
			int iWalk = (int)FMath.Floor(m_fAnimationTime * kWalkingFPS);
			switch (m_faceDirection)
			{
			case eFaceDirection.eNorth :
				EditorBankSprite.Initialise (ZombieManager.Instance.GetBilliousZombieBank().GetSprite((int)Assets.BilliousZombie.WalkNorth + iWalk));
				break;
			case eFaceDirection.eSouth :
				EditorBankSprite.Initialise (ZombieManager.Instance.GetBilliousZombieBank().GetSprite((int)Assets.BilliousZombie.WalkSouth + iWalk));
				break;
			case eFaceDirection.eWest :
				EditorBankSprite.Initialise (ZombieManager.Instance.GetBilliousZombieBank().GetSprite((int)Assets.BilliousZombie.WalkWest + iWalk));
				break;
			case eFaceDirection.eEast :
				EditorBankSprite.Initialise (ZombieManager.Instance.GetBilliousZombieBank().GetSprite((int)Assets.BilliousZombie.WalkEast + iWalk));
				break;
			}
			
			if (LevelScene.Instance.IsZombieVisionActive())
			{
				Graphics.AmbientColour = new Vector4(0.75f, 0.5f, 0.0f, 1.0f);
				EditorBankSprite.Render3D (m_v2Position.X, m_v2Position.Y, (480f - m_v2Position.Y));
				Graphics.AmbientColour = Vector4.One; 
			}
			else
				EditorBankSprite.Render3D (m_v2Position.X, m_v2Position.Y, (480f - m_v2Position.Y));
				
			if (m_bOnFire) RenderOnFire ();
		}
		
		/// <summary>
		/// Frames from Assets.BilliousZombie.Dying play at 6.5 fps, drawn with a fixed third
		/// argument of 480 instead of one derived from Y.
		/// </summary>
		protected override void RenderDying ()
		{
			int iDeath = (int)FMath.Floor(m_fAnimationTime * kDyingFPS);
			EditorBankSprite.Initialise(ZombieManager.Instance.GetBilliousZombieBank().GetSprite((int)Assets.BilliousZombie.Dying + iDeath));
			EditorBankSprite.Render3D (m_v2Position.X, m_v2Position.Y, 480f);
		}
		
		/// <summary>
		/// Stops drawing once UpdateDead has set m_bStopRender at the end of the dead phase.
		/// </summary>
		protected override void RenderDead ()
		{
			if (m_bStopRender) return;
			
			int iDead = (int)FMath.Floor(m_fAnimationTime * kDeadFPS);
			EditorBankSprite.Initialise(ZombieManager.Instance.GetBilliousZombieBank().GetSprite((int)Assets.BilliousZombie.Dead + iDead));
			EditorBankSprite.Render3D (m_v2Position.X, m_v2Position.Y, 480f);
		}

		/// <summary>
		/// Flame frames come from the barrel bank's fire animation, timed by m_fFireAnimationTime.
		/// The flame is placed at the zombie position plus the facing's anchor, but its third
		/// argument uses the zombie's Y so it matches the zombie's depth.
		/// </summary>
		protected override void RenderOnFire()
		{
			Vector2 v2FirePos = Vector2.One;
			
			int iFire = (int)FMath.Floor(m_fFireAnimationTime * ZombieManager.kFireFPS);
			EditorBankSprite.Initialise (ZombieManager.Instance.GetBarrelBank().GetSprite((int)eZombieAnim.eBarrelFire00 + iFire));
			
			switch (m_faceDirection)
			{
			case eFaceDirection.eNorth :
				Utility.Vector2Add (ref v2FirePos, ref m_v2Position, ref m_v2NorthFirePosA);
				break;
			case eFaceDirection.eSouth :
				Utility.Vector2Add (ref v2FirePos, ref m_v2Position, ref m_v2SouthFirePosA);
				break;
			case eFaceDirection.eWest :
				Utility.Vector2Add (ref v2FirePos, ref m_v2Position, ref m_v2WestFirePosA);
				break;
			case eFaceDirection.eEast :
				Utility.Vector2Add (ref v2FirePos, ref m_v2Position, ref m_v2EastFirePosA);
				break;
			}
				
			EditorBankSprite.Render3D (v2FirePos.X, v2FirePos.Y, (480f - m_v2Position.Y));
			
		}
		
		/// <summary>
		/// Picks the static polygon for the current facing; a direction that matches no case leaves
		/// the previous clump in place.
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
		
		// Fixed values
		private const float kBilliousSpeed = 10f;
		private const float k_fDeathTime = 3f;
		private const float k_iBasePoolDamage = 1f;
		private const float k_fMaxPoolDamage = 5f;
				
		/// <summary>
		/// Each animation length is a frame count divided by its FPS: 10/12 for walking, 11/6.5 for
		/// dying, and 10/6.5 and 15/6.5 for dead.
		/// </summary>
		private const float kWalkingFPS = 12.0f;		
		private const float kWalkingLength = (0.8333333f);	

		private const float kDyingFPS = 6.5f;		
		private const float kDyingLength = (1.69230768f);	
	
		private const float kDeadFPS = 6.5f;		
		private const float kDeadLength = (1.538461537f);	
		private const float kFullDeadLength = (2.3076923f);
		
		/// <summary>
		/// These static shapes are shared by every instance and stay empty until SetupCollisions
		/// fills them.
		/// </summary>
		private static Vector2 m_v2ZombieRadiusOffset = Vector2.Zero;
		
		private static Vector2 m_v2NorthFirePosA = Vector2.Zero;
		private static Vector2 m_v2EastFirePosA = Vector2.Zero;
		private static Vector2 m_v2SouthFirePosA = Vector2.Zero;
		private static Vector2 m_v2WestFirePosA = Vector2.Zero;
				
		private static CollisionCircle m_zombieRadius = new CollisionCircle();
		
		private static CollisionClump m_NorthCollisionClump = new CollisionClump();
		private static CollisionClump m_EastCollisionClump = new CollisionClump();
		private static CollisionClump m_SouthCollisionClump = new CollisionClump();
		private static CollisionClump m_WestCollisionClump = new CollisionClump();
		private static CollisionClump m_DeathCollisionClump = new CollisionClump();
		
		private static CollisionClump m_FeetCollisionClump = new CollisionClump();
		
		bool m_bStopRender;
		
		float m_fDeathTime;
		float m_fLastCheck;
	}
}
