/*
 * A skill caster owned by one actor loads skill data from assets, sets up a phase sequencer for it
 * and keeps every running sequencer in a list. UpdateSkills ticks the list and drops finished
 * entries, while StopAllSkills exits all of them and empties it.
 */
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Assets;
using global::x.Game;
using Actor;
using AbstractModels;
using Config;
using Logging;
using Phases.Base;
using Phases.Sequencing;

namespace Skills
{
    public class SkillCaster : ModelBase
    {

        ActorController controller;
        List<SkillPhaseBase> skillBehaviorExecutors = new List<SkillPhaseBase>();

        public SkillPhaseBase CastDemoSkill(int skillId, ActorController[] targets)
        {
            // The asset path appends the id, so skillId 3 loads SkillPrefabs/DemoSkill3.
            SkillData data = ResourceManager.GetInstance().GetComponentFromAsset<SkillData>("SkillPrefabs/DemoSkill" + skillId.ToString());
            return AddSkill(new SkillPhaseSequencer(), data, targets, null);
        }

        public SkillCaster(ActorController controller)
        {
            this.controller = controller;
        }

        public void UpdateSkills()
        {
            foreach (SkillPhaseBase executor in skillBehaviorExecutors)
            {
                executor.Tick();
            }
            // Finished skills are removed after the loop, since removing inside foreach would
            // throw.
            skillBehaviorExecutors.RemoveAll(__Isvalid);
        }

        public void StopAllSkills()
        {
            foreach (SkillPhaseBase executor in skillBehaviorExecutors)
            {
                executor.Exit();
            }
            skillBehaviorExecutors.Clear();
        }

        SkillPhaseBase AddSkill(SkillPhaseBase skill, SkillData data, ActorController[] targets, object skillData)
        {
            // Setup runs before the skill joins the list, so UpdateSkills never ticks one that is
            // not set up.
            skill.Setup(data, this, targets, skillData);
            skillBehaviorExecutors.Add(skill);
            return skill;
        }

        public SkillPhaseBase CastSkill(int skillId, ActorController[] targets, object skillData)
        {
            DebugLog.LogInfo("cast skill: " + skillId);

			string skillIcon=GameGlobals.GetInstance().GetDataManager().Skill().GetItem(skillId).Value.GetTitle();
            // The asset name is the card title passed through ApplySex with the actor's
            // pos; a missing asset returns null and logs, without adding a skill.
            SkillData data = ResourceManager.GetInstance().GetComponentFromAsset<SkillData>("SkillPrefabs/" + GameConstants2.ApplySex(skillIcon, controller.GetActorInfo().Sex));
            if (data == null)
            {
                DebugLog.LogError("invalid skill id: "+skillId);
                return null;
            }
            return AddSkill(new SkillPhaseSequencer(), data, targets, skillData);
        }

        public IList<SkillPhaseBase> ActiveSkills
        {
            // Returns the live list, not a copy, so callers see skills added or removed later.
            get { return skillBehaviorExecutors; }
        }

        public ActorController Owner
        {
            get { return controller; }
        }

        public ActorController GetCaster()
        {
            return controller;
        }

        #region private

        /// <summary>
        /// Predicate for RemoveAll: true means the skill is finished and gets dropped.
        /// </summary>
        private static bool __Isvalid(SkillPhaseBase skill)
        {
            return skill.IsFinished();
        }
        #endregion
    }
}
