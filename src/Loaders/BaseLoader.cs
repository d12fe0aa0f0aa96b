/*
 * Base for the loaders: unless overridden, LoadAsset returns null, CollectUnused does nothing, and
 * UnloadAsset and UnloadAllAssets throw. It also holds shared helpers for destroying assets and
 * reading raw textures.
 */
using System;
using System.IO;
using UnityEngine;

namespace Loaders
{
	internal abstract class BaseLoader
	{
		public virtual object LoadAsset(string name, Type type)
		{
			return null;
		}

		public virtual void UnloadAsset(string name)
		{
			throw new NotImplementedException();
		}

		public virtual void UnloadAllAssets()
		{
			throw new NotImplementedException();
		}

		public virtual void CollectUnused()
		{
		}

		public void ResetLoader()
		{
			this.UnloadAllAssets();
		}

		public static void DestroyAsset(UnityEngine.Object asset)
		{
			UnityEngine.Object.DestroyImmediate(asset, true);
		}

		/// <summary>
		/// Reads a little-endian 16-bit width and height, then width*height*4 ARGB32 bytes,
		/// inflating first when Config.GameConstants2.IsEnabled. E.g. width bytes 0x40 0x00 give
		/// 64, so a 64x64 texture needs 16384 bytes.
		/// </summary>
		public static Texture2D LoadRawTexture(string path)
		{
			UnityEngine.Debug.LogError("load: " + path);
			FileStream fileStream = File.OpenRead(path);
			Stream stream = fileStream;
			if (Config.GameConstants2.IsEnabled)
			{
				stream = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream(fileStream);
			}
			int width = stream.ReadByte() | stream.ReadByte() << 8;
			int height = stream.ReadByte() | stream.ReadByte() << 8;
			byte[] pixels = new byte[width * height * 4];
			int offset = 0;
			int read = 0;
			// A single Read may return fewer bytes than asked, so the loop runs until the buffer
			// is full or the stream ends.
			while ((read = stream.Read(pixels, offset, pixels.Length - offset)) > 0)
			{
				offset += read;
				if (offset >= pixels.Length)
				{
					break;
				}
			}
			stream.Close();
			fileStream.Close();
			Texture2D texture2D = new Texture2D(width, height, TextureFormat.ARGB32, false, true);
			texture2D.LoadRawTextureData(pixels);
			// Passing makeNoLongerReadable as true uploads the pixels and drops the CPU-side copy.
			texture2D.Apply(false, true);
			return texture2D;
		}
	}
}
