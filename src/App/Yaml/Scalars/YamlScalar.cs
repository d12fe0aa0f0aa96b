/*
 * Holds one scalar's text. The parser uses ToString as the mapping key. EmitTo and EmitScalar both
 * write a double-quoted scalar, and a null value is written as "", so it reads back as an empty
 * string.
 */
using System;

namespace App.Yaml.Scalars
{
	public class YamlScalar:App.Yaml.YamlNode
	{
		private String str;
		public YamlScalar(String str)
		{
			this.str = str;
		}
		public override string ToString ()
		{
			return str;
		}
		public override void EmitTo (YamlDotNet.Core.Emitter emitter)
		{
			emitter.Emit (new YamlDotNet.Core.Events.Scalar (null, null, str == null ? "" : str, YamlDotNet.Core.ScalarStyle.DoubleQuoted, true, true, YamlDotNet.Core.Mark.Empty, YamlDotNet.Core.Mark.Empty));
		}
		public static void EmitScalar (YamlDotNet.Core.Emitter emitter, String str)
		{
			emitter.Emit (new YamlDotNet.Core.Events.Scalar (null, null, str == null ? "" : str, YamlDotNet.Core.ScalarStyle.DoubleQuoted, true, true, YamlDotNet.Core.Mark.Empty, YamlDotNet.Core.Mark.Empty));
		}
	}
}
