/*
 * Holds only a private nested struct wrapping one private float.
 */
namespace App.Layout
{

    class LayoutHelper
    {
        private struct PaddingValue
        {
            private float value;
        }
    }
}
