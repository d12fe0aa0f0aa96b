/*
 * Holds one int amount per currency kind. LoadFromServer fills amounts from a server list of
 * members by looking up each wallet type's member id, and sets Extra from the vip argument. Add
 * accumulates another summary's positive amounts, and Reset zeroes all thirteen amounts.
 */
using System;
using System.Collections.Generic;
using Game.Members;
using x.Game;

namespace Models.WalletSummary
{
	public class WalletSummary2
	{
		public int Faith;

		public int BlueSoul;

		public int Crystal;

		public int Extra;

		public int GoldenSoul;

		public int Honor;

		public int Immortal;

		public int Reserve;

		public int Money;

		public int Potential;

		public int PurpleSoul;

		public int Rmb;

		public int Stamina;

		/// <summary>
		/// Every amount starts at 0; Faith gets its zero from default initialization.
		/// </summary>
		public WalletSummary2()
		{
			this.BlueSoul = 0;
			this.Crystal = 0;
			this.Extra = 0;
			this.GoldenSoul = 0;
			this.Honor = 0;
			this.Immortal = 0;
			this.Reserve = 0;
			this.Money = 0;
			this.Potential = 0;
			this.PurpleSoul = 0;
			this.Rmb = 0;
			this.Stamina = 0;
		}

		/// <summary>
		/// Returns the value of the first member whose id equals the wallet type's int value. No
		/// match gives 0, so a missing currency reads as zero. The list must not be null.
		/// </summary>
		private int GetValue(List<PartyMember> wallet, WalletType a)
		{
			WalletSummary2.WalletFilter filter = new WalletSummary2.WalletFilter();
			filter.type = a;
			PartyMember entry = wallet.Find(new Predicate<PartyMember>(filter.MatchesType));
			if (entry == null)
			{
				return 0;
			}
			return entry.value;
		}

		public void LoadFromServer(List<PartyMember> m_serverWallet, int vip)
		{
			this.BlueSoul = this.GetValue(m_serverWallet, WalletType.BLUE_SOUL);
			this.Crystal = this.GetValue(m_serverWallet, WalletType.CRYSTAL);
			this.Extra = vip;
			this.GoldenSoul = this.GetValue(m_serverWallet, WalletType.GOLDEN_SOUL);
			this.Honor = this.GetValue(m_serverWallet, WalletType.HONOR);
			this.Immortal = this.GetValue(m_serverWallet, WalletType.IMMORTAL);
			// Example: a member whose id matches MONEY with value 250 sets Money to 250. If no
			// member matches, Money becomes 0 rather than keeping its old value.
			this.Money = this.GetValue(m_serverWallet, WalletType.MONEY);
			this.Potential = this.GetValue(m_serverWallet, WalletType.POTENTIAL);
			this.PurpleSoul = this.GetValue(m_serverWallet, WalletType.PURPLE_SOUL);
			this.Rmb = this.GetValue(m_serverWallet, WalletType.RMB);
			this.Stamina = this.GetValue(m_serverWallet, WalletType.STAMINA);
			this.Faith = this.GetValue(m_serverWallet, WalletType.FAITH);
		}

		public void Add(WalletSummary2 a)
		{
			// Only positive amounts are added: with Money at 100, an incoming -30 leaves 100 and
			// an incoming 20 gives 120.
			if (a.BlueSoul > 0)
			{
				this.BlueSoul += a.BlueSoul;
			}
			if (a.Crystal > 0)
			{
				this.Crystal += a.Crystal;
			}
			if (a.Extra > 0)
			{
				this.Extra += a.Extra;
			}
			if (a.GoldenSoul > 0)
			{
				this.GoldenSoul += a.GoldenSoul;
			}
			if (a.Immortal > 0)
			{
				this.Immortal += a.Immortal;
			}
			if (a.Honor > 0)
			{
				this.Honor += a.Honor;
			}
			if (a.Reserve > 0)
			{
				this.Reserve += a.Reserve;
			}
			if (a.Money > 0)
			{
				this.Money += a.Money;
			}
			if (a.Potential > 0)
			{
				this.Potential += a.Potential;
			}
			if (a.PurpleSoul > 0)
			{
				this.PurpleSoul += a.PurpleSoul;
			}
			if (a.Rmb > 0)
			{
				this.Rmb += a.Rmb;
			}
			if (a.Stamina > 0)
			{
				this.Stamina += a.Stamina;
			}
		}

		public void Reset()
		{
			this.Faith = 0;
			this.BlueSoul = 0;
			this.Crystal = 0;
			this.Extra = 0;
			this.GoldenSoul = 0;
			this.Honor = 0;
			this.Immortal = 0;
			this.Reserve = 0;
			this.Money = 0;
			this.Potential = 0;
			this.PurpleSoul = 0;
			this.Rmb = 0;
			this.Stamina = 0;
		}

		/// <summary>
		/// Holds the wallet type for the match predicate passed to List.Find.
		/// </summary>
		private sealed class WalletFilter
		{
			public WalletType type;

			public WalletFilter()
			{
			}

			/// <summary>
			/// Matches when the member id equals the enum value cast to int.
			/// </summary>
			public bool MatchesType(PartyMember data)
			{
				return data.GetMemberId() == (int)this.type;
			}
		}
	}
}
