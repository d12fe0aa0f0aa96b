/*
 * Camera object with no fields; its actor is a CameraActor built from this data.
 */
using App.Attributes;
using App.Cutscenes.Actors;
using App.Yaml.Mappings;
using Cutscene.Object.Base;

namespace Cutscene.Object.Camera
{
	[Name("CutsceneObjectData_Camera")]
	public class CameraObjectData : CutsceneObjectBase
	{
		public override CutsceneActor CreateEntity() {
			return new CameraActor(this);
		}

		public override void LoadData(YamlMapping data) {
		}

		public override YamlMapping SaveData() {
			return new YamlMapping();
		}
	}
}
