/*
 * Unity GameObject helpers: enabling or disabling every Renderer under an object, building
 * slash-separated hierarchy paths, and shuffling a list in place.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Utilities
{
	internal static class RendererUtil
	{
		public static void SetRenderersEnabled(GameObject target, bool enabled)
		{
			Renderer[] componentsInChildren = target.GetComponentsInChildren<Renderer>();
			foreach (Renderer renderer in componentsInChildren)
			{
				renderer.enabled = enabled;
			}
		}

		public static string GetHierarchyPath(this GameObject gameObject)
		{
			Transform transform = gameObject.transform;
			string text = "";
			do
			{
				// Each step prepends the current name, so the path runs root first and ends with a
				// trailing slash, e.g. "Root/Child/".
				text = transform.gameObject.name + "/" + text;
				transform = transform.parent;
			}
			while (transform != null);
			return text;
		}

		public static string GetComponentPath(this Component component)
		{
			Transform transform = component.transform;
			string text;
			// Starts from the component's ToString text and prepends each ancestor's name, root
			// included; the component's own object adds no name of its own.
			for (text = component.ToString(); transform.parent != null; text = transform.gameObject.name + "/" + text)
			{
				transform = transform.parent;
			}
			return text;
		}

		public static void Shuffle<T>(this IList<T> list)
		{
			// Fisher–Yates shuffle: each pass swaps the last unshuffled slot with a random index
			// at or below it; lists with 0 or 1 items are left as they are.
			System.Random random = new System.Random();
			int remaining = list.Count;
			while (remaining > 1)
			{
				remaining--;
				int index = random.Next(remaining + 1);
				T value = list[index];
				list[index] = list[remaining];
				list[remaining] = value;
			}
		}
	}
}
