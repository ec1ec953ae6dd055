using System;
using Sce.PlayStation.Core;

namespace Nereid
{
    /// <summary>
    /// This represents a single particle (quad of 3)
    /// </summary>
    public class Particle
    {
        /// <summary>
        /// Shared by all particles and added only while writing vertices; stored positions never
        /// include it.
        /// </summary>
        private static Vector2 m_GlobalRenderOffset = new Vector2(0.0f, 0.0f);

        private long m_Texture;			// Holds texture frame index
        private float m_TimeToLive;		// Holds particle time to live
        private Nodule<Particle> m_AttachNode;	// Linked list

        private Vector4 m_Position;		// Holds position (xy), rotation (z) and size (w)
        private Vector4 m_PositionDelta;	// Holds speed
        private Vector4 m_PositionDamp;		// Holds damping factor
        private Vector4 m_Colour;		// Holds RGBA
        private Vector4 m_ColourDelta;		// Holds incremental change
        private Vector2[] m_VertexPoints;	// Holds points for quad
        /// <summary>
        /// 13 frames of 3 UVs. m_Texture selects the frame and must be 0 to 12, or Render throws.
        /// UVs outside 0 to 1 rely on the texture's wrap mode.
        /// </summary>
        private Vector2[,] m_UVPoints;		// Holds UV coordinates for each point of each frame

        private static Vector4 PURE_WHITE = new Vector4(1.0f);
		private static Vector4 PURE_BLACK = new Vector4(0.0f);

        /// <summary>
        /// Constructor for a particle.
        /// </summary>
        public Particle()
        {
            // Hardwire the vertex points for all particles
            m_VertexPoints = new Vector2[] { new Vector2(-1.5f, 0.5f), new Vector2(0.0f, -1.0f), new Vector2(1.5f, 0.5f), new Vector2(-1.0f, 1.5f), new Vector2(0.0f, -1.5f), new Vector2(1.0f, 1.5f) };

            // Hardwire a UV set for each texture frame (13 frames total)
            m_UVPoints = new Vector2[,] { { new Vector2(-0.25f, 0.25f), new Vector2(0.125f, -0.125f), new Vector2(0.5f, 0.25f) },
                                          { new Vector2(0.25f, 0.25f), new Vector2(0.625f, -0.125f), new Vector2(1.0f, 0.25f) },
                                          { new Vector2(0.0f, 0.5f), new Vector2(0.375f, 0.125f), new Vector2(0.75f, 0.5f) }, 
                                          { new Vector2(0.5f, 0.5f), new Vector2(0.875f, 0.125f), new Vector2(1.25f, 0.5f) },
                                          { new Vector2(-0.25f, 0.75f), new Vector2(0.125f, 0.325f), new Vector2(0.5f, 0.75f) }, 
                                          { new Vector2(0.25f, 0.75f), new Vector2(0.625f, 0.325f), new Vector2(1.0f, 0.75f) },
                                          { new Vector2(0.0f, 1.0f), new Vector2(0.375f, 0.625f), new Vector2(0.75f, 1.0f) }, 
                                          { new Vector2(0.5f, 1.0f), new Vector2(0.875f, 0.625f), new Vector2(1.25f, 1.0f) },
                                          { new Vector2(-0.5f, 0.5f), new Vector2(0.25f, -0.250f), new Vector2(1.0f, 0.5f) }, 
                                          { new Vector2(0.0f, 1.0f), new Vector2(0.75f, 0.25f), new Vector2(1.5f, 1.0f) }, 
                                          { new Vector2(-1.0f, 1.0f), new Vector2(0.5f, -0.5f), new Vector2(1.0f, 1.0f) },
                                          { new Vector2(0, 1.0f), new Vector2(0.5f, -0.5f), new Vector2(1.0f, 1.0f) },
                                          { new Vector2(-0.75f, 0.75f), new Vector2(0.375f, -0.375f), new Vector2(1.5f, 0.75f) } };

            m_TimeToLive = 0.0f;
            m_Texture = 0;

            // Each particle owns one node for its whole life and reuses it across pool cycles.
            m_AttachNode = new Nodule<Particle>(this);

            m_Position = Vector4.Zero;
            m_PositionDelta = Vector4.Zero;
            m_PositionDamp = Vector4.Zero;
            m_Colour = Vector4.Zero;
            m_ColourDelta = Vector4.Zero;
        }

        /// <summary>
        /// Updates particle movement
        /// </summary>
        /// <param name="time">Elapsed time</param>
        public void Update(float time)
        {
            m_TimeToLive -= time;

            Vector4 offset = Vector4.Zero;
            // All four components advance, including rotation and size. For example, delta X 10
            // with time 0.5 moves X by 5.
            Utility.Vector4Scale(ref offset, ref m_PositionDelta, time);
            // Position moves with the speed before damping. The damping step then multiplies the
            // speed once per call, not scaled by time: damp 0.9 over two calls leaves 0.81. The
            // constructor sets damp to zero, so unless it is set, speed drops to zero after the
            // first Update.
            Utility.Vector4Add(ref m_Position, ref m_Position, ref offset);

            // Emulate friction to slow down movement
            Utility.Vector4Multiply(ref m_PositionDelta, ref m_PositionDelta, ref m_PositionDamp);

            // The colour accumulates without limit; clamping happens only in Render.
            Utility.Vector4Scale(ref offset, ref m_ColourDelta, time);
            Utility.Vector4Add(ref m_Colour, ref m_Colour, ref offset);
        }

        /// <summary>
        /// Renders the particle's verts (3) into the vertex buffer. The
        /// colour is clamped to within 0.0f and 1.0f and the points are
        /// scaled by the particle size and rotated by its rotation.
        /// </summary>
        /// <param name="verts">Points to the vertex buffer</param>
        /// <param name="iIndex">Index to start replacing verts</param>
        public void Render(ref VertexPTC[] verts, int iIndex, float z)
        {
            // Writes verts[iIndex] through verts[iIndex + 2], so the caller must leave three slots
            // free.
            int index = iIndex;
            int a = 0;

            // Process Colour
            Vector4 vColour = new Vector4(1.0f);
            // Clamps each channel to 0 to 1. For example, (1.2, 0.5, -0.1, 1) becomes (1, 0.5, 0,
            // 1).
            Utility.Vector4Min(ref vColour, ref m_Colour, ref PURE_WHITE);
            Utility.Vector4Max(ref vColour, ref vColour, ref PURE_BLACK);

            // Create the rotation axes
            Vector2 a1 = new Vector2(0.0f);
            Vector2 a2 = new Vector2(0.0f);
            // If a2 receives (sin, cos) of the rotation, the sums below give x·cos − y·sin and
            // x·sin + y·cos, a 2D rotation of the scaled point.
            Utility.SinCos(m_Position.Z, ref a2.X, ref a2.Y);
            a1.X = a2.Y;
            a1.Y = -a2.X;

            // Assign vertex data
            Vector2 r = new Vector2();            
            Vector2 v1 = new Vector2();
            Vector2 v2 = new Vector2();

            // i counts down from 3 to 1, so 3 - i selects UV columns 0, 1, 2 in step with a.
            for (int i = 3; i > 0; --i)
            {
                // Scales by the size in W. For example, size 4 turns (-1.5, 0.5) into (-6, 2).
                Utility.Vector2Scale(ref r, ref m_VertexPoints[a], m_Position.W);
                Utility.Vector2Multiply(ref v1, ref r, ref a1);
                Utility.Vector2Multiply(ref v2, ref r, ref a2);

                VertexPTC.SetPosition(ref verts[index], v1.X + v1.Y + m_Position.X + m_GlobalRenderOffset.X, v2.X + v2.Y + m_Position.Y + m_GlobalRenderOffset.Y, z);
                VertexPTC.SetColour(ref verts[index], vColour.R, vColour.G, vColour.B, vColour.A);
                VertexPTC.SetUVs(ref verts[index], m_UVPoints[m_Texture, 3 - i].X, m_UVPoints[m_Texture, 3 - i].Y);

                ++index;
                ++a;
            }
        }

        /// <summary>
        /// Sets the particle position and rotation
        /// </summary>
        /// <param name="x">X in pixels</param>
        /// <param name="y">Y in pixels</param>
        /// <param name="z">Rotation in radians</param>
        /// <param name="w">Size in pixels</param>
        public void SetPosition(float x, float y, float z, float w)
        {
            Utility.Vector4Set(ref m_Position, x, y, z, w);
        }

        /// <summary>
        /// Sets the deltas between each iteration.
        /// </summary>
        /// <param name="x">X deltas per second</param>
        /// <param name="y">Y deltas per second</param>
        /// <param name="z">Rotation deltas per second</param>
        /// <param name="w">Size deltas per second</param>
        public void SetPositionDelta(float x, float y, float z, float w)
        {
            Utility.Vector4Set(ref m_PositionDelta, x, y, z, w);
        }

        /// <summary>
        /// Sets the deltas between each iteration.
        /// </summary>
        /// <param name="x">X damping per second</param>
        /// <param name="y">Y damping per second</param>
        /// <param name="z">Rotation damping per second</param>
        /// <param name="w">Size damping per second</param>
        public void SetPositionDamp(float x, float y, float z, float w)
        {
            Utility.Vector4Set(ref m_PositionDamp, x, y, z, w);
        }

        /// <summary>
        /// Sets the particle colour
        /// </summary>
        /// <param name="x">Red  0.0f to 1.0f</param>
        /// <param name="y">Green  0.0f to 1.0f</param>
        /// <param name="z">Blue  0.0f to 1.0f</param>
        /// <param name="w">Alpha  0.0f to 1.0f</param>
        public void SetColour(float x, float y, float z, float w)
        {
            Utility.Vector4Set(ref m_Colour, x, y, z, w);
        }

        /// <summary>
        /// Sets the colour deltas (feed back) between each iteration.
        /// </summary>
        /// <param name="x">Red  delta</param>
        /// <param name="y">Green  delta</param>
        /// <param name="z">Blue  delta</param>
        /// <param name="w">Alpha  delta</param>
        public void SetColourDelta(float x, float y, float z, float w)
        {
            Utility.Vector4Set(ref m_ColourDelta, x, y, z, w);
        }

        /// <summary>
        /// Sets the time to live, before the particle is removed
        /// and returned to the free pool.
        /// </summary>
        /// <param name="time">Time in ms</param>
        public void SetTimeToLive(float time)
        {
            m_TimeToLive = time;
        }

        /// <summary>
        /// Sets the texture
        /// </summary>
        /// <param name="texture">Texture ID</param>
        public void SetTexture(long texture)
        {
            m_Texture = texture;
        }

        /// <summary>
        /// Set the render offset to add to the particles on rendering.
        /// </summary>
        /// <param name="x">Offset in x</param>
        /// <param name="y">Offset in y</param>
        public static void SetGlobalRenderOffset(float x, float y)
        {
            // Takes effect on the next Render; vertices already written keep the old offset.
            m_GlobalRenderOffset.X = x;
            m_GlobalRenderOffset.Y = y;
        }

        /// <summary>
        /// Applies force to the particle causing immediate change in speed.
        /// </summary>
        /// <param name="x">Speed in x px/s</param>
        /// <param name="y">Speed in y px/s</param>
        public void ApplyForce(float x, float y)
        {
            // Adds to the speed directly. Later Updates damp this addition along with the rest.
            m_PositionDelta.X += x;
            m_PositionDelta.Y += y;
        }

        /// <summary>
        /// Allows the addition of speed to only the y axis.
        /// </summary>
        /// <param name="y">Speed in y px/s</param>
        public void ApplyYForce(float y)
        {
            m_PositionDelta.Y += y;
        }

        /// <summary>
        /// Indicates whether the particle has expired.
        /// </summary>
        /// <returns>True if the particle has expired</returns>
        public bool HasExpired()
        {
            // Strictly below zero, so a particle whose time is exactly 0 survives one more update.
            return (m_TimeToLive < 0.0f);
        }

        /// <summary>
        /// Retrieves the attach node
        /// </summary>
        /// <returns>Pointer to the attach node</returns>
        public Nodule<Particle> GetAttachNode()
        {
            // The same node for the particle's lifetime. List membership is tracked through it.
            return m_AttachNode;
        }
    }
}
