/*
 * Value type that pairs a kind with an owner key and compares by both fields, so it works as a
 * dictionary key and with == and !=.
 */
namespace Game.Battle.Effects
{
	public struct TargetRef
	{
		public int kind;
		public App.Keys.ItemKey owner;
		
		public TargetRef(int kind, App.Keys.ItemKey owner = default(App.Keys.ItemKey)) {
			this.kind = kind;
			this.owner = owner;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is TargetRef))
			{
				return false;
			}
			var otherObj = (TargetRef)obj;
			return this.kind == otherObj.kind && this.owner == otherObj.owner;
		}

		public override int GetHashCode()
		{
			// XOR of the two field hashes keeps the rule that equal values give equal hashes.
			return this.kind.GetHashCode() ^ this.owner.GetHashCode();
		}

		/// <summary>
		/// Both operators go through Equals(object), so each comparison boxes the right-hand value.
		/// </summary>
		public static bool operator ==(TargetRef this_, TargetRef other)
		{
			return this_.Equals(other);
		}

		public static bool operator !=(TargetRef this_, TargetRef other)
		{
			return !this_.Equals(other);
		}
	}
}
