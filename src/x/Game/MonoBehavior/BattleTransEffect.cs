/*
 * Plays a two-part screen transition made of two prefabs that Awake loads, clones under this
 * object, puts on the screen mask layer and hides. FadeOut and FadeIn show both clones and play a
 * matching pair of clips on each. Active reads its state from the first clone and sets both
 * together.
 */
#region using

using App.Assets;
using UnityEngine;

#endregion

namespace x.Game.MonoBehavior
{
    [AddComponentMenu("xml/BattleTransEffect")]
    public class BattleTransEffect : MonoBehaviour
    {
        private GameObject m_battleTrans;

        private Animation m_battleTransAnimation;

        private GameObject m_vsObj;

        private Animation m_vsAnimation;

        private void Awake()
        {
            // battle trans
            m_battleTrans = ResourceManager.GetInstance().LoadObject<GameObject>("Comm/CutScene01");
            // The loaded asset reference is replaced by its clone, so the field holds the scene
            // instance.
            m_battleTrans = Instantiate(m_battleTrans) as GameObject;

            m_battleTrans.transform.parent = transform;
            m_battleTrans.transform.localPosition = Vector3.zero;

            Layers.SetLayerRecursively(m_battleTrans, Layers.ScreenMask);

            // Fetched before SetActive(false), because GetComponentInChildren skips inactive
            // objects by default. The clip names played later must exist on this Animation.
            m_battleTransAnimation = m_battleTrans.GetComponentInChildren<Animation>();
            m_battleTrans.SetActive(false);

            // vs trans
            m_vsObj = ResourceManager.GetInstance().LoadObject<GameObject>("Comm/CutBattle01");
            m_vsObj = Instantiate(m_vsObj) as GameObject;

            m_vsObj.transform.parent = transform;
            m_vsObj.transform.localPosition = Vector3.zero;

            Layers.SetLayerRecursively(m_vsObj, Layers.ScreenMask);

            m_vsAnimation = m_vsObj.GetComponentInChildren<Animation>();
            m_vsObj.SetActive(false);
        }

        public void FadeOut()
        {
            m_battleTrans.SetActive(true);
            m_vsObj.SetActive(true);

            m_battleTransAnimation.Play("A_CutScene_01");
            m_vsAnimation.Play("A_CutBattle_01");
        }

        public void FadeIn()
        {
            m_battleTrans.SetActive(true);
            m_vsObj.SetActive(true);

            m_battleTransAnimation.Play("A_CutScene_02");
            m_vsAnimation.Play("A_CutBattle_02");
        }

        public bool Active
        {
            // Reports only the first clone; activeInHierarchy is also false when this object's own
            // parents are inactive.
            get { return m_battleTrans.activeInHierarchy; }
            set
            {
                m_battleTrans.SetActive(value);
                m_vsObj.SetActive(value);
            }
        }
    }
}
