/*
 * Holds a named tree of settings: sorted string properties, typed entries and child nodes. Each
 * collection is created only when first needed. Save writes a node depth-first in a fixed order:
 * the name, the property count and pairs, the entry count and triples, then the child count
 * followed by each child recursively. Load reads exactly that layout back, so the two must change
 * together. Property keys sort with "Visibility" first and the rest in string order.
 */
using System.Collections.Generic;
using System.IO;
using AbstractModels;

namespace App.Settings
{
	public class SettingsNode : ModelBase
	{
		private string _name;

		/// <summary>
		/// Null until the first SetProperty, or a Load that finds properties; GetProperty and
		/// HasProperty treat null as empty.
		/// </summary>
		private SortedDictionary<string, string> _properties;
		private List<SettingsNode> _childStyles;
		private List<NodeEntry> _entries;

		public SettingsNode(string name)
		{
			_name = name;
		}

		public string Name
		{
			get { return _name; }
		}


		/// <summary>
		/// Entries keep insertion order and may repeat a name.
		/// </summary>
		public void AddEntry(string type, string name, string value)
		{
			if (_entries == null) _entries = new List<NodeEntry>();
			_entries.Add(new NodeEntry(type, name, value));
		}

		////////////////////////////////////////////////////////////////
		//------ プロパティ定義 ------//

		/**
		 * プロパティを追加
		 */
		public void SetProperty(string key, string value)
		{
			if (_properties == null) _properties = new SortedDictionary<string, string>(new VisibilityFirstComparer());
			// An existing key is overwritten, so the last value set wins.
			_properties[key] = value;
		}

		/**
		 * プロパティ値を取得。値が取得できない場合は""
		 */
		public string GetProperty(string key)
		{
			if (_properties == null) return "";
			if (!_properties.ContainsKey(key)) return "";
			return _properties[key];
		}

		/**
		 * プロパティが存在するかをチェック
		 */
		public bool HasProperty(string key)
		{
			if (_properties == null) return false;
			return _properties.ContainsKey(key);
		}

		/**
		 * プロパティのリストを取得
		 */
		public System.Collections.Generic.IDictionary<string, string> GetProperties()
		{
			// Returns null when no property was ever set, so callers must check before iterating.
			return _properties;
		}

		/**
		 * 変数のリストを取得
		 */
		public System.Collections.Generic.List<NodeEntry> GetEntries()
		{
			// Also null until the first entry is added or loaded.
			return _entries;
		}

		public void AddChild(SettingsNode viewStyle)
		{
			if (_childStyles == null) _childStyles = new List<SettingsNode>();
			_childStyles.Add(viewStyle);
		}

		/**
		 * 子スタイルのリストを取得
		 */
		public System.Collections.Generic.List<SettingsNode> GetChildren()
		{
			// Null when the node has no children.
			return _childStyles;
		}



		public struct NodeEntry
		{
			/**
			 * @param type 変数の型
			 * @param name 変数の名前
			 * @param value 変数の値
			 */
			public NodeEntry(string type, string name, string value)
			{
				Category = type;
				Key = name;
				Value = value;
			}

			public string Category;
			public string Key;
			public string Value;
		};


		public void Save(BinaryWriter writer)
		{
			// BinaryWriter writes strings with a length prefix, which ReadString in Load expects.
			writer.Write(_name);

			if (_properties != null)
			{
				writer.Write(_properties.Count);
				foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in _properties)
				{
					writer.Write(kvp.Key);
					writer.Write(kvp.Value);
				}
			}
			else
			{
				// A zero count stands for a collection that was never created; Load then leaves
				// that field untouched.
				writer.Write(0);
			}

			if (_entries != null)
			{
				writer.Write(_entries.Count);
				foreach (NodeEntry entry in _entries)
				{
					writer.Write(entry.Category);
					writer.Write(entry.Key);
					writer.Write(entry.Value);
				}
			}
			else
			{
				writer.Write(0);
			}

			// 子要素
			if (_childStyles != null)
			{
				writer.Write(_childStyles.Count);
				foreach (SettingsNode vs in _childStyles)
					vs.Save(writer);
			}
			else
			{
				writer.Write(0);
			}
		}

		public void Load(BinaryReader reader)
		{

			// When a section's count is zero, the matching field keeps whatever it held before, so
			// loading into a node that already has data keeps its old collections for empty
			// sections.
			_name = reader.ReadString();

			// プロパティ
			int count = reader.ReadInt32();
			if (count > 0)
			{
				_properties = new SortedDictionary<string, string>(new VisibilityFirstComparer());
				for (int i = 0; i < count; i++)
				{
					string key = reader.ReadString();
					string value = reader.ReadString();
					// Add, unlike the indexer in SetProperty, throws on a duplicate key.
					_properties.Add(key, value);
				}
			}

			// 変数
			count = reader.ReadInt32();
			if (count > 0)
			{
				_entries = new List<NodeEntry>();
				for (int i = 0; i < count; i++)
				{
					NodeEntry q = new NodeEntry();
					q.Category = reader.ReadString();
					q.Key = reader.ReadString();
					q.Value = reader.ReadString();
					_entries.Add(q);
				}
			}

			// 子要素
			count = reader.ReadInt32();
			if (count > 0)
			{
				_childStyles = new List<SettingsNode>();
				for (int i = 0; i < count; i++)
				{
					// Each child starts with a null name, which its own Load replaces, so the
					// recursion rebuilds the stored tree.
					SettingsNode viewStyle = new SettingsNode(null);
					viewStyle.Load(reader);
					_childStyles.Add(viewStyle);
				}
			}
		}


		// 表示系プロパティを先頭に持ってくる
		private class VisibilityFirstComparer : System.Collections.Generic.IComparer<string>
		{
			#region IComparer メンバ

			/// <summary>
			/// For example, sorting "Zoom", "Visibility" and "Alpha" gives Visibility, Alpha, Zoom.
			/// </summary>
			public int Compare(string a, string b)
			{
				if (a == b) return 0;
				// Visibility comes first whichever argument it is, which keeps the comparison
				// consistent in both directions.
				if (a == "Visibility") return -1;
				if (b == "Visibility") return 1;
				return string.Compare(a, b);
			}

			#endregion
		}
	}
}
