/*
 * Abstract model base whose subclasses must supply a refresh action and an active-state check.
 */
using UnityEngine;

namespace AbstractModels
{
    public abstract class ObservableComponent : AbstractModels.ModelBase
    {
        public abstract void Refresh();

        public abstract bool IsActive();

        public ObservableComponent()
            : base()
        {
        }
    }
}
