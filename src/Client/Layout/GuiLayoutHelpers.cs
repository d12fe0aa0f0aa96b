/*
 * Runs an IMGUI layout callback between a matching GUILayout begin and end call. The static
 * constructor points the three public delegate fields at the private wrappers. Because the fields
 * are public and writable, callers can swap in other wrappers.
 */
using UnityEngine;
using System;

namespace Client.Layout {
    public static class GuiLayoutHelpers {
        public static Action<Action> HorizontalWrapper;
        public static Action<Action> VerticalWrapper;
        public static Action<GUIStyle, Action> StyledVerticalWrapper;

        static GuiLayoutHelpers()
        {
            HorizontalWrapper = WrapHorizontal;
            VerticalWrapper = WrapVertical;
            StyledVerticalWrapper = WrapStyledVertical;
        }

        static void WrapHorizontal(Action content)
        {
            GUILayout.BeginHorizontal();
            content();
            GUILayout.EndHorizontal();
        }

        static void WrapVertical(Action content)
        {
            GUILayout.BeginVertical();
            content();
            GUILayout.EndVertical();
        }

        static void WrapStyledVertical(GUIStyle style, Action content)
        {
            // A null style selects the overload without a style argument.
            if(style == null)
                GUILayout.BeginVertical();
            else
                GUILayout.BeginVertical(style);
            content();
            GUILayout.EndVertical();
        }

    }
}
