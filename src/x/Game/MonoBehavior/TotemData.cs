/*
 * Builds a totem from a base prefab and shows its energy by swapping the model under the base's
 * "Slot" child. CreateTotem must run first, so the slot exists. SetTotemEnergy maps energy to one
 * of ten model indices, plays the up effect on a change and flags a swap. Update performs that
 * swap once the delay passes.
 */
using UnityEngine;

namespace x.Game.MonoBehavior
{
    public class TotemData : MonoBehaviour
    {
        public GameObject TotemBasic;

        public GameObject[] TotemEnergyModel;

        public GameObject TotemUpEffect;

        public int m_maxEnergy;

        public float delay;

        public int m_currEnergy;

        private int index;

        private int curIndex;

        private Transform m_slot;

        private bool isReplace;

        private float tempTime;

        /// <summary>
        /// Keeps this totem's slot for later swaps, so a second call moves all later swaps to the
        /// newest totem.
        /// </summary>
        public GameObject CreateTotem(Vector3 createPos, Quaternion rot)
        {
            GameObject gameObject = (GameObject)Object.Instantiate(TotemBasic, createPos, rot);
            m_slot = gameObject.transform.FindChild("Slot");
            GameObject gameObject2 = (GameObject)Object.Instantiate(TotemEnergyModel[0], m_slot.position, m_slot.rotation);
            gameObject2.transform.parent = m_slot;
            Layers.SetGameObjectLayerRecursively(gameObject, Layers.BattleActor);
            return gameObject;
        }

        private void ReplaceEnergyModel(int index, Transform parent)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Object.Destroy(parent.GetChild(i).gameObject);
            }
            GameObject gameObject = (GameObject)Object.Instantiate(TotemEnergyModel[index], parent.position, parent.rotation);
            gameObject.transform.parent = parent;
        }

        public void SetTotemEnergy(int energy)
        {
            m_currEnergy = energy;
            bool flag = false;
            // Scales energy to tenths of the maximum and rounds, so with max 50, energy 23 gives
            // round(4.6) = 5. A result of 10 or more wraps to index 0 and always counts as a
            // change. TotemEnergyModel therefore needs entries for indices 0 to 9.
            curIndex = Mathf.RoundToInt((float)energy / m_maxEnergy * 10f);
            if (curIndex >= 10)
            {
                flag = true;
                curIndex = 0;
            }
            if (curIndex != index || flag)
            {
                if (TotemUpEffect != null && m_slot != null)
                {
                    GameObject original = Object.Instantiate(TotemUpEffect, m_slot.position, m_slot.rotation) as GameObject;
                    Object.Destroy(original, 1f);
                }
                index = curIndex;
                isReplace = true;
            }
        }

        /// <summary>
        /// The swap reads curIndex when the delay ends, so a later SetTotemEnergy changes the model
        /// shown without restarting the timer.
        /// </summary>
        private void Update()
        {
            if (isReplace)
            {
                tempTime += Time.deltaTime;
                if (tempTime >= delay)
                {
                    ReplaceEnergyModel(curIndex, m_slot);
                    tempTime = 0f;
                    isReplace = false;
                }
            }
        }
    }
}
