/*
 * Adds drag and drop to a content control by attaching an xUIDragDropObject component, whose
 * callbacks are wired at generation according to AllowDrag and AllowDrop. A drag either lifts the
 * real content onto the GUI manager's drag panel or drags a copy of it, and follows the current
 * touch until it is cancelled or dropped. On a target, a drop preview records the source in
 * mDropObject. A later drop is accepted only if the object under it resolves to that same source;
 * the source then finishes its drag and the Drop event is raised with the source and the target.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using x.NGUI.MonoBehavior;
using Annotations;
using App;
using App.Bindings2;
using App.Eventing;
using Containers;
using DropEvents;
using DropValidation;
using UiFactories;
using UiMarkup;
using Widgets;
using global::App.Bindings.Sources;
using App.Layout;

namespace DragDrop
{
	[RegisteredName("DragDropObject")]
	public partial class DragDropObject : ContentControl
	{
		public static readonly BindableProperty DragContentProperty = BindableProperty.Register("DragContent", typeof(bool), typeof(DragDropObject), new PropertyMetadata(true));
		public static readonly BindableProperty DragTargetProperty = BindableProperty.Register("DragTarget", typeof(string), typeof(DragDropObject), new PropertyMetadata(string.Empty));
		public static readonly BindableProperty AllowDragProperty = BindableProperty.Register("AllowDrag", typeof(bool), typeof(DragDropObject), new PropertyMetadata(false));
		public static readonly BindableProperty AllowDropProperty = BindableProperty.Register("AllowDrop", typeof(bool), typeof(DragDropObject), new PropertyMetadata(false));
		public static readonly BindableProperty DropPreviewValidatorProperty = BindableProperty.Register("DropPreviewValidator", typeof(DropValidator), typeof(DragDropObject), new PropertyMetadata(null));
		public static readonly EventRegistration DropPreviewEvent = EventRegistration.RegisterEvent("DropPreview", typeof(DragDrop.DropPreviewHandler), typeof(DragDropObject));
		public static readonly EventRegistration DropEvent = EventRegistration.RegisterEvent("Drop", typeof(DragDrop.DropHandler), typeof(DragDropObject));
		/// <summary>
		/// Component that receives the pointer callbacks; null until generation.
		/// </summary>
		private xUIDragDropObject mDragDropObject = null;
		private BoxCollider mCollider;
		/// <summary>
		/// On a drop target, the source seen by the last drop preview; drops are accepted only from
		/// this source.
		/// </summary>
		private DragDropObject mDropObject = null;
		/// <summary>
		/// Object moved by the drag: the content itself or a copy of it, depending on DragContent.
		/// </summary>
		private GameObject mDragTarget;
		/// <summary>
		/// Position and parent from before the drag, used to put lifted content back.
		/// </summary>
		private Vector3 mOldPosition = Vector3.zero;
		private Vector3 mNewPosition = Vector3.zero;
		private UIWidget mWidget;
		private GameObject mOldParent = null;
		public static void Dummy()
		{
		}
		static DragDropObject()
		{
			global::Dependency.ViewModelBase.ClassRegistry.SetTypeMetadata(typeof(DragDropObject), new PropertyMetadata("DragDropObject"));
		}
		public bool DragContent
		{
			get
			{
				return (bool)base.GetValue(DragDropObject.DragContentProperty);
			}
		}
		public string DragTarget
		{
			get
			{
				return (string)base.GetValue(DragDropObject.DragTargetProperty);
			}
		}
		public bool AllowDrag
		{
			get
			{
				return (bool)base.GetValue(DragDropObject.AllowDragProperty);
			}
		}
		public bool AllowDrop
		{
			get
			{
				return (bool)base.GetValue(DragDropObject.AllowDropProperty);
			}
		}
		public DropValidator DropPreviewValidator
		{
			get
			{
				return (DropValidator)base.GetValue(DragDropObject.DropPreviewValidatorProperty);
			}
		}
		public override IEnumerator DoGenerateGameObjects()
		{
			IEnumerator enumerator = base.DoGenerateGameObjects();
			while (enumerator.MoveNext())
			{
				yield return MarkupLoader.AddWork(1);
			}
			this.mDragDropObject = base.GameObject.AddComponent<xUIDragDropObject>();
			this.mDragDropObject.m_dragObject = this;
			// Which callbacks get wired depends on the values AllowDrag and AllowDrop have at this
			// point; the handlers check the values again when they run.
			if (this.AllowDrag)
			{
				this.mDragDropObject.m_startDrag = new Action<Vector2>(this.HandleDragStart);
				this.mDragDropObject.m_onDrag = new Action<Vector2>(this.UpdateDragPosition);
				this.mDragDropObject.m_onCancelDrag = new Action(this.HandleCancelDrag);
			}
			if (this.AllowDrop)
			{
				this.mDragDropObject.m_onDropPreview = new Action<DropPreviewArgs>(this.HandleDropPreview);
				this.mDragDropObject.m_onDrop = new Action<GameObject>(this.HandleDrop);
			}
			this.mCollider = base.GameObject.AddComponent<BoxCollider>();
			this.mCollider.isTrigger = true;
			this.mWidget = base.GameObject.AddComponent<UIWidget>();
			BoxCollider[] collidersInChildren = base.GameObject.transform.GetComponentsInChildren<BoxCollider>();
			int num = 0;
			while (num < collidersInChildren.Length)
			{
				BoxCollider boxCollider = collidersInChildren[num];
				// Every child collider except this object's own gets a content agent, so
				// HandleDrop can find an IGetDragDropObject when a hit lands on a child.
				if (!(boxCollider.gameObject == base.GameObject))
				{
					boxCollider.gameObject.AddComponent<xDragDropObjectContentAgent>();
				}
				num++;
			}
			yield break;
		}
		/// <summary>
		/// Needs generation to have run first, because mCollider is created there. The collider
		/// covers the rect from its top-left corner downward: a 100 by 40 rect gives center (50,
		/// -20) and size (100, 40, 0).
		/// </summary>
		public override void ArrangeOverride(ArrangeRect rect)
		{
			base.ArrangeOverride(rect);
			this.mCollider.center = new Vector3(rect.Width / 2, -rect.Height / 2, 0f);
			this.mCollider.size = new Vector3(rect.Width, rect.Height, 0f);
		}
		protected override void SetGUIDepth(int depth)
		{
			base.SetGUIDepth(depth);
			// The widget exists only after generation.
			if (this.mWidget != null)
			{
				this.mWidget.depth = depth;
			}
		}
		/// <summary>
		/// The dragged object is the Content's GameObject when DragTarget is empty, and the named
		/// child element otherwise.
		/// </summary>
		private void HandleDragStart(Vector2 position)
		{
			if (!this.AllowDrag)
			{
				return;
			}
			string dragTarget = this.DragTarget;
			GameObject gameObject = null;
			if (string.IsNullOrEmpty(dragTarget))
			{
				gameObject = (this.Content as GuiElement).GameObject;
			}
			else
			{
				gameObject = this.FindChildElement(dragTarget).GameObject;
			}
			// Lifting the real content saves its old parent and position for RestoreDragTarget,
			// then moves it onto the drag panel.
			if (this.DragContent)
			{
				this.mDragTarget = gameObject;
				this.mNewPosition = (this.mOldPosition = this.mDragTarget.transform.localPosition);
				this.mOldParent = this.mDragTarget.transform.parent.gameObject;
				WidgetFactory.AttachToParent(this.mDragTarget, GameGlobals.GetInstance().GetGuiManager().DragPanel.gameObject);
			}
			else
			{
				if (this.mDropObject != null)
				{
					UnityEngine.Object.Destroy(this.mDragTarget);
				}
				// For a copy, the clone goes on the drag panel at the original's world position,
				// and its colliders are turned off so the copy itself takes no pointer hits.
				this.mDragTarget = (UnityEngine.Object.Instantiate(gameObject) as GameObject);
				WidgetFactory.AttachToParent(this.mDragTarget, GameGlobals.GetInstance().GetGuiManager().DragPanel.gameObject);
				this.mDragTarget.transform.position = gameObject.transform.position;
				this.mDragTarget.transform.GetComponentsInChildren<UIWidget>();
				BoxCollider[] componentsInChildren = this.mDragTarget.transform.GetComponentsInChildren<BoxCollider>();
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					BoxCollider boxCollider = componentsInChildren[i];
					boxCollider.enabled = false;
				}
			}
			// Moves the dragged object to the touch at once instead of waiting for the first drag
			// callback.
			this.UpdateDragPosition(position);
		}
		/// <summary>
		/// Lifted content goes back to its old parent and position; a copy is destroyed instead.
		/// </summary>
		private void RestoreDragTarget()
		{
			if (this.DragContent)
			{
				WidgetFactory.AttachToParent(this.mDragTarget, this.mOldParent);
				this.mDragTarget.transform.localPosition = this.mOldPosition;
			}
			else if (this.mDragTarget != null)
			{
				UnityEngine.Object.Destroy(this.mDragTarget);
			}
		}
		/// <summary>
		/// Converts the current touch from screen pixels to a position relative to the centre of
		/// the screen, scaled by the UI scale. Example: on a 1280 by 720 screen, a touch at (900,
		/// 400) with scale 1 gives (260, 40).
		/// </summary>
		private void UpdateDragPosition(Vector2 position)
		{
			this.mNewPosition.x = UICamera.currentTouch.pos.x - Screen.width / 2;
			this.mNewPosition.y = UICamera.currentTouch.pos.y - Screen.height / 2;
			this.mNewPosition.x = this.mNewPosition.x * Gui.GuiManager.UiScale.x;
			this.mNewPosition.y = this.mNewPosition.y * Gui.GuiManager.UiScale.y;
			this.mDragTarget.transform.localPosition = this.mNewPosition;
		}
		private void HandleCancelDrag()
		{
			this.RestoreDragTarget();
		}
		/// <summary>
		/// A target that accepted the drop calls this on the source: it tells the source's
		/// component, then restores or destroys the dragged object.
		/// </summary>
		public void Drop()
		{
			this.mDragDropObject.OnBeDrop();
			this.RestoreDragTarget();
		}
		private void HandleDrop(GameObject target)
		{
			if (!this.AllowDrop)
			{
				Debug.LogError("object is not allow to drop: " + target);
				return;
			}
			IGetDragDropObject getDragDropObject = null;
			xUIDragDropObject dragDropComponent = target.GetComponentInChildren<xUIDragDropObject>();
			if (dragDropComponent == null)
			{
				xDragDropObjectContentAgent componentInChildren = target.GetComponentInChildren<xDragDropObjectContentAgent>();
				getDragDropObject = componentInChildren;
			}
			else
			{
				getDragDropObject = dragDropComponent;
			}
			// Drops from any source other than the one recorded by the last preview are ignored.
			if (getDragDropObject == null || this.mDropObject != getDragDropObject.GetDragDropObject())
			{
				return;
			}
			getDragDropObject.GetDragDropObject().Drop();
			// The event arguments are the source, then this target.
			base.RaiseEvent(DragDropObject.DropEvent, new object[]
			{
				getDragDropObject.GetDragDropObject(),
				this
			});
		}
		/// <summary>
		/// A source is dragged over this target: it becomes the one source a following drop is
		/// taken from (see HandleDrop), the preview reports whether this target accepts drops, and
		/// the preview event is raised for the view.
		/// </summary>
		private void HandleDropPreview(DropPreviewArgs args)
		{
			this.mDropObject = args.Source;
			args.Allowed = this.AllowDrop;
			this.RaiseDropPreview(args.Source, args.Allowed);
		}
		/// <summary>
		/// Raises the preview event with the source, this target and the verdict; a target that
		/// does not allow drops raises nothing.
		/// </summary>
		public void RaiseDropPreview(DragDropObject source, bool allowed)
		{
			if (!this.AllowDrop)
			{
				return;
			}
			base.RaiseEvent(DragDropObject.DropPreviewEvent, new object[]
			{
				source,
				this,
				allowed
			});
		}
	}
}
