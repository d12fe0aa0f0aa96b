/*
 * Describes one collection change; fields an action does not use keep their defaults, null for
 * item lists and 0 for indices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace App.Events3
{
    public class CollectionChangedArgs : EventArgs
    {
        public NotifyCollectionChangedAction Action;
        public IList newItems;
        public int newIndex;
        public IList oldItems;
        public int oldIndex;
    }
}
