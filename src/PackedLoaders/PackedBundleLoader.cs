/*
 * Serves settings nodes from one packed file. Its index is read once in the constructor, and each
 * node is parsed lazily on first request. The file is reopened for each uncached load and closed
 * again, and parsed nodes stay cached for the loader's life because UnloadAllAssets does nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using App.Settings;
using App.IO;
using Logging;
using Loaders;

namespace PackedLoaders
{
	internal class PackedBundleLoader : BaseLoader
	{
		private struct IndexEntry
		{
			public int offset;

			public SettingsNode data;
		}

		private string filePath;

		private FileStream stream;

		private Dictionary<string, PackedBundleLoader.IndexEntry> index;

		/// <summary>
		/// A string is an Int32 byte count followed by that many UTF-8 bytes.
		/// </summary>
		private string ReadString(BinaryReader reader)
		{
			int count = reader.ReadInt32();
			byte[] bytes = new byte[count];
			reader.Read(bytes, 0, count);
			return System.Text.Encoding.UTF8.GetString(bytes);
		}

		public PackedBundleLoader(string filePath)
		{
			this.index = new Dictionary<string, PackedBundleLoader.IndexEntry>();
			this.filePath = filePath;
			try
			{
				this.stream = new FileStream(this.filePath, FileMode.Open, FileAccess.Read);
				// The reader type PackedDataReader is used both for the index and for the node data.
				BinaryReader binaryReader = new PackedDataReader(this.stream);
				// The index holds an Int32 entry count, then for each entry a key string and the
				// Int32 offset of its node. A duplicate key or a truncated file ends reading in
				// the catch, keeping the entries added so far.
				int count = binaryReader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					string key = this.ReadString(binaryReader);
					PackedBundleLoader.IndexEntry entry;
					entry.offset = binaryReader.ReadInt32();
					entry.data = null;
					this.index.Add(key, entry);
				}
			}
			catch (Exception)
			{
				DebugLog.LogError("Load bundle failed: " + this.filePath);
			}
			finally
			{
				if (this.stream != null)
				{
					this.stream.Close();
				}
				this.stream = null;
			}
		}

		public override object LoadAsset(string name, Type type)
		{
			PackedBundleLoader.IndexEntry entry;
			if (this.index.TryGetValue(name, out entry))
			{
				if (entry.data != null)
				{
					return entry.data;
				}
				this.stream = new FileStream(this.filePath, FileMode.Open, FileAccess.Read);
				this.stream.Seek(entry.offset, SeekOrigin.Begin);
				BinaryReader binaryReader = new PackedDataReader(this.stream);
				entry.data = new SettingsNode(null);
				entry.data.Load(binaryReader);
				this.stream.Close();
				this.stream = null;
				// IndexEntry is a struct, so the parsed node must be written back into the
				// dictionary for later calls to see it.
				this.index[name] = entry;
				return entry.data;
			}
			return null;
		}

		public override void UnloadAllAssets()
		{
		}
	}
}
