/*
 * Collects textured glyph quads into one reusable vertex array and draws them with a single call
 * for one texture. StartBatch rewinds the write position and records the texture, the AddToBatch
 * overloads append vertices, and RenderBatch uploads what was written and draws it. Each quad
 * takes a six-slot block: four real vertices followed by two skipped slots. This lines up with a
 * fixed index pattern built once in the constructor.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Nereid
{
	/// <summary>
	/// Used to efficiently batch up text rendering
	/// </summary>
	public class FontBatcher
	{
		private int						m_iVertIndex;
		private int						m_iBatchSize;
		private VertexPT[]				m_Vertices;
		private ushort[]				m_IndexBuffer;
		private VertexBuffer			m_VertexBuffer;

		private Texture2D				m_Texture;

		/// <summary>
		/// The loop writes six index entries per step, so iNumVerts must be a multiple of six to
		/// keep those writes in range. The index values are ushort.
		/// </summary>
		public FontBatcher(int iNumVerts)
		{
			m_iBatchSize = iNumVerts;

			m_iVertIndex = 0;

			m_Vertices = new VertexPT[iNumVerts];

			m_IndexBuffer = new ushort[iNumVerts];

			for (ushort i = 0; i < iNumVerts; i += 6)
			{
				// Within each block of six, the indices form the triangles (i, i+1, i+2) and (i+3,
				// i+2, i+1), which use only the block's first four vertices.
				m_IndexBuffer[i] = i;
				m_IndexBuffer[i + 1] = (ushort)(i + 1);
				m_IndexBuffer[i + 2] = (ushort)(i + 2);
				m_IndexBuffer[i + 3] = (ushort)(i + 3);
				m_IndexBuffer[i + 4] = (ushort)(i + 2);
				m_IndexBuffer[i + 5] = (ushort)(i + 1);
			}

			m_VertexBuffer = new VertexBuffer(m_iBatchSize, m_iBatchSize, new VertexFormat[] { VertexFormat.Float3, VertexFormat.Float2 });
			m_VertexBuffer.SetIndices(m_IndexBuffer);
			m_Texture = null;
		}

		/// <summary>
		/// Earlier vertices are not cleared; they are simply overwritten as new ones are added.
		/// </summary>
		public void StartBatch(Texture2D texture)
		{
			m_iVertIndex = 0;
			m_Texture = texture;
		}

		public void AddToBatch(ref VertexPT vert)
		{
			// The z coordinate is always forced to 0. There is no bounds check against the batch
			// size.
			VertexPT.SetPosition(ref m_Vertices[m_iVertIndex], vert.px, vert.py, 0.0f);
			VertexPT.SetUVs(ref m_Vertices[m_iVertIndex], vert.tx, vert.ty);
			m_iVertIndex++;
		}

		public void AddToBatch(ref VertexPT vert1, ref VertexPT vert2, ref VertexPT vert3, ref VertexPT vert4)
		{
			VertexPT.SetPosition(ref m_Vertices[m_iVertIndex], vert1.px, vert1.py, 0.0f);
			VertexPT.SetUVs(ref m_Vertices[m_iVertIndex], vert1.tx, vert1.ty);
			m_iVertIndex++;
			VertexPT.SetPosition(ref m_Vertices[m_iVertIndex], vert2.px, vert2.py, 0.0f);
			VertexPT.SetUVs(ref m_Vertices[m_iVertIndex], vert2.tx, vert2.ty);
			m_iVertIndex++;
			VertexPT.SetPosition(ref m_Vertices[m_iVertIndex], vert3.px, vert3.py, 0.0f);
			VertexPT.SetUVs(ref m_Vertices[m_iVertIndex], vert3.tx, vert3.ty);
			m_iVertIndex++;
			VertexPT.SetPosition(ref m_Vertices[m_iVertIndex], vert4.px, vert4.py, 0.0f);
			VertexPT.SetUVs(ref m_Vertices[m_iVertIndex], vert4.tx, vert4.ty);
			m_iVertIndex++;
			// Skipping the two padding slots makes the next quad start at the next six-slot block,
			// matching the index pattern.
			m_iVertIndex += 2;
		}

		public void RenderBatch()
		{
			// An empty batch draws nothing and leaves the bound texture unchanged.
			if (m_iVertIndex == 0)
				return;

			int sizeOfVertex = 8 + 12;

			// Each 20-byte element is read twice. Stream 0 (the Float3 position) is taken from
			// byte 8, and stream 1 (the Float2 UV) from byte 0.
			m_VertexBuffer.SetVertices(0, m_Vertices, 8, sizeOfVertex);
			m_VertexBuffer.SetVertices(1, m_Vertices, 0, sizeOfVertex);
			Graphics.SetTexture(m_Texture);
			Graphics.GetContext().SetVertexBuffer(0, m_VertexBuffer);
			// The count includes the padding slots, so one quad gives a count of 6, which is two
			// triangles.
			Graphics.GetContext().DrawArrays(DrawMode.Triangles, 0, m_iVertIndex);
		}

	};
}
