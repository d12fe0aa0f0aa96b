// Stand-in for NGUI (EventDelegate): a callback kept in the lists that widgets and tweens run.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    internal bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    /// <summary>Adds callback to list unless the same method on the same target is already in it; returns the entry.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            Debug.LogWarning("Attempting to add a callback to a list that's null");
            return null;
        }
        foreach (EventDelegate ed in list)
            if (ed != null && ed.Equals(callback)) return ed;
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    internal static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        foreach (EventDelegate ed in list)
            if (ed != null && ed.Equals(ev)) return;
        list.Add(ev);
    }

    /// <summary>Runs every entry in order; an entry may remove itself or others while the list runs.</summary>
    internal static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
            }
            ++i;
        }
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return mCallback == null;
        Callback cb = obj as Callback;
        if (cb != null) return mCallback != null && cb.Target == mCallback.Target && cb.Method == mCallback.Method;
        EventDelegate other = obj as EventDelegate;
        if (other != null) return ReferenceEquals(this, other) || Equals(other.mCallback);
        return false;
    }

    public override int GetHashCode()
    {
        return mCallback == null ? 0 : mCallback.Method.GetHashCode();
    }
}
