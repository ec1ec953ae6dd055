/*
 * Draws one SpriteDescriptor held in static state, so Initialise must be called before any Render
 * or Batch, and every caller shares the sprite set last. Each positioned overload selects the
 * world matrix and pushes it, applies its translation and any rotation or scale, draws every
 * vertex buffer through the plain Render, then pops, so the transform does not carry into later
 * draws.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Nereid
{
	public static class EditorBankSprite
	{
		static private SpriteDescriptor m_spriteDescriptor;

		public static void Initialise(SpriteDescriptor sd)
		{
			m_spriteDescriptor = sd;
		}

		public static void Render()
		{			
			for (int wI = 0; wI < m_spriteDescriptor.GetVertexBufferCount(); wI++)
			{
				m_spriteDescriptor.GetVertexDescriptor(wI).Render();
			}				
		}
		
		public static void Batch(SpriteBatcher sb, ref Vector2 position)
		{			
			for (int wI = 0; wI < m_spriteDescriptor.GetVertexBufferCount(); wI++)
			{
				// The same position variable is passed by reference to each vertex buffer in turn.
				m_spriteDescriptor.GetVertexDescriptor(wI).Batch(sb, ref position);
			}
		}
			
		public static void Render(float x, float y)
		{
			Matrix.Mode = MatrixMode.eMM_World;
			Matrix.PushMatrix();
			Matrix.Translate(x, y, 0);

			Render();
			
			Matrix.PopMatrix();
		}
		
		public static void Render(float x, float y, float r)
		{
			Matrix.Mode = MatrixMode.eMM_World;
			Matrix.PushMatrix();
			Matrix.Translate(x, y, 0);	
			// Only the Z angle is set, so the sprite turns within the XY plane.
			Matrix.Rotate(0.0f, 0.0f, r);
			
			Render();
			
			Matrix.PopMatrix();
		}
		
		public static void Render(float x, float y, float fScaleX, float fScaleY)
		{
			Matrix.Mode = MatrixMode.eMM_World;
			Matrix.PushMatrix();
			Matrix.Translate(x, y, 0);	
			Matrix.Scale(fScaleX, fScaleY, 1);
			
			Render();
			
			Matrix.PopMatrix();
		}
		
		public static void Render3D(float x, float y, float z)
		{			
			Matrix.Mode = MatrixMode.eMM_World;
			Matrix.PushMatrix();
			Matrix.Translate(x, y, z);	
			
			Render();
			
			Matrix.PopMatrix();
		}
		
		public static void Render3D(float x, float y, float z, float fRotation)
		{			
			Matrix.Mode = MatrixMode.eMM_World;
			Matrix.PushMatrix();
			Matrix.Translate(x, y, z);
			Matrix.Rotate(0.0f, 0.0f, fRotation);
					
			Render();
			
			Matrix.PopMatrix();
		}
	}
}
