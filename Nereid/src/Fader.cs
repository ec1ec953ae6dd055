/*
 * Draws a full-screen quad through the "Fader" shader, tinted by a fade amount that Update moves
 * toward a target at a set speed. SetFadeValue sets the target and the speed, and IsFading reports
 * whether the current amount has reached it. RenderWithColour draws the same quad with a
 * caller-supplied colour instead of the fade amount. Both draw methods bind the "Sprite" shader
 * again once they finish, so code drawing sprites afterwards finds that shader in place.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Nereid
{
	public class Fader
	{
		// Fading
		private float					m_Fade;
		private float					m_FadeTarget;
		private float					m_FadeSpeed;
	
		// Fading Render Primitive
		float							m_Depth;
		ShaderProgram					m_FaderShader;
		VertexBuffer					m_FaderVertexBuffer;

		/// <summary>
		/// Initialises the fader
		/// </summary>
		public Fader(float fDepth = 0f)
		{
			m_Fade					= 0.0f;
			m_FadeTarget			= 0.0f;
			m_FadeSpeed				= 1.0f;

			m_Depth					= fDepth;

			m_FaderShader			= Graphics.GetShader("Fader");
			m_FaderShader.SetUniformBinding(0, "WorldViewProj");
			m_FaderShader.SetUniformBinding(1, "FadeValue");

			// Four vertices and four indices, with position as the only attribute.
			m_FaderVertexBuffer = new VertexBuffer(4, 4, new VertexFormat[] { VertexFormat.Float3 });

			ushort[] indexArray = new ushort[]
			{ 
				0, 1, 2, 3
			};

			// The corners are ordered so that a four-vertex triangle strip forms the triangles
			// (0,1,2) and (1,2,3), which together cover the whole screen at the given depth.
			Vector3[] vertexArray = new Vector3[]
			{
				new Vector3(0.0f, 	0.0f,	m_Depth),
				new Vector3(0.0f, 	Graphics.ScreenHeight,	m_Depth),
				new Vector3(Graphics.ScreenWidth,	0.0f,	m_Depth),
				new Vector3(Graphics.ScreenWidth,	Graphics.ScreenHeight,	m_Depth)
			};

			m_FaderVertexBuffer.SetVertices(0, vertexArray);
			m_FaderVertexBuffer.SetIndices(indexArray);
		}

		public void Update(float time)
		{
			// The step is speed times elapsed time; for example, a speed of 2 over 0.016 seconds
			// gives a step of 0.032.
			m_Fade = Utility.Seek(m_Fade, m_FadeTarget, m_FadeSpeed *time);
		}

		public void Render()
		{
			// A negative fade draws the same as its positive. The value is copied into all four
			// colour components, so a fade of 0.5 gives (0.5, 0.5, 0.5, 0.5).
			float fadeValue = FMath.Abs(m_Fade);
			Vector4 fadeColour = new Vector4(fadeValue);

			Graphics.SetShaderProgram( m_FaderShader );

			m_FaderShader.SetUniformValue(1, ref fadeColour);

			Graphics.GetContext().SetVertexBuffer(0, m_FaderVertexBuffer);
			Graphics.GetContext().DrawArrays(DrawMode.TriangleStrip, 0, 4);

			Graphics.SetShaderProgram( Graphics.GetShader("Sprite") );
		}

		public void RenderWithColour(Vector4 colour)
		{
			Graphics.SetShaderProgram( m_FaderShader );

			m_FaderShader.SetUniformValue(1, ref colour);

			Graphics.GetContext().SetVertexBuffer(0, m_FaderVertexBuffer);
			Graphics.GetContext().DrawArrays(DrawMode.TriangleStrip, 0, 4);

			Graphics.SetShaderProgram( Graphics.GetShader("Sprite") );
		}

		public bool IsFading()
		{
			// Exact float comparison: this stays true until the fade lands exactly on the target.
			return (m_Fade != m_FadeTarget);
		}
		public float GetFadeTarget()
		{
			return m_FadeTarget;
		}
		public float GetFade()
		{
			return m_Fade;
		}
		
		public void SetCurrentFade(float fFade)
		{
			m_Fade = fFade;
		}
		public void SetFadeValue(float fade_value, float speed)
		{
			m_FadeTarget = fade_value;
			// A speed of zero means jump at once: the fade snaps to the target and the speed goes
			// back to 1.
			if (speed == 0.0f)
			{
				m_FadeSpeed = 1.0f;
				m_Fade = m_FadeTarget;
			}
			else
			{
				m_FadeSpeed = speed;
			}
		}
	};
}
