/*
 * MonoBehaviour that, on Awake, keeps its GameObject across scene loads and has a UiBootstrap
 * create the UI root.
 */
using Annotations;
using App.Bootstrap2;
using UnityEngine;

namespace App2.GuiCore.MonoBehavior
{
    class TestBootstrap : MonoBehaviour
    {
        UiBootstrap m_guiTest;

        void Awake()
        {
            DontDestroyOnLoad(this.gameObject);
            m_guiTest = new UiBootstrap();
            m_guiTest.CreateUiRoot();
        }
    }
}
