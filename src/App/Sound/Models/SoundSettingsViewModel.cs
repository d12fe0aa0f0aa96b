/*
 * Connects the sound settings UI to the interaction manager's music and effect volumes and to the
 * local player's stored value under key 2005. The constructor copies both volumes into SoundValue
 * and SoundEffectValue, loads the two localized labels and sets IsCheck from the stored value.
 * After that, OnPropertyChanged writes each volume or check change straight back to its source,
 * and Dispose calls SaveVolumes.
 */
namespace App.Sound.Models
{
    using System;

    using global::App.Bindings.Sources;
    using App.Bindings2;
    using global::Dependency;
    using Logging;
    using UnityEngine;

    public class SoundSettingsViewModel : ViewModelBase, IDisposable
    {

        /// <summary>
        /// Assigned once in the static constructor below, which runs before any instance
        /// constructor reads them.
        /// </summary>
        public static BindableProperty SoundTextProperty;
        public static BindableProperty SoundEffectTextProperty;
        public static BindableProperty SoundValueProperty;
        public static BindableProperty SoundEffectValueProperty;

        public static BindableProperty IsCheckProperty;

        private float bgmValue;
        private float voiceValue;
        private int value;
        public static void Dummy()
        {
        }

        public SoundSettingsViewModel()
        {
            // 设置音乐
            this.bgmValue = GameGlobals.GetInstance().GetInteractionManager().GetBgmVolume();
            this.voiceValue = GameGlobals.GetInstance().GetInteractionManager().GetSeVolume();
            DebugLog.LogInfo("bgm: " + this.bgmValue + "  se: " + this.voiceValue);
            this.SetValue(SoundValueProperty, this.bgmValue);
            this.SetValue(SoundEffectValueProperty, this.voiceValue);
            this.RefreshSoundNames();
            // Whatever TryGetCommValue writes to value decides IsCheck, whether or not flag is
            // true; any nonzero value counts as checked.
            bool flag = GameGlobals.GetInstance().GetLocalPlayerState().TryGetCommValue(2005, out this.value);
            Debug.LogError("DCbo=" + flag);
            Debug.LogError("DCvalue=" + this.value);
            if (this.value != 0)
            {
                this.SetValue(IsCheckProperty, true);
            }
            else
            {
                this.SetValue(IsCheckProperty, false);
            }
        }

        public void Dispose()
        {
            // This is the only call to SaveVolumes in this class, made after the Set calls from
            // OnPropertyChanged.
            GameGlobals.GetInstance().GetInteractionManager().SaveVolumes();
        }


        /// <summary>
        /// 显示文字选项
        /// </summary>
        public void LoadSoundNames()
        {
            // Both labels come from MultiLanguage().Localize, so calling this again re-reads them
            // from the current localization.
            string Music = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("xitongshezhi-yinyue");
            this.SetValue(SoundTextProperty, Music);
            string Sound = GameGlobals.GetInstance().GetDataManager().MultiLanguage().Localize("xitongshezhi-yinxiao");
            this.SetValue(SoundEffectTextProperty, Sound);
        }

        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);

            if (property == SoundValueProperty)
            {
                // The null checks guard the unboxing casts, which would throw on null.
                if (newValue != null)
                {
                    float num = (float)newValue;
                    GameGlobals.GetInstance().GetInteractionManager().SetBgmVolume(num);
                }
            }
            else
            {
                if (property == SoundEffectValueProperty)
                {
                    if (newValue != null)
                    {
                        float num2 = (float)newValue;
                        GameGlobals.GetInstance().GetInteractionManager().SetSeVolume(num2);
                    }
                }
                else if (property == IsCheckProperty)
                {
                    if (newValue != null)
                    {
                        // Checked stores 1 and unchecked stores 0 under key 2005, the same key the
                        // constructor reads.
                        if ((bool)newValue)
                        {
                            GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(2005, 1, true);
                        }
                        else
                        {
                            GameGlobals.GetInstance().GetLocalPlayerState().SetCommValue(2005, 0, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A public entry point that reloads both labels through LoadSoundNames.
        /// </summary>
        public void RefreshSoundNames()
        {
            this.LoadSoundNames();
        }


        static SoundSettingsViewModel()
        {
            SoundTextProperty = BindableProperty.Register("SoundText", typeof(string), typeof(SoundSettingsViewModel), new PropertyMetadata(null));
            SoundEffectTextProperty = BindableProperty.Register("SoundEffectText", typeof(string), typeof(SoundSettingsViewModel), new PropertyMetadata(null));
            SoundValueProperty = BindableProperty.Register("SoundValue", typeof(float), typeof(SoundSettingsViewModel), new PropertyMetadata(null));
            SoundEffectValueProperty = BindableProperty.Register("SoundEffectValue", typeof(float), typeof(SoundSettingsViewModel), new PropertyMetadata(null));
            IsCheckProperty = BindableProperty.Register("isCheck", typeof(bool), typeof(SoundSettingsViewModel), new PropertyMetadata(false));
        }
    }
}
