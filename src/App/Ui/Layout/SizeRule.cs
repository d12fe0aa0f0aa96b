/*
 * Holds a Source and a Target name, a Kind and an integer Offset. PropType lists width and height
 * variants in plain, half, negated and negated-half forms.
 */
namespace App.Ui.Layout
{
    internal class SizeRule
    {
        public SizeRule()
        {
        }

        public string Source;

        public string Target;

        public PropType Kind;

        public int Offset;

        public enum PropType : int
        {
            Width = 0,
            Height = 1,
            HalfWidth = 2,
            HalfHeight = 3,
            MinusWidth = 4,
            MinusHeight = 5,
            MinusHalfWidth = 6,
            MinusHalfHeight = 7,
        }
    }
}
