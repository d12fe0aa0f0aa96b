/*
 * Control registered as "UCBossHead" with one bindable string, SpriteName. A CLR property reads
 * and writes the stored value through its key.
 */
using Annotations;
using App.Bindings2;
using global::App.Bindings.Sources;
using CustomControls;
using global::Dependency;

namespace App.Ui.BossHead
{
	[RegisteredName("UCBossHead")]
	internal class UCBossHead : CustomUserControl
	{
		/// <summary>
		/// Key for the sprite name; its default is an empty string.
		/// </summary>
		public static readonly BindableProperty SpriteNameKey;

		public string SpriteName
		{
			get
			{
				return (string)GetValue(UCBossHead.SpriteNameKey);
			}
			set
			{
				SetValue(UCBossHead.SpriteNameKey, value);
			}
		}

		/// <summary>
		/// Registers the property and then the class metadata, once per type.
		/// </summary>
		static UCBossHead()
		{
			UCBossHead.SpriteNameKey = BindableProperty.Register("SpriteName", typeof(string), typeof(UCBossHead), new PropertyMetadata("", null));
			ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(UCBossHead), new PropertyMetadata("UCBossHead", null));
		}
	}
}
