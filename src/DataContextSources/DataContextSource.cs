/*
 * Abstract model base for objects that return a data context when asked.
 */
using UnityEngine;

namespace DataContextSources
{
    internal abstract class DataContextSource : AbstractModels.ModelBase
    {
        public abstract object GetDataContext();

        protected DataContextSource() : base() { }
    }
}
