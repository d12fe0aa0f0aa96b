namespace App.Keys
{
    /// <summary>
    /// Identifies an item by its owner and number; two keys are equal when both parts are.
    /// </summary>
    public struct ItemKey
    {
        private object owner;
        private int id;

        public ItemKey(object owner, int id)
        {
            this.owner = owner;
            this.id = id;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ItemKey))
            {
                return false;
            }
            ItemKey other = (ItemKey)obj;
            return object.Equals(this.owner, other.owner) && this.id == other.id;
        }

        public override int GetHashCode()
        {
            return (this.owner == null ? 0 : this.owner.GetHashCode()) ^ this.id.GetHashCode();
        }

        public static bool operator ==(ItemKey a, ItemKey b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(ItemKey a, ItemKey b)
        {
            return !a.Equals(b);
        }
    }
}
