/*
 * Overlap tests between pairs of collision shapes. Boxes are compared edge against edge, circles
 * by squared centre distance, and triangles by the separating-axis method through ProjectPolygon
 * and IntervalDistance. The offset overloads copy the left shape into a static scratch shape,
 * shift that copy and pass it to the plain test, so the caller's shape never moves.
 */
using System;
using Sce.PlayStation.Core;

namespace Nereid
{
	public static class Collision
	{
		/// <summary>
		/// Boxes overlap unless one lies wholly past an edge of the other. The tests are strict, so
		/// boxes that only share an edge count as colliding. Top is assumed not to exceed Bottom.
		/// </summary>
		public static bool Collide(
			ref CollisionBox leftBox, ref CollisionBox rightBox)
		{
			if ((rightBox.Left > leftBox.Right)
				|| (rightBox.Right < leftBox.Left)
				|| (rightBox.Bottom < leftBox.Top)
				|| (rightBox.Top > leftBox.Bottom))
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Scratch triangle reused by every offset call to avoid allocating; its points are
		/// overwritten each time.
		/// </summary>
		private static CollisionTriangle new_tri = new CollisionTriangle();
		public static bool Collide(ref CollisionTriangle left, Vector2 offset, ref CollisionTriangle right)
		{
			new_tri.Point1 = left.Point1;
			new_tri.Point2 = left.Point2;
			new_tri.Point3 = left.Point3;
			
			new_tri.OffsetPoint1(offset);
			new_tri.OffsetPoint2(offset);
			new_tri.OffsetPoint3(offset);
			
			return Collide(ref new_tri, ref right);
		}
		
		private static CollisionBox new_left = new CollisionBox();
		public static bool Collide(
			ref CollisionBox left, Vector2 left_offset, ref CollisionBox right)
		{
			new_left.Left = left.Left + left_offset.X;
			new_left.Right = left.Right + left_offset.X;
			new_left.Top = left.Top + left_offset.Y;
			new_left.Bottom = left.Bottom + left_offset.Y;
			
			return Collide(ref new_left, ref right);
		}
		
		static Vector2[] edge = new Vector2[6];
		/// <summary>
		/// Each of the six edge normals is tried as an axis, and a single axis with a gap between
		/// the projected intervals proves there is no overlap. Triangles that merely touch give a
		/// distance of zero and count as colliding.
		/// </summary>
		public static bool Collide(ref CollisionTriangle left, ref CollisionTriangle right)
		{
			Utility.Vector2Sub(ref edge[0], left.GetXY2(), left.GetXY1());
			Utility.Vector2Sub(ref edge[1], left.GetXY3(), left.GetXY2());
			Utility.Vector2Sub(ref edge[2], left.GetXY1(), left.GetXY3());
			
			Utility.Vector2Sub(ref edge[3], right.GetXY2(), right.GetXY1());
			Utility.Vector2Sub(ref edge[4], right.GetXY3(), right.GetXY2());
			Utility.Vector2Sub(ref edge[5], right.GetXY1(), right.GetXY3());

			for (int e=0; e < 6; ++e)
			{				
				Vector2 axis;
				axis.X = -edge[e].Y;
				axis.Y = edge[e].X;
				axis = axis.Normalize();
				
				float lMinProjection = 0,
					  lMaxProjection = 0,
					  rMinProjection = 0,
					  rMaxProjection = 0;
				
				ProjectPolygon(ref axis, left, ref lMinProjection, ref lMaxProjection);
				ProjectPolygon(ref axis, right, ref rMinProjection, ref rMaxProjection);
				
				if (IntervalDistance(lMinProjection, lMaxProjection, rMinProjection, rMaxProjection) > 0.0f) {
					return false;
				}
			}
			
			return true;
		}
		
		public static bool Collide(ref CollisionCircle left, ref CollisionCircle right)
		{
			float sum_r = left.Radius + right.Radius;
			float dist_x = left.Position.X - right.Position.X;
			float dist_y = left.Position.Y - right.Position.Y;
			
			float dist_squared = dist_x * dist_x + dist_y * dist_y;
			float sum_r_squared = sum_r * sum_r;
			
			// Comparing squares avoids a square root. The test is strict: radii 1 and 2 with
			// centres exactly 3 apart give 9 < 9, which is false, so touching circles do not
			// collide.
			if (dist_squared < sum_r_squared) {
				return true;	
			}
			
			return false;
		}
		
		public static void ProjectPolygon(ref Vector2 axis, CollisionTriangle polygon, ref float min, ref float max)
		{
			float dotProduct = Vector2.Dot(axis,polygon.GetXY1());
			min = max = dotProduct;
			
			dotProduct = Vector2.Dot(axis,polygon.GetXY2());
			min = Math.Min(dotProduct, min);
			max = Math.Max(dotProduct, max);
			
			dotProduct = Vector2.Dot(axis,polygon.GetXY3());
			min = Math.Min(dotProduct, min);
			max = Math.Max(dotProduct, max);
		}
		
		/// <summary>
		/// Positive when the intervals are apart, zero when they touch, negative when they overlap;
		/// A = [0,2] and B = [3,5] give 3 - 2 = 1.
		/// </summary>
		public static float IntervalDistance(float minA, float maxA, float minB, float maxB) {
			if (minA < minB) {
				return minB - maxA;
			} else {
				return minA - maxB;
			}
		}
	}
}
