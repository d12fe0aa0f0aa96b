/*
 * Builds the army settings view model from the local player's army. The constructor stores an army
 * info object for the player's army id and fills the QQ, notice and description properties from
 * the army profile. OnPropertyChanged copies changes of those three properties into plain string
 * fields, and the settings panel reads those fields when it saves.
 */
using System;
using App;
using App.Bindings2;
using App.Profiles2;
using global::App.Bindings.Sources;
using global::Dependency;

namespace App.ArmyBase
{
    /// <summary>
    /// 军团基本信息设置
    /// </summary>
    public class ArmyBaseModel : ViewModelBase, IDisposable
    {
        #region members 成员
        //军团的描述内容
        public static BindableProperty DescriptionProp = BindableProperty.Register("description", typeof(string), typeof(ArmyBaseModel), new PropertyMetadata(""));
        //军团的公告内容
        public static BindableProperty NoticeProp = BindableProperty.Register("notice", typeof(string), typeof(ArmyBaseModel), new PropertyMetadata(""));
        /// <summary>
        /// Bound under the name "QQ". The constructor fills it from the profile's GetTitle value.
        /// </summary>
        public static BindableProperty QqProp = BindableProperty.Register("QQ", typeof(string), typeof(ArmyBaseModel), new PropertyMetadata(""));
        //军团的基本信息-序列值
        public static BindableProperty ArmyBaseProp = BindableProperty.Register("ArmyBaseDC", typeof(ArmyInfoData.ArmyInfo2), typeof(ArmyBaseModel), new PropertyMetadata(null));

        /// <summary>
        /// Plain copies of the bound text, kept up to date by OnPropertyChanged, so callers can
        /// read them without going through the binding system.
        /// </summary>
        public string QqNumber;

        public string Notice;

        //军团的描述信息
        public string Description;
        #endregion

        public ArmyBaseModel()
        {
            int armyID = GameGlobals.GetInstance().GetLocalPlayerState().Army.GetArmyInfo().GetArmyId();
            SetValue(ArmyBaseProp, new ArmyInfoData.ArmyInfo2(armyID, true));

            PlayerProfile2 profile = GameGlobals.GetInstance().GetLocalPlayerState().Army.GetProfile();
            SetValue(QqProp, profile.GetTitle());
            SetValue(NoticeProp, profile.notice);
            SetValue(DescriptionProp, profile.description);
        }



        public void Refresh()
        {
        }


        public void Dispose()
        {
        }

        /// <summary>
        /// Runs the base handling first, then keeps each plain field in step with its bound
        /// property.
        /// </summary>
        protected override void OnPropertyChanged(BindableProperty property, object oldValue, object newValue)
        {
            base.OnPropertyChanged(property, oldValue, newValue);

            if (property == DescriptionProp)
            {
                string description = newValue as string;
                if (description != null)
                {
                    this.Description = description;
                }
                else
                {
                    // A null value is stored as a single space, so after any change this field
                    // holds text.
                    this.Description = " ";
                }
            }

            if (property == NoticeProp)
            {
                string noticeStr = newValue as string;
                if (noticeStr != null)
                {
                    this.Notice = noticeStr;
                }
                else
                {
                    this.Notice = " ";
                }
            }

            if (property == QqProp)
            {
                string qqtemp = newValue as string;
                // Unlike the other two, a null QQ value keeps the previous QqNumber. That value
                // may still be null if no string was ever set.
                if (qqtemp != null)
                {
                    this.QqNumber = qqtemp;
                }
            }
        }

    }
}
