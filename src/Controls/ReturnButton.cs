/*
 * A StateButton that, after the base click handling, finds its nearest BaseWindow ancestor and
 * reports that window's type to the game setup as closed.
 */
namespace Controls
{
	[global::Annotations.RegisteredNameAttribute ( "ReturnButton" )]
	public class ReturnButton : global::Controls.StateButton
	{
		public static void Dummy ()
		{
		}


		static ReturnButton ()
		{
			global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata ( typeof ( global::Controls.ReturnButton ), new global::App.Bindings.Sources.PropertyMetadata ( "ReturnButton", null ) );
		}


		protected override void OnClick ()
		{
			base.OnClick();
			var window = FindAncestor<global::Ui.BaseWindow>();
			global::App.GameGlobals.GetInstance().GetGameSetup().OnWindowClosed ( window.GetType() );
		}


		public ReturnButton ()
		{
		}
	}
}
