/*
 * ArmyEvent payload carrying a ShapeInfo in its Shape field.
 */
using App.Messages.Shapes;
using ArmyEvents;

namespace Models.Pet
{
    public class PetRecord : ArmyEvent
    {
        public ShapeInfo Shape;
    }
}
