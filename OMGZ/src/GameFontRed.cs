using Sce.PlayStation.Core;
using Nereid;

namespace OMGZ
{
	/// <summary>
	/// The Game font class.
	/// </summary>
	public class GameFontRed : FontRenderer
	{
		/// <summary>
		/// The shared Instance is built when the type loads, but its texture stays null until
		/// Initialise is called on it.
		/// </summary>
		private static readonly GameFontRed _instance = new GameFontRed();
		
		// Texture information.
		private const float	TEXTUREWIDTH		= 512.0f;
		private const float	TEXTUREHEIGHT		= 512.0f;
		
		// Grid data is the theoretical size of the cell containing each glyph.
		private const float	GRIDWIDTH			= 1 / 16.0f;
		/// <summary>
		/// 43/512 gives rows 43 texels tall on the 512-texel texture, matching GLYPHHEIGHT.
		/// </summary>
		private const float	GRIDHEIGHT			= 43 / 512.0f;
		/// <summary>
		/// Sixteen cells of width 1/16 span a full texture row, giving 32-texel cells around the
		/// 31-wide glyph.
		/// </summary>
		private const int 	GLYPHS_PER_LINE		= 16;
		
		// Glyph data is the size of the glyph inside that cell.
		private const float	GLYPHWIDTH			= 31.0f;
		private const float	GLYPHHEIGHT			= 43.0f;
		/// <summary>
		/// One texel on the 512-texel texture; these offsets need changing if the texture size
		/// changes.
		/// </summary>
		private const float GLYPHXOFFSET		= 1 / 512.0f;
		private const float	GLYPHYOFFSET		= 1 / 512.0f;
		
		// The bottom line of non-descender characters.
		private const float	BASELINE			= 4.0f;
		
		/// <summary>
		/// Construct the font renderer.
		/// </summary>
		public GameFontRed()
		{
			m_Texture = null;
		}
		
		/// <summary>
		/// Initialise this instance.
		/// </summary>
		public void Initialise()
		{
			// Default texture id is 0 so it shouldn't conflict with others.
			m_Texture = TextureManager.LoadTexture("GameData/Font/Menufont.png");
			SetCharacterSize(new Vector2(GLYPHWIDTH, GLYPHHEIGHT));
			
			// Define the remapping table.
			string remap = "!¡'$%~'()~~,-./0123456789:~~~~?¿"+
				"ABCDEFGHIJKLMNOPQRSTUVWXYZ"+
				"~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~"+
				"ÀÁÂÃÄÅÆÇÈÉÊËÌÍÎÏ~ÑÒÓÔÔÖ~~ÙÚÛÜÝ~ß"+
				"~~~~~~~~~~~~~~~~~~~~~~~~+}{]"+
				"[*^<>";
			// The same string goes to SetupVertices below, so both calls see identical content.
			SetRemap(remap);
			
			
			// Initialise all font rendering states for this font.
			m_Colour 			= new Vector4(1.0f);
			m_Filter			= true;
			m_BLR				= true;			
			
			// This information allows us to calculate the vertex lists
			// we will need and is based on the dimensions of the texture
			// and the grid and gkyph sizes.
			SetupVertices(GLYPHS_PER_LINE, GLYPHHEIGHT, 
				new Vector2(GRIDWIDTH, GRIDHEIGHT), 
				new Vector2(GLYPHXOFFSET, GLYPHYOFFSET),
				new Vector2(TEXTUREWIDTH, TEXTUREHEIGHT),
				ref remap, GLYPHWIDTH);
			
			m_fontBatcher = new FontBatcher(1536);
		}
		
		/// <summary>
		/// Renders a single character.
		/// </summary>
		/// <param name='index'>
		/// The character index.
		/// </param>
		/// <param name='position'>
		/// The position.
		/// </param>
		public override void RenderCharacter(char glyph_index, ref Vector2 position)
		{
			BatchCharacter(glyph_index, ref position, BASELINE);
		}
		
		/// <summary>
		/// Olds any character-specific rendering states.
		/// </summary>
		public override void PreRender()
		{
			Graphics.SetShaderProgram(Graphics.GetShader("Font"));
			Graphics.AmbientColour = m_Colour;
		}
		
		/// <summary>
		/// Resets any changes to the default states made in PreRender.
		/// </summary>
		public override void PostRender()
		{
			// Always resets to white and the Sprite shader, whatever was active before PreRender.
			Graphics.AmbientColour = new Vector4(1.0f);			
			Graphics.SetShaderProgram(Graphics.GetShader("Sprite"));
		}
		
		public static GameFontRed Instance { get { return _instance; } }
	};
	
}
