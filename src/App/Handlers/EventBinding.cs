/*
 * Invokes an event handler either through a stored delegate or, when none is set, by looking up a
 * method by name on the sender's panel ancestor.
 */
using global::Dependency;
using Widgets;
using System;
using System.Reflection;

namespace App.Handlers
{
    public class EventBinding
    {
        public Delegate Handler;
        public string methodName;
        public object InvokeHandler(ViewModelBase sender, object[] parems)
        {
            if (Handler == null)
            {
                GuiElement tSenderObj = sender as GuiElement;
                if (tSenderObj != null)
                {
                    GuiElement tObjInstance = tSenderObj.GetPanelAncestor();
                    // Searches public and non-public instance methods of the ancestor's runtime
                    // type, so private handlers are found; two overloads with this name make
                    // GetMethod throw AmbiguousMatchException.
                    MethodInfo tMethodInfo = tObjInstance.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
                    if (tMethodInfo == null)
                    {
                        throw new Exception(string.Format("Object type '{0}' don't have a event handler method named: {1}", tObjInstance.GetType().FullName, methodName));
                    }
                    return tMethodInfo.Invoke(tObjInstance, parems);
                }
            }

            // Reached with a null Handler only when the sender is not a GuiElement, which then
            // yields null.
            if (Handler != null)
            {
                return Handler.DynamicInvoke(parems);
            }
            else
            {
                return null;
            }
        }

    }
}
