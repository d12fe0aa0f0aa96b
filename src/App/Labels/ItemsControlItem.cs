/*
 * Plain holders, each with a single public string field.
 */
namespace App.Labels
{
    class LabelHolder
    {
        public string Label;
    }
}

namespace App.Titles
{
    class NameHolder
    {
        public string Title;
    }
}
