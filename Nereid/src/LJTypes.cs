using System;

namespace Nereid
{
	/*! \brief Structure to hold the header for a chunk in a data file */
	public struct SChunkHeader
	{
		/// <summary>
		/// Four characters tag the chunk type. m_DataSize is the body length that PolygonRegion
		/// uses to find where the description ends.
		/// </summary>
		public char m_FourCC_1, m_FourCC_2, m_FourCC_3, m_FourCC_4;
		public uint m_DataSize;
	};

	/*! \brief File Formats supported by the loader */
	public enum SupportedFormat
	{
		/// <summary>
		/// Each value combines flags from the enums below. For example, TFC8VF 0x19F =
		/// VertexType.FLOAT 0x180 | ColourFormat.PF8888 0x1C | TextureType.FLOAT 0x03.
		/// </summary>
		TNCNVF	= 0x180,
		TNC8VF	= 0x19C,
		TFCNVF	= 0x183,
		TFC8VF	= 0x19F,
		UV		= 0x03,
		Colour	= 0x1C
	};

	/*! \brief Vertex Formats supported by the loader */
	public enum NormalType
	{
		NONE	= 0x0,
		/// <summary>
		/// Each enum occupies its own bits (texture 0x03, colour 0x1C, normal 0x60, vertex 0x180),
		/// so values can be OR-ed together without overlap.
		/// </summary>
		BYTE	= 0x20,
		SHORT	= 0x40,
		FLOAT	= 0x60
	};

	public enum VertexType
	{
		NONE	= 0x0,
		BYTE	= 0x80,
		SHORT	= 0x100,
		FLOAT	= 0x180
	};

	public enum ColourFormat
	{
		NONE = 0x0,
		PF5650 = 0x10,
		PF5551 = 0x14,
		PF4444 = 0x18, 
		PF8888 = 0x1C
	};

	public enum TextureType
	{
		NONE	= 0x0,
		UBYTE	= 0x01,
		USHORT	= 0x02,
		FLOAT	= 0x03
	};
	/*! \brief Function constants */
	public static class LJTypes
	{
		public const float	HALFPI		= 1.5707964f;
		public const float	PI			= 3.1415927f;
		public const float	ONEHALFPI	= 4.712389f;
		public const float	PI2			= 6.2831855f;
		public const float	DEGREES_90	= HALFPI;
		public const float	DEGREES_180	= PI;
		public const float	DEGREES_270	= ONEHALFPI;
		public const float	DEGREES_360	= PI2;
		/// <summary>
		/// Multiply degrees by DEG2RAD to get radians: 90 * DEG2RAD ≈ HALFPI.
		/// </summary>
		public const float	DEG2RAD		= PI/180.0f;
		public const float	RAD2DEG		= 180.0f/PI;
	};
	/*! \brief Buffer Types used for creating Verte Buffers */
	public enum BufferType
	{
		LINES = 1,
		LINE_STRIP = 2,
		TRIANGLES = 3,
		TRIANGLE_STRIP = 4,
		TRIANGLE_FAN = 5
	};
	/*! \brief Matrix Mode */
	public enum MatrixMode
	{
		eMM_World,
		eMM_View
	};

	/*! \brief Text Justification */
	public enum ETextJustification
	{
		eTJ_Left	= 0,
		eTJ_Centre	= 1,
		eTJ_Right	= 2,
	};
};
