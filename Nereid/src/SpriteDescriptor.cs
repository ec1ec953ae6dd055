/*
 * Builds one sprite from a canvas chunk of an editor bank, made of vertex buffers and named
 * helpers such as nodes, paths and regions. Initialise reads nested chunks until the canvas's
 * declared size is used up. It passes vertex chunks to VertexDescriptor, passes helper chunks to a
 * reader chosen by a second four-character code, and skips everything else. The owning bank then
 * calls RemapTextures to turn each buffer's texture index into a texture. After that, buffers and
 * helpers are read by index, and helpers can also be found by description.
 */
using System.IO;
using System.Collections.Generic;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

using Nereid.HelperTypes;

namespace Nereid
{
	public class SpriteDescriptor
	{
		public SpriteDescriptor()
		{	
			m_iVertexBufferCount = 0;
			m_iHelperCount = 0;
			
			m_VertexBufferArray = new List<VertexDescriptor>();			
			m_HelperArray = new List<BaseHelper>();			
		}		
		
		public void Initialise(BinaryReader bankData, SChunkHeader header)
		{
			// The end offset comes from the canvas header already consumed, so each nested reader
			// must consume exactly its chunk's bytes or later headers are read from the wrong
			// place.
			long sprite_end = bankData.BaseStream.Position + (long)header.m_DataSize;
			
			m_iVertexBufferCount = 0;
			m_iHelperCount = 0;			
			while (bankData.BaseStream.Position < sprite_end)	
			{
				SChunkHeader sub_header = EditorBank.AcquireHeader(bankData);
				if (EditorBank.IsChunkOfType(sub_header, "VTXB".ToCharArray()))
				{
					ParseVertexBuffer(bankData, sub_header);
					m_iVertexBufferCount++;					
				}
				else if (EditorBank.IsChunkOfType(sub_header, "HLPR".ToCharArray()))
				{		
					ParseHelper(bankData, sub_header);	
					// The helper count follows the list length, unlike the vertex count, so a
					// helper type that adds nothing leaves it unchanged.
					m_iHelperCount = m_HelperArray.Count; 
				}
				else
				{
					bankData.ReadBytes((int)sub_header.m_DataSize);
				}
			}
		}
		
		public BaseHelper GetHelper(int iIndex)
		{
			return m_HelperArray[iIndex];
		}
		
		public BaseHelper GetHelper(string sName)
		{
			// string.Compare here is case-sensitive and culture-aware; the first helper with an
			// equal description is returned, or null when none matches.
			for (int hI = 0; hI < m_iHelperCount; hI++)
			{
				BaseHelper h = m_HelperArray[hI];
				if (string.Compare(h.Description, sName) == 0)
				{
					return h;
				}
			}
			
			return null;
		}
		
		private void ParseVertexBuffer(BinaryReader bankData, SChunkHeader header)
		{
			VertexDescriptor vertexDescriptor = new VertexDescriptor();
			vertexDescriptor.Initialise(bankData);
			m_VertexBufferArray.Add(vertexDescriptor);
		}
		
		private void ParseHelper(BinaryReader bankData, SChunkHeader header)
		{	
			// The helper's type code is part of the chunk data, so it counts toward m_DataSize.
			char[] fourCC = bankData.ReadChars(4);
			EHelperType eht = GetHelperType(fourCC);
			switch (eht)
			{
				case EHelperType.eHT_GenericNode:
					ParseGenericNode(bankData, header);
					break;
				
				case EHelperType.eHT_CirclePath:
					ParseCirclePath(bankData, header);
					break;	
				
				case EHelperType.eHT_PolygonPath:
					ParsePolygonPath(bankData, header);
					break;	
				
				case EHelperType.eHT_PolygonRegion:
					ParsePolygonRegion(bankData, header);
					break;
				
				// This branch covers LinePath and unknown codes; the four type characters were
				// already read, which is why four is taken off the size.
				default: System.Console.WriteLine("Unhandled helper type: " + eht);
					bankData.ReadBytes((int)header.m_DataSize - 4);
					break;
			}
		}
		
		private void ParseGenericNode(BinaryReader bankData, SChunkHeader header)
		{			
			// This is 12 bytes: four for the type code plus two floats. With m_DataSize 20, the
			// description is 20 - 12 = 8 characters.
			int sub_header_size = sizeof(uint) + sizeof(float) * 2;
			
			float x = bankData.ReadSingle();
			float y = bankData.ReadSingle();
			
			char[] descriptor = bankData.ReadChars((int)(header.m_DataSize - sub_header_size));
			
			GenericNode gn = new GenericNode();
			gn.Description = new string(descriptor);
			gn.Position = new Vector2(x, y);
			m_HelperArray.Add(gn);
		}		

		private void ParseCirclePath(BinaryReader bankData, SChunkHeader header)
		{
			// This is 24 bytes: the type code plus five floats for position, size and rotation.
			// The rest of the chunk is the description.
			int sub_header_size = sizeof(uint) + sizeof(float) * 5;
			
			CirclePath cirPth = new CirclePath();
			cirPth.m_X = bankData.ReadSingle();
			cirPth.m_Y = bankData.ReadSingle();
			cirPth.m_Width = bankData.ReadSingle();
			cirPth.m_Height = bankData.ReadSingle();
			cirPth.m_Rotation = bankData.ReadSingle();
			
			char[] descriptor = bankData.ReadChars((int)(header.m_DataSize - sub_header_size));
			cirPth.Description = new string(descriptor);
			m_HelperArray.Add(cirPth);
		}

		private void ParsePolygonRegion(BinaryReader bankData, SChunkHeader header)
		{		
			// PolygonRegion and PolygonPath read their own fields from the stream.
			m_HelperArray.Add(new PolygonRegion(bankData, header));
		}		
		
		private void ParsePolygonPath(BinaryReader bankData, SChunkHeader header)
		{		
			m_HelperArray.Add(new PolygonPath(bankData, header));
		}
		
		private EHelperType GetHelperType(char[] fourCC)
		{
			// Four CC lookup table can't assign a creation variable when
			// the value is a constant :(.
			char[] CirclePath = {'C', 'P', 'T', 'H'};
			char[] PolygonPath = {'P', 'P', 'T', 'H'};
			char[] PolygonRegion = {'P', 'R', 'G', 'N'};
			char[] LinePath = {'L', 'P', 'T', 'H'};
			char[] GenericNode = {'G', 'N', 'N', 'D'};
			
			// Each code is distinct, so the order of these checks does not change the result.
			if (FourCCMatch(fourCC, GenericNode))
			{
				return EHelperType.eHT_GenericNode;
			}
			
			if (FourCCMatch(fourCC, CirclePath))
			{
				return EHelperType.eHT_CirclePath;
			}
			if (FourCCMatch(fourCC, PolygonPath))
			{
				return EHelperType.eHT_PolygonPath;
			}
			if (FourCCMatch(fourCC, PolygonRegion))
			{
				return EHelperType.eHT_PolygonRegion;
			}
			if (FourCCMatch(fourCC, LinePath))
			{
				return EHelperType.eHT_LinePath;
			}
			
			return EHelperType.eHT_Unknown;
		}
		
		private bool FourCCMatch(char[] a, char[] b)
		{
			if (a[0] == b[0] && a[1] == b[1] && a[2] == b[2] && a[3] == b[3])
			{
				return true;
			}
			return false;
		}

		public void RemapTextures(List<Texture2D> textureList)
		{
			for (int iB = 0; iB < m_iVertexBufferCount; iB++)
			{
				// TextureID indexes the bank's texture list, and an index past its end throws
				// ArgumentOutOfRangeException.
				m_VertexBufferArray[iB].Texture = textureList[m_VertexBufferArray[iB].TextureID];
			}
		}
		
		public int GetVertexBufferCount()
		{
			return m_iVertexBufferCount;
		}

		public int GetHelperCount()
		{
			return m_iHelperCount;
		}
		
		public VertexDescriptor GetVertexDescriptor(int iIndex)
		{
			return m_VertexBufferArray[iIndex];
		}
		
		//---------------------
		
		private int m_iVertexBufferCount;
		private int m_iHelperCount;
		
		private List<VertexDescriptor> m_VertexBufferArray;
		private List<BaseHelper> m_HelperArray;
	}
}
