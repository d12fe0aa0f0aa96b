/*
 * Plain data holder for a model view. Only Offset and Position are set explicitly, to zero; every
 * other field keeps its type default, so Scale starts at 0.
 */
using UnityEngine;
using AbstractModels;
using Widgets;

namespace App.Ui.Models
{
	public class ModelViewData : ModelBase
	{
		public GameObject Root;
		public GuiElement Anchor;
		public GameObject Prefab;
		public string Label;
		public Vector3 Offset;
		public float Scale;
		public bool IsActive;
		public Vector3 Position;
		public int Level;

		public ModelViewData()
		{
			Offset = Vector3.zero;
			Position = Vector3.zero;
		}
	}
}
