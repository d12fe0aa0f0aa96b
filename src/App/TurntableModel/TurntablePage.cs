/*
 * View model for one turntable page, built from the hero-type town instances of one group. Each
 * instance fills one of four name slots. A slot is shown only if its sort order does not exceed a
 * threshold parsed from the player's "10001" text override. IsAvailable records whether the first
 * slot passed that check, and BuildPageName gives the key that PageTextProvider uses for template
 * lookup.
 */
using App.Bindings2;
using App.Scenes;
using global::App.Bindings.Sources;
using global::Dependency;
using GameDefinitions;
using ItemWrappers;
using System.Collections.Generic;
namespace App.TurntableModel
{
	public class TurntablePage : ViewModelBase
	{
		/// <summary>
		/// Text1–4 and Show1–4 pair up by slot. Texts default to empty, Show1 defaults to Visible,
		/// and the other three default to Hidden.
		/// </summary>
		public static BindableProperty Text1;
		public static BindableProperty Text2;
		public static BindableProperty Text3;
		public static BindableProperty Text4;
		public static BindableProperty Show1;
		public static BindableProperty Show2;
		public static BindableProperty Show3;
		public static BindableProperty Show4;
		public int PageNumber;
		public bool IsAvailable;
		public TurntablePage(int group)
		{
			this.PageNumber = group;
			List<ItemRef<SceneEntry>> list = GameGlobals.GetInstance().GetDataManager().InstanceScene().GetAllTownInstances(group, GameConstants2.InstanceType.Hero);
			BindableProperty[] array = new BindableProperty[]
			{
				TurntablePage.Text1,
				TurntablePage.Text2,
				TurntablePage.Text3,
				TurntablePage.Text4
			};
			BindableProperty[] array2 = new BindableProperty[]
			{
				TurntablePage.Show1,
				TurntablePage.Show2,
				TurntablePage.Show3,
				TurntablePage.Show4
			};
			// int.Parse throws if the override is not a whole number.
			int num = int.Parse(GameGlobals.GetInstance().GetLocalPlayerState().TextOverrides["10001"]);
			// Slots map one-to-one to instances by index, so the group is expected to have at most
			// four; unused slots keep their defaults.
			for (int i = 0; i < list.Count; i++)
			{
				this.SetValue(array[i], list[i].Value.name);
				// For example, with a threshold of 12 and sort orders 5, 12, 13: slots 1 and 2
				// become Visible, slot 3 Hidden, and IsAvailable is true.
				if (list[i].Value.GetSortOrder() <= num)
				{
					// IsAvailable depends only on the first instance; later slots never set it.
					if (i == 0)
					{
						this.IsAvailable = true;
					}
					this.SetValue(array2[i], App2.GuiCore.Visibility.Visible);
				}
				else
				{
					this.SetValue(array2[i], App2.GuiCore.Visibility.Hidden);
				}
			}
		}
		/// <summary>
		/// A page number of 2 gives "Page2".
		/// </summary>
		public string BuildPageName()
		{
			return string.Concat(new object[]
			{
				"Page",
				this.PageNumber
			});
		}
		static TurntablePage()
		{
			TurntablePage.Text1 = BindableProperty.Register("Text1", typeof(string), typeof(TurntablePage), new PropertyMetadata(""));
			TurntablePage.Text2 = BindableProperty.Register("Text2", typeof(string), typeof(TurntablePage), new PropertyMetadata(""));
			TurntablePage.Text3 = BindableProperty.Register("Text3", typeof(string), typeof(TurntablePage), new PropertyMetadata(""));
			TurntablePage.Text4 = BindableProperty.Register("Text4", typeof(string), typeof(TurntablePage), new PropertyMetadata(""));
			TurntablePage.Show1 = BindableProperty.Register("Show1", typeof(App2.GuiCore.Visibility), typeof(TurntablePage), new PropertyMetadata(App2.GuiCore.Visibility.Visible));
			TurntablePage.Show2 = BindableProperty.Register("Show2", typeof(App2.GuiCore.Visibility), typeof(TurntablePage), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
			TurntablePage.Show3 = BindableProperty.Register("Show3", typeof(App2.GuiCore.Visibility), typeof(TurntablePage), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
			TurntablePage.Show4 = BindableProperty.Register("Show4", typeof(App2.GuiCore.Visibility), typeof(TurntablePage), new PropertyMetadata(App2.GuiCore.Visibility.Hidden));
		}
	}
}
