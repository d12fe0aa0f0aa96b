/*
 * Window that uses a MuteSkipViewModel as its data context, builds its game objects with the base
 * generator and then turns off the back collider; its Skip button asks single mode to skip to the
 * fade.
 */
using System.Collections;
using App;
using App.Attributes;
using Audio.Mute;
using Ui;
using UiMarkup;
using global::Controls;

namespace Cutscene.Skip
{
    [Name("UI_MuteAndSkip")]
    internal class MuteSkipScreen : BaseWindow
    {
        public MuteSkipScreen()
        {
            DataContext = new MuteSkipViewModel();
        }

        public override IEnumerator DoGenerateGameObjects()
        {
            IEnumerator inner = base.DoGenerateGameObjects();
            while (inner.MoveNext())
            {
                // Each base step yields one unit of loader work in place of the base's own yielded
                // value.
                yield return MarkupLoader.AddWork(1);
            }
            backCollider.enabled = false;
        }

        private void Skip(StateButton btn)
        {
            GameGlobals.GetInstance().GetSingleMode().SkipToFade();
        }
    }
}
