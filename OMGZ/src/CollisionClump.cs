/*
 * A game solid is built as a set of triangles, each with its own bounding box, plus one box around
 * all of them and a circle. SetupFromPolygonRegion fills these from a polygon region.
 * SetupForRotationFrom and Rotate then keep a second clump that is rebuilt as a rotated copy of a
 * source clump. Collide first tests the two whole-clump boxes, then the triangle boxes, and only
 * then exact triangles, so most misses are rejected early. One setup method must run before Rotate
 * or Collide, because the constructor leaves the arrays null.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using HelperTypes = Nereid.HelperTypes;

namespace OMGZ
{
	public class CollisionClump
	{
		/// <summary>
		/// Shared scratch box used by Collide to hold the other clump's box moved by the offset;
		/// every call overwrites it.
		/// </summary>
		private static Nereid.CollisionBox new_clump_box = new Nereid.CollisionBox();
		
		// This class represents a solid in the game. Only one box is
		// collided for each collision clump and the player must be the one
		// moving. The stuff installed to make rolling around a gross
		// polygon shape work is strange and not entirely reliable, but
		// anything as generic as this is a hack to some extent.
		
		// THERE'S A PROBLEM:
		// If two clumps come into contact at the same time their bounding
		// boxes will be stepped when they're still inside a collision
		// clump, which means that whichever one moves first won't be able
		// to collide with the second one.
		
		public CollisionClump()
		{
			Release ();
		}
		
		public void SetupFromPolygonRegion ( HelperTypes.PolygonRegion region )
		{
			// Drops any rotation source, so a clump set up this way stands alone.
			Release ();
			
			m_CollisionCircle = new Nereid.CollisionCircle();
			m_CollisionBox = new Nereid.CollisionBox();

			m_CollisionCircle.SetX(region.m_CollisionCenterX);	
			m_CollisionCircle.SetY(region.m_CollisionCenterY);	
			m_CollisionCircle.Radius = region.m_CollisionRadius;
			
			// Integer division groups the points in threes, so leftover points are ignored; for
			// example 10 points give 3 triangles and the tenth point is unused.
			m_CollisionTriangleCount = region.m_PointCount / 3;
			
			// The overall box starts as a zero-size box at the circle centre, so the centre always
			// lies inside it even if the triangles do not reach it.
			m_CollisionBox.Top = m_CollisionCircle.Position.Y;
			m_CollisionBox.Bottom = m_CollisionCircle.Position.Y;
			m_CollisionBox.Left = m_CollisionCircle.Position.X;
			m_CollisionBox.Right = m_CollisionCircle.Position.X;
			
			
			m_CollisionTriangleBox = new Nereid.CollisionBox[m_CollisionTriangleCount];
			m_CollisionTriangle = new Nereid.CollisionTriangle[m_CollisionTriangleCount];
			
			for (int i = 0; i < m_CollisionTriangleCount; i++)
			{
				m_CollisionTriangle[i] = new Nereid.CollisionTriangle();
				m_CollisionTriangleBox[i] = new Nereid.CollisionBox();
				
				Nereid.CollisionTriangle triangle = m_CollisionTriangle[i];
				Nereid.CollisionBox box = m_CollisionTriangleBox[i];
				
				int index = i * 3;
	
				triangle.Point1 = region.m_PointArray[index];
				triangle.Point2 = region.m_PointArray[index + 1];
				triangle.Point3 = region.m_PointArray[index + 2];
				
				// Each triangle box is the min and max of its three vertices; Top takes the
				// smallest Y and Bottom the largest.
				box.Left = Nereid.Utility.Min ( Nereid.Utility.Min ( triangle.Point1.X, triangle.Point2.X ), triangle.Point3.X );
				box.Right = Nereid.Utility.Max ( Nereid.Utility.Max ( triangle.Point1.X, triangle.Point2.X ), triangle.Point3.X );
				box.Top = Nereid.Utility.Min ( Nereid.Utility.Min ( triangle.Point1.Y, triangle.Point2.Y ), triangle.Point3.Y );
				box.Bottom = Nereid.Utility.Max ( Nereid.Utility.Max ( triangle.Point1.Y, triangle.Point2.Y ), triangle.Point3.Y );
				
				// Growing the overall box by each triangle box leaves it covering every triangle.
				m_CollisionBox.Top = Nereid.Utility.Min ( m_CollisionBox.Top, box.Top );
				m_CollisionBox.Bottom = Nereid.Utility.Max ( m_CollisionBox.Bottom, box.Bottom );
				m_CollisionBox.Left = Nereid.Utility.Min ( m_CollisionBox.Left, box.Left );
				m_CollisionBox.Right = Nereid.Utility.Max ( m_CollisionBox.Right, box.Right );
			}
		}

		public void SetupForRotationFrom ( CollisionClump clump )
		{
			Release ();

			// Only the triangle count and radius are copied; the triangle points, centre and boxes
			// stay empty until Rotate fills them.
			m_CollisionTriangleCount = clump.m_CollisionTriangleCount;
			
			m_CollisionTriangleBox = new Nereid.CollisionBox[m_CollisionTriangleCount];
			m_CollisionTriangle = new Nereid.CollisionTriangle[m_CollisionTriangleCount];
			
			for (int i = 0; i < m_CollisionTriangleCount; i++)
			{
				m_CollisionTriangle[i] = new Nereid.CollisionTriangle();
				m_CollisionTriangleBox[i] = new Nereid.CollisionBox();
			}
			
			m_CollisionCircle = new Nereid.CollisionCircle();
			m_CollisionBox = new Nereid.CollisionBox();
			
			m_CollisionCircle.Radius = clump.m_CollisionCircle.Radius;
				
			// The source clump is kept so each Rotate works from its unrotated points rather than
			// from this clump's last result.
			m_RotateFrom = clump;
		}

		public void Release ()
		{
			// The circle and overall box are left in place.
			m_CollisionTriangle = null;
			m_CollisionTriangleBox = null;
			m_RotateFrom = null;
		}

		/// <summary>
		/// The angle is absolute: every call rotates the source clump's points with one sine and
		/// cosine pair, so repeated calls do not add up rotation. SetupForRotationFrom must have
		/// run, and the source must still be set up.
		/// </summary>
		public void Rotate ( float rotation )
		{
			float sin = 0.0f;
			float cos = 0.0f;

			Nereid.Utility.SinCos(rotation, ref sin, ref cos);
			
			// Starts at zero only because a ref argument must be assigned first; each RotatePoint
			// call overwrites it.
			Vector2 point = Vector2.Zero;
			
			Nereid.Utility.RotatePoint ( ref point, m_RotateFrom.m_CollisionCircle.Position, sin, cos );
			
			m_CollisionCircle.Position = point;

			// As in setup, the overall box is reseeded at the rotated centre and regrown from the
			// new triangle boxes.
			m_CollisionBox.Top = m_CollisionCircle.Position.Y;
			m_CollisionBox.Bottom = m_CollisionCircle.Position.Y;
			m_CollisionBox.Left = m_CollisionCircle.Position.X;
			m_CollisionBox.Right = m_CollisionCircle.Position.X;
			
			for ( int i = 0; i < m_CollisionTriangleCount; i++ )
			{
				Nereid.CollisionTriangle triangle = m_CollisionTriangle [ i ];
				Nereid.CollisionTriangle base_triangle = m_RotateFrom.m_CollisionTriangle [ i ];
				Nereid.CollisionBox box = m_CollisionTriangleBox [ i ];
				
				Nereid.Utility.RotatePoint ( ref point, base_triangle.Point1, sin, cos );
				triangle.Point1 = point;
			
				Nereid.Utility.RotatePoint ( ref point, base_triangle.Point2, sin, cos );
				triangle.Point2 = point;
				
				Nereid.Utility.RotatePoint ( ref point, base_triangle.Point3, sin, cos );
				triangle.Point3 = point;
				
				box.Left = Nereid.Utility.Min ( Nereid.Utility.Min ( triangle.Point1.X, triangle.Point2.X ), triangle.Point3.X );
				box.Right = Nereid.Utility.Max ( Nereid.Utility.Max ( triangle.Point1.X, triangle.Point2.X ), triangle.Point3.X );
				box.Top = Nereid.Utility.Min ( Nereid.Utility.Min ( triangle.Point1.Y, triangle.Point2.Y ), triangle.Point3.Y );
				box.Bottom = Nereid.Utility.Max ( Nereid.Utility.Max ( triangle.Point1.Y, triangle.Point2.Y ), triangle.Point3.Y );
				
				m_CollisionBox.Top = Nereid.Utility.Min ( m_CollisionBox.Top, box.Top );
				m_CollisionBox.Bottom = Nereid.Utility.Max ( m_CollisionBox.Bottom, box.Bottom );
				m_CollisionBox.Left = Nereid.Utility.Min ( m_CollisionBox.Left, box.Left );
				m_CollisionBox.Right = Nereid.Utility.Max ( m_CollisionBox.Right, box.Right );
			}
		}
		
        /// <summary>
        /// The offset moves the passed clump relative to this one. Returns true as soon as one
        /// triangle pair overlaps, false if none do.
        /// </summary>
        public bool Collide ( CollisionClump clump, Vector2 offset )
		{
			// we want the clump with the most triangles to be this
			// clump
			
			bool b1;
		    Vector2 offset_2;
		    CollisionClump this_clump = null;
		    CollisionClump that_clump = null;
		    int i, j;
		    
		    // On equal counts this clump keeps the role of the clump with more triangles.
		    b1 = ( m_CollisionTriangleCount >= clump.m_CollisionTriangleCount );
			
			if ( ! b1 )
			{
				// 180 degree rotation required
					
				offset_2.X = - offset.X;
				offset_2.Y = - offset.Y;
					
				that_clump = this;
				this_clump = clump;
			}
			else
			{
				// no rotation required
				
				offset_2.X = offset.X;
				offset_2.Y = offset.Y;
					
				that_clump = clump;
				this_clump = this;
			}
				
			// Moves the other clump's overall box by the offset once, so it can be tested against
			// the fixed clump without changing the other clump.
			new_clump_box.Left = that_clump.m_CollisionBox.Left + offset_2.X;
			new_clump_box.Right = that_clump.m_CollisionBox.Right + offset_2.X;
			new_clump_box.Top = that_clump.m_CollisionBox.Top + offset_2.Y;
			new_clump_box.Bottom = that_clump.m_CollisionBox.Bottom + offset_2.Y;
			
			b1 = Nereid.Collision.Collide ( ref new_clump_box, ref this_clump.m_CollisionBox );
			
			// If the overall boxes do not touch, no triangle can, so the triangle loops are
			// skipped.
			if ( ! b1 )
				return false;

			
			for ( i = 0; i < this_clump.m_CollisionTriangleCount; i++ )
			{
				// The Collide results are negated, so b1 is false when the boxes do overlap; the
				// inner test runs only for overlapping pairs.
				b1 = ! Nereid.Collision.Collide ( ref new_clump_box, ref this_clump.m_CollisionTriangleBox [ i ] );
				
				if ( ! b1 )
				{
					for ( j = 0; j < that_clump.m_CollisionTriangleCount; j++ )
					{
						// The cheap box test with offset screens each triangle pair before the
						// exact triangle test.
						b1 = ! Nereid.Collision.Collide ( ref that_clump.m_CollisionTriangleBox [ j ], offset_2, 
							ref this_clump.m_CollisionTriangleBox [ i ] );
						
						if ( ! b1 )
						{
							b1 = ! Nereid.Collision.Collide ( ref that_clump.m_CollisionTriangle [ j ], offset_2,
								ref this_clump.m_CollisionTriangle [ i ] );
							
							if ( ! b1 )
							{
								return true;							
							}
						}
					}
				}
			}
		
			return false;
		}

		private Nereid.CollisionCircle GetCollisionCircle ()
		{
			return m_CollisionCircle;
		}
		
		/// <summary>
		/// Sets the length of both triangle arrays and the number of loop passes in Rotate and
		/// Collide.
		/// </summary>
		int m_CollisionTriangleCount;
		Nereid.CollisionBox m_CollisionBox;
		Nereid.CollisionCircle m_CollisionCircle;
		Nereid.CollisionBox [] m_CollisionTriangleBox;
		Nereid.CollisionTriangle [] m_CollisionTriangle;
		/// <summary>
		/// Set only by SetupForRotationFrom; Rotate reads the source's circle and triangles through
		/// it.
		/// </summary>
		CollisionClump m_RotateFrom;
	}
}
