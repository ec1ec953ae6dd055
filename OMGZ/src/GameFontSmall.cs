/*
 * Sets up a small bitmap font on top of FontRenderer. Initialise loads a 128x128 glyph texture,
 * installs a character remap and builds the glyph vertices. PreRender and PostRender switch the
 * shader and ambient colour around the batched characters.
 */
using System;
using Nereid;
using Sce.PlayStation.Core;

namespace OMGZ
{
	public class GameFontSmall : FontRenderer
	{
		private const float TEXTUREWIDTH        = 128.0f;
        private const float TEXTUREHEIGHT       = 128.0f;
        /// <summary>
        /// 6/128 gives 0.046875 and 10/128 gives 0.078125, which is the size of one glyph cell in
        /// texture coordinates.
        /// </summary>
        private const float GRIDWIDTH           = GLYPHWIDTH/TEXTUREWIDTH;  
        private const float GRIDHEIGHT          = GLYPHHEIGHT/TEXTUREHEIGHT;  
        private const int   GLYPHS_PER_LINE     = 16;
        private const float GLYPHWIDTH          = 6.0f;
        private const float GLYPHHEIGHT         = 10.0f;
        private const float GLYPHXOFFSET        = 0.0f;
        private const float GLYPHYOFFSET        = 0.0f;
        private const float BASELINE            = 3.0f;
		
		/// <summary>
		/// Created when the type is first used, but m_Texture stays null until Initialise runs.
		/// </summary>
		private static readonly GameFontSmall _instance = new GameFontSmall();

		public GameFontSmall ()
		{
			m_Texture           = null;
		}
		
		public void Initialise()
		{
			m_Texture           = TextureManager.LoadTexture("GameData/Font/Gamefontsmall.png", (int)TextureBanks.eTB_Global, null);
			
			this.SetCharacterSize(new Vector2(GLYPHWIDTH, GLYPHHEIGHT));
			
			// The same string goes to SetRemap and, by ref, to SetupVertices, so both work from
			// one character order.
			String gameFontRemap = "!¡'$%~'()~~,-./0123456789:~~~~?¿ABCDEFGHIJKLMNOPQRSTUVWXYZ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~ÀÁÂÃÄÅÆÇÈÉÊËÌÍÎÏ~ÑÒÓÔÔÖ~~ÙÚÛÜÝ~ß~~~~~~~~~~~~~~~~~~~~~*@{|;<>}[]#";                                     
                        
            this.SetRemap(gameFontRemap);
                        
            m_Colour            = Vector4.One;
    
            m_Filter            = true;
            m_BLR               = true;

            this.SetupVertices(GLYPHS_PER_LINE, GLYPHHEIGHT, new Vector2(GRIDWIDTH, GRIDHEIGHT), new Vector2(GLYPHXOFFSET, GLYPHYOFFSET), new Vector2(TEXTUREWIDTH, TEXTUREHEIGHT), ref gameFontRemap, GLYPHWIDTH);			
            m_fontBatcher       = new FontBatcher(1920);
		}
		
		public override void RenderCharacter(char glyph_index, ref Vector2 position)
		{
			// Every character is batched with the fixed BASELINE of 3.
			BatchCharacter(glyph_index, ref position, BASELINE);
		}
		
		public override void PreRender()
		{		
			Graphics.SetShaderProgram(Graphics.GetShader("Font"));
            Graphics.AmbientColour = m_Colour;  
		}
	
		public override void PostRender()
		{
			// Resets to white and the Sprite shader, whatever state PreRender replaced.
			Graphics.AmbientColour = new Vector4(1.0f);
			Graphics.SetShaderProgram(Graphics.GetShader("Sprite"));
		}	
		
		public static GameFontSmall Instance
        {
            get { return _instance; }
        }
	}
}
