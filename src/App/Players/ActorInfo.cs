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
        public int Level;
        public int MapId;
        private string m_name;
        public int Attack;
        public int Defence;
        public int Speed;
        public float Scale;
        public int Gold;
        public Messages2.Actor2.Role Role;
        public string Title;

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
