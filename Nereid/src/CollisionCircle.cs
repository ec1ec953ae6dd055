/*
 * Mutable circle made of a centre point and a radius, both zero at construction, which Collision
 * tests against other circles.
 */
using Sce.PlayStation.Core;

namespace Nereid
{
	public class CollisionCircle
	{
		private Vector2 m_v2Position;
		private float m_fRadius;
		
		public CollisionCircle ()
		{
			m_fRadius = 0.0f;
			m_v2Position = new Vector2(0.0f, 0.0f);
		}
		
		public void Setup(float fX, float fY, float fRadius) {
			m_v2Position.X = fX;
			m_v2Position.Y = fY;
			m_fRadius = fRadius;
		}
		
		public float Radius {
			get { return this.m_fRadius; }
			set { this.m_fRadius = value; }
		}
		
		/// <summary>
		/// The getter returns a copy of the struct, so a single coordinate is changed with SetX or
		/// SetY rather than through Position.
		/// </summary>
		public Vector2 Position
		{
			get { return m_v2Position; }
			set { m_v2Position = value; }
		}
		
		public void SetX(float x)
		{
			m_v2Position.X = x;
		}

		public void SetY(float y)
		{
			m_v2Position.Y = y;
		}
	}
}
