using UnityEngine;

namespace x.Game.MonoBehavior
{
    /// <summary>
    /// The mount/partner viewer (prefab Comm/MountView): holds the model shown in a panel. A model
    /// set on it is placed under m_modelRoot (or the viewer itself) and put on the viewer's layer,
    /// so the viewer's camera draws it.
    /// </summary>
    public class MountRender : MonoBehaviour
    {
        public Transform m_modelRoot;

        public void SetModel(GameObject model)
        {
            if (model == null)
            {
                return;
            }
            Transform root = m_modelRoot != null ? m_modelRoot : transform;
            model.transform.parent = root;
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.identity;
            SetLayer(model.transform, gameObject.layer);
        }

        private static void SetLayer(Transform node, int layer)
        {
            node.gameObject.layer = layer;
            for (int i = 0; i < node.childCount; i++)
            {
                SetLayer(node.GetChild(i), layer);
            }
        }
    }
}
