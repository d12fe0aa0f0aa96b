using Actor;

namespace App.Players
{
    /// <summary>
    /// Display and stat data for one actor; MapId is also used as the battle id when the actor is
    /// touched.
    /// </summary>
    public class ActorInfo
    {
        /// <summary>
        /// 角色
        /// </summary>
        private ActorController m_actor;
        public int Uid;
        public int MapId;
        private string m_name;
        public int Job;
        public int Level;
        public int Exp;
        public float Scale;
        public int Sex;
        public Messages2.Actor2.Role Role;
        public string Title;

        /// <summary>
        /// Id the actor is cached under in PlayerManager (the player uid or the NPC, monster or
        /// battle id it was created with).
        /// </summary>
        public int TryUID;
        /// <summary>
        /// Data-table id the actor was built from (e.g. the monster id of a boss).
        /// </summary>
        public int ConfigId;
        public int ModelId;
        public int ArmourLv;
        public int ClassId;
        /// <summary>
        /// Stage id a bot is in; 0 when none is recorded.
        /// </summary>
        public int m_curPlayerStateId;
        public int ActorId { get { return Uid; } }
        public int TemplateId { get { return ConfigId; } }

        /// <summary>
        /// Speed scale of the actor this info belongs to.
        /// </summary>
        public float SpeedScale { get { return m_actor.GetSpeedScale(); } }

        /// <summary>
        /// 名字
        /// </summary>
        public string Name
        {
            get{ return m_name; }
            set { m_name = value ; }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="actor">角色</param>
        public ActorInfo(ActorController actor)
        {
            m_actor = actor;
            // Scale starts at 1 and the name at an empty string rather than null.
            Scale = 1f;
            m_name = "";
        }

    }
}
