/*
 * Defines a markup control that turns horizontal drags into a rotation about the Y axis of a
 * GameObject read from ControlTarget. After the base creates the GameObject, generation adds a
 * TouchPad, whose drag callback is Drag, and a trigger BoxCollider. ArrangeOverride then sizes
 * that collider to the arranged rectangle, so generation must run before arrangement.
 */
using System.Collections;
using Annotations;
using App.Bindings2;
using global::App.Bindings.Sources;
using App.Layout;
using Controls;
using global::Dependency;
using UiMarkup;
using x.NGUI.MonoBehavior;
using UnityEngine;

namespace App.TouchPanels
{
	/**
	 * タッチパネルのデータ定義
	 */
	[RegisteredName("TouchPanel")]
	class TouchPanel : ControlElement
	{
		public static readonly BindableProperty ControlTargetProperty = BindableProperty.Register("ControlTarget", typeof(GameObject), typeof(TouchPanel), new PropertyMetadata(null));

		static TouchPanel()
		{
			ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(TouchPanel), new PropertyMetadata("TouchPanel"));
		}

		TouchPad m_touch;
		BoxCollider m_boxCollider;

        public static void Dummy()
        {
        }

		/**
		 * GameObjectを生成する
		 */
		public override IEnumerator DoGenerateGameObjects()
		{
			IEnumerator inner = base.DoGenerateGameObjects();
			// Runs the base generation to completion, reporting one unit of work to MarkupLoader
			// per base step.
			while (inner.MoveNext())
				yield return MarkupLoader.AddWork(1);

			m_touch = this.GameObject.AddComponent<TouchPad>() as TouchPad;
			m_touch.m_onDrag = this.Drag;

			m_boxCollider = this.GameObject.AddComponent<BoxCollider>() as BoxCollider;
			m_boxCollider.isTrigger = true;
		}

		public override void ArrangeOverride(ArrangeRect info)
		{
			base.ArrangeOverride(info);

			// A center at half width and minus half height places the box below and right of the
			// top-left origin. A 100x40 rectangle gives center (50, -20) and size (100, 40, 0).
			this.m_boxCollider.center = new Vector3(info.Width / 2, -info.Height / 2);
			this.m_boxCollider.size = new Vector3(info.Width, info.Height, 0);
		}

		protected override void SetGUIDepth(int depth)
		{
			base.SetGUIDepth(depth);
			if (this.m_touch != null)
				this.m_touch.GetComponent<UIWidget>().depth = depth + 1;
		}

		public GameObject ControlTarget
		{
			get { return (GameObject)this.GetValue(ControlTargetProperty); }
		}

		private void Drag(Vector2 delta)
		{
			GameObject target = this.ControlTarget;

			if (target != null)
			{
				Quaternion localRotation = target.transform.localRotation;
				// Rotates about local Y by the negated horizontal drag: a delta.x of 10 turns the
				// target -10 degrees, and vertical drag is ignored.
				localRotation *= Quaternion.Euler(0, -delta.x, 0);
				target.transform.localRotation = localRotation;
			}
		}
	}
}
