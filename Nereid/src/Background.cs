using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Nereid
{
	/// <summary>
	/// Full-screen background drawn as one 18-vertex triangle strip. It has nine top/bottom vertex
	/// pairs spaced 64 px apart, with u stepping 0.125, so the last pair sits at x = 512, u = 1.0.
	/// </summary>
	public static class Background
	{
		private const int k_iVertexCount = 18;
		
		private static VertexPTC[] m_Vertices = new VertexPTC[k_iVertexCount];
		
		private static Vector4 m_vertColour = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
		public static Vector4 VertColour {
			get {return m_vertColour;}
			set {m_vertColour = value;}
		}
		
		private static VertexBuffer m_VertexBuffer = new VertexBuffer(k_iVertexCount, k_iVertexCount,
			VertexFormat.Float3, VertexFormat.Float2, VertexFormat.Float4);
		private static ushort[] m_IndexBuffer = new ushort[k_iVertexCount];
		
		private static int m_TextureWidth = 0;
		private static int m_TextureHeight = 0;
		
		static Background() 
		{
		}
		
		public static void Setup(Texture2D texture) {
			if ((m_TextureWidth == texture.Width) && (m_TextureHeight == texture.Height)) {
				return;	
			}
			
			float x = 0.0f;
			float u = 0.0f;
			float delta_u = 0.125f;
			float delta_v = 0.53125f;
				
			int i;
			for (i=0; i < k_iVertexCount; i+=2) {
			
				m_Vertices[i].px = x;
				m_Vertices[i].py = 0;
				m_Vertices[i].pz = 0;

				m_Vertices[i+1].px = x;
				m_Vertices[i+1].py = Graphics.ScreenHeight;
				m_Vertices[i+1].pz = 0;

				// The colour is baked in here, so a later VertColour change shows only after the
				// vertices are rebuilt.
				m_Vertices[i].cr = m_Vertices[i + 1].cr	= m_vertColour.R;
				m_Vertices[i].cg = m_Vertices[i + 1].cg	= m_vertColour.G;
				m_Vertices[i].cb = m_Vertices[i + 1].cb	= m_vertColour.B;
				m_Vertices[i].ca = m_Vertices[i + 1].ca	= m_vertColour.A;
				
				m_Vertices[i].tx = u;
				m_Vertices[i].ty = 0.0f;
				m_Vertices[i+1].tx = u;
				m_Vertices[i+1].ty = delta_v;

				x += 32.0f * 2;
				u += delta_u;
			}
			
			for (ushort j=0; j<k_iVertexCount; ++j) {
				m_IndexBuffer[j] = j;
			}
			
			// 36 bytes is nine floats. The offsets below assume VertexPTC holds tx,ty at 0,
			// px,py,pz at 8 and cr..ca at 20.
			int iStride = 36;
			
			// <Add Vertex Data to the vertex buffer>
			// positions
			m_VertexBuffer.SetVertices(
				/* stream                              */ 0,
				/* vertices[]   array to add           */ m_Vertices,
				/* offset       byte offset in vertex  */ 8,
				/* stride       bytes per vertex       */ iStride);
			
			// texture coordinates
			m_VertexBuffer.SetVertices(
				/* stream                              */ 1,
				/* vertices[]   array to add           */ m_Vertices,
				/* offset       byte offset in vertex  */ 0,
				/* stride       bytes per vertex       */ iStride);
			
			// colours
			m_VertexBuffer.SetVertices(
				/* stream                              */ 2,
				/* vertices[]   array to add           */ m_Vertices,
				/* offset       byte offset in vertex  */ 20,
				/* stride       bytes per vertex       */ iStride);
			
			m_VertexBuffer.SetIndices(m_IndexBuffer);
        }
		
		
		private static void RenderBackground(Texture2D texture)
		{
			// change to the required shaders
            Graphics.GetContext().SetShaderProgram(Graphics.GetShader("Sprite"));
            
            // bind the texture
            Graphics.SetTexture(texture);

			// <Draw from the Buffer>
			Graphics.GetContext().SetVertexBuffer(0, m_VertexBuffer);
			// The indices are the identity 0..17, so the strip follows the vertex order built in
			// Setup.
			Graphics.GetContext().DrawArrays(DrawMode.TriangleStrip, 0, k_iVertexCount);
		}
		
		public static void Render(Texture2D texture) 
		{
			Matrix.PushMatrix();			
			RenderBackground(texture);
			Matrix.PopMatrix();
		}
		
		/// <summary>
		/// The translation lives inside the push/pop pair and does not leak into later draws.
		/// </summary>
		public static void Render(Texture2D texture, float fX, float fY, float fZ = 0) {

			
			Matrix.PushMatrix();
			Matrix.Translate(fX, fY, fZ);
			RenderBackground(texture);
			Matrix.PopMatrix();
		}
	}
}
