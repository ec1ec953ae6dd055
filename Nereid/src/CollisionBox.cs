/*
 * Mutable axis-aligned rectangle stored as four edge coordinates, all zero at construction;
 * Collision reads the edges and expects Top not to exceed Bottom.
 */
namespace Nereid
{
	public class CollisionBox
	{
		private float m_fLeft;
		private float m_fRight;
		private float m_fTop;
		private float m_fBottom;
		
		public CollisionBox ()
		{
			m_fLeft = m_fRight = m_fTop = m_fBottom = 0.0f;
		}
		
		public float Left
		{
			get { return m_fLeft; }
			set { m_fLeft = value; }
		}
		
		public float Right
		{
			get { return m_fRight; }
			set { m_fRight = value; }
		}
		
		public float Top
		{
			get { return m_fTop; }
			set { m_fTop = value; }
		}
		
		public float Bottom
		{
			get { return m_fBottom; }
			set { m_fBottom = value; }
		}
	}
}
