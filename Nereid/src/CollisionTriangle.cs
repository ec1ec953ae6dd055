/*
 * Mutable triangle of three points, all at the origin at construction. Collision reads the points
 * through the GetXY methods, which return the same values as the Point properties.
 */
using Sce.PlayStation.Core;

namespace Nereid
{
	public class CollisionTriangle
	{
		private Vector2 m_v2Point1;
		private Vector2 m_v2Point2;
		private Vector2 m_v2Point3;
		
		public CollisionTriangle ()
		{
			m_v2Point1 = new Vector2(0.0f, 0.0f);
			m_v2Point2 = new Vector2(0.0f, 0.0f);
			m_v2Point3 = new Vector2(0.0f, 0.0f);
		}

		/// <summary>
		/// Shifts the stored point in place; Collision applies these offsets to a copied triangle
		/// so the caller's points stay where they are.
		/// </summary>
		public void OffsetPoint1(Vector2 v2Offset) {
			m_v2Point1 += v2Offset;
		}
		
		public void OffsetPoint2(Vector2 v2Offset) {
			m_v2Point2 += v2Offset;
		}
		
		public void OffsetPoint3(Vector2 v2Offset) {
			m_v2Point3 += v2Offset;
		}
		
		
		public Vector2 GetXY1() {
			return m_v2Point1;
		}
		
		public Vector2 GetXY2() {
			return m_v2Point2;
		}
		
		public Vector2 GetXY3() {
			return m_v2Point3;
		}
		
		public Vector2 Point1
		{
			get { return m_v2Point1; }
			set { m_v2Point1 = value; }
		}
		
		public Vector2 Point2
		{
			get { return m_v2Point2; }
			set { m_v2Point2 = value; }
		}
		
		public Vector2 Point3
		{
			get { return m_v2Point3; }
			set { m_v2Point3 = value; }
		}
	}
}
