/*
 * A mapping node backed by a string-keyed Dictionary. Add throws on a duplicate key, while the
 * indexer overwrites. EmitTo writes a flow-style mapping with each key as a double-quoted scalar,
 * and entries follow the dictionary's enumeration order. GetEntries returns the live dictionary.
 */
using System;
using System.Collections.Generic;
using App.Yaml;

namespace App.Yaml.Mappings
{
	public class YamlMapping:App.Yaml.YamlNode
	{
		private System.Collections.Generic.Dictionary<String, App.Yaml.YamlNode> dic;
		public YamlMapping()
		{
			dic = new System.Collections.Generic.Dictionary<String, App.Yaml.YamlNode>();
		}

		public System.Collections.Generic.Dictionary<String, App.Yaml.YamlNode> GetEntries() {
			return dic;
		}

		public App.Yaml.YamlNode this[string key] {
			set { dic [key] = value; }
			get { return dic [key]; }
		}
		public void Add(String key, YamlNode val)
		{
			dic.Add (key, val);
		}
		public void AddScalar(String key, String str)
		{
			dic.Add(key, new App.Yaml.Scalars.YamlScalar(str));
		}
		public override void EmitTo (YamlDotNet.Core.Emitter emitter) 
		{
			emitter.Emit(new YamlDotNet.Core.Events.MappingStart(null, null, true, YamlDotNet.Core.Events.MappingStyle.Flow));
			foreach(KeyValuePair<String, App.Yaml.YamlNode> kv in dic) {
				new App.Yaml.Scalars.YamlScalar (kv.Key).EmitTo (emitter);
				kv.Value.EmitTo (emitter);
			}
			emitter.Emit(new YamlDotNet.Core.Events.MappingEnd());
		}
	}
}
