/*
 * A Collection<T> that raises a CollectionChanged notification after each insert, remove, replace,
 * clear or move, describing it with CollectionChangedArgs. Subscribers are kept in a plain list
 * behind a custom event accessor, and each change is applied to the underlying collection before
 * any handler runs.
 */
using App.Events3;
using App.Collections;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace App.Collections
{
    class ObservableList<T> : Collection<T>, IChangeNotifier
    {
        /// <summary>
        /// Handlers in subscription order; the same handler can be added more than once and is then
        /// called once per subscription, while remove drops one occurrence.
        /// </summary>
        private List<CollectionChangedHandler> handlers = new List<CollectionChangedHandler>();
        public event CollectionChangedHandler CollectionChanged
        {
            add { handlers.Add(value); }
            remove { handlers.Remove(value); }
        }
        private void RaiseCollectionChanged(object sender, CollectionChangedArgs e)
        {
            // Iterates a copy, so a handler may subscribe or unsubscribe while being called; an
            // exception from one handler stops the rest.
            foreach (CollectionChangedHandler handler in handlers.ToArray())
            {
                handler(sender, e);
            }
        }

        private void OnCollectionChanged(CollectionChangedArgs args)
        {
            RaiseCollectionChanged(this, args);
        }

        public void MoveTo(int oldIndex, int newIndex)
        {
            MoveItem(oldIndex, newIndex);
        }
        #region Overrides
        protected override void ClearItems()
        {
            base.ClearItems();
            CollectionChangedArgs tArgs = new CollectionChangedArgs();
            // Reset carries no items or indices, so listeners learn nothing about what was
            // removed.
            tArgs.Action = NotifyCollectionChangedAction.Reset;
            OnCollectionChanged(tArgs);
        }
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            CollectionChangedArgs tArgs = new CollectionChangedArgs();
            tArgs.Action = NotifyCollectionChangedAction.Add;
            tArgs.newItems = new T[] { item };
            tArgs.newIndex = index;
            OnCollectionChanged(tArgs);
        }
        protected override void RemoveItem(int index)
        {
            // Read before removal, since the item is gone afterwards; a bad index throws here
            // before anything changes.
            T tItem = this[index];
            base.RemoveItem(index);
            CollectionChangedArgs tArgs = new CollectionChangedArgs();
            tArgs.Action = NotifyCollectionChangedAction.Remove;
            tArgs.oldItems = new T[] { tItem };
            tArgs.oldIndex = index;
            OnCollectionChanged(tArgs);
        }
        protected override void SetItem(int index, T item)
        {
            T oldItem = this[index];
            base.SetItem(index, item);
            CollectionChangedArgs args = new CollectionChangedArgs();
            args.Action = NotifyCollectionChangedAction.Replace;
            args.oldItems = new T[] { oldItem };
            args.oldIndex = index;
            args.newItems = new T[] { item };
            args.newIndex = index;
            OnCollectionChanged(args);
        }
        #endregion

        protected virtual void MoveItem(int oldIndex, int newIndex)
        {
            // Uses the base remove and insert so the overrides above do not raise separate Remove
            // and Add events. newIndex counts after removal: for [a, b, c], MoveItem(0, 2) gives
            // [b, c] and then [b, c, a].
            T tItem = this[oldIndex];
            base.RemoveItem(oldIndex);
            base.InsertItem(newIndex, tItem);

            CollectionChangedArgs args = new CollectionChangedArgs();
            args.Action = NotifyCollectionChangedAction.Move;
            args.oldItems = new T[] { tItem };
            args.oldIndex = oldIndex;
            args.newItems = new T[] { tItem };
            args.newIndex = newIndex;
            OnCollectionChanged(args);
        }

    }
}
