/*
 * Collects textured, coloured vertices into one fixed-size vertex buffer so that many sprites
 * sharing a texture can be drawn in a single call. A caller starts with StartBatch, appends
 * vertices or four-vertex quads with AddToBatch, then calls RenderBatch, which uploads the vertex
 * array and draws every slot filled so far. Each quad takes six slots so it lines up with the
 * index pattern built in the constructor. RenderIndex can later redraw one slice of the uploaded
 * buffer, using a slot number read from BatchIndex before that quad was added.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Nereid
{
    public class SpriteBatcher
    {
        private int m_iVertIndex;
        private int m_iBatchSize;
        private VertexPTC[] m_Vertices;
        private ushort[] m_IndexBuffer;
        private VertexBuffer m_VertexBuffer;
        private Texture2D m_Texture;

        public SpriteBatcher(int iNumVerts)
        {
            m_iBatchSize = iNumVerts;
            m_iVertIndex = 0;

            m_Vertices = new VertexPTC[iNumVerts];

            // Generate tri layout 0, 1, 2, 3, 2, 1
            m_IndexBuffer = new ushort[iNumVerts];
            // Each group of six index slots refers to its own four vertices as triangles (0, 1, 2)
            // and (3, 2, 1), which share the edge between vertices 1 and 2; the group starting at
            // 6 holds 6, 7, 8, 9, 8, 7.
            for (ushort iIndex = 0; iIndex < iNumVerts; iIndex = (ushort)(iIndex + 6))
            {
                m_IndexBuffer[iIndex] = iIndex;
                m_IndexBuffer[iIndex + 1] = (ushort)(iIndex + 1);
                m_IndexBuffer[iIndex + 2] = (ushort)(iIndex + 2);
                m_IndexBuffer[iIndex + 3] = (ushort)(iIndex + 3);
                m_IndexBuffer[iIndex + 4] = (ushort)(iIndex + 2);
                m_IndexBuffer[iIndex + 5] = (ushort)(iIndex + 1);
            }

            m_VertexBuffer = new VertexBuffer(m_iBatchSize, m_iBatchSize, 
                VertexFormat.Float3,
                VertexFormat.Float2,
                VertexFormat.Float4);
            m_VertexBuffer.SetIndices(m_IndexBuffer);
            m_Texture = null;
        }

        public void StartBatch(Texture2D texture)
        {
            // Only the write position is reset; old vertex data stays in the array until new
            // vertices overwrite it.
            m_iVertIndex = 0;
            m_Texture = texture;
        }

        public void FinaliseBatch()
        {
            // VertexPTC holds nine floats ordered UV, position, colour, so UVs start at byte 0,
            // position 8 bytes in and colour 20 bytes in, each with a 36-byte stride.
            int stride = sizeof(float) * 9;

            m_VertexBuffer.SetVertices(0, m_Vertices, sizeof(float) * 2, stride);
            m_VertexBuffer.SetVertices(1, m_Vertices, 0, stride);
            m_VertexBuffer.SetVertices(2, m_Vertices, sizeof(float) * 5, stride);
        }

        public void AddToBatch(ref VertexPTC vert)
        {
            // Position is written with the default z of 0, so the source vertex's z is not copied.
            VertexPTC.SetPosition(ref m_Vertices[m_iVertIndex], vert.px, vert.py);
            VertexPTC.SetUVs(ref m_Vertices[m_iVertIndex], vert.tx, vert.ty);
            VertexPTC.SetColour(ref m_Vertices[m_iVertIndex], vert.cr, vert.cg, vert.cb, vert.ca);
            m_iVertIndex++;
        }

        public void AddToBatch(ref VertexPTC vert, ref Vector2 pos)
        {
            VertexPTC.SetPosition(ref m_Vertices[m_iVertIndex], vert.px + pos.X, vert.py + pos.Y);
            VertexPTC.SetUVs(ref m_Vertices[m_iVertIndex], vert.tx, vert.ty);
            VertexPTC.SetColour(ref m_Vertices[m_iVertIndex], vert.cr, vert.cg, vert.cb, vert.ca);
            m_iVertIndex++;
        }

        public void AddToBatch(ref VertexPTC vert1, ref VertexPTC vert2, ref VertexPTC vert3, ref VertexPTC vert4)
        {
            Vector2 v = new Vector2(0.0f);
            this.AddToBatch(ref vert1, ref vert2, ref vert3, ref vert4, ref v);
        }

        public void AddToBatch(ref VertexPTC vert1, ref VertexPTC vert2, ref VertexPTC vert3, ref VertexPTC vert4, ref Vector2 pos)
        {
            VertexPTC.SetPosition(ref m_Vertices[m_iVertIndex], vert1.px + pos.X, vert1.py + pos.Y);
            VertexPTC.SetUVs(ref m_Vertices[m_iVertIndex], vert1.tx, vert1.ty);
            VertexPTC.SetColour(ref m_Vertices[m_iVertIndex], vert1.cr, vert1.cg, vert1.cb, vert1.ca);
            m_iVertIndex++;

            VertexPTC.SetPosition(ref m_Vertices[m_iVertIndex], vert2.px + pos.X, vert2.py + pos.Y);
            VertexPTC.SetUVs(ref m_Vertices[m_iVertIndex], vert2.tx, vert2.ty);
            VertexPTC.SetColour(ref m_Vertices[m_iVertIndex], vert2.cr, vert2.cg, vert2.cb, vert2.ca);
            m_iVertIndex++;

            VertexPTC.SetPosition(ref m_Vertices[m_iVertIndex], vert3.px + pos.X, vert3.py + pos.Y);
            VertexPTC.SetUVs(ref m_Vertices[m_iVertIndex], vert3.tx, vert3.ty);
            VertexPTC.SetColour(ref m_Vertices[m_iVertIndex], vert3.cr, vert3.cg, vert3.cb, vert3.ca);
            m_iVertIndex++;

            VertexPTC.SetPosition(ref m_Vertices[m_iVertIndex], vert4.px + pos.X, vert4.py + pos.Y);
            VertexPTC.SetUVs(ref m_Vertices[m_iVertIndex], vert4.tx, vert4.ty);
            VertexPTC.SetColour(ref m_Vertices[m_iVertIndex], vert4.cr, vert4.cg, vert4.cb, vert4.ca);
            m_iVertIndex++;
            // Skips the two slots that the index layout fills by reusing vertices 2 and 1, keeping
            // the next quad on a six-slot boundary; two quads move m_iVertIndex from 0 to 12.
            m_iVertIndex += 2;
        }
        
        public void RenderBatch()
        {
            // Nothing was added since StartBatch, so no upload or draw happens.
            if (m_iVertIndex == 0)
            {
                return;
            }

            // The full vertex array is uploaded, including slots beyond m_iVertIndex.
            this.FinaliseBatch();

            Graphics.SetTexture(m_Texture);
            Graphics.GetContext().SetVertexBuffer(0, m_VertexBuffer);
			// With two quads this draws 12 slots, which makes four triangles.
			Graphics.GetContext().DrawArrays(DrawMode.Triangles, 0, m_iVertIndex);
        }

        /// <summary>
        /// Draws from whatever was last uploaded, without uploading again; the default of six
        /// covers one quad.
        /// </summary>
        public void RenderIndex(int iIndex, int iNumVerts = 6)
        {
            if (Graphics.GetContext().GetVertexBuffer(0) != m_VertexBuffer)
            {
                Graphics.GetContext().SetVertexBuffer(0, m_VertexBuffer);
            }
			Graphics.GetContext().DrawArrays(DrawMode.Triangles, iIndex, iNumVerts);
        }

        /// <summary>
        /// The slot the next AddToBatch call will write, usable as iIndex for RenderIndex.
        /// </summary>
        public int BatchIndex
        {
            get { return m_iVertIndex; }
        }
    }
}
