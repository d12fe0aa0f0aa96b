using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// Darkens the screen around one rectangle of a lesson and catches every touch outside it, so
    /// only the highlighted control can be used. The rectangle is in UI units with the origin at
    /// the top-left corner and y down (LessonBase.ToScreenPosition).
    /// </summary>
    public class LessonMask : UnityEngine.MonoBehaviour
    {
        // The shade is chosen: black at half opacity.
        private static readonly Color Shade = new Color(0f, 0f, 0f, 0.5f);

        public void SetRect(App.Layout.ArrangeRect rect)
        {
            int screenWidth = Gui.GuiManager.UiWidth;
            int screenHeight = Gui.GuiManager.UiHeight;
            int right = rect.X + rect.Width;
            int bottom = rect.Y + rect.Height;
            // Above, below, left of and right of the rectangle.
            AddBlock(0, 0, screenWidth, rect.Y);
            AddBlock(0, bottom, screenWidth, screenHeight - bottom);
            AddBlock(0, rect.Y, rect.X, rect.Height);
            AddBlock(right, rect.Y, screenWidth - right, rect.Height);
        }

        private void AddBlock(int x, int y, int width, int height)
        {
            if (width <= 0 || height <= 0)
            {
                return;
            }
            UITexture block = UiFactories.WidgetFactory.CreateTexture(Shade);
            UiFactories.WidgetFactory.AttachToParent(block.gameObject, gameObject);
            block.width = width;
            block.height = height;
            // The texture's pivot is its top-left corner; the parent's origin is the screen centre with y up.
            block.transform.localPosition = new Vector3(x - Gui.GuiManager.UiWidth / 2f, Gui.GuiManager.UiHeight / 2f - y, 0f);
            BoxCollider blocker = block.gameObject.AddComponent<BoxCollider>();
            blocker.isTrigger = true;
            blocker.center = new Vector3(width / 2f, -height / 2f, 0f);
            blocker.size = new Vector3(width, height, 0f);
        }
    }
}
