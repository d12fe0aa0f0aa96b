/*
 * On each LateUpdate, turns this object so a chosen local axis points at a target, or at the main
 * camera when none is set, with a second local axis toward world up or an optional up target. The
 * rotation made from the two local axes is inverted and applied after the world look rotation, so
 * those axes line up instead of local Z and Y. Nothing happens while the main camera is null.
 */
using UnityEngine;

namespace x.Game
{
	internal class FaceToConstraint : MonoBehaviour
	{
		public enum FaceType
		{
			X = 0,
			Y = 1,
			Z = 2,
			MinusX = 3,
			MinusY = 4,
			MinusZ = 5
		}

		public FaceType m_faceType;

		public FaceType m_up;

		public Transform m_target;

		public Transform m_upTarget;

		public bool m_vertical;

		private Vector3 GetFaceAxis(FaceType type)
		{
			// An undefined enum value yields the zero vector.
			Vector3 result = Vector3.zero;
			switch (type)
			{
			case FaceType.X:
				result = new Vector3(1f, 0f, 0f);
				break;
			case FaceType.MinusX:
				result = new Vector3(-1f, 0f, 0f);
				break;
			case FaceType.Y:
				result = new Vector3(0f, 1f, 0f);
				break;
			case FaceType.MinusY:
				result = new Vector3(0f, -1f, 0f);
				break;
			case FaceType.Z:
				result = new Vector3(0f, 0f, 1f);
				break;
			case FaceType.MinusZ:
				result = new Vector3(0f, 0f, -1f);
				break;
			}
			return result;
		}

		private void LateUpdate()
		{
			Camera mainCamera = App.GameGlobals.GetInstance().GetCameraController().MainCamera;
			if (!(mainCamera == null))
			{
				Quaternion quaternion = Quaternion.LookRotation(GetFaceAxis(m_faceType), GetFaceAxis(m_up));
				quaternion = Quaternion.Inverse(quaternion);
				Transform transform = m_target;
				if (m_target == null)
				{
					transform = mainCamera.transform;
				}
				Vector3 vector = transform.position - base.transform.position;
				if (m_vertical)
				{
					// Dropping the height difference makes the object turn only about the vertical
					// axis.
					vector.y = 0f;
				}
				vector.Normalize();
				Vector3 up = Vector3.up;
				if (m_upTarget != null)
				{
					up = m_upTarget.position - base.transform.position;
					up.Normalize();
				}
				// Skips the update when the target or up target sits on this object (or, in
				// vertical mode, straight above it), since near-zero directions give no usable
				// look rotation.
				if (!(vector.sqrMagnitude < 0.001f) && !(up.sqrMagnitude < 0.0001f))
				{
					Quaternion quaternion2 = Quaternion.LookRotation(vector, up);
					quaternion2 *= quaternion;
					base.transform.rotation = quaternion2;
				}
			}
		}
	}
}
