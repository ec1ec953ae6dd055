/*
 * Defines the interleaved vertex layouts used by the renderers and loads a mesh from a binary bank
 * into one of them. Initialise reads a header and per-vertex records into VertexPTC entries,
 * uploads them to a GPU vertex buffer with a sequential index list, and chooses a fan or strip
 * draw mode from the stored buffer type. The mesh can then be drawn directly with Render, or
 * regrouped into quads and appended to a SpriteBatcher with Batch. The texture is not read from
 * the data: a caller assigns Texture, and TextureID exposes the ID that was read.
 */
using System;
using System.IO;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Nereid
{ 
    /// <summary>
    /// The field order is the memory layout the vertex buffer streams depend on: UV at float 0,
    /// position at float 2 and colour at float 5, nine floats in all. Reordering the fields breaks
    /// the byte offsets used with this struct.
    /// </summary>
    public struct VertexPTC
    {
        public float tx;
        public float ty;
        public float px;
        public float py;
        public float pz;
        public float cr;
        public float cg;
        public float cb;
        public float ca;

        public static void SetPosition(ref VertexPTC v, float x, float y, float z = 0.0f)
        {
            v.px = x;
            v.py = y;
            v.pz = z;
        }

        public static void SetUVs(ref VertexPTC v, float x, float y)
        {
            v.tx = x;
            v.ty = y;
        }

        public static void SetColour(ref VertexPTC v, float r, float g, float b, float a)
        {
            v.cr = r;
            v.cg = g;
            v.cb = b;
            v.ca = a;
        }
    }

    /// <summary>
    /// Has the same first five fields in the same order as VertexPTC, with no colour.
    /// </summary>
    public struct VertexPT
    {
        public float tx;
        public float ty;
        public float px;
        public float py;
        public float pz;

        public static void SetPosition(ref VertexPT v, float x, float y, float z = 0.0f)
        {
            v.px = x;
            v.py = y;
            v.pz = z;
        }

        public static void SetUVs(ref VertexPT v, float x, float y)
        {
            v.tx = x;
            v.ty = y;
        }
    }
    
    public class VertexDescriptor
    {
        BufferType m_bufferType;
        SupportedFormat m_vertexFormat;
        DrawMode m_drawMode;

        int m_iVertexCount;
        int m_iTextureID;

        VertexPTC[] m_Vertices;
        VertexBuffer m_VertexBuffer;
        ushort[] m_IndexBuffer;
        Texture2D m_texture;

        public VertexDescriptor()
        {
            m_bufferType = BufferType.TRIANGLE_STRIP;
            m_drawMode = DrawMode.TriangleFan;

            m_iVertexCount = 0;
            m_IndexBuffer = null;
			m_VertexBuffer = null;
            m_Vertices = null;
            m_texture = null;
        }

        /// <summary>
        /// Reads, in order: buffer type, vertex count and format flags as 32-bit integers; a
        /// texture ID only when the UV flag is set; one packed colour shared by all vertices only
        /// when the Colour flag is clear. It then reads, for each vertex, the UV pair if flagged,
        /// the packed colour if flagged, and x, y, z. Fields carry no tags, so the data must follow
        /// this exact order.
        /// </summary>
        public void Initialise(BinaryReader bankData)
        {
            m_bufferType = (BufferType)bankData.ReadInt32();
            m_iVertexCount = bankData.ReadInt32();
            m_vertexFormat = (SupportedFormat)bankData.ReadInt32();

            m_VertexBuffer = new VertexBuffer(m_iVertexCount, m_iVertexCount,
                VertexFormat.Float3,
                VertexFormat.Float2,
                VertexFormat.Float4);

            // Starts as opaque white and is replaced by the shared colour when there is no
            // per-vertex colour.
            Vector4 vColour = new Vector4(1.0f);
            m_Vertices = new VertexPTC[m_iVertexCount];

            if ((m_vertexFormat & SupportedFormat.UV) != (SupportedFormat)0)
            {
                m_iTextureID = bankData.ReadInt32();
            }

            if ((m_vertexFormat & SupportedFormat.Colour) == (SupportedFormat)0)
            {
                // No per vertex colour
                uint colour = bankData.ReadUInt32();
                // Bytes are taken from low to high as R, G, B, A and scaled to 0..1; 0xFF0000FF
                // gives R = 1, G = 0, B = 0, A = 1.
                vColour.R = (int)(colour & 0xff);
                vColour.G = (int)((colour & 0xff00) >> 8);
                vColour.B = (int)((colour & 0xff0000) >> 16);
                vColour.A = (int)((colour & 0xff000000) >> 24);
				vColour /= 255.0f;
            }
            
			for(int iVertex = 0; iVertex < m_iVertexCount; ++iVertex)
			{
                // Without the UV flag, tx and ty keep the zero values of the new array.
                if ((m_vertexFormat & SupportedFormat.UV) != (SupportedFormat)0)
                {
                    m_Vertices[iVertex].tx = bankData.ReadSingle();
                    m_Vertices[iVertex].ty = bankData.ReadSingle();
                }

                if ((m_vertexFormat & SupportedFormat.Colour) != (SupportedFormat)0)
                {
                    uint colour = bankData.ReadUInt32();
                    m_Vertices[iVertex].cr = (int)(colour & 0xff) / 255.0f;
                    m_Vertices[iVertex].cg = (int)((colour & 0xff00) >> 8) / 255.0f;
                    m_Vertices[iVertex].cb = (int)((colour & 0xff0000) >> 16) / 255.0f;
                    m_Vertices[iVertex].ca = (int)((colour & 0xff000000) >> 24) / 255.0f;
                }
                else
                {
					m_Vertices[iVertex].cr = vColour.R;
					m_Vertices[iVertex].cg = vColour.G;
					m_Vertices[iVertex].cb = vColour.B;
					m_Vertices[iVertex].ca = vColour.A;
                }

                m_Vertices[iVertex].px = bankData.ReadSingle();
                m_Vertices[iVertex].py = bankData.ReadSingle();
                m_Vertices[iVertex].pz = bankData.ReadSingle();
			}

            // Assign the indexes
            m_IndexBuffer = new ushort[m_iVertexCount];
            for (ushort iVertex = 0; iVertex < m_iVertexCount; ++iVertex)
            {
                m_IndexBuffer[iVertex] = iVertex;
            }

            // Any other buffer type leaves m_drawMode as it was, which after construction is
            // TriangleFan.
            switch (m_bufferType)
            {
                case BufferType.TRIANGLE_FAN:
                    {
                        m_drawMode = DrawMode.TriangleFan;
                        break;
                    }

                case BufferType.TRIANGLE_STRIP:
                    {
                        m_drawMode = DrawMode.TriangleStrip;
                        break;
                    }
            }

            int stride = sizeof(float) * 9;

            m_VertexBuffer.SetVertices(0, m_Vertices, sizeof(float) * 2, stride);
            m_VertexBuffer.SetVertices(1, m_Vertices, 0, stride);
            m_VertexBuffer.SetVertices(2, m_Vertices, sizeof(float) * 5, stride);
            m_VertexBuffer.SetIndices(m_IndexBuffer);
        }

        public void Render()
        {
            // m_texture stays null until a caller assigns Texture.
            Graphics.SetTexture(m_texture);
            Graphics.GetContext().SetVertexBuffer(0, m_VertexBuffer);
            Graphics.GetContext().DrawArrays(m_drawMode, 0, m_iVertexCount);
        }

        public void Batch(SpriteBatcher sb, ref Vector2 position)
        {
            // Vertices are taken four at a time in the order 3, 0, 2, 1. Through the batcher's
            // index layout, each quad becomes triangles (3, 0, 2) and (1, 2, 0).
            int iOverflow = m_iVertexCount % 4;
            for (int iVert = 0; iVert < m_iVertexCount - iOverflow; iVert += 4)
            {
                sb.AddToBatch(ref m_Vertices[iVert + 3], ref m_Vertices[iVert],
                              ref m_Vertices[iVert + 2], ref m_Vertices[iVert + 1],
                              ref position);
            }

            // Process any remaining vertexes
            if (iOverflow > 0)
            {
                // An odd count is only reported, and the last group is still added.
                if ((iOverflow % 2) != 0)
                {
                    Console.WriteLine("Odd number of verts in sprite: " + m_iVertexCount);
                }

                // The last group reuses the final four vertices and overlaps the previous group.
                // With six vertices the loop adds 0 to 3, and this call adds 5, 2, 4, 3. The Min
                // calls clamp the indices when there are fewer than four vertices.
                int iVert = Math.Max(m_iVertexCount - 4, 0);
                sb.AddToBatch(ref m_Vertices[Math.Min(iVert + 3, m_iVertexCount - 1)], ref m_Vertices[iVert],
                          ref m_Vertices[Math.Min(iVert + 2, m_iVertexCount - 1)], ref m_Vertices[iVert + 1],
                          ref position);
            }
        }

        /// <summary>
        /// Set from the data only when the UV flag was present; otherwise it keeps 0 or its earlier
        /// value.
        /// </summary>
        public int TextureID
        {
            get { return m_iTextureID; }
        }

        public Texture2D Texture
        {
            get { return m_texture; }
            set { m_texture = value; }
        }
    }
}
