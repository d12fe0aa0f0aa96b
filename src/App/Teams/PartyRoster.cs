/*
 * Describes one roster entry, built either from ids or from an enhancement. Both paths look up the
 * formation from the Immortal table, the team data from ImmortalLv by member id and the member
 * list from the ImmortalProtect group, and take Power from the formation's GetRange. IsFromBattle
 * records which constructor built the object.
 */
using System;
using System.Collections.Generic;
using ItemWrappers;

namespace App.Teams
{
    public class PartyRoster
    {
        public UnitRecords.UnitRecord Formation;
        public RewardRecords.RewardRecord TeamData;
        public List<ItemWrappers.ItemRef<App.Skills2.PassiveSkillData>> Members;
        public int TeamId;
        public int SlotIndex;
        public int MemberId;
        public int Position;
        public int Flags;
        public int Score;
        public int Power;
        public bool IsFromBattle;
        public int Tag;
        public PartyRoster(int teamId, int memberId, int slotIndex, int position, int flags)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            TeamId = teamId;
            // A team id of 0 means no formation, so Formation stays null, Members is not loaded
            // and Power stays 0.
            if (teamId != 0)
            {
                Formation = App.GameGlobals.GetInstance().GetDataManager().Immortal().GetItem(teamId).Value;
            }
            else
            {
                Formation = null;
            }
            MemberId = memberId;
            Position = position;
            // This lookup runs for every member id, including when teamId is 0.
            TeamData = App.GameGlobals.GetInstance().GetDataManager().ImmortalLv().GetItem(memberId).Value;
            if (teamId != 0)
            {
                Members = App.GameGlobals.GetInstance().GetDataManager().ImmortalProtect().GetGroup(teamId);
            }
            if (Formation != null)
            {
                Power = Formation.GetRange();
            }
            IsFromBattle = false;
            return;
        }
        public PartyRoster(Game.Enhancements.Enhancement enhancement)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            // The enhancement's stage is the team id, its lv is the member id and its star is the
            // position. This path makes no zero check before the lookups.
            TeamId = enhancement.GetStage();
            Formation = App.GameGlobals.GetInstance().GetDataManager().Immortal().GetItem(enhancement.GetStage()).Value;
            MemberId = enhancement.lv;
            Position = enhancement.GetStar();
            TeamData = App.GameGlobals.GetInstance().GetDataManager().ImmortalLv().GetItem(MemberId).Value;
            Members = App.GameGlobals.GetInstance().GetDataManager().ImmortalProtect().GetGroup(TeamId);
            Power = Formation.GetRange();
            IsFromBattle = true;
            return;
        }
    }
}
