/*
 * Defines a player-state message that encodes its fields in a protobuf-style tagged binary format
 * and decodes them back. Every setter stores its value and clears cachedSize, so CalculateSize
 * recomputes the encoded length the next time it is called. WriteTo writes every field in
 * field-number order, including zero values: an integer as tag plus varint, a string through
 * WriteString, and a DurationMessage as tag, length varint and nested bytes. MergeFrom reads tag
 * by tag against a byte budget, so the same class can both produce and consume these bytes.
 */
using App.Net.Codec;
using App.Net.Timing;

namespace Gameplay2
{
	/// <summary>
	/// Holds 54 encoded fields: 2 strings, 24 ints and 28 DurationMessage references. Each one has
	/// a getter and a setter, or a property, whose setter clears cachedSize. The DurationMessage
	/// fields start as null and must all be set before CalculateSize, WriteTo or ToByteArray is
	/// called, because those methods dereference every one of them.
	/// </summary>
	public class PlayerState : Runtime2.MessageBase
	{
		/// <summary>
		/// Caches the result of CalculateSize, where 0 means not yet computed. A computed size can
		/// never be 0, because every field adds at least its tag byte. The cache is cleared only by
		/// this class's setters and by MergeFrom, so a change made inside a DurationMessage this
		/// object already holds does not clear it.
		/// </summary>
		int cachedSize;
		int id;
		/// <summary>
		/// Field 1, written with tag 8 (1 &lt;&lt; 3, wire type 0, varint). For example, an Id of
		/// 300 costs one tag byte plus two varint bytes under standard varint encoding.
		/// </summary>
		public int Id { get { return id; } set { id = value; cachedSize = 0; } }
		string name;
		/// <summary>
		/// Field 2, written with tag 18 (2 &lt;&lt; 3 | 2), which marks a length-delimited string.
		/// </summary>
		public string Name { get { return name; } set { name = value; cachedSize = 0; } }
		string label;
		/// <summary>
		/// Field 3 (tag 26, a length-delimited string); unlike Id and Name it uses Get/Set methods
		/// rather than a property.
		/// </summary>
		public string GetLabel() {
			return label; }
		public void SetLabel(string a) {
			label = a;
			cachedSize = 0; }
		int rank;
		/// <summary>
		/// Field 4 (tag 32). Fields 4 through 13 follow one after another as plain varints, with
		/// tags rising by 8 each time, from 32 up to 104.
		/// </summary>
		public int GetRank() {
			return rank; }
		public void SetRank(int a) {
			rank = a;
			cachedSize = 0; }
		int score;
		public int GetScore() {
			return score; }
		public void SetScore(int a) {
			score = a;
			cachedSize = 0; }
		int health;
		public int GetHealth() {
			return health; }
		public void SetHealth(int a) {
			health = a;
			cachedSize = 0; }
		int speed;
		public int GetSpeed() {
			return speed; }
		public void SetSpeed(int a) {
			speed = a;
			cachedSize = 0; }
		int defense;
		public int GetDefense() {
			return defense; }
		public void SetDefense(int a) {
			defense = a;
			cachedSize = 0; }
		int attack;
		public int GetAttack() {
			return attack; }
		public void SetAttack(int a) {
			attack = a;
			cachedSize = 0; }
		int mana;
		public int GetMana() {
			return mana; }
		public void SetMana(int a) {
			mana = a;
			cachedSize = 0; }
		int gold;
		public int GetGold() {
			return gold; }
		public void SetGold(int a) {
			gold = a;
			cachedSize = 0; }
		int experience;
		public int GetExperience() {
			return experience; }
		public void SetExperience(int a) {
			experience = a;
			cachedSize = 0; }
		int stamina;
		public int GetStamina() {
			return stamina; }
		public void SetStamina(int a) {
			stamina = a;
			cachedSize = 0; }
		/// <summary>
		/// Field 14 (tag 114 = 14 &lt;&lt; 3 | 2), the first nested message. It is written as a
		/// length prefix followed by the bytes that DurationMessage.Serialize writes.
		/// </summary>
		DurationMessage inventory;
		public DurationMessage GetInventory() {
			return inventory; }
		public void SetInventory(DurationMessage a) {
			inventory = a;
			cachedSize = 0; }
		/// <summary>
		/// Field 15 (tag 120), the last tag below 128, so under protobuf varint encoding it is the
		/// last tag that fits in one byte.
		/// </summary>
		int wins;
		public int GetWins() {
			return wins; }
		public void SetWins(int a) {
			wins = a;
			cachedSize = 0; }
		/// <summary>
		/// Field 16 (tag 128). From this field on, every tag needs two varint bytes, which
		/// CalculateSize counts through VarintSize32.
		/// </summary>
		int losses;
		public int GetLosses() {
			return losses; }
		public void SetLosses(int a) {
			losses = a;
			cachedSize = 0; }
		int kills;
		public int GetKills() {
			return kills; }
		public void SetKills(int a) {
			kills = a;
			cachedSize = 0; }
		int deaths;
		public int GetDeaths() {
			return deaths; }
		public void SetDeaths(int a) {
			deaths = a;
			cachedSize = 0; }
		int luck;
		public int GetLuck() {
			return luck; }
		public void SetLuck(int a) {
			luck = a;
			cachedSize = 0; }
		int tier;
		public int GetTier() {
			return tier; }
		public void SetTier(int a) {
			tier = a;
			cachedSize = 0; }
		int region;
		public int GetRegion() {
			return region; }
		public void SetRegion(int a) {
			region = a;
			cachedSize = 0; }
		int zone;
		public int GetZone() {
			return zone; }
		public void SetZone(int a) {
			zone = a;
			cachedSize = 0; }
		int quest;
		public int GetQuest() {
			return quest; }
		public void SetQuest(int a) {
			quest = a;
			cachedSize = 0; }
		int badge;
		public int GetBadge() {
			return badge; }
		public void SetBadge(int a) {
			badge = a;
			cachedSize = 0; }
		/// <summary>
		/// Field 25 (tag 200). MergeFrom reads directly into this backing field rather than through
		/// the energy setter, which is harmless because MergeFrom clears cachedSize itself.
		/// </summary>
		int energyValue;
		public int energy { get { return energyValue; }
			set {
				energyValue = value;
				cachedSize = 0; } }
		/// <summary>
		/// Field 26 (tag 210). The nested fields run from here to field 54, broken only by the
		/// plain varint field mood.
		/// </summary>
		DurationMessage home;
		public DurationMessage GetHome() {
			return home; }
		public void SetHome(DurationMessage a) {
			home = a;
			cachedSize = 0; }
		DurationMessage backpack;
		public DurationMessage GetBackpack() {
			return backpack; }
		public void SetBackpack(DurationMessage a) {
			backpack = a;
			cachedSize = 0; }
		DurationMessage equipment;
		public DurationMessage GetEquipment() {
			return equipment; }
		public void SetEquipment(DurationMessage a) {
			equipment = a;
			cachedSize = 0; }
		DurationMessage pets;
		public DurationMessage GetPets() {
			return pets; }
		public void SetPets(DurationMessage a) {
			pets = a;
			cachedSize = 0; }
		/// <summary>
		/// Field 30 (tag 240 = 30 &lt;&lt; 3 | 0). It is a varint sitting among the
		/// length-delimited nested fields, so its tag uses wire type 0, not 2.
		/// </summary>
		int mood;
		public int GetMood() {
			return mood; }
		public void SetMood(int a) {
			mood = a;
			cachedSize = 0; }
		DurationMessage missions;
		public DurationMessage GetMissions() {
			return missions; }
		public void SetMissions(DurationMessage a) {
			missions = a;
			cachedSize = 0; }
		DurationMessage friends;
		public DurationMessage GetFriends() {
			return friends; }
		public void SetFriends(DurationMessage a) {
			friends = a;
			cachedSize = 0; }
		DurationMessage guild;
		public DurationMessage GetGuild() {
			return guild; }
		public void SetGuild(DurationMessage a) {
			guild = a;
			cachedSize = 0; }
		DurationMessage mail;
		public DurationMessage GetMail() {
			return mail; }
		public void SetMail(DurationMessage a) {
			mail = a;
			cachedSize = 0; }
		DurationMessage achievements;
		public DurationMessage GetAchievements() {
			return achievements; }
		public void SetAchievements(DurationMessage a) {
			achievements = a;
			cachedSize = 0; }
		DurationMessage skills;
		public DurationMessage GetSkills() {
			return skills; }
		public void SetSkills(DurationMessage a) {
			skills = a;
			cachedSize = 0; }
		DurationMessage spells;
		public DurationMessage GetSpells() {
			return spells; }
		public void SetSpells(DurationMessage a) {
			spells = a;
			cachedSize = 0; }
		DurationMessage buffs;
		public DurationMessage GetBuffs() {
			return buffs; }
		public void SetBuffs(DurationMessage a) {
			buffs = a;
			cachedSize = 0; }
		DurationMessage debuffs;
		public DurationMessage GetDebuffs() {
			return debuffs; }
		public void SetDebuffs(DurationMessage a) {
			debuffs = a;
			cachedSize = 0; }
		DurationMessage shops;
		public DurationMessage GetShops() {
			return shops; }
		public void SetShops(DurationMessage a) {
			shops = a;
			cachedSize = 0; }
		DurationMessage trades;
		public DurationMessage GetTrades() {
			return trades; }
		public void SetTrades(DurationMessage a) {
			trades = a;
			cachedSize = 0; }
		DurationMessage logs;
		public DurationMessage GetLogs() {
			return logs; }
		public void SetLogs(DurationMessage a) {
			logs = a;
			cachedSize = 0; }
		DurationMessage sessions;
		public DurationMessage GetSessions() {
			return sessions; }
		public void SetSessions(DurationMessage a) {
			sessions = a;
			cachedSize = 0; }
		DurationMessage rewards;
		public DurationMessage GetRewards() {
			return rewards; }
		public void SetRewards(DurationMessage a) {
			rewards = a;
			cachedSize = 0; }
		DurationMessage rankings;
		public DurationMessage GetRankings() {
			return rankings; }
		public void SetRankings(DurationMessage a) {
			rankings = a;
			cachedSize = 0; }
		DurationMessage titles;
		public DurationMessage GetTitles() {
			return titles; }
		public void SetTitles(DurationMessage a) {
			titles = a;
			cachedSize = 0; }
		DurationMessage cosmetics;
		public DurationMessage GetCosmetics() {
			return cosmetics; }
		public void SetCosmetics(DurationMessage a) {
			cosmetics = a;
			cachedSize = 0; }
		DurationMessage maps;
		public DurationMessage GetMaps() {
			return maps; }
		public void SetMaps(DurationMessage a) {
			maps = a;
			cachedSize = 0; }
		DurationMessage waypoints;
		public DurationMessage GetWaypoints() {
			return waypoints; }
		public void SetWaypoints(DurationMessage a) {
			waypoints = a;
			cachedSize = 0; }
		DurationMessage emotes;
		public DurationMessage GetEmotes() {
			return emotes; }
		public void SetEmotes(DurationMessage a) {
			emotes = a;
			cachedSize = 0; }
		DurationMessage vehicles;
		public DurationMessage GetVehicles() {
			return vehicles; }
		public void SetVehicles(DurationMessage a) {
			vehicles = a;
			cachedSize = 0; }
		DurationMessage companions;
		public DurationMessage GetCompanions() {
			return companions; }
		public void SetCompanions(DurationMessage a) {
			companions = a;
			cachedSize = 0; }
		DurationMessage relics;
		public DurationMessage GetRelics() {
			return relics; }
		public void SetRelics(DurationMessage a) {
			relics = a;
			cachedSize = 0; }
		/// <summary>
		/// Field 54 (tag 434 = 54 &lt;&lt; 3 | 2), the last field written and the highest field
		/// number MergeFrom recognises.
		/// </summary>
		DurationMessage keys;
		public DurationMessage GetKeys() {
			return keys; }
		public void SetKeys(DurationMessage a) {
			keys = a;
			cachedSize = 0; }
		/// <summary>
		/// The constructor only runs the bootstrap step. All ints start at 0, and the strings and
		/// nested messages start as null.
		/// </summary>
		public PlayerState() {
			Bootstrapper.Bootstrap3.EnsureInitialized(); }
		/// <summary>
		/// Runs the same bootstrap step as the other constructor before parsing, then fills the
		/// fields from the given bytes through MergeFrom. Any field the bytes do not contain keeps
		/// its default value.
		/// </summary>
		public PlayerState(byte[] a) {
			Bootstrapper.Bootstrap3.EnsureInitialized();
			MergeFrom(a); }
		/// <summary>
		/// Sums, for each field, the size of its tag varint and the size of its payload. The sum is
		/// taken only when cachedSize is 0; otherwise the cached total is returned. Fields are
		/// visited in the same order WriteTo uses, and the two must stay in step if a field is
		/// added. Nothing inside this class calls the method, since WriteTo asks each nested
		/// message for its own size instead.
		/// </summary>
		public int CalculateSize() {
			if (cachedSize == 0) {
				// The tag constants equal field number shifted left by 3, ORed with the wire type.
				// For example, 8 is field 1 with wire type 0, and it takes one byte.
				cachedSize += VarintCodec.VarintSize32(8);
				cachedSize += VarintCodec.VarintSize32(Id);
				cachedSize += VarintCodec.VarintSize32(18);
				cachedSize += VarintCodec.StringSize(Name);
				cachedSize += VarintCodec.VarintSize32(26);
				cachedSize += VarintCodec.StringSize(GetLabel());
				cachedSize += VarintCodec.VarintSize32(32);
				cachedSize += VarintCodec.VarintSize32(GetRank());
				cachedSize += VarintCodec.VarintSize32(40);
				cachedSize += VarintCodec.VarintSize32(GetScore());
				cachedSize += VarintCodec.VarintSize32(48);
				cachedSize += VarintCodec.VarintSize32(GetHealth());
				cachedSize += VarintCodec.VarintSize32(56);
				cachedSize += VarintCodec.VarintSize32(GetSpeed());
				cachedSize += VarintCodec.VarintSize32(64);
				cachedSize += VarintCodec.VarintSize32(GetDefense());
				cachedSize += VarintCodec.VarintSize32(72);
				cachedSize += VarintCodec.VarintSize32(GetAttack());
				cachedSize += VarintCodec.VarintSize32(80);
				cachedSize += VarintCodec.VarintSize32(GetMana());
				cachedSize += VarintCodec.VarintSize32(88);
				cachedSize += VarintCodec.VarintSize32(GetGold());
				cachedSize += VarintCodec.VarintSize32(96);
				cachedSize += VarintCodec.VarintSize32(GetExperience());
				cachedSize += VarintCodec.VarintSize32(104);
				cachedSize += VarintCodec.VarintSize32(GetStamina());
				// 114 >> 3 = 14 and 114 & 7 = 2, so this is field 14, length-delimited.
				cachedSize += VarintCodec.VarintSize32(114);
				// A nested field costs three parts: the tag, a varint holding the nested length,
				// and the nested bytes themselves. GetEncodedSize is therefore counted twice, once
				// through VarintSize32 and once as a raw byte count.
				cachedSize += VarintCodec.VarintSize32(GetInventory().GetEncodedSize());
				cachedSize += GetInventory().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(120);
				cachedSize += VarintCodec.VarintSize32(GetWins());
				// Tag 128 is field 16 with wire type 0. It is the first tag that needs two varint
				// bytes.
				cachedSize += VarintCodec.VarintSize32(128);
				cachedSize += VarintCodec.VarintSize32(GetLosses());
				cachedSize += VarintCodec.VarintSize32(136);
				cachedSize += VarintCodec.VarintSize32(GetKills());
				cachedSize += VarintCodec.VarintSize32(144);
				cachedSize += VarintCodec.VarintSize32(GetDeaths());
				cachedSize += VarintCodec.VarintSize32(152);
				cachedSize += VarintCodec.VarintSize32(GetLuck());
				cachedSize += VarintCodec.VarintSize32(160);
				cachedSize += VarintCodec.VarintSize32(GetTier());
				cachedSize += VarintCodec.VarintSize32(168);
				cachedSize += VarintCodec.VarintSize32(GetRegion());
				cachedSize += VarintCodec.VarintSize32(176);
				cachedSize += VarintCodec.VarintSize32(GetZone());
				cachedSize += VarintCodec.VarintSize32(184);
				cachedSize += VarintCodec.VarintSize32(GetQuest());
				cachedSize += VarintCodec.VarintSize32(192);
				cachedSize += VarintCodec.VarintSize32(GetBadge());
				cachedSize += VarintCodec.VarintSize32(200);
				// Field 25 is read through the energy property, unlike the Get-style accessors
				// around it.
				cachedSize += VarintCodec.VarintSize32(energy);
				cachedSize += VarintCodec.VarintSize32(210);
				cachedSize += VarintCodec.VarintSize32(GetHome().GetEncodedSize());
				cachedSize += GetHome().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(218);
				cachedSize += VarintCodec.VarintSize32(GetBackpack().GetEncodedSize());
				cachedSize += GetBackpack().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(226);
				cachedSize += VarintCodec.VarintSize32(GetEquipment().GetEncodedSize());
				cachedSize += GetEquipment().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(234);
				cachedSize += VarintCodec.VarintSize32(GetPets().GetEncodedSize());
				cachedSize += GetPets().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(240);
				cachedSize += VarintCodec.VarintSize32(GetMood());
				cachedSize += VarintCodec.VarintSize32(250);
				cachedSize += VarintCodec.VarintSize32(GetMissions().GetEncodedSize());
				cachedSize += GetMissions().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(258);
				cachedSize += VarintCodec.VarintSize32(GetFriends().GetEncodedSize());
				cachedSize += GetFriends().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(266);
				cachedSize += VarintCodec.VarintSize32(GetGuild().GetEncodedSize());
				cachedSize += GetGuild().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(274);
				cachedSize += VarintCodec.VarintSize32(GetMail().GetEncodedSize());
				cachedSize += GetMail().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(282);
				cachedSize += VarintCodec.VarintSize32(GetAchievements().GetEncodedSize());
				cachedSize += GetAchievements().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(290);
				cachedSize += VarintCodec.VarintSize32(GetSkills().GetEncodedSize());
				cachedSize += GetSkills().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(298);
				cachedSize += VarintCodec.VarintSize32(GetSpells().GetEncodedSize());
				cachedSize += GetSpells().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(306);
				cachedSize += VarintCodec.VarintSize32(GetBuffs().GetEncodedSize());
				cachedSize += GetBuffs().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(314);
				cachedSize += VarintCodec.VarintSize32(GetDebuffs().GetEncodedSize());
				cachedSize += GetDebuffs().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(322);
				cachedSize += VarintCodec.VarintSize32(GetShops().GetEncodedSize());
				cachedSize += GetShops().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(330);
				cachedSize += VarintCodec.VarintSize32(GetTrades().GetEncodedSize());
				cachedSize += GetTrades().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(338);
				cachedSize += VarintCodec.VarintSize32(GetLogs().GetEncodedSize());
				cachedSize += GetLogs().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(346);
				cachedSize += VarintCodec.VarintSize32(GetSessions().GetEncodedSize());
				cachedSize += GetSessions().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(354);
				cachedSize += VarintCodec.VarintSize32(GetRewards().GetEncodedSize());
				cachedSize += GetRewards().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(362);
				cachedSize += VarintCodec.VarintSize32(GetRankings().GetEncodedSize());
				cachedSize += GetRankings().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(370);
				cachedSize += VarintCodec.VarintSize32(GetTitles().GetEncodedSize());
				cachedSize += GetTitles().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(378);
				cachedSize += VarintCodec.VarintSize32(GetCosmetics().GetEncodedSize());
				cachedSize += GetCosmetics().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(386);
				cachedSize += VarintCodec.VarintSize32(GetMaps().GetEncodedSize());
				cachedSize += GetMaps().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(394);
				cachedSize += VarintCodec.VarintSize32(GetWaypoints().GetEncodedSize());
				cachedSize += GetWaypoints().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(402);
				cachedSize += VarintCodec.VarintSize32(GetEmotes().GetEncodedSize());
				cachedSize += GetEmotes().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(410);
				cachedSize += VarintCodec.VarintSize32(GetVehicles().GetEncodedSize());
				cachedSize += GetVehicles().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(418);
				cachedSize += VarintCodec.VarintSize32(GetCompanions().GetEncodedSize());
				cachedSize += GetCompanions().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(426);
				cachedSize += VarintCodec.VarintSize32(GetRelics().GetEncodedSize());
				cachedSize += GetRelics().GetEncodedSize();
				cachedSize += VarintCodec.VarintSize32(434);
				cachedSize += VarintCodec.VarintSize32(GetKeys().GetEncodedSize());
				// The sum ends with field 54, the keys message.
				cachedSize += GetKeys().GetEncodedSize(); }
			return cachedSize; }
		/// <summary>
		/// Serialises into a growable MemoryStream and returns a copy of its contents. The size
		/// from CalculateSize is not used to pre-size the stream.
		/// </summary>
		public byte[] ToByteArray() {
			System.IO.MemoryStream a = new System.IO.MemoryStream();
			System.IO.BinaryWriter b = new System.IO.BinaryWriter(a);
			WriteTo(b);
			return a.ToArray(); }
		/// <summary>
		/// Writes each field unconditionally in field-number order, as a tag varint followed by its
		/// payload. Default values are still emitted, so a fresh object with its nested messages
		/// set still produces all 54 fields. The output must match CalculateSize field for field.
		/// </summary>
		public void WriteTo(System.IO.BinaryWriter a) {
			VarintCodec.WriteVarint32(a,8);
			VarintCodec.WriteVarint32(a,Id);
			VarintCodec.WriteVarint32(a,18);
			VarintCodec.WriteString(a,Name);
			VarintCodec.WriteVarint32(a,26);
			VarintCodec.WriteString(a,GetLabel());
			VarintCodec.WriteVarint32(a,32);
			VarintCodec.WriteVarint32(a,GetRank());
			VarintCodec.WriteVarint32(a,40);
			VarintCodec.WriteVarint32(a,GetScore());
			VarintCodec.WriteVarint32(a,48);
			VarintCodec.WriteVarint32(a,GetHealth());
			VarintCodec.WriteVarint32(a,56);
			VarintCodec.WriteVarint32(a,GetSpeed());
			VarintCodec.WriteVarint32(a,64);
			VarintCodec.WriteVarint32(a,GetDefense());
			VarintCodec.WriteVarint32(a,72);
			VarintCodec.WriteVarint32(a,GetAttack());
			VarintCodec.WriteVarint32(a,80);
			VarintCodec.WriteVarint32(a,GetMana());
			VarintCodec.WriteVarint32(a,88);
			VarintCodec.WriteVarint32(a,GetGold());
			VarintCodec.WriteVarint32(a,96);
			VarintCodec.WriteVarint32(a,GetExperience());
			VarintCodec.WriteVarint32(a,104);
			VarintCodec.WriteVarint32(a,GetStamina());
			VarintCodec.WriteVarint32(a,114);
			// The length prefix is taken from GetEncodedSize before Serialize runs. The reader
			// relies on Serialize emitting exactly that many bytes to find the next tag.
			VarintCodec.WriteVarint32(a,GetInventory().GetEncodedSize());
			GetInventory().Serialize(a);
			VarintCodec.WriteVarint32(a,120);
			VarintCodec.WriteVarint32(a,GetWins());
			VarintCodec.WriteVarint32(a,128);
			VarintCodec.WriteVarint32(a,GetLosses());
			VarintCodec.WriteVarint32(a,136);
			VarintCodec.WriteVarint32(a,GetKills());
			VarintCodec.WriteVarint32(a,144);
			VarintCodec.WriteVarint32(a,GetDeaths());
			VarintCodec.WriteVarint32(a,152);
			VarintCodec.WriteVarint32(a,GetLuck());
			VarintCodec.WriteVarint32(a,160);
			VarintCodec.WriteVarint32(a,GetTier());
			VarintCodec.WriteVarint32(a,168);
			VarintCodec.WriteVarint32(a,GetRegion());
			VarintCodec.WriteVarint32(a,176);
			VarintCodec.WriteVarint32(a,GetZone());
			VarintCodec.WriteVarint32(a,184);
			VarintCodec.WriteVarint32(a,GetQuest());
			VarintCodec.WriteVarint32(a,192);
			VarintCodec.WriteVarint32(a,GetBadge());
			VarintCodec.WriteVarint32(a,200);
			// Field 25 payload, read from the energy property.
			VarintCodec.WriteVarint32(a,energy);
			VarintCodec.WriteVarint32(a,210);
			VarintCodec.WriteVarint32(a,GetHome().GetEncodedSize());
			GetHome().Serialize(a);
			VarintCodec.WriteVarint32(a,218);
			VarintCodec.WriteVarint32(a,GetBackpack().GetEncodedSize());
			GetBackpack().Serialize(a);
			VarintCodec.WriteVarint32(a,226);
			VarintCodec.WriteVarint32(a,GetEquipment().GetEncodedSize());
			GetEquipment().Serialize(a);
			VarintCodec.WriteVarint32(a,234);
			VarintCodec.WriteVarint32(a,GetPets().GetEncodedSize());
			GetPets().Serialize(a);
			VarintCodec.WriteVarint32(a,240);
			VarintCodec.WriteVarint32(a,GetMood());
			// Tag 250 is field 31, the first nested field after the varint field mood.
			VarintCodec.WriteVarint32(a,250);
			VarintCodec.WriteVarint32(a,GetMissions().GetEncodedSize());
			GetMissions().Serialize(a);
			VarintCodec.WriteVarint32(a,258);
			VarintCodec.WriteVarint32(a,GetFriends().GetEncodedSize());
			GetFriends().Serialize(a);
			VarintCodec.WriteVarint32(a,266);
			VarintCodec.WriteVarint32(a,GetGuild().GetEncodedSize());
			GetGuild().Serialize(a);
			VarintCodec.WriteVarint32(a,274);
			VarintCodec.WriteVarint32(a,GetMail().GetEncodedSize());
			GetMail().Serialize(a);
			VarintCodec.WriteVarint32(a,282);
			VarintCodec.WriteVarint32(a,GetAchievements().GetEncodedSize());
			GetAchievements().Serialize(a);
			VarintCodec.WriteVarint32(a,290);
			VarintCodec.WriteVarint32(a,GetSkills().GetEncodedSize());
			GetSkills().Serialize(a);
			VarintCodec.WriteVarint32(a,298);
			VarintCodec.WriteVarint32(a,GetSpells().GetEncodedSize());
			GetSpells().Serialize(a);
			VarintCodec.WriteVarint32(a,306);
			VarintCodec.WriteVarint32(a,GetBuffs().GetEncodedSize());
			GetBuffs().Serialize(a);
			VarintCodec.WriteVarint32(a,314);
			VarintCodec.WriteVarint32(a,GetDebuffs().GetEncodedSize());
			GetDebuffs().Serialize(a);
			VarintCodec.WriteVarint32(a,322);
			VarintCodec.WriteVarint32(a,GetShops().GetEncodedSize());
			GetShops().Serialize(a);
			VarintCodec.WriteVarint32(a,330);
			VarintCodec.WriteVarint32(a,GetTrades().GetEncodedSize());
			GetTrades().Serialize(a);
			VarintCodec.WriteVarint32(a,338);
			VarintCodec.WriteVarint32(a,GetLogs().GetEncodedSize());
			GetLogs().Serialize(a);
			VarintCodec.WriteVarint32(a,346);
			VarintCodec.WriteVarint32(a,GetSessions().GetEncodedSize());
			GetSessions().Serialize(a);
			VarintCodec.WriteVarint32(a,354);
			VarintCodec.WriteVarint32(a,GetRewards().GetEncodedSize());
			GetRewards().Serialize(a);
			VarintCodec.WriteVarint32(a,362);
			VarintCodec.WriteVarint32(a,GetRankings().GetEncodedSize());
			GetRankings().Serialize(a);
			VarintCodec.WriteVarint32(a,370);
			VarintCodec.WriteVarint32(a,GetTitles().GetEncodedSize());
			GetTitles().Serialize(a);
			VarintCodec.WriteVarint32(a,378);
			VarintCodec.WriteVarint32(a,GetCosmetics().GetEncodedSize());
			GetCosmetics().Serialize(a);
			VarintCodec.WriteVarint32(a,386);
			VarintCodec.WriteVarint32(a,GetMaps().GetEncodedSize());
			GetMaps().Serialize(a);
			VarintCodec.WriteVarint32(a,394);
			VarintCodec.WriteVarint32(a,GetWaypoints().GetEncodedSize());
			GetWaypoints().Serialize(a);
			VarintCodec.WriteVarint32(a,402);
			VarintCodec.WriteVarint32(a,GetEmotes().GetEncodedSize());
			GetEmotes().Serialize(a);
			VarintCodec.WriteVarint32(a,410);
			VarintCodec.WriteVarint32(a,GetVehicles().GetEncodedSize());
			GetVehicles().Serialize(a);
			VarintCodec.WriteVarint32(a,418);
			VarintCodec.WriteVarint32(a,GetCompanions().GetEncodedSize());
			GetCompanions().Serialize(a);
			VarintCodec.WriteVarint32(a,426);
			VarintCodec.WriteVarint32(a,GetRelics().GetEncodedSize());
			GetRelics().Serialize(a);
			VarintCodec.WriteVarint32(a,434);
			VarintCodec.WriteVarint32(a,GetKeys().GetEncodedSize());
			// Field 54 is the last field written; nothing marks the end of the message, so a
			// reader needs the total length from outside.
			GetKeys().Serialize(a); }
		/// <summary>
		/// Treats the whole array as one message, using its length as the byte budget for the
		/// reader overload.
		/// </summary>
		public void MergeFrom(byte[] a) {
			System.IO.BinaryReader b = new System.IO.BinaryReader(new System.IO.MemoryStream(a));
			MergeFrom(b,a.Length); }
		/// <summary>
		/// Reads fields until the budget b, the number of bytes this message occupies in the
		/// reader, drops to zero or below. A field that appears again overwrites the earlier value.
		/// A field absent from the input keeps its current value, which is why this method merges
		/// rather than resets.
		/// </summary>
		public void MergeFrom(System.IO.BinaryReader a,int b) {
			// Cleared first because the cases below write the backing fields directly and skip the
			// setters.
			cachedSize = 0;
			while ( b > 0 ) {
				int tag;
				// The return value of ReadVarint32 is subtracted from the budget as the number of
				// bytes consumed. Every read below follows the same pattern, which keeps b in step
				// with the reader's position.
				b -= VarintCodec.ReadVarint32(a,out tag);
				// Only the field number is taken from the tag. For a known field the low three
				// bits carrying the wire type are not checked, so the field number alone decides
				// how the payload is read.
				byte field = (byte) ( tag >> 3 );
				int length;
				switch ( field ) {
				// Scalar cases read a varint straight into the field. For example, the bytes 08 96
				// 02 give tag 8, field 1, and then Id = 150 under protobuf varint encoding.
				case 1:
					b -= VarintCodec.ReadVarint32(a,out id);
					break;
				case 2:
					// ReadString's return value is subtracted the same way, so it must count both
					// the string's length prefix and its bytes.
					b -= VarintCodec.ReadString(a,out name);
					break;
				case 3:
					b -= VarintCodec.ReadString(a,out label);
					break;
				case 4:
					b -= VarintCodec.ReadVarint32(a,out rank);
					break;
				case 5:
					b -= VarintCodec.ReadVarint32(a,out score);
					break;
				case 6:
					b -= VarintCodec.ReadVarint32(a,out health);
					break;
				case 7:
					b -= VarintCodec.ReadVarint32(a,out speed);
					break;
				case 8:
					b -= VarintCodec.ReadVarint32(a,out defense);
					break;
				case 9:
					b -= VarintCodec.ReadVarint32(a,out attack);
					break;
				case 10:
					b -= VarintCodec.ReadVarint32(a,out mana);
					break;
				case 11:
					b -= VarintCodec.ReadVarint32(a,out gold);
					break;
				case 12:
					b -= VarintCodec.ReadVarint32(a,out experience);
					break;
				case 13:
					b -= VarintCodec.ReadVarint32(a,out stamina);
					break;
				case 14:
					// A nested field first reads its length varint and then hands exactly that
					// many bytes to a new DurationMessage.
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						// A new instance replaces any previous value, so a repeated field 14 keeps
						// only the last occurrence rather than merging the two.
						inventory = new DurationMessage();
						inventory.Deserialize(a,length); }
					// The budget is reduced by the declared length, so the count stays correct
					// only if Deserialize consumes exactly length bytes from the reader.
					b -= length;
					break;
				case 15:
					b -= VarintCodec.ReadVarint32(a,out wins);
					break;
				case 16:
					b -= VarintCodec.ReadVarint32(a,out losses);
					break;
				case 17:
					b -= VarintCodec.ReadVarint32(a,out kills);
					break;
				case 18:
					b -= VarintCodec.ReadVarint32(a,out deaths);
					break;
				case 19:
					b -= VarintCodec.ReadVarint32(a,out luck);
					break;
				case 20:
					b -= VarintCodec.ReadVarint32(a,out tier);
					break;
				case 21:
					b -= VarintCodec.ReadVarint32(a,out region);
					break;
				case 22:
					b -= VarintCodec.ReadVarint32(a,out zone);
					break;
				case 23:
					b -= VarintCodec.ReadVarint32(a,out quest);
					break;
				case 24:
					b -= VarintCodec.ReadVarint32(a,out badge);
					break;
				case 25:
					// Written into the backing field, bypassing the energy setter; cachedSize was
					// already cleared at the top of the method.
					b -= VarintCodec.ReadVarint32(a,out energyValue);
					break;
				case 26:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						// Every nested case from here to field 54 repeats the same three steps
						// used for field 14: read the length, build a new instance, then subtract
						// the length from the budget.
						home = new DurationMessage();
						home.Deserialize(a,length); }
					b -= length;
					break;
				case 27:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						backpack = new DurationMessage();
						backpack.Deserialize(a,length); }
					b -= length;
					break;
				case 28:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						equipment = new DurationMessage();
						equipment.Deserialize(a,length); }
					b -= length;
					break;
				case 29:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						pets = new DurationMessage();
						pets.Deserialize(a,length); }
					b -= length;
					break;
				case 30:
					// Field 30 is read as a plain varint, matching the wire type 0 in its tag 240.
					b -= VarintCodec.ReadVarint32(a,out mood);
					break;
				case 31:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						missions = new DurationMessage();
						missions.Deserialize(a,length); }
					b -= length;
					break;
				case 32:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						friends = new DurationMessage();
						friends.Deserialize(a,length); }
					b -= length;
					break;
				case 33:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						guild = new DurationMessage();
						guild.Deserialize(a,length); }
					b -= length;
					break;
				case 34:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						mail = new DurationMessage();
						mail.Deserialize(a,length); }
					b -= length;
					break;
				case 35:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						achievements = new DurationMessage();
						achievements.Deserialize(a,length); }
					b -= length;
					break;
				case 36:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						skills = new DurationMessage();
						skills.Deserialize(a,length); }
					b -= length;
					break;
				case 37:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						spells = new DurationMessage();
						spells.Deserialize(a,length); }
					b -= length;
					break;
				case 38:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						buffs = new DurationMessage();
						buffs.Deserialize(a,length); }
					b -= length;
					break;
				case 39:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						debuffs = new DurationMessage();
						debuffs.Deserialize(a,length); }
					b -= length;
					break;
				case 40:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						shops = new DurationMessage();
						shops.Deserialize(a,length); }
					b -= length;
					break;
				case 41:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						trades = new DurationMessage();
						trades.Deserialize(a,length); }
					b -= length;
					break;
				case 42:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						logs = new DurationMessage();
						logs.Deserialize(a,length); }
					b -= length;
					break;
				case 43:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						sessions = new DurationMessage();
						sessions.Deserialize(a,length); }
					b -= length;
					break;
				case 44:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						rewards = new DurationMessage();
						rewards.Deserialize(a,length); }
					b -= length;
					break;
				case 45:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						rankings = new DurationMessage();
						rankings.Deserialize(a,length); }
					b -= length;
					break;
				case 46:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						titles = new DurationMessage();
						titles.Deserialize(a,length); }
					b -= length;
					break;
				case 47:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						cosmetics = new DurationMessage();
						cosmetics.Deserialize(a,length); }
					b -= length;
					break;
				case 48:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						maps = new DurationMessage();
						maps.Deserialize(a,length); }
					b -= length;
					break;
				case 49:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						waypoints = new DurationMessage();
						waypoints.Deserialize(a,length); }
					b -= length;
					break;
				case 50:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						emotes = new DurationMessage();
						emotes.Deserialize(a,length); }
					b -= length;
					break;
				case 51:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						vehicles = new DurationMessage();
						vehicles.Deserialize(a,length); }
					b -= length;
					break;
				case 52:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						companions = new DurationMessage();
						companions.Deserialize(a,length); }
					b -= length;
					break;
				case 53:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						relics = new DurationMessage();
						relics.Deserialize(a,length); }
					b -= length;
					break;
				case 54:
					b -= VarintCodec.ReadVarint32(a,out length);
					{
						// Field 54 is the last recognised field; any higher number goes to the
						// default branch below.
						keys = new DurationMessage();
						keys.Deserialize(a,length); }
					b -= length;
					break;
				default:
					// An unknown field is skipped by its wire type; types 3, 4, 6 and 7 consume
					// nothing past the tag.
					switch ( tag & 7 ) {
					// Wire type 0: the varint is read and thrown away, and the budget drops by
					// however many bytes it took.
					case 0:
						int skipped;
						b -= VarintCodec.ReadVarint32(a,out skipped);
						break;
					case 1:
						// Wire type 1: a fixed 8-byte value is skipped by reading it and
						// discarding the result.
						a.ReadBytes(8);
						b -= 8;
						break;
					case 2:
						b -= VarintCodec.ReadVarint32(a,out length);
						// Wire type 2: the length varint is read first, then that many bytes are
						// discarded. For example, a length of 5 costs one prefix byte plus 5
						// payload bytes.
						a.ReadBytes(length);
						b -= length;
						break;
					case 5:
						// Wire type 5: a fixed 4-byte value is skipped.
						a.ReadBytes(4);
						b -= 4;
						break; }
					break; } } }
	}
}
