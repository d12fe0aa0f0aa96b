using System.IO;
using System.Linq;
using App.Settings;
using Xunit;

namespace Game.Tests
{
    public class SettingsNodeTests
    {
        // Job "UI markup" (GUIXml windows): a saved markup tree loads back with its properties, owner entries and children, Visibility first.
        [Fact]
        public void SavedTreeLoadsBack()
        {
            var window = new SettingsNode("Window");
            window.SetProperty("Name", "UILogin");
            window.SetProperty("Visibility", "Hidden");
            window.SetProperty("Alpha", "1");
            window.AddEntry("Grid", "Row", "2");
            var button = new SettingsNode("Button");
            button.SetProperty("Text", "登录");
            window.AddChild(button);
            window.AddChild(new SettingsNode("Label"));

            var ms = new MemoryStream();
            window.Save(new BinaryWriter(ms));
            ms.Position = 0;
            var back = new SettingsNode(null);
            back.Load(new BinaryReader(ms));

            Assert.Equal(ms.Length, ms.Position);
            Assert.Equal("Window", back.Name);
            Assert.Equal(new[] { "Visibility", "Alpha", "Name" }, back.GetProperties().Keys.ToArray());
            Assert.Equal("UILogin", back.GetProperty("Name"));
            Assert.Equal("", back.GetProperty("Width"));
            SettingsNode.NodeEntry entry = Assert.Single(back.GetEntries());
            Assert.Equal(("Grid", "Row", "2"), (entry.Category, entry.Key, entry.Value));
            Assert.Equal(new[] { "Button", "Label" }, back.GetChildren().Select(c => c.Name).ToArray());
            Assert.Equal("登录", back.GetChildren()[0].GetProperty("Text"));
            Assert.Null(back.GetChildren()[1].GetProperties());
        }
    }
}
