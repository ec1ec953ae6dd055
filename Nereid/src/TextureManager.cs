/*
 * Caches loaded textures by name inside numbered banks, so whole groups can be released together.
 * LoadTexture derives a name from the file path and returns any texture already known under that
 * name from any bank. Otherwise it loads the texture with the current default wrap and filter and
 * adds it to the requested bank. FindTexture searches all banks, and Unload disposes one bank's
 * textures and drops the bank.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace Nereid
{
	public class TextureManager
	{
		static readonly TextureManager _instance = new TextureManager();

		private TextureManager()
		{
			m_textureList = new Dictionary<int, List<TextureHandler>>();
		}

		public static void Unload(int iBank)
		{
			if (_instance.m_textureList.ContainsKey(iBank))
			{
				foreach (TextureHandler th in _instance.m_textureList[iBank])
				{
					th.Unload();
				}

				_instance.m_textureList.Remove(iBank);

				GC.Collect();
			}
		}

		public static Texture2D LoadTexture(string sFilename, int iBankStorage = 0, string sForcename = null)
		{
			string[] sFileInfo = sFilename.Split('/');
			// The name is the file name up to its first dot: "gfx/ships/player.png" gives
			// "player", and "a.b.png" gives "a".
			string[] sExtInfo = sFileInfo[sFileInfo.Length - 1].Split('.');

			// A hit in any bank is returned as it is, without being added to iBankStorage.
			Texture2D t2d = FindTexture(sForcename == null ? sExtInfo[0] : sForcename);

			if (t2d == null)
			{
				// Load texture from file
				string sAbsoluteFilename = "/Application/" + sFilename;
				t2d = new Texture2D(sAbsoluteFilename, false);

				TextureHandler th = new TextureHandler(sForcename == null ? sExtInfo[0] : sForcename, t2d);
				// Wrap and filter are fixed at load time, so SetDefaultTextureType affects only
				// textures loaded after it.
				t2d.SetWrap(_instance.m_WrapMode);
				t2d.SetFilter(_instance.m_DefaultFilter);

				// Insert (or create then insert)
				if (_instance.m_textureList.ContainsKey(iBankStorage) == true)
				{
					_instance.m_textureList[iBankStorage].Add(th);
				}
				else
				{
					List<TextureHandler> th_list = new List<TextureHandler>();
					th_list.Add(th);

					_instance.m_textureList.Add(iBankStorage, th_list);
				}
			}

			return t2d;
		}

		public static Texture2D FindTexture(string sFilename)
		{
			foreach (List<TextureHandler> list in _instance.m_textureList.Values)
			{
				foreach (TextureHandler th in list)
				{
					// The comparison ignores case, and the first match in dictionary enumeration
					// order wins.
					if (string.Compare(th.Name, sFilename, true) == 0)
					{
						return th.Texture;
					}
				}
			}

			return null;
		}

		public static void SetDefaultTextureType(TextureFilterMode tfm, TextureWrapMode twm)
		{
			_instance.m_DefaultFilter = tfm;
			_instance.m_WrapMode = twm;
		}

		//--------------------------

		private struct TextureHandler
		{
			public TextureHandler(string sName, Texture2D texture) 
			{
				Name = sName;
				Texture = texture;
			}

			public void Unload()
			{
				Name = null;
				Texture.Dispose();
			}

			public string Name;
			public Texture2D Texture;
		}

		private Dictionary<int, List<TextureHandler>> m_textureList;
		/// <summary>
		/// This field has no initializer, so it keeps the enum's default until
		/// SetDefaultTextureType is called.
		/// </summary>
		private TextureWrapMode m_WrapMode;
		private TextureFilterMode m_DefaultFilter = TextureFilterMode.Linear;
	}
}
