/*
 * ArmyEvent payload carrying a Catalog3 in its Catalog field.
 */
using App.Catalogs;
using ArmyEvents;

namespace Models.Task
{
    public class TaskRecord : ArmyEvent
    {
        public Catalog3 Catalog;
    }
}
