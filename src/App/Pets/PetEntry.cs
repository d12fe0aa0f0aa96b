/*
 * Looks up a pet id in the Helper table in the constructor and keeps both the record wrapper and a
 * copy of its name.
 */
using ItemWrappers;

namespace App.Pets
{
    public class PetEntry
    {
        public ItemWrappers.ItemRef<App.GameFunctions.GameFunction> PetData;
        public int PetId;
        public string PetName;
        public int Tag;
        public PetEntry(int petId)
        {
            Bootstrapper.Bootstrap3.EnsureInitialized();

            PetId = petId;
            PetData = App.GameGlobals.GetInstance().GetDataManager().Helper().GetItem(petId);
            PetName = PetData.Value.name;
            return;
        }
    }
}
