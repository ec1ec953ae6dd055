/*
 * Spring-damper trackers that move a float toward a target one step at a time. The base class
 * holds the spring, damping, velocity and snap threshold, and each subclass integrates them in
 * TrackTarget, with one of them also clamping speed. All constants start at zero, so a Reset
 * overload must run first or the value will not move on its own. Velocity is kept per instance, so
 * each tracked value needs its own tracker.
 */
using System;
using Sce.PlayStation.Core;

namespace Nereid
{
	public class C1DDampedTrackerBase
	{
		protected float m_Spring;
		protected float m_Damp;
		protected float m_Velocity;
		protected float m_Epsilon;
		
		public C1DDampedTrackerBase ()
		{
			m_Spring = m_Damp = m_Velocity = m_Epsilon = 0;
		}
		
		/** instantly clear velocity **/
		public void Reset()
		{
	    	m_Velocity   = 0;
		}
	
		/** establish implied spring constant from a single tension value **/
		public void Reset(float tracking_tension, float epsilon=0.00001f)
		{
	    	// Spring is (tension/2)², so with unit mass the damping 2·√spring equals the tension
	    	// and the motion is critically damped; a tension of 4 gives spring 4 and damp 4.
	    	m_Damp    = tracking_tension;
	    	m_Spring  = tracking_tension*0.5f;
	    	m_Spring  = m_Spring * m_Spring;
	    	m_Epsilon = epsilon;
	    	Reset();
		}
	
		/** specify spring constant and damping constant separately **/
		public void ResetSeperate(float spring_tension, float damping_tension, float epsilon=0.00001f)
		{
	    	m_Damp    = damping_tension;
	    	m_Spring  = spring_tension*0.5f;
	    	m_Spring  = m_Spring * m_Spring;
	    	m_Epsilon = epsilon;
	    	Reset();
		}
	}
	
	// ------------------------------
	
	public class C1DDampedTracker : C1DDampedTrackerBase
	{
		public C1DDampedTracker()
		{
		}
		
		/// <summary>
		/// Velocity is updated before position, so the position step already uses the new velocity.
		/// With spring 4, damp 4, value 0, target 10, velocity 0 and time 0.1, accel is 40,
		/// velocity becomes 4 and the returned value is 0.4.
		/// </summary>
		public float TrackTarget(float fValue, float target, float time)
		{
		    // calc target/spring force
		    float x = target - fValue;
		    float spring_force = x*m_Spring;
		
		    // calc damping/viscous force
		    float damper_force = m_Velocity*m_Damp;
		
		    // calc acceleration
		    float accel = spring_force - damper_force;
		
		    // update velocity
		    m_Velocity  += accel * time;
		
		    // update position
		    fValue      += m_Velocity * time;
		
		    // snap to target if close enough
		    x = Math.Abs(fValue-target);
		    // Snapping also zeroes the velocity, so the value rests on the target instead of
		    // carrying on past it at the next step.
		    if (x < m_Epsilon)
		    {
		    	fValue      = target;
		    	m_Velocity  = 0;
		    }
		
		    return fValue;
		}
		
		public void SetVelocity(float velocity)
		{
			m_Velocity = velocity;
		}
	}
	
	// ------------------------------
	
	public class C1DBoundDampedTracker : C1DDampedTrackerBase
	{
		private float m_BoundSpeed;
		public C1DBoundDampedTracker()
		{
			m_BoundSpeed = 0;
		}
		
		public void SetBoundSpeed(float speed)
		{
	    	m_BoundSpeed = speed;
		}
	
		public void SetVelocity(float velocity)
		{
	    	m_Velocity = Utility.Clamp<float>(velocity, -m_BoundSpeed, m_BoundSpeed);
		}
	
		/// <summary>
		/// Until SetBoundSpeed is called the bound is zero, so velocity clamps to zero and the
		/// value changes only by snapping within epsilon.
		/// </summary>
		public float TrackTarget(float value, float target, float time)
		{
		    // calc target/spring force
		    float x = target - value;
		    float spring_force = x*m_Spring;
		
		    // calc damping/viscous force
		    float damper_force = m_Velocity*m_Damp;
		
		    // calc acceleration
		    float accel = spring_force - damper_force;
		
		    // update velocity
		    m_Velocity  += accel * time;
		
		    // clamp to bound range
		    m_Velocity = Utility.Clamp<float>(m_Velocity, -m_BoundSpeed, m_BoundSpeed );
		
		    // update position
		    value      += m_Velocity * time;
		
		    // snap to target if close enough
		    x = Math.Abs(value-target);
		    if (x < m_Epsilon)
		    {
		        value      = target;
		        m_Velocity = 0;
		    }
		
		    return value;
		}
	}
	
	// ------------------------------
	
	public struct SABC
	{
		public float m_A;
		public float m_B;
		public float m_C;
		public SABC(float a, float b, float c)
		{
			m_A = a;
			m_B = b;
			m_C = c;
		}
	}
}
