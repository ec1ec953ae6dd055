/*
 * Loads an editor bank file built from tagged chunks. Each chunk is an 8-byte header (four
 * characters and a 32-bit size) followed by its data. LoadBank opens the file, and
 * LoadBankFromMemory checks for an EDB1 header and then walks the following chunks to the end of
 * the stream. Texture chunks name a texture that TextureManager must already hold, canvas chunks
 * become SpriteDescriptors, and any other chunk is skipped by its size. After every chunk is read,
 * each sprite maps its texture indices onto the collected texture list, so texture chunks may sit
 * before or after the canvases that use them.
 */
using System.IO;
using System.Collections.Generic;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Nereid
{
	public class EditorBank
	{
		public EditorBank()
		{
			m_iTextureCount = 0;
			m_iSpriteCount = 0;
			
			m_textureList = new List<Texture2D>();
			m_spriteList = new List<SpriteDescriptor>();	
		}

		public void LoadBank(string sBank)
		{
			// The name is taken relative to the application's root folder, and the reader and file
			// are closed when the using block ends, even if parsing throws.
			using (BinaryReader bankData = new BinaryReader(File.OpenRead("/Application/" + sBank)))
			{
				LoadBankFromMemory(bankData);
			}
		}

		private void LoadBankFromMemory(BinaryReader bankData)
		{
			long bankLength = bankData.BaseStream.Length;
			
			SChunkHeader header = AcquireHeader(bankData);	
			
			// The size in the EDB1 header is not used; the chunks that follow it are read up to
			// the end of the whole stream.
			if (IsChunkOfType(header, "EDB1".ToCharArray()))
			{
				m_iTextureCount = 0;
				m_iSpriteCount = 0;
				
				while (bankData.BaseStream.Position < bankLength)		
				{			
					SChunkHeader sub_header = AcquireHeader(bankData);
					if (IsChunkOfType(sub_header, "TXTR".ToCharArray()))
					{
						ProcessTextureChunk(bankData, sub_header);
						// This counts every TXTR chunk, including those whose texture was not
						// found and so added nothing to m_textureList.
						m_iTextureCount++;
					}
					else if (IsChunkOfType(sub_header, "CNVS".ToCharArray()))
					{				
						ProcessCanvasChunk(bankData, sub_header);	
						m_iSpriteCount++;
					}
					else
					{
						NextChunkAddress(bankData, sub_header);
					}
				}		
				
				for (int iI = 0; iI < m_iSpriteCount; iI++)
				{
					m_spriteList[iI].RemapTextures(m_textureList);					
				}
			}
		}
		
		public void RemapTextures()
		{
			for (int wI = 0; wI < m_iSpriteCount; wI++)
			{
				m_spriteList[wI].RemapTextures(m_textureList);
			}	
		}
		
		public static SChunkHeader AcquireHeader(BinaryReader bankData)
		{
			SChunkHeader	header = new SChunkHeader();
			
			// BinaryReader decodes characters with its encoding, UTF-8 by default, so four ASCII
			// tag letters take four bytes and the header totals eight.
			header.m_FourCC_1 	= bankData.ReadChar();
			header.m_FourCC_2 	= bankData.ReadChar();
			header.m_FourCC_3 	= bankData.ReadChar();
			header.m_FourCC_4 	= bankData.ReadChar();			
			header.m_DataSize 	= bankData.ReadUInt32();
			
			return header;
		}
		
		private void ProcessTextureChunk(BinaryReader bankData, SChunkHeader header)
		{			
			// The chunk size is used as a character count, so the name fills the whole chunk with
			// no terminator; the TextureManager lookup ignores case.
			char[] texture_filename = bankData.ReadChars((int)header.m_DataSize);

			string texture_name = new string(texture_filename);			

            Texture2D t2d = TextureManager.FindTexture(texture_name);
			if (t2d != null)
			{
				m_textureList.Add(t2d);
			}
		}
		
		private void ProcessCanvasChunk(BinaryReader bankData, SChunkHeader header)
		{			
			SpriteDescriptor sd = new SpriteDescriptor();
			sd.Initialise(bankData, header);
			m_spriteList.Add(sd);
		}
		
		public static bool IsChunkOfType(SChunkHeader header, char[] match)
		{
			// All four characters must match, and match must hold at least four elements.
			if (header.m_FourCC_1 == match[0]
				& header.m_FourCC_2 == match[1]
				& header.m_FourCC_3 == match[2]
				& header.m_FourCC_4 == match[3])
			{
				return true;
			}
			
			return false;
		}
		
		private void NextChunkAddress(BinaryReader bankData, SChunkHeader header)
		{
			// Reading and discarding the data moves the stream to the next header without seeking.
			bankData.ReadBytes((int)header.m_DataSize);
		}
		
		public SpriteDescriptor GetSprite(int iIndex)
		{
			return m_spriteList[iIndex];
		}	
		
		public int GetSpriteCount()
		{
			return m_iSpriteCount;
		}			
		
		private int m_iTextureCount;
		private int m_iSpriteCount;		

		private List<Texture2D> 		m_textureList;
		private List<SpriteDescriptor> 	m_spriteList;
	}
}
