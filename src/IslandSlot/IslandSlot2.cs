/*
 * View model for one island slot. It sets the frame icon from the rank and then, for an occupied
 * slot, the occupant's avatar and a per-frame info text; otherwise it shows a green unoccupied
 * text. A static dictionary maps each slot index to the newest slot built for it, and the info
 * coroutine runs only while its slot is still that entry, so building a replacement ends the old
 * slot's updates.
 */
namespace IslandSlot {
    using System.Collections;
    using System.Collections.Generic;
    using App;
    using App.Bindings2;
    using App.Profiles3;
    using App.Text2;
    using global::App.Bindings.Sources;
    using Config;
    using global::Dependency;
    using Visibility = App2.GuiCore.Visibility;

    internal class IslandSlot2 : ViewModelBase {
        public static BindableProperty BgIcon;
        public static BindableProperty HeadIcon;
        public static BindableProperty Message;
        public static BindableProperty ShowBg;
        /// <summary>
        /// Shared by all instances; entries are overwritten by newer slots, and nothing in this
        /// class removes them.
        /// </summary>
        private static readonly Dictionary<int, IslandSlot2> currentSlots = new Dictionary<int, IslandSlot2>();
        public int slotIndex;
        public int rank;

        static IslandSlot2() {
            BgIcon = BindableProperty.Register("BgIcon", typeof(string), typeof(IslandSlot2), new PropertyMetadata(""));
            HeadIcon = BindableProperty.Register("HeadIcon", typeof(string), typeof(IslandSlot2), new PropertyMetadata(""));
            Message = BindableProperty.Register("Message", typeof(string), typeof(IslandSlot2), new PropertyMetadata(""));
            ShowBg = BindableProperty.Register("ShowBg", typeof(Visibility), typeof(IslandSlot2), new PropertyMetadata(Visibility.Visible));
        }

        public IslandSlot2(int rank, int slotIndex, Profile3 occupant) {
            this.rank = rank;
            this.slotIndex = slotIndex;
            currentSlots[slotIndex] = this;
            SetValue(BgIcon, GetFrameIcon(rank));
            // A zero uid marks an empty slot.
            if (occupant.uid != 0) {
                SetValue(HeadIcon, GameConstants2.ApplySexAndSuffix(GameGlobals.GetInstance().GetDataManager().GetAvatarTable().GetItem(occupant.Zone).Value.icon, occupant.Region));
                SetValue(ShowBg, Visibility.Hidden);
                // This coroutine runs until a newer slot is built for the same slot index.
                GameGlobals.GetInstance().TaskManager.StartTask(ShowInfo(occupant), 0u);
                return;
            }
            SetValue(Message, ColorPalette.GreenColor + GameGlobals.GetInstance().GetCurrentUserData().Translate("juntuanzhan-weizhanling", false));
        }

        /// <summary>
        /// Recomputes the occupant's score every frame as the stored score plus one point per whole
        /// minute since the occupant's time on the server clock, so score 10 with 150 seconds
        /// elapsed shows 12. The score appears below the name and level.
        /// </summary>
        private IEnumerator ShowInfo(Profile3 mine) {
            while (currentSlots[slotIndex] == this) {
                int score = mine.score + ((GameGlobals.GetInstance().GetLocalLogic().GetServerTime() - mine.time) / 60);
                string[] parts = new string[] { ColorPalette.YellowColor, mine.name, ColorPalette.DefaultColor, "\n", GameGlobals.GetInstance().GetCurrentUserData().Localize("juntuan-dengji"), "  ", mine.lv.ToString(), "\n", GameGlobals.GetInstance().GetCurrentUserData().Localize("jinyindao-jifen"), "  ", score.ToString() };
                string message = string.Concat(parts);
                SetValue(Message, message);
                yield return null;
            }
        }

        /// <summary>
        /// Ranks 0, 1 and 2 pick the three frame icons; any other rank falls back to rank 2's icon.
        /// </summary>
        private string GetFrameIcon(int rank) {
            switch (rank) {
                case 2:
                    return "tongkuang";
                case 1:
                    return "yinkuang";
                case 0:
                    return "jinkuang";
                default:
                    return "tongkuang";
            }
        }
    }
}
