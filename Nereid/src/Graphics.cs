/*
 * Holds the single GraphicsContext and the shader table behind static methods that act on one
 * private instance. Initialise must run first: it loads every embedded .cgx resource as a shader
 * keyed by its base name, binds uniform slots 0 and 1 on the Sprite and Font shaders, makes Sprite
 * active, and then sets render state and the ambient colour. Later draws switch shaders, bind
 * textures, and clear and swap the screen through the same instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Graphics;

namespace Nereid
{
	public class Graphics
	{
		static readonly Graphics _instance = new Graphics();

		private Graphics()
		{
			m_activeShader = null;
			m_boundTexture = null;
			m_graphicsContext = new GraphicsContext();
			m_shaders = new Dictionary<string, ShaderProgram>();
		}

		public static void Initialise()
		{	
			// Shaders must load before AmbientColour is set, because its setter writes to the
			// active shader, which stays null until LoadDefaultShaders runs.
			_instance.LoadDefaultShaders();		
			_instance.SetupGraphicsOptions();			

			AmbientColour = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
		}
		
		private void SetupGraphicsOptions()
		{
			m_graphicsContext.Enable(EnableMode.ScissorTest);
			// The scissor rectangle is the viewport at start-up, so it covers the whole view until
			// it is changed.
			m_graphicsContext.SetScissor(m_graphicsContext.GetViewport());
			m_graphicsContext.Enable(EnableMode.Blend);
			// Standard alpha blending: the output is the source times its alpha plus the
			// destination times one minus that alpha.
			m_graphicsContext.SetBlendFunc(BlendFuncMode.Add, BlendFuncFactor.SrcAlpha, BlendFuncFactor.OneMinusSrcAlpha);	
			m_graphicsContext.Disable(EnableMode.DepthTest);
		}
		
		private void LoadDefaultShaders()
		{
			foreach(string resourceName in Assembly.GetExecutingAssembly().GetManifestResourceNames())
			{
				using Stream st = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
			
				string[] nameParts = resourceName.Split('.');
				// Only the text after the last dot is checked, and the part before it becomes the
				// key, so a resource named Nereid.shaders.Sprite.cgx is stored as Sprite.
				if (string.Compare(nameParts[nameParts.Length - 1], "cgx") == 0)
				{
					byte[] shaderProgram = new byte[st.Length];
					st.Read(shaderProgram, 0, (int)st.Length);		
					
					// Dictionary.Add throws if two resources share a base name.
					m_shaders.Add(nameParts[nameParts.Length - 2], new ShaderProgram(shaderProgram));		
					Console.WriteLine("Loaded Engine Shader: " + resourceName);
				}
			}

			// The indexer throws KeyNotFoundException unless embedded Sprite and Font shaders were
			// found above.
			ShaderProgram sp = m_shaders["Sprite"];

			// Extract parameters indentifiers
			sp.SetUniformBinding(0, "u_WorldMatrix");
			sp.SetUniformBinding(1, "s_AmbientColor");

			ShaderProgram spf = m_shaders["Font"];

			// Extract parameters indentifiers
			spf.SetUniformBinding(0, "u_WorldMatrix");
			spf.SetUniformBinding(1, "s_AmbientColor");

			m_activeShader = sp;
			m_graphicsContext.SetShaderProgram(sp);
		}

		public static ShaderProgram LoadShader(string sFileName)
		{
			// Application shaders are cached under the exact file name passed in, so a second call
			// with the same name returns the first program.
			if (_instance.m_shaders.ContainsKey(sFileName))
			{
				return _instance.m_shaders[sFileName];
			}

			ShaderProgram sp = new ShaderProgram("/Application/shaders/" + sFileName);
			_instance.m_shaders.Add(sFileName, sp);

			Console.WriteLine("Loaded Application Shader: " + sFileName);

			return sp;
		}

		public static void SetShaderProgram(ShaderProgram sp)
		{
			_instance.m_activeShader = sp;
			_instance.m_graphicsContext.SetShaderProgram(_instance.m_activeShader);

			// Slot 0 is the slot bound to u_WorldMatrix in the built-in shaders, so the matrix
			// goes to the newly active program.
			Matrix.BindCurrentMatrix(_instance.m_activeShader, 0);
		}

		public static void SetTexture(Texture2D texture)
		{
			// Skipping a texture that is already bound avoids a redundant context call, which
			// holds only while all texture binding goes through this method.
			if (texture != _instance.m_boundTexture)
			{
				_instance.m_boundTexture = texture;
				_instance.m_graphicsContext.SetTexture(0, _instance.m_boundTexture);
			}
		}

		public static Vector4 AmbientColour
		{
			get { return _instance.m_v4AmbientColour; }
			set
			{
				_instance.m_v4AmbientColour = value;
				// The colour is written only to the shader active at this moment; a shader
				// activated later keeps whatever value it last received.
				_instance.m_activeShader.SetUniformValue(1, ref _instance.m_v4AmbientColour);
			}
		}

		public static ShaderProgram GetShader(string shader)
		{
			return _instance.m_shaders[shader];
		}

		public static ShaderProgram GetShaderProgram()
		{
			return _instance.m_activeShader;
		}

		public static GraphicsContext GetContext()
		{
			return _instance.m_graphicsContext;
		}

		public static void Begin()
		{

		}

		public static void ClearScreen()
		{
			_instance.m_graphicsContext.SetClearColor(0.0f, 0.0f, 0.0f, 0.0f);
			_instance.m_graphicsContext.Clear();
		}

		public static void End()
		{
			_instance.m_graphicsContext.SwapBuffers();
		}

		// The game's screen, as set up by AppMain's Matrix.Ortho
		public const float ScreenWidth = 480.0f;
		public const float ScreenHeight = 272.0f;

		public static ImageRect ScreenSize()
		{
			return _instance.m_graphicsContext.Screen.Rectangle;
		}

		private GraphicsContext m_graphicsContext;
		private Dictionary<string, ShaderProgram> m_shaders;
		private ShaderProgram m_activeShader;
        private Vector4 m_v4AmbientColour;

		private Texture2D m_boundTexture;
	}
}
