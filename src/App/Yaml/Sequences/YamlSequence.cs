/*
 * An ordered list of child nodes that AddItem appends to. GetItems returns the live list, so
 * changes to it alter what EmitTo writes as a flow-style sequence in insertion order.
 */
using System.Collections.Generic;
using App.Yaml;

namespace App.Yaml.Sequences
{
	public class YamlSequence:App.Yaml.YamlNode
	{
		private System.Collections.Generic.List<App.Yaml.YamlNode> list;
		public YamlSequence()
		{
			list = new System.Collections.Generic.List<App.Yaml.YamlNode>();
		}
		public void AddItem(App.Yaml.YamlNode ch)
		{
			list.Add (ch);
		}
		public override void EmitTo (YamlDotNet.Core.Emitter emitter) 
		{
			emitter.Emit(new YamlDotNet.Core.Events.SequenceStart(null, null, true, YamlDotNet.Core.Events.SequenceStyle.Flow));
			foreach(var ch in list) {
				ch.EmitTo (emitter);
			}
			emitter.Emit(new YamlDotNet.Core.Events.SequenceEnd());
		}
		public System.Collections.Generic.List<App.Yaml.YamlNode> GetItems() {
			return list;
		}
	}
}
