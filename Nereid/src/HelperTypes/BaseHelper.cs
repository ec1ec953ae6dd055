/*
 * Defines the editor helper objects (circle paths, polygon paths and regions, generic nodes). They
 * share a description string and a type tag held by BaseHelper. PolygonRegion builds itself
 * straight from a bank's BinaryReader, reading its fields in a fixed order. It then keeps whatever
 * data remains in the chunk as its description text. GenericNode holds a position and sets its own
 * type tag.
 */
using System.IO;
using Nereid;
using Sce.PlayStation.Core;

namespace Nereid.HelperTypes
{
	public enum EHelperType
	{
		eHT_Unknown,
		eHT_CirclePath,
		eHT_PolygonPath,
		eHT_PolygonRegion,
		eHT_LinePath,
		eHT_GenericNode,
	};
	public class BaseHelper
	{
		protected string			m_description;
		protected EHelperType		m_helperType;
		public BaseHelper()
		{
			m_description	= "";
			m_helperType	= EHelperType.eHT_Unknown;
		}
		/// <summary>
		/// The setter stores the value as given, including null.
		/// </summary>
		public string		Description			{ get { return m_description; } set { m_description = value; } }
	};
	public class CirclePath : BaseHelper
	{
		public float			m_X, m_Y;
		public float			m_Width, m_Height;
		public float			m_Rotation;

		public CirclePath()
		{
			m_X = m_Y = m_Width = m_Height = m_Rotation = 0.0f;
		}
	};

	public class PolygonPath : BaseHelper
	{
		public int				m_PointCount;
		public Vector2[]		m_PointArray;

		public PolygonPath(System.IO.BinaryReader bankData,Nereid.SChunkHeader header)
		{
		}
	};

	public class PolygonRegion : BaseHelper
	{
		public int				m_PointCount;
		public float			m_CollisionCenterX;
		public float			m_CollisionCenterY;
		public float			m_CollisionRadius;
		public Vector2[]		m_PointArray;

		public PolygonRegion(System.IO.BinaryReader bankData,Nereid.SChunkHeader header)
		{
			// Read order: the point count, the collision centre X and Y, and the radius, followed
			// by that many x/y pairs of singles.
			m_PointCount = bankData.ReadInt32();
			m_CollisionCenterX = bankData.ReadSingle();
			m_CollisionCenterY = bankData.ReadSingle();
			m_CollisionRadius = bankData.ReadSingle();
			m_PointArray = new Vector2[m_PointCount];
			for (int p = 0; p < m_PointCount; p++)
			{
				float x = bankData.ReadSingle();
				float y = bankData.ReadSingle();
				m_PointArray[p] = new Vector2(x,y);
			}
			// For example, with 3 points the size is 20 + 24 = 44, so a chunk whose data size is
			// 60 leaves 16 characters for the description.
			var size = 5 * 4 + 2 * 4 * m_PointCount;
			// Every character left in the chunk after the computed size becomes the description
			// text.
			char[] d = bankData.ReadChars((int)header.m_DataSize - size);
			Description = new string(d);
		}
	};
	public class GenericNode : BaseHelper
	{
		private Vector2			m_v2Position;
		public GenericNode()
		{
			m_v2Position = new Vector2(0.0f,0.0f);
			// Of the helpers here, this is the only constructor that sets a type tag.
			m_helperType = EHelperType.eHT_GenericNode;
		}
		public Vector2		Position							{ get { return m_v2Position; } set { m_v2Position = value; } }
	};
}
