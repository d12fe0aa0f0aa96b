/*
 * One row of the world boss damage ranking, exposed as string bindable properties. The first
 * constructor builds a ranked row from a ProfileRecord, with damage from GetLevel and inspire from
 * GetRank. The second builds the local player's row from plain values, and both give damage as a
 * percent of WorldBoss.MaxHp.
 */
using App;
using App.Bindings2;
using App.Messages.Profile;
using Client.Utilities;

namespace WorldBoss.Ranking {
	internal class BossRankEntry: global::Dependency.ViewModelBase {
		public static BindableProperty Rank;
		public static BindableProperty RankName;
		public static BindableProperty Damage;
		public static BindableProperty DamagePercent;
		public static BindableProperty Inspire;
		public BossRankEntry(ProfileRecord item, int rank): base() {
			this.SetValue(Rank, rank.ToString());
			this.SetValue(RankName, item.name);
			this.SetValue(Damage, GameHelpers.FormatLargeNumber(item.GetLevel()));
			// Damage 1234 with MaxHp 10000 gives "12.34%"; the "0.##" format drops trailing zeros,
			// so 5000 gives "50%".
			this.SetValue(DamagePercent, ((float)item.GetLevel() / GameGlobals.GetInstance().WorldBoss.MaxHp * 100f).ToString("0.##") + "%");
			this.SetValue(Inspire, item.GetRank().ToString());
		}
		public BossRankEntry(string name, int damage, int inspire): base() {
			// An empty rank marks the player's own row, which RebuildRankList appends after the
			// ranked rows.
			this.SetValue(Rank, "");
			this.SetValue(RankName, name);
			this.SetValue(Damage, GameHelpers.FormatLargeNumber(damage));
			this.SetValue(DamagePercent, ((float)damage / GameGlobals.GetInstance().WorldBoss.MaxHp * 100f).ToString("0.##") + "%");
			this.SetValue(Inspire, inspire.ToString());
		}
		static BossRankEntry() {
			Rank = BindableProperty.Register("Rank", typeof(string), typeof(BossRankEntry), new global::App.Bindings.Sources.PropertyMetadata("", null));
			RankName = BindableProperty.Register("RankName", typeof(string), typeof(BossRankEntry), new global::App.Bindings.Sources.PropertyMetadata("", null));
			Damage = BindableProperty.Register("Damage", typeof(string), typeof(BossRankEntry), new global::App.Bindings.Sources.PropertyMetadata("", null));
			DamagePercent = BindableProperty.Register("DamagePercent", typeof(string), typeof(BossRankEntry), new global::App.Bindings.Sources.PropertyMetadata("", null));
			Inspire = BindableProperty.Register("Inspire", typeof(string), typeof(BossRankEntry), new global::App.Bindings.Sources.PropertyMetadata("", null));
		}
	}
}
