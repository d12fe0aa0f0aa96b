/*
 * ModelBase subclass, not an ArmyEvent, with a visibility flag defaulting true.
 */
using AbstractModels;

namespace Models.View
{
    public class ViewRecord : ModelBase
    {
        public bool IsVisible = true;
    }
}
