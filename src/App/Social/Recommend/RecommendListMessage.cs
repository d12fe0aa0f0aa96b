/*
 * Event whose group list members OnRecommendList stores as RecommendList.
 */
namespace App.Social.Recommend
{
    internal class RecommendListMessage : global::ArmyEvents.ArmyEvent     
    {
        public global::App.Groups.GroupList RecommendData;
    }
}
