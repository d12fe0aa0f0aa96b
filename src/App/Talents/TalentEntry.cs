/*
 * Works out a talent's display state from its id, current level and point count. The requirement
 * is the AchievementReward record for level + 1, and the talent type is the Achievement table's
 * sort index. IsUnlocked and CanLearn both compare Points with the requirement's GetExtraInt3
 * using a rule chosen by that type. TalentName, IsUnlocked and CanLearn keep their defaults when
 * no such record is found, while Description and Icon are always filled.
 */
using ItemWrappers;

namespace App.Talents
{
    public class TalentEntry
    {
        public App.Net.Records.StatRecord Requirement;
        public int TalentId;
        public string TalentName;
        public int Points;
        public string Icon;
        public string Description;
        public bool IsUnlocked;
        public bool CanLearn;
        public int TalentType;
        public TalentEntry(int talentId, int level, int points)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            Points = points;
            TalentId = talentId;
            // Looks up the record for level + 1; a null result skips the name and both flags
            // below.
            Requirement = App.GameGlobals.GetInstance().GetDataManager().AchievementReward().FindRecord(talentId, level + 1);
            global::App.Net.Unlocks.FunctionUnlockInfo unlockInfo = App.GameGlobals.GetInstance().GetDataManager().Achievement().GetItem(TalentId).Value;
            TalentType = unlockInfo.GetSortIndex();
            if (Requirement != null)
            {
                TalentName = Requirement.name;
                // Types 202, 203 and 212 count as unlocked only with exactly one point.
                if (TalentType == 202 || TalentType == 203 || TalentType == 212)
                {
                    if (Points == 1)
                    {
                        IsUnlocked = true;
                    }
                    else
                    {
                        IsUnlocked = false;
                    }
                }
                else
                {
                    // Type 213 needs at least one point and no more than GetExtraInt3. With a
                    // limit of 3, it unlocks for 1 to 3 points but not for 0 or 4.
                    if (TalentType == 213)
                    {
                        if (Points == 0)
                        {
                            IsUnlocked = false;
                        }
                        else
                        {
                            if (Points <= Requirement.GetExtraInt3())
                            {
                                IsUnlocked = true;
                            }
                            else
                            {
                                IsUnlocked = false;
                            }
                        }
                    }
                    else
                    {
                        // All other types need at least GetExtraInt3 points, so with a limit of 3
                        // they unlock for 3 or more.
                        if (Points >= Requirement.GetExtraInt3())
                        {
                            IsUnlocked = true;
                        }
                        else
                        {
                            IsUnlocked = false;
                        }
                    }
                }
                // CanLearn is set only when the function is unlocked for the local player and the
                // main player's level reaches unlockInfo.Lv; otherwise it stays false.
                if (App.GameGlobals.GetInstance().GetLocalPlayerState().IsFunctionUnlocked(unlockInfo.GetUnlockType()) == true)
                {
                    if (App.GameGlobals.GetMainPlayer().GetActorInfo().Level >= unlockInfo.Lv)
                    {
                        if (TalentType == 202 || TalentType == 203 || TalentType == 212)
                        {
                            if (Points == 1)
                            {
                                CanLearn = true;
                            }
                            else
                            {
                                CanLearn = false;
                            }
                        }
                        else
                        {
                            if (TalentType == 213)
                            {
                                // Unlike the IsUnlocked rule, zero points passes here for type
                                // 213. With a limit of 3 and 0 points, CanLearn is true while
                                // IsUnlocked is false.
                                if (Points <= Requirement.GetExtraInt3())
                                {
                                    CanLearn = true;
                                }
                                else
                                {
                                    CanLearn = false;
                                }
                            }
                            else
                            {
                                if (Points >= Requirement.GetExtraInt3())
                                {
                                    CanLearn = true;
                                }
                                else
                                {
                                    CanLearn = false;
                                }
                            }
                        }
                    }
                }
            }
            // These lookups run even when Requirement is null.
            Description = App.GameGlobals.GetInstance().GetDataManager().Achievement().GetItem(talentId).Value.des;
            Icon = App.GameGlobals.GetInstance().GetDataManager().Achievement().GetItem(talentId).Value.icon;
            return;
        }
    }
}
