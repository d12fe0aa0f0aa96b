/*
 * Base of the YAML node tree; each node writes itself to an Emitter.
 */
using YamlDotNet.Core.Events;

namespace App.Yaml 
{
	// 转化为格式化文件
	public abstract class YamlNode : AbstractModels.ModelBase
	{
		public abstract void EmitTo (YamlDotNet.Core.Emitter emitter);
	}
}
