/*
 * Turns a role id into a text row for the role list. An id of -1 gives an empty row that cannot be
 * selected. The minimum role id shows the main player's name in purple. Any other id is looked up
 * in the partner table and shown in a colour chosen from the hero's wisdom value.
 */
namespace RoleItems
{
    using App;
    using App.Bindings2;
    using App.Items2;
    using App.Text2;
    using global::App.Bindings.Sources;
    using global::Dependency;

    internal class RoleItem : ViewModelBase
    {
        public static BindableProperty Text;
        public int RoleId;

        public RoleItem(int roleId)
        {
            this.RoleId = -1;
            this.RoleId = roleId;
            if (roleId == -1)
            {
                this.SetValue(Text, "");
                ItemsControl.SetCanSelect(this, false);
            }
            else if (roleId == GameConstants.GameConstants2.MinRoleId)
            {
                this.SetValue(Text, ColorPalette.PurpleColor + GameGlobals.GetMainPlayer().GetActorInfo().Name);
            }
            else
            {
                GameData.HeroData hero = GameGlobals.GetInstance().GetDataManager().Partner().GetItem(roleId).Value;
                this.SetValue(Text, ColorPalette.GetLevelColor(hero.GetWisdom()) + hero.name);
            }
        }

        static RoleItem()
        {
            Text = BindableProperty.Register("Text", typeof(string), typeof(RoleItem), new PropertyMetadata(""));
        }
    }
}
