using UnityEngine;

namespace x.NGUI.MonoBehavior
{
    /// <summary>
    /// Marks a collider on a page: presses and drags on it go on to the UIPageViewer above, so
    /// pages turn also when the touch starts on a button of the page.
    /// </summary>
    public class UIPageViewerContent : MonoBehaviour
    {
        private void OnPress(bool isDown)
        {
            UIPageViewer viewer = NGUITools.FindInParents<UIPageViewer>(gameObject);
            if (viewer != null)
            {
                viewer.OnPress(isDown);
            }
        }

        private void OnDrag(Vector2 delta)
        {
            UIPageViewer viewer = NGUITools.FindInParents<UIPageViewer>(gameObject);
            if (viewer != null)
            {
                viewer.OnDrag(delta);
            }
        }
    }
}
