/*
 * Draws bitmap-font text by mapping each character through a remap table to a glyph index and
 * passing each glyph's screen position to the subclass's RenderCharacter. SetRemap fills that
 * table, and SetupVertices then builds one textured quad per glyph from a fixed grid in the
 * texture. UpdateCharacter and BatchCharacter move a quad to an absolute position and add it to
 * the shared FontBatcher. Layout uses optional per-glyph horizontal A/B/C widths and vertical
 * offsets, falling back to m_CharacterSize. The render and parse limits cap how many characters
 * are drawn, and scaling is applied to vertex positions.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using System.Linq;


namespace Nereid
{
	public abstract class FontRenderer
	{
		public FontRenderer()
		{
			m_RenderLimit = 0x7fffffff;
			m_ParseLimit = 0x7fffffff;
			// All 65536 char values start at 255, the marker Print, AreaRender and the width
			// helpers treat as unmapped; such characters are not drawn but still advance by
			// m_CharacterSize.X.
			m_RemapTable = Enumerable.Repeat<char>( (char)255, char.MaxValue + 1 ).ToArray();

			m_HorizKernTable = null;

			m_VertKernTable = null;

			m_Vertices = null;
			m_Filter = true;
			m_BLR = true;
			m_v2Scaling = Vector2.One;
		}
		
		public abstract void RenderCharacter( char glyph_index, ref Vector2 position );
		public abstract void PreRender();

		public abstract void PostRender();

		/// <summary>
		/// SetRemap must already have run with the same remap string, and the kern table must be
		/// set if widths should come from it, since both are read here. Glyph index n sits at
		/// column n % glyphs_per_line and row n / glyphs_per_line; with 16 per line, index 35 gets
		/// column 3, row 2 and UV origin (gridSize.X*3 + glyphOffset.X, gridSize.Y*2 +
		/// glyphOffset.Y).
		/// </summary>
		protected void SetupVertices( int glyphs_per_line,
			float glyph_height,
			Vector2 gridSize,
			Vector2 glyphOffset,
	
			Vector2 textureSize,
			ref string remap,
			float width = 1f
			)
		{
			m_Vertices = new VertexPT[ remap.Length * 4 ];

			m_CharInfo = new CharacterInfo[ remap.Length ];

			m_VertexBuffer = new VertexBuffer( remap.Length * 4, remap.Length * 4, VertexFormat.Float2, VertexFormat.Float );

			for ( int i = 0; i < remap.Length; ++i )
			{
				m_CharInfo[ i ] = new CharacterInfo();
			}

			// Indices are simply 0..4n-1, so each glyph's four vertices are used in the order they
			// are stored.
			ushort[] indices = new ushort[ remap.Length * 4 ];
			for ( int i = 0; i < remap.Length * 4; ++i )
			{
				indices[ i ] = (ushort)i;
			}

			foreach ( var character in remap )
			{
				char glyph_index = m_RemapTable[ character ];
				int start_offset = ( glyph_index ) * 4;
				CharacterInfo glyph_info = m_CharInfo[ glyph_index ];

				glyph_info.gxi = glyph_index % glyphs_per_line;
				glyph_info.gyi = glyph_index / glyphs_per_line;
				glyph_info.gx = ( gridSize.X * glyph_info.gxi ) + glyphOffset.X;
				glyph_info.gy = ( gridSize.Y * glyph_info.gyi ) + glyphOffset.Y;

				// With a kern table the quad is as wide as the glyph's B value; without one every
				// glyph uses the width argument.
				glyph_info.gwidth = ( m_HorizKernTable != null ) ? m_HorizKernTable[ glyph_index ].m_B : width;
				glyph_info.gheight = glyph_height;

				// UV size is pixel size over texture size, e.g. a 12-wide glyph on a 256-wide
				// texture spans 12/256 = 0.046875 in U.
				glyph_info.gtw = ( ( glyph_info.gwidth ) / textureSize.X );
				glyph_info.gth = ( ( glyph_info.gheight ) / textureSize.Y );
		
				// Corners here are relative to the glyph origin, in the order (0,0), (0,h), (w,0),
				// (w,h); UpdateCharacter later rewrites them in absolute, scaled units.
				VertexPT.SetPosition( ref m_Vertices[ start_offset ], 0.0f, 0.0f, 0.0f );
				VertexPT.SetPosition( ref m_Vertices[ start_offset + 1 ], 0.0f, glyph_info.gheight, 0.0f );
				VertexPT.SetPosition( ref m_Vertices[ start_offset + 2 ], ( glyph_info.gwidth ), 0.0f, 0.0f );
				VertexPT.SetPosition( ref m_Vertices[ start_offset + 3 ], ( glyph_info.gwidth ), glyph_info.gheight, 0.0f );

				VertexPT.SetUVs( ref m_Vertices[ start_offset ], glyph_info.gx, glyph_info.gy );
				VertexPT.SetUVs( ref m_Vertices[ start_offset + 1 ], glyph_info.gx, glyph_info.gy + glyph_info.gth );
				VertexPT.SetUVs( ref m_Vertices[ start_offset + 2 ], glyph_info.gx + glyph_info.gtw, glyph_info.gy );
				VertexPT.SetUVs( ref m_Vertices[ start_offset + 3 ], glyph_info.gx + glyph_info.gtw, glyph_info.gy + glyph_info.gth );

			}

			// kiVertSize is a stride of five 4-byte floats per VertexPT element; stream 0 reads
			// the array starting 8 bytes in and stream 1 from byte 0, both with that stride.
			const int kiVertSize = 5 * 4;
			m_VertexBuffer.SetVertices( 0, m_Vertices, 2 * 4, kiVertSize );
			m_VertexBuffer.SetVertices( 1, m_Vertices, 0, kiVertSize );
			m_VertexBuffer.SetIndices( indices );
			
		}

		protected void UpdateCharacter( char glyph_index, ref Vector2 position )
		{
			// Each glyph index owns one quad in m_Vertices, shared by every occurrence of that
			// glyph, so this overwrites it in place. Positions are multiplied by m_v2Scaling,
			// which scales both the origin and the glyph size.
			int start_offset = ( glyph_index ) * 4;

			CharacterInfo pGlyphInfo = m_CharInfo[ glyph_index ];

			VertexPT.SetPosition( ref m_Vertices[ start_offset ], ( position.X ) * m_v2Scaling.X, ( position.Y ) * m_v2Scaling.Y, 0.0f );
			VertexPT.SetPosition( ref m_Vertices[ start_offset + 1 ], ( position.X ) * m_v2Scaling.X, ( position.Y + pGlyphInfo.gheight ) * m_v2Scaling.Y, 0.0f );
			VertexPT.SetPosition( ref m_Vertices[ start_offset + 2 ], ( position.X + pGlyphInfo.gwidth ) * m_v2Scaling.X, ( position.Y ) * m_v2Scaling.Y, 0.0f );
			VertexPT.SetPosition( ref m_Vertices[ start_offset + 3 ], ( position.X + pGlyphInfo.gwidth ) * m_v2Scaling.X, ( position.Y + pGlyphInfo.gheight ) * m_v2Scaling.Y, 0.0f );
			
		}

		protected void BatchCharacter( char glyph_index, ref Vector2 render_pos, float baseLine )
		{
			CharacterInfo pGlyphInfo = m_CharInfo[ glyph_index ];

			int start_offset = ( glyph_index ) * 4; /**< 4; is from the coords of each quad, 4 vertices. */

			Vector2 pos = render_pos;
			// baseLine is subtracted from Y before the quad is placed.
			pos.Y -= baseLine;
			// UPDATE OUR VERTICES RELATING TO ABSOLUTE POSITION.
			
			UpdateCharacter( glyph_index, ref pos );
			m_fontBatcher.AddToBatch( ref m_Vertices[ start_offset ],
									ref m_Vertices[ start_offset + 1 ],
									ref m_Vertices[ start_offset + 2 ],
									ref m_Vertices[ start_offset + 3 ]
									);
			
		}

		/// <summary>
		/// Lays the text out, then renders the shared batcher straight away; RenderBatch is what
		/// brackets a draw with PreRender and PostRender.
		/// </summary>
		public void Print( string text, float x, float y, ETextJustification justification = ETextJustification.eTJ_Left )
		{
			Vector2 position = new Vector2( x, y );
			Print( ref text, ref position, justification );
			m_fontBatcher.RenderBatch();
		}

		/// <summary>
		/// Opens a batch on the font texture; RenderBatch later draws it between the subclass's
		/// PreRender and PostRender.
		/// </summary>
		public void StartBatch()
		{
			m_fontBatcher.StartBatch( m_Texture );
		}

		public void RenderBatch()
		{	
			PreRender();

			m_fontBatcher.RenderBatch();

			PostRender();
		}

		/// <summary>
		/// Draws text without wrapping. render_limit becomes the smaller limit, e.g. render 100 and
		/// parse 40 give 40, and a zero render limit draws nothing. The first shift is taken before
		/// the loop, leaving shift_start_index just past the first newline so the next shift
		/// measures the following line.
		/// </summary>
		public void Print( ref string text, ref Vector2 position, ETextJustification justification )
		{
			long render_limit = m_RenderLimit;
			if ( render_limit == 0 ) return;

			long parse_limit = m_ParseLimit;
			if ( parse_limit < render_limit ) render_limit = parse_limit;


			int shift_start_index = 0;
			Vector2 iShift = Vector2.Zero;
			GetJustificationShift( ref iShift, text, justification, parse_limit, ref shift_start_index );

			iShift += position;

			Vector2 pos_offset = Vector2.Zero;

			SABC pKernInfo = new SABC();

			foreach ( var character in text )
			{
				if ( render_limit <= 0x0 )
					return;

				// A newline drops one m_CharacterSize.Y row and restarts X at position plus the
				// next line's justification shift; it is not charged against either limit.
				if ( character == 0xa )
				{
					Vector2 newLineShift = Vector2.Zero;
					GetJustificationShift( ref newLineShift, text, justification, parse_limit, ref shift_start_index );

					iShift.X = newLineShift.X + position.X;
					iShift.Y += m_CharacterSize.Y;
					continue;
				}

				char remapIndex = m_RemapTable[ character ];


				// Unmapped characters, or every character when there is no kern table, use A=0,
				// B=cell width, C=0.
				if ( remapIndex != 255 && m_HorizKernTable != null ) //character found so get the cached value
				{
					pKernInfo = m_HorizKernTable[ remapIndex ];
				}
				else
				{
					pKernInfo.m_A = 0.0f;
					pKernInfo.m_B = m_CharacterSize.X;
					pKernInfo.m_C = 0.0f;
				}

				if ( remapIndex != 0xff )
				{				
					pos_offset.X = pKernInfo.m_A;
					pos_offset.Y = this.CalculateCharacterVertOffset( character );



					Vector2 pos = iShift + pos_offset;

					// Render at this position.
					RenderCharacter( remapIndex, ref pos );
				}

				// The pen always moves by A+B+C, so unmapped characters leave a gap; e.g. A=1,
				// B=6, C=1 moves it 8 units.
				iShift.X = iShift.X + pKernInfo.m_A + pKernInfo.m_B + pKernInfo.m_C;

				--render_limit;
				--parse_limit;
			}
		}

		public uint Print( string text, ref Vector4 area, ETextJustification justification )
		{
			return AreaRender( ref text, ref area, justification, false );
		}

		public uint Print( ref string text, ref Vector4 area, ETextJustification justification )
		{
			return AreaRender( ref text, ref area, justification, false );
		}

		/// <summary>
		/// Word-wraps text into the rectangle (X, Y, width Z, height W), one m_CharacterSize.Y row
		/// per line, until rows pass the bottom, the limits run out or the text ends. With
		/// size_calc set it only counts rows, with no PreRender, PostRender or glyph calls, and
		/// returns the height used.
		/// </summary>
		private uint AreaRender( ref string text, ref Vector4 area, ETextJustification justification, bool size_calc )
		{
			if ( !size_calc ) PreRender();
			long render_limit = m_RenderLimit;
			if ( render_limit == 0 )
			{
				if ( !size_calc ) PostRender();
				return 0;
			}

			long parse_limit = m_ParseLimit;
			if ( parse_limit < render_limit ) render_limit = parse_limit;

			Vector2 render_pos = new Vector2( area.X, area.Y );

			Vector2 true_pos = Vector2.Zero;

			long render_index = 0;
			float area_bottom = area.Y + area.W;

			while ( render_pos.Y < area_bottom && render_limit > 0 && render_index < text.Length )
			{
				long next_idx = -1;
				float row_width = 0.0f;
				float scan_width = 0.0f;

				long offset = 0;
				long row_parse_limit = parse_limit;

				long scan_index;
				// Each space, null, newline or spent row parse limit records a break after that
				// character, with row_width the width before it. Once width passes area.Z the row
				// ends at the last break, or after the current character if none, so a row holds
				// at least one. E.g. width 20, 8-unit glyphs, "ab cd": the space records next_idx
				// 3, row_width 16, then reaches 24, so the row is "ab ".
				for ( scan_index = render_index; scan_index < text.Length; ++scan_index )
				{
					char character = text[(int)scan_index];
					if ( ' ' == character || 0 == character || '\n' == character || 0 == row_parse_limit )
					{
						next_idx = scan_index + 1; //valid render limit!
						row_width = scan_width;
					}


					scan_width += CalculateCharacterWidth( character );

					if ( scan_width > area.Z || 0 == character || '\n' == character || 0 == row_parse_limit )
					{
						if ( -1 != next_idx ) break;
						next_idx = scan_index + 1; //valid render limit! forces at least one character per row.
						row_width = scan_width;
						break;
					}

					// Reaching the last character ends the row at the end of the text.
					if ( scan_index == ( text.Length - 1 ) )
					{
						next_idx = scan_index + 1;
						row_width = scan_width;
					}

					++offset;
					--row_parse_limit;
				}

				if ( size_calc )
				{
					// Size-only pass: consume the row's characters, capped by render_limit,
					// without drawing.
					offset = Utility.Min( next_idx - render_index, render_limit );
					render_index += offset;
					render_limit -= offset;
					parse_limit -= offset;
				}
				else
				{
					//find the appropiate horiz position of the text using justification.
					switch ( justification )
					{
						case ETextJustification.eTJ_Left:
							render_pos.X = 0.0f;
							break;
						case ETextJustification.eTJ_Centre:
							// Alignment uses row_width, which leaves out the break character; e.g.
							// area width 100 and row width 60 centre at X 20 from area.X.
							render_pos.X = ( area.Z - row_width ) / 2.0f;
							break;
						case ETextJustification.eTJ_Right:
							render_pos.X = area.Z - row_width;
							break;
					}
					render_pos.X = render_pos.X + area.X;

					// render length ignores newlines etc.
					// because abc[0] ... abc[n].
					SABC pKernInfo = new SABC();
					// The row spans render_index up to next_idx, including its break character.
					long render_length = next_idx - render_index;
					for ( long i = render_index; i < render_length + render_index; ++i )
					{
						if ( render_limit <= 0x0 )
							break;

						char character = text[ (int)i ];

						char remap_index = m_RemapTable[ character ];
					
						if ( remap_index != 255 && m_HorizKernTable != null )
						{
							pKernInfo = m_HorizKernTable[ remap_index ];
						}
						else
						{
							pKernInfo.m_A = 0.0f;
							pKernInfo.m_B = m_CharacterSize.X;
							pKernInfo.m_C = 0.0f;
						}

						if ( remap_index != 0xff )
						{
							true_pos.X = pKernInfo.m_A;
							true_pos.Y = this.CalculateCharacterVertOffset( character );

							Vector2 pos = render_pos + true_pos;

							RenderCharacter( remap_index, ref pos );
						}

						render_pos.X = render_pos.X + ( pKernInfo.m_A + pKernInfo.m_B + pKernInfo.m_C );

						--render_limit;
						--parse_limit;
					}
				}

				if ( -1 != next_idx )
				{
					char last_character = text[ (int)( next_idx - 1 ) ];

					// A null ending the row stops all further rows.
					if ( 0 == last_character )
					{
						render_limit = 0;
					}

					render_index = next_idx;

					// Each space, and at most one newline, directly after the row is charged
					// against both limits; any other character or the newline ends the loop.
					for ( int j = (int)next_idx; j < text.Length; ++j )
					{
						if ( ' ' == text[ j ] || '\n' == text[ j ] )
						{
							bool newline = ( '\n' == text[ j ] );

							--render_limit;
							--parse_limit;

							if ( newline )
							{
								break;
							}
						}
						else
						{
							break;
						}
					}
				}

				render_pos.Y = render_pos.Y + m_CharacterSize.Y;
			}
			if ( !size_calc ) PostRender();

			// Height used is rows times row height, e.g. three rows of 16 give 48.
			return (uint)( render_pos.Y -area.Y );
		}

		/// <summary>
		/// Sums widths from iStartIndex until a null, newline, carriage return or the parse limit.
		/// Only a newline moves iStartIndex, to just after it, which is how GetJustificationShift
		/// steps line by line.
		/// </summary>
		private float CalculateStringWidth( ref string text, ref int iStartIndex, long parse_limit = 0x7fffffff )
		{
			float width = 0.0f;
		
			int c = iStartIndex;
			for ( ; c < text.Length; ++c, --parse_limit )
			{
				char character = text[ c ];

				if ( 0 == character || '\n' == character || '\r' == character || parse_limit <= 0 )
				{
					if ( '\n' == character )
					{
						iStartIndex = c + 1; //skip over the newLine.
					}
					break;
				}
			
				width += CalculateCharacterWidth( character );
			}

			return width;
		}
    
		/// <summary>
		/// Advance width as Print uses it: A+B+C from the kern table, or the cell width with no
		/// table or an unmapped character.
		/// </summary>
		private float CalculateCharacterWidth( char character )
		{
			if ( m_HorizKernTable == null )
				return m_CharacterSize.X;

			char remap_index = m_RemapTable[ character ];

			if ( (uint)remap_index == 0xffU )
				return m_CharacterSize.X;

			SABC pKernInfo = m_HorizKernTable[ remap_index ];

			return pKernInfo.m_A + pKernInfo.m_B + pKernInfo.m_C;
    
		}

		/// <summary>
		/// Per-glyph vertical offset, 0 with no table or for an unmapped character.
		/// </summary>
		private float CalculateCharacterVertOffset( char character )
		{
			if ( m_VertKernTable == null )
				return 0f;

			char remap_index = m_RemapTable[ character ];
			if ( remap_index == 255 )
				return 0f;

			return m_VertKernTable[ remap_index ];
		}

		/// <summary>
		/// Counts unwrapped lines: one row plus one per newline, so "a\nb" gives 2 rows. Other
		/// characters are charged against the limit and counting stops when it runs out.
		/// </summary>
		public float CalculateStringHeight( ref string text, long parse_limit = 0x7fffffff )
		{
			long render_limit = m_RenderLimit;
			if ( render_limit == 0x0 )
			{
				return 0;
			}

			if ( parse_limit < render_limit )
				render_limit = parse_limit;

			float height = m_CharacterSize.Y;

			foreach ( var character in text )
			{
				if ( 0x0 >= render_limit ) break;

				if ( 0xa == character )
					height += m_CharacterSize.Y;
				else
				{
					--render_limit;
					--parse_limit;
				}
			}

			return height;

		}

		/// <summary>
		/// Wrapped height, from a size-only AreaRender pass.
		/// </summary>
		public float CalculateStringHeight( ref string text, ref Vector4 area )
		{
			return (float)AreaRender( ref text, ref area, ETextJustification.eTJ_Left, true );
		}

		/// <summary>
		/// Shifts the line left of the given X: nothing for left, half the line width rounded down
		/// for centre (width 45 gives floor(-22.5) = -23), the whole width for right. Other values
		/// leave shift.X as it was.
		/// </summary>
		private void GetJustificationShift( ref Vector2 shift, string text, ETextJustification justification, long parse_limit, ref int iStartIndex )
		{
			shift.Y = 0.0f;

			switch ( justification )
			{
				default:
					return;
				case ETextJustification.eTJ_Left:
					shift.X = 0f;
					return;
				case ETextJustification.eTJ_Centre:
					shift.X = (float)Math.Floor( ( (double)CalculateStringWidth( ref text, ref iStartIndex, parse_limit ) * -0.5 ) );
					return;
				case ETextJustification.eTJ_Right:
					shift.X = -CalculateStringWidth( ref text, ref iStartIndex, parse_limit );
					return;
			}
		}

		public void SetCharacterSize( Vector2 size )
		{
			m_CharacterSize = size;
		}

		public void SetKernTable( ref SABC[] kern_table )
		{
			m_HorizKernTable = kern_table;
		}

		public void SetVertKernTable( float[] vert_kern_table )
		{
			m_VertKernTable = vert_kern_table;
		}

		public void SetRenderLimit( long render_limit )
		{
			m_RenderLimit = render_limit;
		}

		public void SetParseLimit( long parse_limit )
		{
			m_ParseLimit = parse_limit;
		}

		/// <summary>
		/// The i-th character of remap_table gets glyph index i; a repeated character keeps its
		/// last index, and unlisted characters keep their earlier value, initially 255.
		/// </summary>
		public void SetRemap( string remap_table )
		{
			char rem = (char)0;
			foreach ( var remap in remap_table )
			{
                m_RemapTable[remap] = rem++;
			}
		}

		public void SetColour( Vector4 colour )
		{
			m_Colour = colour;
		}

		private float GetSpaceWidth()
		{
			return m_CharacterSize.X;
		}

		/// <summary>
		/// Dividing the origin by scale cancels the scaling UpdateCharacter applies, so text starts
		/// at the requested spot while glyphs grow: X 100 at scale 2 becomes 50, drawn at 50*2 =
		/// 100.
		/// </summary>
		public virtual void PrintScaled( ref string text, ref Vector2 position, ETextJustification justification, float scale )
		{
			Vector2 n_position = position;

			if ( scale != 1.0f )
			{
				ApplyScale( scale, scale, true );
				n_position.X = n_position.X / scale;
				n_position.Y = n_position.Y / scale;
			}
			m_Filter = true;
			Print( ref text, ref n_position, justification );

			if ( scale != 1.0f )
			{
				RemoveScale();
			}
		}

		public virtual void PrintScaled( string text, ref Vector2 position, ETextJustification justification, float scale )
		{
			PrintScaled( ref text, ref position, justification, scale );
		}

		public virtual void PrintScaled( ref string text, Vector4 area, ETextJustification justification, float scale )
		{
			Vector4 n_area = area ;
			if ( scale != 1.0f )
			{
				ApplyScale( scale, scale, true );
				// All four components are divided, so origin, wrap width and height are all in
				// unscaled units.
				n_area *= (1.0f / scale);
			}
			Print( ref text, ref n_area, justification );

			if ( scale != 1.0f )
			{
				RemoveScale();
			}
		}

		public virtual void PrintXScaled( ref string text, Vector2 position, ETextJustification justification, float x_scale )
		{
			Vector2 n_position = position;

			if ( x_scale != 1.0f )
			{
				ApplyScale( x_scale, 1.0f, true );
				n_position.X = n_position.X / x_scale;
			}
			Print( ref text, ref n_position, justification );

			if ( x_scale != 1.0f )
			{
				RemoveScale();
			}
		}

		public virtual void PrintYScaled( ref string text, Vector2 position, ETextJustification justification, float y_scale )
		{
			Vector2 n_position = position;

			if ( y_scale != 1.0f )
			{
				ApplyScale( 1.0f, y_scale, true );
				n_position.Y = n_position.Y / y_scale;
			}
			Print( ref text, ref n_position, justification );

			if ( y_scale != 1.0f )
			{
				RemoveScale();
			}
		}


		/// <summary>
		/// Measures only up to the first newline; a 200-unit line in 150 units gives 0.75, a line
		/// that fits gives 1.
		/// </summary>
		public virtual float CalculateScale( ref string text, float width )
		{
			int start_index = 0;
			float sx = CalculateStringWidth( ref text, ref start_index );
			if ( sx > width )
			{
				return width / sx;
			}
			return 1.0f;
		}

		/// <summary>
		/// Texture filtering is linear when filter is set, nearest otherwise.
		/// </summary>
		public virtual void ApplyScale( float scalex, float scaley, bool filter )
		{
			m_v2Scaling.X = scalex;
			m_v2Scaling.Y = scaley;
			m_Filter = filter;

			if ( m_Filter )
			{
				m_Texture.SetFilter( TextureFilterMode.Linear );
			}
			else
			{
				m_Texture.SetFilter( TextureFilterMode.Nearest );
			}
		}

		public virtual void RemoveScale()
		{
			// m_Filter is cleared before the test, so this leaves the texture on nearest
			// filtering.
			m_Filter = false;
			m_v2Scaling.X = 1.0f;
			m_v2Scaling.Y = 1.0f;

			if ( m_Filter )
			{
				m_Texture.SetFilter( TextureFilterMode.Linear );
			}
			else
			{
				m_Texture.SetFilter( TextureFilterMode.Nearest );
			}
		}

		protected bool m_Filter;
		protected bool m_BLR;
		protected float[] m_VertKernTable;

		/// <summary>
		/// Char value to glyph index; 255 means unmapped.
		/// </summary>
		protected char[] m_RemapTable;
		/// <summary>
		/// Most characters drawn and most scanned per call; the Print methods use the smaller.
		/// </summary>
		protected long m_RenderLimit;
		protected long m_ParseLimit;

		protected Vector2 m_v2Scaling;
		protected Vector2 m_CharacterSize;
		protected Vector4 m_Colour;

		/// <summary>
		/// Per-glyph A (offset before), B (glyph width) and C (space after), indexed by glyph
		/// index; advance is A+B+C.
		/// </summary>
		protected SABC[] m_HorizKernTable;
		protected VertexPT[] m_Vertices;
		protected CharacterInfo[] m_CharInfo;
		protected Sce.PlayStation.Core.Graphics.VertexBuffer m_VertexBuffer;
		protected Sce.PlayStation.Core.Graphics.Texture2D m_Texture;
		protected FontBatcher m_fontBatcher;
        

	};
}
