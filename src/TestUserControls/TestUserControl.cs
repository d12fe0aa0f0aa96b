/*
 * User control named "TestUserControl" both by attribute and by type metadata set in its static
 * constructor; its state-button click handler logs the button as an error.
 */
using Annotations;
using UnityEngine;

namespace TestUserControls
{
    [RegisteredName("TestUserControl")]
    internal class TestUserControl : CustomControls.CustomUserControl
    {
        public static void Dummy()
        {
        }
        static TestUserControl()
        {
            global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(TestUserControl), new global::App.Bindings.Sources.PropertyMetadata("TestUserControl", null));// 注册类型
        }

        private void OnStateButtonClick(global::Controls.StateButton button)
        {
            Logging.DebugLog.LogError(button);
        }

    }
}
