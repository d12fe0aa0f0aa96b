/*
 * Local player endpoints; Primary.Port is matched against friend titles to find the local player.
 */
namespace App.Social.Friends
{
    public partial class FriendManager : AbstractModels.ModelBase     
    {
        public global::App.Endpoints.EndpointSet PlayerData;
    }
}
