/*
 * Base for every entity on the level: it holds shared position, target, health, fire and stun
 * state, and subclasses drive it through abstract per-state Update and Render methods. AIStartWalk
 * stores a target and calls UpdateDirection, which turns the vector to that target into a rotation
 * in degrees and one of four facing values. UpdateStunned and UpdateOnFire move the entity into
 * the dying state and raise m_bAwaitingCollisionResponse, which stays set until
 * CollisionResponseProcessed clears it. Each instance owns two Nodule wrappers that point back at
 * itself, one for a general list and one for a render list. UpdateStunned hands the render nodule
 * to LevelScene's dying list.
 */
using Nereid;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace OMGZ
{
	/// <summary>
	/// UpdateDirection only assigns eNorth, eEast, eSouth and eWest; it never sets the diagonal
	/// values.
	/// </summary>
	public enum eFaceDirection
	{
		eNorth = 0,
	    eEast,
		eNorthEast,
		eSouthEast,
		eSouth,
		eSouthWest,
		eWest,
		eNorthWest,
	}
	
	public abstract class GameObject
	{
		#region Variables
		protected bool m_bUpgraded;
		protected bool m_bDisplayHealth;
		protected bool m_bOnFire;
		/// <summary>
		/// Raised when the entity enters eDying from stun or fire, and lowered by
		/// CollisionResponseProcessed or an override of it.
		/// </summary>
		protected bool m_bAwaitingCollisionResponse;
		
		protected eZombieType m_entityType;
		protected eZombieState m_entityState;
		protected eFaceDirection m_faceDirection;
		
		/// <summary>
		/// Advances with frame time and wraps to 0 once it passes ZombieManager.kFireLength,
		/// looping the fire animation.
		/// </summary>
		protected float m_fFireAnimationTime;
		protected float m_fHealth;
		protected float m_fRotation;
		protected float m_fSpeed;
		protected float m_fAnimationTime;
		/// <summary>
		/// Counted down by UpdateStunned; once it drops below zero the entity starts dying.
		/// </summary>
		protected float m_fStunTime;
		protected float m_fFireDuration;
		
		public static float k_fDepthModifier = -0.001f;
		public static float k_fBaseStunTime = 0.5f;
		public static float k_fBaseFireDuration = 5.0f;
		/// <summary>
		/// Fire damage per second, before ZombieManager's barrel bonus is added.
		/// </summary>
		public static float k_fBaseFireDamage = 0.4f;
		
		protected Vector2 m_v2Position;
		protected Vector2 m_v2TargetPosition;
		
		protected CollisionClump m_CurrentCollisionClump;
		
		protected Nodule<GameObject> m_Nodule;
		protected Nodule<GameObject> m_RenderNodule;
		#endregion
		
		#region Abstract Functions
		public abstract void Setup ();
		public abstract void UpgradeToMax();
		public abstract void Update (float fTime);
		public abstract void Render ();
		
		public abstract CollisionClump GetFeetCollisionClump();
		public abstract void CheckEntityCollision(GameObject obj);
		public abstract bool CheckCollision(ref CollisionClump col, ref Vector2 v2Pos);
		public abstract void Hit(uint iDamage);
		public abstract CollisionCircle GetEntityRadius();
		
		protected abstract void UpdateIdle (float fDeltaTime);
		protected abstract void UpdateWalking (float fDeltaTime);
		protected abstract void UpdateDying (float fDeltaTime);
		protected abstract void UpdateDead (float fDeltaTime);
		
		protected abstract void RenderIdle();
		protected abstract void RenderWalking();
		protected abstract void RenderDying();
		protected abstract void RenderDead();
		protected abstract void RenderOnFire();
		#endregion
		
		/// <summary>
		/// Every entity starts idle, plain, at the origin, with health 1 and speed 1; both nodules
		/// wrap this instance so list entries can lead back to it.
		/// </summary>
		public GameObject ()
		{
			m_bAwaitingCollisionResponse = false;
			
			Utility.Vector2Set(ref m_v2Position, 0.0f, 0.0f);
			
			Utility.Vector2Set(ref m_v2TargetPosition, 0.0f, 0.0f);
			
			m_fSpeed = 1.0f;
			m_fAnimationTime = 0.0f;
			m_fRotation = 0.0f;
			
			m_entityState = eZombieState.eIdle;
			m_entityType = eZombieType.ePlain;
			m_fHealth = 1;
			
			m_Nodule = new Nodule<GameObject>(this);
			
			m_RenderNodule = new Nodule<GameObject>(this);
		}
		
		public virtual bool CheckCollisionRadius(ref CollisionCircle circle)
		{
			return false;
		}
		
		#region Render
		public void RenderHealth()
		{
			// Don't render for anything except Walking & Idle
			if (m_entityType == eZombieType.eBarrel || m_entityState == eZombieState.eDying || m_entityState == eZombieState.eDead)
				return;
			
			// Health is truncated, then clamped to 0..5 to pick one of six health bar indices; for
			// example 3.7 becomes 3, 8 becomes 5 and -0.5 becomes 0.
			int iHealth = (int)m_fHealth;
			if (iHealth > 5)
				iHealth = 5;
			if (iHealth < 0)
				iHealth = 0;
			
			EditorBankSprite.Initialise(ZombieManager.Instance.GetHealthBar(iHealth));
			EditorBankSprite.Render3D(m_v2Position.X, m_v2Position.Y, -1.0f);
		}
		#endregion
		
		#region General AI Functions
		public virtual void AISetIdle()
		{
			m_entityState = eZombieState.eIdle;
			m_fAnimationTime = 0.0f;
		}
		
		public virtual void AIStartWalk(Vector2 pTravPoint)
		{
			m_entityState = eZombieState.eWalking;
			m_fAnimationTime = 0.0f;
			
			Utility.Vector2Set(ref m_v2TargetPosition, pTravPoint.X, pTravPoint.Y);
			
			UpdateDirection();
		}
		#endregion
		
		#region Accessor Functions
		public eZombieType GetZombieType() { return m_entityType; }
		public eZombieState GetState() { return m_entityState; }
		
		public float GetRotation() { return m_fRotation; }
		public Vector2 GetPosition() { return m_v2Position; }
		
		public bool IsAwaitingCollisionResponse() { return m_bAwaitingCollisionResponse; }
		public bool IsOnFire() { return m_bOnFire; }
		
		public CollisionClump GetCollisionClump() { return m_CurrentCollisionClump; }
		
		public bool IsHealthDisplayed() { return m_bDisplayHealth; }
		
		public Nodule<GameObject> GetNodule() { return m_Nodule; }
		
		public Nodule<GameObject> GetRenderNodule() { return m_RenderNodule; }
		
		public void SetRotation(float fNewRotation) { m_fRotation = fNewRotation; }
		public void SetPosition(Vector2 v2Pos) { m_v2Position = v2Pos; }
		public void SetHealth(ushort iHealth) { m_fHealth = iHealth; }
		
		public void UpdateDirection()
		{
			// Converts the angle to the target from radians to degrees and adds 90, so a target at
			// smaller Y directly above gives 0, one to the right gives 90 and one below gives 180.
			m_fRotation = FMath.Atan2(m_v2TargetPosition.Y - m_v2Position.Y, m_v2TargetPosition.X - m_v2Position.X) * 57.29578f + 90.0f;
			// Atan2 yields -180..180 degrees, so the sum is -90..270; negatives are wrapped (-45
			// becomes 315), keeping rotation in 0..360.
			if (m_fRotation < 0.0f) m_fRotation = 360.0f + m_fRotation;
			
			// A rotation of exactly 0 would make Ceiling return 0, which has no case, so small
			// angles are settled here.
			if (m_fRotation < 22.5f)
				m_faceDirection = eFaceDirection.eNorth;
			else
			{
				// Pairs of 45-degree slices form quadrants centred on the axes: north above 315 or
				// up to 45, east to 135, south to 225, west to 315; for example 100 degrees gives
				// ceil(2.22) = 3, which is east.
				switch ((int)FMath.Ceiling(m_fRotation / 45.0f))
				{
				case 1:
					m_faceDirection = eFaceDirection.eNorth;
					break;
				case 2:
					m_faceDirection = eFaceDirection.eEast;
					break;
				case 3:
					m_faceDirection = eFaceDirection.eEast;
					break;
				case 4:
					m_faceDirection = eFaceDirection.eSouth;
					break;
				case 5:
					m_faceDirection = eFaceDirection.eSouth;
					break;
				case 6:
					m_faceDirection = eFaceDirection.eWest;
					break;
				case 7:
					m_faceDirection = eFaceDirection.eWest;
					break;
				case 8:
					m_faceDirection = eFaceDirection.eNorth;
					break;
				}
			}
		}
		
		public void SetOnFire()
		{
			// Each call resets the burn to the full base duration instead of adding to what
			// remains.
			m_bOnFire = true;
			m_fFireDuration = k_fBaseFireDuration;
		}
		
		public void SetDisplayHealth(bool bDisplay) { m_bDisplayHealth = bDisplay; }
		
		public virtual void CollisionResponseProcessed() { m_bAwaitingCollisionResponse = false; }
		#endregion
		
		protected virtual void UpdateStunned (float fDeltaTime)
		{
			// A stun ends in death rather than recovery: when the timer passes zero the entity
			// dies and its render nodule joins LevelScene's dying list.
			m_fStunTime -= fDeltaTime;
			if (m_fStunTime < 0.0f)
			{
				// Is dead - change reference list
				m_entityState = eZombieState.eDying;
				m_bAwaitingCollisionResponse = true;
				m_fAnimationTime = 0.0f;
				
				LevelScene.Instance.AddToDyingRenderList(m_RenderNodule);
			}
		}
		
		protected virtual void UpdateOnFire (float fDeltaTime)
		{
			// Update fire animation
			m_fFireAnimationTime += fDeltaTime;
			// The duration and animation clock keep running in every state; damage and putting out
			// the fire only apply while the entity is not dying or dead.
			m_fFireDuration -= fDeltaTime;
			if (m_fFireAnimationTime > ZombieManager.kFireLength)
				m_fFireAnimationTime = 0.0f;
			
			if (m_entityState != eZombieState.eDying && m_entityState != eZombieState.eDead)
			{
				if (m_fFireDuration < 0.0f)
				{
					m_bOnFire = false;
				}
				else
				{
					// Damage scales with frame time; at the base 0.4 per second with no barrel
					// bonus, a full 5-second burn removes 2.0 health.
					m_fHealth -= (k_fBaseFireDamage + ZombieManager.Instance.GetBarrelDamageIncrease())* fDeltaTime;
					// Health below 0.1 already counts as dead, so a small fractional remainder
					// left by fire cannot keep the entity going; this path also records a fire
					// death in GameSettings.
					if (m_fHealth < 0.1f)
					{
						m_entityState = eZombieState.eDying;
						m_bAwaitingCollisionResponse = true;
						m_fAnimationTime = 0.0f;
						
						GameSettings.Instance.IncrementDeathFromFire();
					}
				}
			}
		}
	}
}
