// The game server's stand-in: not the game's server, a plain stand-in that lets the client run.
// One player's state (seeded from player.json) and the API handlers, grouped by the screens that call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
	public class Player
	{
		// Status codes of the stand-in's own (the client's LoadJsonsNlib_ErrorCode list maps them to its recover actions).
		public const int NO_ACCOUNT = 100001;
		public const int SESSION = 100002;
		public const int MAINTENANCE = 100003;
		public const int VERSION_UP = 100004;
		public const int NO_API = 100005;
		public const int BAD_PARAM = 100006;

		/// <summary>The whole state as loaded from player.json (account, profile, playlog, lists, tables).</summary>
		public JsonData Data;
		public JsonData Account { get { return Data["account"]; } }
		public JsonData Profile { get { return Data["profile"]; } }

		/// <summary>player.json from the given path, else beside this assembly, else the embedded copy.</summary>
		public static Player Load(string file = null)
		{
			file = file ?? Path.Combine(AppContext.BaseDirectory, "player.json");
			string text;
			if (File.Exists(file)) {
				text = File.ReadAllText(file);
			} else {
				using (var s = typeof(Player).Assembly.GetManifestResourceStream("GameServer.player.json"))
				using (var r = new StreamReader(s)) {
					text = r.ReadToEnd();
				}
			}
			return new Player { Data = JsonMapper.ToObject(text) };
		}

		static readonly Dictionary<string, Dictionary<string, JsonData>> masters = new Dictionary<string, Dictionary<string, JsonData>>();

		/// <summary>
		/// A master table the game reads too (StreamingAssets/Json/LoadJsons_&lt;name&gt;.txt, copied beside this assembly,
		/// else found above the working folder), rows by index (a table of one row without one, MstDefines: "0").
		/// </summary>
		public static Dictionary<string, JsonData> Master(string name)
		{
			lock (masters) {
				Dictionary<string, JsonData> rows;
				if (!masters.TryGetValue(name, out rows)) {
					var file = "LoadJsons_" + name + ".txt";
					var path = Path.Combine(AppContext.BaseDirectory, "Json", file);
					for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); !File.Exists(path) && dir != null; dir = dir.Parent) {
						path = Path.Combine(dir.FullName, "StreamingAssets", "Json", file);
					}
					rows = JsonMapper.ToObject(File.ReadAllText(path)).Cast<JsonData>().ToDictionary(r => r.ContainsKey("index") ? (string)r["index"] : "0");
					masters[name] = rows;
				}
				return rows;
			}
		}

		/// <summary>A list of the state ("monsters", "friends" …), made empty when absent.</summary>
		public JsonData List(string key)
		{
			if (!Data.ContainsKey(key) || Data[key] == null) {
				var a = new JsonData();
				a.SetJsonType(JsonType.Array);
				Data[key] = a;
			}
			return Data[key];
		}

		static JsonData Rows(IEnumerable<JsonData> rows)
		{
			var a = new JsonData();
			a.SetJsonType(JsonType.Array);
			foreach (var r in rows) {
				a.Add(r);
			}
			return a;
		}

		static string NewKey(int length)
		{
			return Guid.NewGuid().ToString("N").Substring(0, length);
		}

		/// <summary>
		/// A call after login must post the session handed out by the last login (else 100002, and the client logs in
		/// again); gameuser_id is not checked: friend calls post the other player's id under that name.
		/// </summary>
		static void CheckSession(Request r)
		{
			var key = (string)r.Player.Account["session_key"];
			if (string.IsNullOrEmpty(key) || r["session_key"] != key) {
				throw new ApiStatus(SESSION);
			}
		}

		static Func<Request, JsonData> Session(Func<Request, JsonData> f)
		{
			return r => { CheckSession(r); return f(r); };
		}

		/// <summary>API name → handler. Handlers return the rows of the answer or throw ApiStatus.</summary>
		public static readonly Dictionary<string, Func<Request, JsonData>> Handlers = new Dictionary<string, Func<Request, JsonData>>();

		static Player()
		{
			// --- boot / login -------------------------------------------------------------
			Handlers["CreateAccount"] = CreateAccount;
			Handlers["LoginCheck"] = LoginCheck;
			Handlers["ClientLogNotification"] = r => { r.Player.List("client_logs").Add(r["log_data"] ?? string.Empty); return Rows(new JsonData[0]); };
			Handlers["GetPlaylog"] = Session(r => r.Player.Data["playlog"]);
			Handlers["SetPlaylog"] = Session(SetPlaylog);
			// --- tutorial ------------------------------------------------------------------------
			Handlers["ChangeNickName"] = Session(ChangeNickName);
			Handlers["InitGame"] = Session(InitGame);
			// --- lobby home: profile, lists the lobby loads ------------------------------------
			Handlers["OwnerProfile"] = Session(OwnerProfile);
			Handlers["GetBannerList"] = Session(r => r.Player.List("banners"));
			Handlers["GetUrlList"] = Session(r => r.Player.List("urls"));
			Handlers["GetPvpCustomizedHonorList"] = Session(r => r.Player.List("honors"));
			Handlers["TrnMonster"] = Session(TrnMonster);
			Handlers["TrnEquip"] = Session(TrnEquip);
			Handlers["TrnItem"] = Session(r => r.Player.List("items"));
			Handlers["TrnMonsterLibrary"] = Session(r => r.Player.List("monster_library"));
			Handlers["TrnEquipLibrary"] = Session(r => r.Player.List("equip_library"));
			Handlers["TrnItemLibrary"] = Session(r => r.Player.List("item_library"));
			Handlers["GetDeckDataAll"] = Session(r => r.Player.List("decks"));
			Handlers["RecoveryEnergy"] = Session(r => Recovery(r.Player, "stamina", "maxStamina"));
			Handlers["RecoveryPvpEnergy"] = Session(r => Recovery(r.Player, "pvpStamina", "maxPvpStamina"));
			Handlers["QuestListTrn"] = Session(r => r.Player.List("maps"));
			Handlers["QuestListSubTrn"] = Session(r => Rows(r.Player.List("stages").Cast<JsonData>()
				.Where(st => (!r.Has("type") || (int)st["type"] == r.Int("type")) && (!r.Has("map_id") || (string)st["mapId"] == r["map_id"]))));
			// --- quest start and end -------------------------------------------------------
			Handlers["PublishStartQuest"] = Session(PublishStartQuest);
			Handlers["UseQuestAp"] = Session(UseQuestAp);
			Handlers["QuestStart"] = Session(QuestStart);
			Handlers["QuestEnd"] = Session(QuestEnd);
			Handlers["GetMapList"] = Session(r => r.Player.List("maps"));
			Handlers["PublishQuestContinueId"] = Session(PublishQuestContinueId);
			Handlers["QuestContinue"] = Session(QuestContinue);
			Handlers["GetQuestData"] = Session(GetQuestData);
			// --- coop ----------------------------------------------------------------------------
			Handlers["CoopQuestList"] = Session(r => Rows(r.Player.List("stages").Cast<JsonData>().Where(st => (int)st["type"] == 3)
				.Select(st => (string)st["mapId"]).Distinct().Select(id => { var map = new JsonData(); map["index"] = id; map["name"] = "Coop " + id; map["isEnabled"] = true; map["boostType"] = 0; return map; }).ToList()));
			Handlers["CoopQuestListSub"] = Session(r => Rows(r.Player.List("stages").Cast<JsonData>().Where(st => (int)st["type"] == 3)));
			Handlers["CoopQuestStart"] = Session(CoopQuestStart);
			Handlers["CoopCancelMatching"] = Session(CoopCancelMatching);
			Handlers["CoopMatching"] = Session(CoopMatching);
			// --- gacha -------------------------------------------------------------------------
			Handlers["GetGachaList"] = Session(r => r.Player.List("gachas"));
			Handlers["GetGachaPrizeList"] = Session(GachaPrizeList);
			Handlers["GachaMain"] = Session(GachaMain);
			// --- team edit, sale ------------------------------------------------------------
			Handlers["SetDeckData"] = Session(SetDeckData);
			Handlers["SetMainDeck"] = Session(SetMainDeck);
			Handlers["SetInventoryUserData"] = Session(r => SetUserData(r, "monsters", "userInventoryId", r.Int("user_inventory_id")));
			Handlers["SetEquipUserData"] = Session(r => SetUserData(r, "equips", "userEquipId", r.Int("user_equip_id")));
			Handlers["SellInventory"] = Session(r => Sell(r, "monsters", "userInventoryId", r.Ints("inventory_ids"), "MstMonster"));
			Handlers["SellEquip"] = Session(r => Sell(r, "equips", "userEquipId", r.Ints("equip_ids"), "WeaponData"));
			// --- strengthening ---------------------------------------------------------------------
			Handlers["GetCombineCampaign"] = Session(r => r.Player.List("combine_campaigns"));
			Handlers["InventoryCombineCards"] = Session(r => Combine(r, "monsters", "userInventoryId", "MstMonster"));
			Handlers["EquipCombineCards"] = Session(r => Combine(r, "equips", "userEquipId", "WeaponData"));
			Handlers["CombineInventory"] = Session(r => Combine(r, "monsters", "userInventoryId", "MstMonster"));
			// --- limit break --------------------------------------------------------------------------
			Handlers["CombineInventoryItem"] = Session(r => LimitBreak(r, "monsters", "userInventoryId"));
			Handlers["CombineEquipItem"] = Session(r => LimitBreak(r, "equips", "userEquipId"));
			Handlers["InventoryFreeLimitbreak"] = Session(r => LimitBreak(r, "monsters", "userInventoryId", true));
			// --- arousal ---------------------------------------------------------------------------
			Handlers["InventoryAwakeItem"] = Session(r => AwakeItem(r, "monsters", "userInventoryId"));
			Handlers["EquipAwakeItem"] = Session(r => AwakeItem(r, "equips", "userEquipId"));
			// --- friends -----------------------------------------------------------------------
			Handlers["GetFriendList"] = Session(GetFriendList);
			Handlers["FindFriend"] = Session(FindFriend);
			Handlers["RequestFriend"] = Session(RequestFriend);
			Handlers["ReplyRequestFriend"] = Session(ReplyRequestFriend);
			// --- friend mock battle --------------------------------------------------------------
			Handlers["StartFriendBattle"] = Session(StartFriendBattle);
			Handlers["EndFriendBattle"] = Session(EndFriendBattle);
			// --- present box ---------------------------------------------------------------------
			Handlers["GetPresentList"] = Session(r => r.Player.List("presents"));
			Handlers["ReceivePresent"] = Session(ReceivePresent);
			// --- login bonus ---------------------------------------------------------------------
			Handlers["GetLoginBonus"] = Session(r => LoginBonus(r.Player, "login_bonus"));
			Handlers["GetEventLoginBonus"] = Session(r => LoginBonus(r.Player, "event_login_bonus"));
			// --- missions ------------------------------------------------------------------------
			Handlers["MissionDetail"] = Session(MissionDetail);
			// --- shop and purchase ---------------------------------------------------------------
			Handlers["GetShopProductList"] = Session(r => Rows(r.Player.List("shop_products").Cast<JsonData>().Where(x => (string)x["shopId"] == (r["shop_id"] ?? "0"))));
			Handlers["BuyShopItem"] = Session(BuyShopItem);
			Handlers["GetPointStatus"] = Session(r => StoneStatus(r.Player));
			Handlers["GetPointUsedHistoryList"] = Session(r => HistoryPage(r, "point_used_history"));
			Handlers["GetPointGetHistoryList"] = Session(r => HistoryPage(r, "point_get_history"));
			// --- PvP district ----------------------------------------------------------------------
			Handlers["GetPvpDistrictList"] = Session(GetPvpDistrictList);
			Handlers["GetPvpDistrictRivals"] = Session(r => { var row = PvpTimer(r.Player); row["rivalList"] = Rows(r.Player.List("users").Cast<JsonData>().Select(Rival)); return row; });
			Handlers["QuestCooper"] = Session(QuestCooper);
			// a PvP battle publishes its start without a stage (stamina_type 2: BP)
			var publish = Handlers["PublishStartQuest"];
			Handlers["PublishStartQuest"] = Session(r => r.Int("stamina_type") == 2 ? PublishPvpStart(r) : publish(r));
			Handlers["UsePvpDistrictProgressBp"] = Session(UseBp);
			Handlers["UsePvpDistrictBossBp"] = Session(UseBp);
			Handlers["PvpQuestStart"] = Session(r => PvpQuestStart(r, "23ghost"));
			Handlers["PvpBossQuestStart"] = Session(r => PvpQuestStart(r, "23boss"));
			Handlers["PvpQuestEnd"] = Session(PvpQuestEnd);
			Handlers["PvpBossQuestEnd"] = Session(PvpQuestEnd);
			// --- PvP24 survival ----------------------------------------------------------------------
			Handlers["GetPvpSurvivalTop"] = Session(GetPvpSurvivalTop);
			Handlers["UsePvpSurvivalProgressBp"] = Session(UseBp);
			Handlers["UsePvpSurvivalBossBp"] = Session(UseBp);
			Handlers["Pvp24QuestStart"] = Session(r => PvpQuestStart(r, "24ghost"));
			Handlers["Pvp24BossQuestStart"] = Session(r => PvpQuestStart(r, "24boss"));
			Handlers["Pvp24QuestEnd"] = Session(Pvp24QuestEnd);
			Handlers["GetPvpSurvivalRivals"] = Session(r => { var row = new JsonData(); row["consumableCost"] = (int)r.Player.Profile["pvpStamina"]; row["rivalList"] = Rows(r.Player.List("users").Cast<JsonData>().Select(u => SurvivalRival(r.Player, u))); return row; });
			Handlers["GetPvpRankingListHighest"] = Session(r => RankingList(r.Player, "ranking", false));
			Handlers["GetPvpRankingListNeighbor"] = Session(r => RankingList(r.Player, "ranking", true));
			Handlers["GetPvpRankingListHighestPreMonth"] = Session(r => RankingList(r.Player, "ranking_pre", false));
			Handlers["GetPvpRankingListNeighborPreMonth"] = Session(r => RankingList(r.Player, "ranking_pre", true));
			Handlers["GetPvpRankingRewardList"] = Session(r => r.Player.Data["pvp24"]["rewards"]);
			Handlers["FixPvpSurvivalBossArrival"] = Session(FixPvpSurvivalBossArrival);
			Handlers["FixPvpSurvivalProgress"] = Session(FixPvpSurvivalProgress);
			Handlers["CancelPvpSurvivalBossBattle"] = Session(r => { r.Player.Data["pvp24"]["boss"] = null; return Rows(new JsonData[0]); });
			// --- settings ------------------------------------------------------------------------
			Handlers["GameSetting"] = Session(GameSetting);
			// --- profile, titles, navigator ----------------------------------------------------------
			Handlers["GetNavicharaList"] = Session(NavicharaList);
			Handlers["ChangeNavichara"] = Session(ChangeNavichara);
			Handlers["GetPvpHonorList"] = Session(HonorList);
			Handlers["SetPvpHonorIdList"] = Session(SetHonorIdList);
			// --- serial code ---------------------------------------------------------------------
			Handlers["SerialCode"] = Session(SerialCode);
			// --- social --------------------------------------------------------------------------
			Handlers["SocialLinkage"] = Session(SocialLinkage);
		}

		// ===== boot / login =====

		/// <summary>
		/// Login: no gameuser_id posted (a new install) creates the account; the saved gameuser_id with its
		/// password gets a new session; anything else is an unknown account.
		/// </summary>
		static JsonData LoginCheck(Request r)
		{
			CheckVersion(r);
			var acc = r.Player.Account;
			if (!r.Has("gameuser_id")) {
				return CreateAccount(r);
			}
			if (string.IsNullOrEmpty((string)acc["gameuser_id"]) || (string)acc["gameuser_id"] != r["gameuser_id"]
				|| (string)acc["password"] != r["password"]) {
				throw new ApiStatus(NO_ACCOUNT);
			}
			acc["session_key"] = NewKey(32);
			acc["login_in_awhile"] = false;
			return LoginRow(r.Player);
		}

		static JsonData CreateAccount(Request r)
		{
			CheckVersion(r);
			var acc = r.Player.Account;
			var id = new Random().Next(100000000, 999999999).ToString();
			acc["gameuser_id"] = id;
			acc["userUidD12"] = id.PadLeft(12, '0');
			acc["password"] = NewKey(16);
			acc["app_id"] = r.Has("app_id") ? r["app_id"] : NewKey(32);
			acc["session_key"] = NewKey(32);
			acc["login_in_awhile"] = false;
			return LoginRow(r.Player);
		}

		static JsonData LoginRow(Player p)
		{
			var row = new JsonData();
			foreach (var k in new[] { "gameuser_id", "userUidD12", "password", "app_id", "session_key", "sv_type", "cpt_type" }) {
				row[k] = p.Account.ContainsKey(k) && p.Account[k] != null ? (string)p.Account[k] : string.Empty;
			}
			row["receipt_verif_mode"] = 0;
			row["login_in_awhile"] = (bool)p.Account["login_in_awhile"];
			return row;
		}

		/// <summary>A client older than server.min_client_version (player.json) must update first.</summary>
		static void CheckVersion(Request r)
		{
			var min = (string)r.Player.Data["server"]["min_client_version"];
			Version have, need;
			if (Version.TryParse(min, out need) && Version.TryParse(r["client_version"] ?? string.Empty, out have) && have < need) {
				throw new ApiStatus(VERSION_UP);
			}
		}

		/// <summary>Play log set: '*'-separated keys and values, stored as numbers; answers the whole log.</summary>
		static JsonData SetPlaylog(Request r)
		{
			if (string.IsNullOrEmpty(r["playlog_keys"]) && string.IsNullOrEmpty(r["playlog_values"])) {
				return r.Player.Data["playlog"];	// no keys (the battle's end sends the log as it stands)
			}
			var keys = (r["playlog_keys"] ?? string.Empty).Split('*');
			var values = (r["playlog_values"] ?? string.Empty).Split('*');
			if (keys.Length != values.Length) {
				throw new ApiStatus(BAD_PARAM);
			}
			var log = r.Player.Data["playlog"];
			for (int i = 0; i < keys.Length; i++) {
				int v;
				if (keys[i].Length == 0 || !int.TryParse(values[i], out v)) {
					throw new ApiStatus(BAD_PARAM);
				}
				log[keys[i]] = v;
			}
			return log;
		}

		// ===== tutorial =====

		/// <summary>
		/// The player's name: data_status 121001 empty, 121003 longer than 10, 121002 the name the player has already;
		/// else it becomes the profile's nickname (send_auto_suffix: the stand-in's names need no suffix to be unique).
		/// </summary>
		static JsonData ChangeNickName(Request r)
		{
			var name = (r["nickname"] ?? string.Empty).Trim();
			if (name.Length == 0) {
				throw new ApiStatus(121001, true);
			}
			if (name.Length > 10) {
				throw new ApiStatus(121003, true);
			}
			if (name == (string)r.Player.Profile["nickname"]) {
				throw new ApiStatus(121002, true);
			}
			r.Player.Profile["nickname"] = name;
			var row = new JsonData();
			row["nickname"] = name;
			return row;
		}

		/// <summary>The new player's start: the tutorial character chara_id joins the cards (once).</summary>
		static JsonData InitGame(Request r)
		{
			var id = r["chara_id"];
			if (string.IsNullOrEmpty(id) || !Master("MstMonster").ContainsKey(id)) {
				throw new ApiStatus(BAD_PARAM);
			}
			if (!r.Player.Profile.ContainsKey("tutorialCharaId")) {
				r.Player.Profile["tutorialCharaId"] = id;
				AddCard(r.Player, id);
			}
			var row = new JsonData();
			row["charaId"] = int.Parse(id);
			return row;
		}

		// ===== lobby home =====

		/// <summary>The owner profile: the stored profile plus what follows from the other state.</summary>
		static JsonData OwnerProfile(Request r)
		{
			var p = r.Player;
			var row = JsonMapper.ToObject(p.Profile.ToJson());
			row["gameuserId"] = (string)p.Account["gameuser_id"];
			row["userUidD12"] = (string)p.Account["userUidD12"];
			row["FriendRequest"] = p.List("friend_requests").Count;
			row["presentNum"] = p.List("presents").Count;
			JsonData next;
			row["nextExp"] = Master("MstUserLevel").TryGetValue(((int)p.Profile["level"] + 1).ToString(), out next) ? (int)next["user_exp"] : (int)p.Profile["exp"];
			row["totalPaidPoint"] = Stones(p);
			row["NowDateTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			return row;
		}

		/// <summary>Takes stones (server.recovery_cost; free ones first) and fills the stamina up; answers points and stamina; data_status 160007 with too few stones.</summary>
		static JsonData Recovery(Player p, string stamina, string max)
		{
			int cost = (int)p.Data["server"]["recovery_cost"];
			if (Stones(p) < cost) {
				throw new ApiStatus(160007, true);	// need_paidpoint: stamina unchanged
			}
			UseStones(p, cost, stamina == "stamina" ? "Stamina recovery" : "BP recovery");
			p.Profile[stamina] = (int)p.Profile[max];
			var row = PointStatus(p);
			row[stamina] = (int)p.Profile[stamina];
			return row;
		}

		/// <summary>The player's stones, free and paid together.</summary>
		static int Stones(Player p)
		{
			return (int)p.Profile["freePoint"] + (int)p.Profile["paidPoint"];
		}

		/// <summary>
		/// Spends stones, free ones first, and puts them in the used history under itemName; not enough stones is an error the
		/// client never provokes (it checks first).
		/// </summary>
		public static void UseStones(Player p, int cost, string itemName)
		{
			int free = (int)p.Profile["freePoint"], paid = (int)p.Profile["paidPoint"];
			if (free + paid < cost) {
				throw new ApiStatus(BAD_PARAM);
			}
			int fromFree = Math.Min(free, cost);
			p.Profile["freePoint"] = free - fromFree;
			p.Profile["paidPoint"] = paid - (cost - fromFree);
			var used = new JsonData();
			used["date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			used["itemName"] = itemName;
			used["paidPoint"] = cost - fromFree;
			used["freePoint"] = fromFree;
			p.List("point_used_history").Add(used);
		}

		// ===== quest start and end =====

		/// <summary>The stage of map_id/part_id (quest_id when posted); 160006 illegal_quest when there is none.</summary>
		static JsonData Stage(Request r)
		{
			var st = r.Player.List("stages").Cast<JsonData>().FirstOrDefault(x => (string)x["mapId"] == r["map_id"] && (string)x["partId"] == r["part_id"]
				&& (!r.Has("quest_id") || (string)x["questId"] == r["quest_id"]));
			if (st == null) {
				throw new ApiStatus(160006);
			}
			return st;
		}

		/// <summary>Before a quest: checks the stage and (stamina_type 1 = AP) the stamina; hands out the start id.</summary>
		static JsonData PublishStartQuest(Request r)
		{
			var st = Stage(r);
			if (r.Int("stamina_type") == 1 && (int)r.Player.Profile["stamina"] < (int)st["stamina"]) {
				throw new ApiStatus(160004);
			}
			var q = r.Player.Data["quest"];
			q["startId"] = NewKey(16);
			q["stage"] = (string)st["index"];
			q["instanceId"] = 0;
			var row = new JsonData();
			row["startId"] = (string)q["startId"];
			return row;
		}

		static int NewInstance(Player p)
		{
			var q = p.Data["quest"];
			q["lastInstanceId"] = (int)q["lastInstanceId"] + 1;
			return (int)q["lastInstanceId"];
		}

		/// <summary>The stage of the quest whose key (startId or instanceId) the call posts as idField; else the mismatch status.</summary>
		static JsonData StartedStage(Request r, string idField, string key, int mismatch)
		{
			var q = r.Player.Data["quest"];
			var id = q[key].ToString();
			if (id == string.Empty || id == "0" || (r.Has(idField) && r[idField] != id) || (string)q["stage"] == string.Empty) {
				throw new ApiStatus(mismatch);
			}
			return r.Player.List("stages").Cast<JsonData>().First(x => (string)x["index"] == (string)q["stage"]);
		}

		/// <summary>Takes the stage's stamina for the published start (start_id): 160009 another start, 160004 not enough.</summary>
		static JsonData UseQuestAp(Request r)
		{
			var st = StartedStage(r, "start_id", "startId", 160009);
			var p = r.Player.Profile;
			if ((int)p["stamina"] < (int)st["stamina"]) {
				throw new ApiStatus(160004);
			}
			p["stamina"] = (int)p["stamina"] - (int)st["stamina"];
			var row = new JsonData();
			row["stamina"] = (int)p["stamina"];
			return row;
		}

		/// <summary>Opens the quest instance of the published start: its id and the stage.</summary>
		static JsonData QuestStart(Request r)
		{
			return OpenInstance(r, StartedStage(r, "start_id", "startId", 160009));
		}

		/// <summary>The quest instance of stage st: its id, the stage with the battle's members and enemies, the helper, the battle area.</summary>
		static JsonData OpenInstance(Request r, JsonData st)
		{
			var q = r.Player.Data["quest"];
			q["instanceId"] = NewInstance(r.Player);
			q["helper"] = r["helper_id"] ?? string.Empty;
			var row = new JsonData();
			row["instanceId"] = (int)q["instanceId"];
			var data = JsonMapper.ToObject(st.ToJson());
			data["PlayerSetting"] = Rows(BattleTeam(r).ToList());
			data["EnemySetting"] = Rows(st["enemies"].Cast<JsonData>().Select((e, i) => {
				var m = Master("MstMonster")[(string)e["mstId"]];
				var row2 = JsonMapper.ToObject(e.ToJson());
				row2["index"] = string.Format("Enemy_{0:00}", i + 1);
				row2["mstId"] = int.Parse((string)e["mstId"]);
				row2["title"] = (string)m["name"];
				row2["nowHitpoint"] = (int)e["hitpoint"];
				row2["weaponType"] = (string)m["weapon_type"];
				row2["weaponType2"] = string.Empty;
				row2["activeSkillId"] = row2["leaderSkillId"] = row2["addSkill"] = row2["addSkill2"] = row2["addSkill3"] = string.Empty;
				return row2;
			}).ToList());
			row["QuestData"] = data;
			var helper = r.Has("helper_id") ? User(r.Player, r["helper_id"]) : null;
			if (helper != null) {
				row["helperList"] = helper;
			}
			var table = new JsonData();
			table["index"] = "0";
			table["battleAreaRnd"] = random.Next(3);	// the battle area drawn for this run
			row["battleTableSetting"] = Rows(new[] { table });
			return row;
		}

		/// <summary>
		/// The battle's members (PlayerSetting rows Player01-03) from the cards of deck select_deck, and the helper's leader
		/// (helper_id) after them: master id, level, and stats grown from the master's minimum to its maximum by level.
		/// </summary>
		static IEnumerable<JsonData> BattleTeam(Request r, string deckField = "select_deck")
		{
			var p = r.Player;
			var deck = p.List("decks").Cast<JsonData>().FirstOrDefault(d => (int)d["deckId"] == r.Int(deckField, 1));
			var cards = deck == null ? new List<JsonData>() : deck["deckDataList"].Cast<JsonData>().Where(id => (int)id != 0)
				.Select(id => p.List("monsters").Cast<JsonData>().FirstOrDefault(m => (int)m["userInventoryId"] == (int)id)).Where(m => m != null).ToList();
			var helper = r.Has("helper_id") ? User(p, r["helper_id"]) : r.Has("partner_ids") ? User(p, r["partner_ids"].Split(',')[0]) : null;
			if (helper != null) {
				cards.Add(helper["inventoryLeader"]);
			}
			int n = 0;
			foreach (var c in cards) {
				var m = Master("MstMonster")[(string)c["mstId"]];
				var row = new JsonData();
				row["index"] = string.Format("Player{0:00}", ++n);
				row["chrMstID"] = int.Parse((string)c["mstId"]);
				row["level"] = (int)c["level"];
				row["limitLevel"] = 0;
				row["skillLevel"] = 1;
				row["attack"] = Grown(m, "chara_", "atk", (int)c["level"]);
				row["defence"] = 0;
				row["speedMax"] = Grown(m, "chara_", "speed", (int)c["level"]);
				row["hitpoint"] = Grown(m, "chara_", "hp", (int)c["level"]);
				row["weaponID"] = (string)m["weapon_type"];
				row["addSkill"] = row["addSkill2"] = row["addSkill3"] = string.Empty;
				yield return row;
			}
		}

		/// <summary>
		/// Stat (hp, atk, speed) of master row m, its columns named prefix + "mini_"/"max_" + stat, grown from the minimum to
		/// the maximum by level as the client's UtilityGame.CalcPoint does: level 1 and below the minimum, else MstGrowCoef's
		/// row of the level, its column of the card's growth type (grow_type_id 1 flat_n, 2 slow_n, 3 wave_n, 4 mask_flat; n =
		/// rare % 10; a card's columns "chara_"-prefixed), in 1/10000 of the way (0 when the row or column is missing).
		/// </summary>
		static int Grown(JsonData m, string prefix, string stat, int level)
		{
			int min = (int)m[prefix + "mini_" + stat], max = (int)m[prefix + "max_" + stat];
			if (level <= 1) {
				return min;
			}
			string kind = prefix == "chara_" ? prefix : string.Empty;
			string column = string.Format(new[] { "", "flat_{0}", "slow_{0}", "wave_{0}", "mask_flat" }[(int)m[kind + "grow_type_id"]],
				(int)m[kind + "rare"] % 10);
			JsonData coef;
			if (!Master("MstGrowCoef").TryGetValue(level.ToString(), out coef) || !coef.ContainsKey(column)) {
				return 0;
			}
			return min + (max - min) * (int)coef[column] / 10000;
		}

		/// <summary>
		/// A battle's enemy row named index (a boss, or a rival of a ghost battle, whose rows are read as enemy settings) of
		/// master card mstId: its stats grown from the master's minimum to its maximum by level (Grown).
		/// </summary>
		static JsonData Enemy(string mstId, int level, string index)
		{
			var m = Master("MstMonster")[mstId];
			var row = new JsonData();
			row["index"] = index;
			row["mstId"] = row["chrMstID"] = int.Parse(mstId);
			row["level"] = level;
			row["title"] = (string)m["name"];
			row["hitpoint"] = row["nowHitpoint"] = Grown(m, "chara_", "hp", level);
			row["attack"] = Grown(m, "chara_", "atk", level);
			row["defence"] = 0;
			row["speedMax"] = Grown(m, "chara_", "speed", level);
			row["weaponType"] = (string)m["weapon_type"];
			row["weaponType2"] = string.Empty;
			row["attackType"] = (int)m["atktype"];
			row["aiType"] = "0";
			row["atkTurnFirst"] = 1;
			row["atkTurnMax"] = 2;
			row["activeSkillId"] = row["leaderSkillId"] = row["addSkill"] = row["addSkill2"] = row["addSkill3"] = string.Empty;
			return row;
		}

		/// <summary>
		/// Quest end of instance_id (160002 no such quest). Won (battle_result 1, Define.eBattleResult.WIN): adds the stage's
		/// exp (levels from MstUserLevel) and money, its drops to the card box, marks the stage cleared. Lost (0): nothing.
		/// status = {exp (new total), money (gained), level}.
		/// </summary>
		static JsonData QuestEnd(Request r)
		{
			var st = StartedStage(r, "instance_id", "instanceId", 160002);
			var p = r.Player;
			var prof = p.Profile;
			bool won = r.Int("battle_result", 1) == 1;
			int money = won ? (int)st["money"] : 0, exp = (int)prof["exp"] + (won ? (int)st["exp"] : 0), level = (int)prof["level"];
			JsonData next;
			while (Master("MstUserLevel").TryGetValue((level + 1).ToString(), out next) && exp >= (int)next["user_exp"]) {
				level++;
			}
			var row = new JsonData();
			row["isLevelUp"] = level > (int)prof["level"];
			if (level > (int)prof["level"]) {
				var lv = Master("MstUserLevel")[level.ToString()];
				prof["maxStamina"] = (int)lv["user_active"];
				prof["stamina"] = (int)lv["user_active"];
				prof["maxDeckCost"] = (int)lv["max_deck_cost"];
				prof["maxFriend"] = (int)lv["friend_count"];
			}
			prof["exp"] = exp;
			prof["level"] = level;
			prof["money"] = (int)prof["money"] + money;
			row["status"] = Status(p, money);
			row["commonDropList"] = Rows((won ? st["drops"].Cast<JsonData>() : new JsonData[0]).Select(d => {
				AddCard(p, (string)d);
				var drop = new JsonData();
				drop["inventoryId"] = int.Parse((string)d);
				return drop;
			}).ToList());
			if (won && (int)st["clear"] == 0 && (int)st["chapterEnd"] != 0) {
				var first = new JsonData();
				first["category"] = 1;
				row["firstClear"] = first;
			}
			if (won) {
				st["clear"] = 1;
			}
			row["maskInfoList"] = Rows(new JsonData[0]);
			row["roundClearCount"] = 0;
			row["roundClearInfoList"] = Rows(new JsonData[0]);
			p.Data["quest"]["instanceId"] = 0;
			p.Data["quest"]["startId"] = string.Empty;
			return row;
		}

		/// <summary>
		/// An id for a continue of the running quest (instance_id): 160002 no quest running, 160010 another instance than the
		/// running one, 160006 the running stage is gone from the quests.
		/// </summary>
		static JsonData PublishQuestContinueId(Request r)
		{
			var running = r.Player.Data["quest"];
			if ((int)running["instanceId"] == 0) {
				throw new ApiStatus(160002);
			}
			if (r["instance_id"] != running["instanceId"].ToString()) {
				throw new ApiStatus(160010);
			}
			if (!r.Player.List("stages").Cast<JsonData>().Any(x => (string)x["index"] == (string)running["stage"])) {
				throw new ApiStatus(160006);
			}
			var q = r.Player.Data["quest"];
			q["continueId"] = NewKey(16);
			var row = new JsonData();
			row["continueId"] = (string)q["continueId"];
			return row;
		}

		/// <summary>
		/// A continue of the running quest (instance_id, continue_id from PublishQuestContinueId): takes server.continue_cost
		/// stones; data_status (the battle reads it as a failed continue) 160002 not the running quest, 160009 other continue
		/// id, 160007 too few stones.
		/// </summary>
		static JsonData QuestContinue(Request r)
		{
			var p = r.Player;
			var q = p.Data["quest"];
			if ((string)q["stage"] == string.Empty || r["instance_id"] != q["instanceId"].ToString()) {
				throw new ApiStatus(160002, true);
			}
			if ((string)q["continueId"] == string.Empty || r["continue_id"] != (string)q["continueId"]) {
				throw new ApiStatus(160009, true);
			}
			int cost = (int)p.Data["server"]["continue_cost"];
			if (Stones(p) < cost) {
				throw new ApiStatus(160007, true);
			}
			UseStones(p, cost, "Continue");
			q["continueId"] = string.Empty;
			var row = PointStatus(p);
			row["category"] = 4;
			row["itemId"] = 0;
			row["count"] = cost;
			row["cost"] = cost;
			return row;
		}

		/// <summary>
		/// The running quest, for a battle resumed after a cut-off: its instance, the stage's ids and the helper (a PvP or
		/// mock battle has no stage); data_status 160002 when none runs (ended, or never started).
		/// </summary>
		static JsonData GetQuestData(Request r)
		{
			var q = r.Player.Data["quest"];
			if ((int)q["instanceId"] == 0) {
				throw new ApiStatus(160002, true);
			}
			var st = r.Player.List("stages").Cast<JsonData>().FirstOrDefault(x => (string)x["index"] == (string)q["stage"]);
			var row = new JsonData();
			row["instanceId"] = (int)q["instanceId"];
			row["mapId"] = st != null ? (string)st["mapId"] : string.Empty;
			row["partId"] = st != null ? (string)st["partId"] : string.Empty;
			row["questId"] = st != null ? (string)st["questId"] : string.Empty;
			var helper = st != null ? User(r.Player, (string)q["helper"]) : null;
			if (helper != null) {
				row["helperList"] = helper;
			}
			return row;
		}

		// ===== coop =====

		/// <summary>
		/// A coop quest with its partners (partner_ids): the stage of map_id/part_id/quest_id (160006 none, 160004 not enough
		/// stamina) takes its stamina and opens its instance as a quest start does.
		/// </summary>
		static JsonData CoopQuestStart(Request r)
		{
			var st = Stage(r);
			var p = r.Player.Profile;
			if ((int)p["stamina"] < (int)st["stamina"]) {
				throw new ApiStatus(160004);
			}
			p["stamina"] = (int)p["stamina"] - (int)st["stamina"];
			var q = r.Player.Data["quest"];
			q["startId"] = NewKey(16);
			q["stage"] = (string)st["index"];
			q["partners"] = r["partner_ids"] ?? string.Empty;
			return OpenInstance(r, st);
		}

		/// <summary>Leaving the matching: the partners found so far are let go.</summary>
		static JsonData CoopCancelMatching(Request r)
		{
			r.Player.Data["quest"]["partners"] = string.Empty;
			return Rows(new JsonData[0]);
		}

		/// <summary>
		/// The matching of the stage of map_id/part_id/quest_id (160006 none): the room on this server (its host and port, a
		/// room id and password) and the partner who joins it, a friend first as the helpers are ordered; quest.partners keeps
		/// it until the start or the cancel.
		/// </summary>
		static JsonData CoopMatching(Request r)
		{
			Stage(r);
			var p = r.Player;
			var partner = p.List("users").Cast<JsonData>().OrderBy(u => Contains(p.List("friends"), (string)u["gameuserId"]) ? 0 : 1).FirstOrDefault();
			var url = new Uri(Server.BaseUrl);
			var row = new JsonData();
			row["host"] = url.Host;
			row["port"] = url.Port;
			row["serverVersion"] = "1";
			row["pass"] = NewKey(8);
			row["roomId"] = NewKey(16);
			row["partnerIds"] = partner != null ? (string)partner["gameuserId"] : string.Empty;
			p.Data["quest"]["partners"] = (string)row["partnerIds"];
			return row;
		}

		// ===== gacha =====

		static readonly Random random = new Random();

		static JsonData Gacha(Request r)
		{
			var id = r["gacha_id"] ?? "1";
			var g = r.Player.List("gachas").Cast<JsonData>().FirstOrDefault(x => x["gachaId"].ToString() == id);
			if (g == null || !r.Player.Data["gacha_prizes"].ContainsKey(id)) {
				throw new ApiStatus(211003, true);	// outofdata
			}
			return g;
		}

		/// <summary>Rarity of a card by its master id: chara_rare, equip_rare or the item's rare.</summary>
		static int Rarity(string mstId)
		{
			JsonData m;
			if (Master("MstMonster").TryGetValue(mstId, out m)) return (int)m["chara_rare"];
			if (Master("WeaponData").TryGetValue(mstId, out m)) return (int)m["equip_rare"];
			return Master("ItemData").TryGetValue(mstId, out m) ? (int)m["rare"] - 20 : 0;
		}

		/// <summary>The gacha's prizes by rarity, with each rarity's share in percent.</summary>
		static JsonData GachaPrizeList(Request r)
		{
			Gacha(r);
			var prizes = r.Player.Data["gacha_prizes"][r["gacha_id"] ?? "1"].Cast<JsonData>().Select(v => (string)v).ToList();
			var row = new JsonData();
			row["rarityInfo"] = Rows(new JsonData[0]);
			row["prizeInfo"] = Rows(new JsonData[0]);
			foreach (var grp in prizes.GroupBy(Rarity).OrderByDescending(x => x.Key)) {
				var rarity = new JsonData();
				rarity["rarity"] = grp.Key;
				rarity["ratio"] = 100 * grp.Count() / prizes.Count;
				row["rarityInfo"].Add(rarity);
				var prize = new JsonData();
				prize["rarity"] = grp.Key;
				prize["ratioInfo"] = Rows(grp.Select(id => { var x = new JsonData(); x["inventoryId"] = int.Parse(id); return x; }));
				row["prizeInfo"].Add(prize);
			}
			return row;
		}

		/// <summary>
		/// A draw: takes the price (costType 1 stones, 0 friend points, else the ticket item itemId) for discharge_number
		/// pulls, picks each from the gacha's prizes and adds it to the box. 211002 under_cost, 211001 box full.
		/// </summary>
		static JsonData GachaMain(Request r)
		{
			var p = r.Player;
			var g = Gacha(r);
			var prizes = p.Data["gacha_prizes"][r["gacha_id"] ?? "1"];
			int pulls = Math.Max(1, r.Int("discharge_number", 1));
			int cost = (int)g["cost"] * pulls / Math.Max(1, (int)g["dischargeNumber"]);
			if (p.List("monsters").Count + pulls > (int)p.Profile["maxInventory"] || p.List("equips").Count + pulls > (int)p.Profile["maxEquip"]) {
				throw new ApiStatus(211001, true);
			}
			switch ((int)g["costType"]) {
			case 1:
				if (Stones(p) < cost) throw new ApiStatus(211002, true);
				UseStones(p, cost, (string)g["name"]);
				break;
			case 0:
				if ((int)p.Profile["friendPoint"] < cost) throw new ApiStatus(211002, true);
				p.Profile["friendPoint"] = (int)p.Profile["friendPoint"] - cost;
				break;
			default:
				if (!AddItem(p, g["itemId"].ToString(), -cost)) throw new ApiStatus(211002, true);
				break;
			}
			var row = new JsonData();
			row["gachaResult"] = Rows(Enumerable.Range(0, pulls).Select(i => {
				var mstId = (string)prizes[random.Next(prizes.Count)];
				var got = new JsonData();
				got["inventoryId"] = int.Parse(mstId);
				got["newFlag"] = AddCard(p, mstId);
				got["overflowFlag"] = false;
				got["level"] = 1;
				got["exp"] = 0;
				got["limitBreakCount"] = 0;
				got["awakeCount"] = 0;
				return got;
			}).ToList());
			row["extraResult"] = Rows(new JsonData[0]);
			row["campaignLimitCount"] = (int)g["campaignLimitCount"];
			row["campaignRestCount"] = (int)g["campaignRestCount"];
			return row;
		}

		// ===== the card box (gacha, rewards) =====

		static int NextId(JsonData list, string key)
		{
			return list.Cast<JsonData>().Select(x => int.Parse(x[key].ToString())).DefaultIfEmpty(0).Max() + 1;
		}

		/// <summary>Adds count of an item (negative takes); false when there are not enough.</summary>
		public static bool AddItem(Player p, string itemId, int count)
		{
			var row = p.List("items").Cast<JsonData>().FirstOrDefault(x => (string)x["item_id"] == itemId);
			int have = row == null ? 0 : (int)row["num"];
			if (have + count < 0) {
				return false;
			}
			if (row == null) {
				row = new JsonData();
				row["index"] = itemId;
				row["item_id"] = itemId;
				row["category"] = (int)Master("ItemData")[itemId]["category"];
				p.List("items").Add(row);
			}
			row["num"] = have + count;
			return true;
		}

		/// <summary>Adds a card (character, equipment or item) by master id and marks it in the library; true when it is new there.</summary>
		public static bool AddCard(Player p, string mstId)
		{
			JsonData m;
			string lib, book;
			if (Master("MstMonster").TryGetValue(mstId, out m)) {
				var mon = new JsonData();
				int id = NextId(p.List("monsters"), "userInventoryId");
				mon["index"] = id.ToString();
				mon["userInventoryId"] = id;
				mon["inventoryId"] = int.Parse(mstId);
				mon["mstId"] = mstId;
				mon["level"] = 1;
				mon["exp"] = 0;
				mon["limitbreakCount"] = 0;
				mon["awakeCount"] = 0;
				mon["locked"] = false;
				mon["isNew"] = true;
				p.List("monsters").Add(mon);
				lib = "monster_library";
				book = m["chara_book_id"].ToString();
			} else if (Master("WeaponData").TryGetValue(mstId, out m)) {
				var eq = new JsonData();
				int id = NextId(p.List("equips"), "userEquipId");
				eq["index"] = id.ToString();
				eq["userEquipId"] = id;
				eq["equipId"] = id.ToString();
				eq["mstId"] = mstId;
				eq["level"] = 1;
				eq["exp"] = 0;
				eq["limitbreakCount"] = 0;
				eq["awakeCount"] = 0;
				eq["isNew"] = true;
				p.List("equips").Add(eq);
				lib = "equip_library";
				book = (string)m["weapon_book_id"];
			} else {
				AddItem(p, mstId, 1);
				lib = "item_library";
				book = (string)Master("ItemData")[mstId]["chara_book_id"];
			}
			if (p.List(lib).Cast<JsonData>().Any(x => (string)x["index"] == book)) {
				return false;
			}
			var entry = new JsonData();
			entry["index"] = book;
			entry["getState"] = 1;
			p.List(lib).Add(entry);
			return true;
		}

		// ===== team edit, sale =====

		/// <summary>
		/// The owned monsters with their stats (Stats) and sale price (SellPrice); a card without skill ids gets its
		/// master's (leader skill, "Ldr_skl_None" for none; active skill at level 1).
		/// </summary>
		static JsonData TrnMonster(Request r)
		{
			foreach (JsonData m in r.Player.List("monsters")) {
				JsonData mst = Master("MstMonster")[(string)m["mstId"]];
				Stats(m, mst, "chara_", "chara_rare");
				m["price"] = SellPrice(m, (int)mst["sell_base"]);
				if (!m.ContainsKey("leader_s_id")) {
					string leader = (string)mst["chara_leader_s_id"];
					m["leader_s_id"] = string.IsNullOrEmpty(leader) || leader == "0" ? "Ldr_skl_None" : leader;
					m["active_s_id"] = (string)mst["chara_sp_s_id"];
					m["active_s_lv"] = 1;
				}
			}
			Keep(r.Player.List("monsters"), r.Player.List("monsters").Cast<JsonData>());
			return r.Player.List("monsters");
		}

		/// <summary>
		/// The owned equipment with their stats (Stats) and sale price (SellPrice); one without skill ids gets its
		/// master's (active skill at level 1, "Pas_skl_None" for no passive skill).
		/// </summary>
		static JsonData TrnEquip(Request r)
		{
			foreach (JsonData e in r.Player.List("equips")) {
				JsonData mst = Master("WeaponData")[(string)e["mstId"]];
				Stats(e, mst, "add_", "rare");
				e["price"] = SellPrice(e, (int)mst["sell_base"]);
				if (!e.ContainsKey("active_s_id")) {
					string passive = (string)mst["passive_s_id"];
					e["active_s_id"] = (string)mst["active_s_id"];
					e["active_s_lv"] = 1;
					e["passive_s_id"] = string.IsNullOrEmpty(passive) || passive == "0" ? "Pas_skl_None" : passive;
				}
			}
			Keep(r.Player.List("equips"), r.Player.List("equips").Cast<JsonData>());
			return r.Player.List("equips");
		}

		/// <summary>
		/// An owned card's hitPoint, attack and speed as the client reckons them (UtilityGame.CalcHp, CalcAtk, CalcSpeed),
		/// from its level, limit breaks and awakenings: grown by level (Grown, master columns prefix + "mini_"/"max_"), plus
		/// its LimitBreak row's hp, attack, speed, plus its awakenings' part (awkLife, awkAttack, awkSpeed): for hit points
		/// and attack MstAwaking's value times MstDefines.awake_coef of the rarity (column rare, % 10) in millionths of the
		/// maximum, and Awake_data's amounts reached (type 1 hp, 2 attack, 3 speed).
		/// </summary>
		static void Stats(JsonData card, JsonData mst, string prefix, string rare)
		{
			string id = (string)card["mstId"];
			int level = (int)card["level"], awk = Int(card, "awakeCount");
			JsonData step;
			Master("LimitBreak").TryGetValue(id + "_" + Int(card, "limitbreakCount"), out step);
			var awaking = Master("MstAwaking").Values.FirstOrDefault(x => (int)x["level"] == awk);
			long coef = (int)Master("MstDefines")["0"]["awake_coef"][((int)mst[rare] % 10).ToString()];
			string[] stats = { "hp", "atk", "speed" }, steps = { "hp", "attack", "speed" };
			string[] fields = { "hitPoint", "attack", "speed" }, awakes = { "awkLife", "awkAttack", "awkSpeed" };
			for (int i = 0; i < 3; i++) {
				int awake = Master("Awake_data").Values.Where(x => (string)x["mst_id"] == id && (int)x["type"] == i + 1
					&& (int)x["need_awake_number"] <= awk).Sum(x => (int)x["amount"]);
				if (i < 2 && awaking != null) {
					awake += (int)((int)awaking["value"] * coef * (int)mst[prefix + "max_" + stats[i]] / 1000000);
				}
				card[awakes[i]] = awake;
				card[fields[i]] = Grown(mst, prefix, stats[i], level) + (step == null ? 0 : (int)step[steps[i]]) + awake;
			}
		}

		static JsonData Deck(Request r)
		{
			var deck = r.Player.List("decks").Cast<JsonData>().FirstOrDefault(d => (int)d["deckId"] == r.Int("deck_id"));
			if (deck == null) {
				throw new ApiStatus(BAD_PARAM);
			}
			return deck;
		}

		/// <summary>Ids of own cards only (0 = empty slot); anything else is a bad request.</summary>
		static JsonData Owned(Player p, string list, string key, int[] ids)
		{
			var own = p.List(list).Cast<JsonData>().Select(x => (int)x[key]).ToList();
			if (ids.Any(id => id != 0 && !own.Contains(id))) {
				throw new ApiStatus(BAD_PARAM);
			}
			return Rows(ids.Select(id => new JsonData(id)));
		}

		/// <summary>Team edit: deck_id gets user_inventory_ids, user_equip_ids, user_equip_ids_sub; answers all decks.</summary>
		static JsonData SetDeckData(Request r)
		{
			var deck = Deck(r);
			deck["deckDataList"] = Owned(r.Player, "monsters", "userInventoryId", r.Ints("user_inventory_ids"));
			deck["deckEquipDataList"] = Owned(r.Player, "equips", "userEquipId", r.Ints("user_equip_ids"));
			deck["deckSubEquipDataList"] = Owned(r.Player, "equips", "userEquipId", r.Ints("user_equip_ids_sub"));
			// The list is set again: LitJson keeps a list's JSON text from an earlier answer, which an edited row does not clear.
			Keep(r.Player.List("decks"), r.Player.List("decks").Cast<JsonData>());
			return r.Player.List("decks");
		}

		static JsonData SetMainDeck(Request r)
		{
			r.Player.Profile["mainDeckId"] = (int)Deck(r)["deckId"];
			return r.Player.List("decks");
		}

		/// <summary>The owned card's flags as the card detail's toggles set them (locked, autoCombineLock: 1 or 0); answers the card.</summary>
		static JsonData SetUserData(Request r, string list, string key, int id)
		{
			var card = r.Player.List(list).Cast<JsonData>().FirstOrDefault(x => (int)x[key] == id);
			if (card == null) {
				throw new ApiStatus(BAD_PARAM);
			}
			card["locked"] = r.Int("locked") == 1;
			card["autoCombineLock"] = r.Int("autoCombineLock") == 1;
			return card;
		}

		/// <summary>
		/// Sale: removes the cards (own, not locked, in no deck) and adds their price (SellPrice) to the money; answers
		/// {money (new total), sellMoney}.
		/// </summary>
		/// <summary>
		/// A card's price as the client shows it: sell_base, +10% a level above 1, +20% an awakening, times (1 + 5 a
		/// limit break).
		/// </summary>
		static int SellPrice(JsonData card, int sellBase)
		{
			long rate = 100 + ((int)card["level"] - 1) * 10 + Int(card, "awakeCount") * 20;
			return (int)(rate * (1 + 5 * Int(card, "limitbreakCount")) * sellBase / 100);
		}

		static int Int(JsonData row, string key)
		{
			return row.ContainsKey(key) ? (int)row[key] : 0;
		}

		static JsonData Sell(Request r, string list, string key, int[] ids, string master)
		{
			var p = r.Player;
			var fields = list == "monsters" ? new[] { "deckDataList" } : new[] { "deckEquipDataList", "deckSubEquipDataList" };
			var inDeck = p.List("decks").Cast<JsonData>().SelectMany(d => fields.SelectMany(f => d[f].Cast<JsonData>().Select(v => (int)v))).ToList();
			var sold = p.List(list).Cast<JsonData>().Where(x => ids.Contains((int)x[key])).ToList();
			if (ids.Length == 0 || sold.Count != ids.Distinct().Count() || sold.Any(x => (x.ContainsKey("locked") && (bool)x["locked"])
				|| inDeck.Contains((int)x[key]))) {
				throw new ApiStatus(BAD_PARAM);
			}
			int gain = sold.Sum(x => SellPrice(x, (int)Master(master)[(string)x["mstId"]]["sell_base"]));
			var keep = p.List(list).Cast<JsonData>().Except(sold).ToList();
			p.List(list).Clear();
			keep.ForEach(x => p.List(list).Add(x));
			p.Profile["money"] = (int)p.Profile["money"] + gain;
			var row = new JsonData();
			row["money"] = (int)p.Profile["money"];
			row["sellMoney"] = gain;
			return row;
		}

		// ===== strengthening =====

		/// <summary>The base's level reached with the master's rarity and race ("total_exp" + rare, + 30 for humans and hybrids), up to its limit break's max_level.</summary>
		static int LevelOf(JsonData mst, bool monster, int exp, int limitbreak)
		{
			JsonData cap;
			Master("LimitBreak").TryGetValue((string)mst["index"] + "_" + limitbreak, out cap);
			int rare = monster ? (int)mst["chara_rare"] : (int)mst["rare"] % 10;
			int race = monster ? (int)mst["chara_race"] : 0;
			string col = "total_exp" + (race == 2 || race == 4 ? rare + 30 : rare);
			var table = Master("MstBuildUp");
			for (int lv = 2; ; lv++) {
				JsonData row;
				if ((cap != null && lv > (int)cap["max_level"]) || !table.TryGetValue(lv.ToString(), out row) || !row.ContainsKey(col) || (int)row[col] == 0 || (int)row[col] > exp) {
					return lv - 1;
				}
			}
		}

		/// <summary>
		/// Strengthening (InventoryCombineCards, EquipCombineCards; CombineInventory, the automatic combine of a drawn
		/// duplicate): feeds material_ids (own cards, not the base, not locked,
		/// in no deck) and item_ids (one id a use, as many as held) to base_id. The money taken is each material card's
		/// price (its sell_base, +20% a level above 1, +10% an awakening, times (1 + 2 a limit break)); the exp given is
		/// each card's level row exp (MstBuildUp) with its level, awakening and limit-break rates (+20% for the base's
		/// element, +20% for the same card) and each item's exp_base. A material of the base's awake key awakes it once
		/// (and once more a material awakening). Short money or a bad material: BAD_PARAM, nothing changes; a strengthened
		/// base at its cap (LevelOf with no end of exp): 202019 (an equipment 502019), nothing changes.
		/// </summary>
		static JsonData Combine(Request r, string list, string key, string master)
		{
			var p = r.Player;
			bool monster = list == "monsters";
			var cards = p.List(list).Cast<JsonData>().ToList();
			var baseCard = cards.FirstOrDefault(x => (int)x[key] == r.Int("base_id"));
			int[] ids = r.Ints("material_ids");
			var fields = monster ? new[] { "deckDataList" } : new[] { "deckEquipDataList", "deckSubEquipDataList" };
			var inDeck = p.List("decks").Cast<JsonData>().SelectMany(d => fields.SelectMany(f => d[f].Cast<JsonData>().Select(v => (int)v))).ToList();
			var mats = cards.Where(x => ids.Contains((int)x[key])).ToList();
			var itemIds = r.Ints("item_ids");
			var items = p.List("items").Cast<JsonData>().ToList();
			if (baseCard == null || mats.Count != ids.Distinct().Count() || mats.Contains(baseCard) || mats.Any(x => (x.ContainsKey("locked") && (bool)x["locked"]) || inDeck.Contains((int)x[key]))
				|| itemIds.GroupBy(i => i).Any(g => !items.Any(it => (string)it["item_id"] == g.Key.ToString() && (int)it["num"] >= g.Count()))
				|| mats.Count + itemIds.Length == 0) {
				throw new ApiStatus(BAD_PARAM);
			}
			var baseMst = Master(master)[(string)baseCard["mstId"]];
			if (r.Api != "CombineInventory" && (int)baseCard["level"] >= LevelOf(baseMst, monster, int.MaxValue, Int(baseCard, "limitbreakCount"))) {
				throw new ApiStatus(monster ? 202019 : 502019);
			}
			int price = 0, exp = 0, awake = 0;
			foreach (var m in mats) {
				var mst = Master(master)[(string)m["mstId"]];
				int lv = (int)m["level"], awk = Int(m, "awakeCount"), lb = Int(m, "limitbreakCount");
				price += (int)((long)(int)mst["sell_base"] * (1 + lb * 2) * (10 + awk) * (10 + (lv - 1) * 2) / 100);
				JsonData row;
				long expBase = Master("MstBuildUp").TryGetValue(lv.ToString(), out row) && row.ContainsKey("exp") ? (int)row["exp"] : 0;
				long attr = monster && (int)baseMst["chara_element"] != 0 && (int)baseMst["chara_element"] == (int)mst["chara_element"] ? 12 : 10;
				long chara = monster && (string)m["mstId"] == (string)baseCard["mstId"] ? 12 : 10;
				exp += (int)((1 + lb * 5) * (100 + (lv - 1) * 5) * (10 + awk * 2) * attr * chara * expBase / 100000);
				if (baseMst.ContainsKey("awake_key") && mst.ContainsKey("awake_key") && (string)baseMst["awake_key"] != "" && (string)baseMst["awake_key"] == (string)mst["awake_key"]) {
					awake += 1 + awk;
				}
			}
			exp += itemIds.Sum(i => Master("ItemData").ContainsKey(i.ToString()) ? (int)Master("ItemData")[i.ToString()]["exp_base"] : 0);
			if ((int)p.Profile["money"] < price) {
				throw new ApiStatus(BAD_PARAM);
			}
			p.Profile["money"] = (int)p.Profile["money"] - price;
			foreach (var g in itemIds.GroupBy(i => i)) {
				var it = items.First(x => (string)x["item_id"] == g.Key.ToString());
				it["num"] = (int)it["num"] - g.Count();
			}
			Keep(p.List("items"), items.Where(x => (int)x["num"] > 0));
			Keep(p.List(list), cards.Except(mats));
			baseCard["exp"] = (int)baseCard["exp"] + exp;
			baseCard["level"] = Math.Max((int)baseCard["level"], LevelOf(baseMst, monster, (int)baseCard["exp"], Int(baseCard, "limitbreakCount")));
			baseCard["awakeCount"] = Int(baseCard, "awakeCount") + awake;
			baseCard["awkCount"] = (int)baseCard["awakeCount"];
			var result = new JsonData();
			result["base_id"] = (int)baseCard[key];
			result["success"] = 0;
			return result;
		}

		static void Keep(JsonData list, IEnumerable<JsonData> rows)
		{
			var keep = rows.ToList();
			list.Clear();
			keep.ForEach(x => list.Add(x));
		}

		// ===== limit break =====

		/// <summary>
		/// Limit break (CombineInventoryItem, CombineEquipItem): the base's LimitBreak row ("mstId_count") names the
		/// materials (material1.., an item each) and the money (synthetic_cost); with a next row to reach, every material
		/// held and the money, they are taken and the limit-break count goes up by one (the answer tells the level and count
		/// before). Otherwise BAD_PARAM, nothing changes. The free one (InventoryFreeLimitbreak, the evolution tutorial's)
		/// takes nothing, once: it marks the play log's EXEC_FREE_LIMITBREAK and is refused after.
		/// </summary>
		static JsonData LimitBreak(Request r, string list, string key, bool free = false)
		{
			var p = r.Player;
			var baseCard = p.List(list).Cast<JsonData>().FirstOrDefault(x => (int)x[key] == r.Int("base_id"));
			if (baseCard == null) {
				throw new ApiStatus(BAD_PARAM);
			}
			int count = Int(baseCard, "limitbreakCount");
			var table = Master("LimitBreak");
			JsonData step;
			if (!table.TryGetValue((string)baseCard["mstId"] + "_" + count, out step) || !table.ContainsKey((string)baseCard["mstId"] + "_" + (count + 1))) {
				throw new ApiStatus(BAD_PARAM);
			}
			var log = p.Data["playlog"];
			if (free && log.ContainsKey("EXEC_FREE_LIMITBREAK") && (int)log["EXEC_FREE_LIMITBREAK"] == 1) {
				throw new ApiStatus(BAD_PARAM);
			}
			var needs = step.Keys.Where(k => !free && k.StartsWith("material") && (string)step[k] != "").Select(k => (string)step[k]).GroupBy(id => id).ToList();
			var items = p.List("items").Cast<JsonData>().ToList();
			int cost = free ? 0 : (int)step["synthetic_cost"];
			if (needs.Any(g => !items.Any(it => (string)it["item_id"] == g.Key && (int)it["num"] >= g.Count())) || (int)p.Profile["money"] < cost) {
				throw new ApiStatus(BAD_PARAM);
			}
			foreach (var g in needs) {
				var it = items.First(x => (string)x["item_id"] == g.Key);
				it["num"] = (int)it["num"] - g.Count();
			}
			Keep(p.List("items"), items.Where(x => (int)x["num"] > 0));
			p.Profile["money"] = (int)p.Profile["money"] - cost;
			baseCard["limitbreakCount"] = count + 1;
			if (free) {
				log["EXEC_FREE_LIMITBREAK"] = 1;
			}
			Keep(p.List(list), p.List(list).Cast<JsonData>());
			var result = new JsonData();
			result["base_id"] = (int)baseCard[key];
			result["old_level"] = (int)baseCard["level"];
			result["old_limitbreakCount"] = count;
			result["success"] = 0;
			return result;
		}

		// ===== arousal =====

		/// <summary>
		/// Arousal (InventoryAwakeItem, EquipAwakeItem): uses use_count of the held awake item item_id on base_id, whose awake
		/// count goes up by one. Too few items held (or none asked for): BAD_PARAM, nothing changes.
		/// </summary>
		static JsonData AwakeItem(Request r, string list, string key)
		{
			var p = r.Player;
			var baseCard = p.List(list).Cast<JsonData>().FirstOrDefault(x => (int)x[key] == r.Int("base_id"));
			var item = p.List("items").Cast<JsonData>().FirstOrDefault(x => (string)x["item_id"] == r.Int("item_id").ToString());
			int use = r.Int("use_count");
			if (baseCard == null || item == null || use <= 0 || (int)item["num"] < use) {
				throw new ApiStatus(BAD_PARAM);
			}
			item["num"] = (int)item["num"] - use;
			Keep(p.List("items"), p.List("items").Cast<JsonData>().Where(x => (int)x["num"] > 0));
			baseCard["awakeCount"] = Int(baseCard, "awakeCount") + 1;
			baseCard["awkCount"] = (int)baseCard["awakeCount"];
			// The list is set again: LitJson keeps a list's JSON text from an earlier answer, which an edited row does not clear.
			Keep(p.List(list), p.List(list).Cast<JsonData>());
			var result = new JsonData();
			result["base_id"] = (int)baseCard[key];
			return result;
		}

		// ===== friends =====

		static bool Contains(JsonData list, string id)
		{
			return list.Cast<JsonData>().Any(v => (string)v == id);
		}

		static void Remove(JsonData list, string id)
		{
			var keep = list.Cast<JsonData>().Where(v => (string)v != id).ToList();
			list.Clear();
			keep.ForEach(v => list.Add(v));
		}

		static JsonData User(Player p, string id)
		{
			return p.List("users").Cast<JsonData>().FirstOrDefault(u => (string)u["gameuserId"] == id);
		}

		/// <summary>A player as the friend lists show it: the user row, with how long ago it last played.</summary>
		static JsonData Cooper(JsonData u)
		{
			var row = JsonMapper.ToObject(u.ToJson());
			row["type"] = 2;
			row["timeAgoString"] = TimeAgo(u);
			return row;
		}

		/// <summary>How long ago the user last played (lastLogin), as the friend lists and the helpers show it.</summary>
		static string TimeAgo(JsonData u)
		{
			var ago = DateTime.Now - DateTime.Parse((string)u["lastLogin"]);
			return ago.TotalDays >= 1 ? (int)ago.TotalDays + " days ago" : ago.TotalHours >= 1 ? (int)ago.TotalHours + " hours ago" : (int)ago.TotalMinutes + " minutes ago";
		}

		/// <summary>The friends (friend_status 1) or the requests received (2), last play first, with the friend count.</summary>
		static JsonData GetFriendList(Request r)
		{
			var p = r.Player;
			var ids = p.List(r.Int("friend_status") == 2 ? "friend_requests" : "friends").Cast<JsonData>().Select(v => (string)v);
			var row = new JsonData();
			row["friendNum"] = p.List("friends").Count;
			row["list"] = Rows(ids.Select(id => User(p, id)).Where(u => u != null).OrderByDescending(u => DateTime.Parse((string)u["lastLogin"])).Select(Cooper).ToList());
			return row;
		}

		/// <summary>The player of the typed ID (gameuser_id); 150005 when there is none (the owner's own ID included).</summary>
		static JsonData FindFriend(Request r)
		{
			var user = User(r.Player, (r["gameuser_id"] ?? string.Empty).Trim());
			if (user == null) {
				throw new ApiStatus(150005, true);
			}
			var row = JsonMapper.ToObject(user.ToJson());
			row["hitpoint"] = (int)user["inventoryLeader"]["hitPoint"];
			row["attack"] = (int)user["inventoryLeader"]["attack"];
			return row;
		}

		/// <summary>Friend request to gameuser_id: 150003 already a friend, 150004 already asked, 150001 own list full; else stored.</summary>
		static JsonData RequestFriend(Request r)
		{
			var p = r.Player;
			var id = r["gameuser_id"];
			if (User(p, id) == null) {
				throw new ApiStatus(BAD_PARAM);
			}
			if (Contains(p.List("friends"), id)) {
				throw new ApiStatus(150003, true);
			}
			if (Contains(p.List("sent_requests"), id)) {
				throw new ApiStatus(150004, true);
			}
			if (p.List("friends").Count >= (int)p.Profile["maxFriend"]) {
				throw new ApiStatus(150001, true);
			}
			p.List("sent_requests").Add(id);
			return Rows(new JsonData[0]);
		}

		/// <summary>
		/// Answer to a received request (consent 1 = accept): 150006 no such request; on accept 150003 already a friend (the
		/// request goes), 150001 own list full, 150002 the other's list full.
		/// </summary>
		static JsonData ReplyRequestFriend(Request r)
		{
			var p = r.Player;
			var id = r["gameuser_id"];
			if (!Contains(p.List("friend_requests"), id)) {
				throw new ApiStatus(150006, true);
			}
			if (r.Int("consent") == 1) {
				if (Contains(p.List("friends"), id)) {
					Remove(p.List("friend_requests"), id);
					throw new ApiStatus(150003, true);
				}
				if (p.List("friends").Count >= (int)p.Profile["maxFriend"]) {
					throw new ApiStatus(150001, true);
				}
				var user = User(p, id);
				if ((int)user["friendNum"] >= (int)user["maxFriend"]) {
					throw new ApiStatus(150002, true);
				}
				p.List("friends").Add(id);
				user["friendNum"] = (int)user["friendNum"] + 1;
			}
			Remove(p.List("friend_requests"), id);
			return Rows(new JsonData[0]);
		}

		// ===== friend mock battle =====

		/// <summary>Honor ids as the battle's display shows them: three, 0 for none.</summary>
		static JsonData Honors(JsonData list)
		{
			var ids = list.Cast<JsonData>().Select(v => (int)v).Concat(new int[3]).Take(3);
			return Rows(ids.Select(v => new JsonData(v)).ToList());
		}

		/// <summary>
		/// The start of a battle against a rival user (a friend's mock battle, a pvp battle): the quest's instance, not
		/// cleared, the status, and the display of both players' nicknames and honors.
		/// </summary>
		static JsonData VersusRow(JsonData row, Player p, JsonData rival)
		{
			row["instanceId"] = (int)p.Data["quest"]["instanceId"];
			row["clear"] = 0;
			row["status"] = Status(p, 0);
			var info = new JsonData();
			info["playerNickName"] = (string)p.Profile["nickname"];
			info["playerHonorIdList"] = Honors(p.Profile["honorIdList"]);
			info["rivalNickName"] = (string)rival["nickname"];
			info["rivalHonorIdList"] = Honors(rival["honorIdList"]);
			row["displayInfo"] = info;
			return row;
		}

		/// <summary>
		/// Mock battle with a friend (rival_gameuser_id, deck_id): no stamina; 160006 when the rival is no friend or the team
		/// is unknown. The quest data: the team's cards (PlayerSetting) against the friend's leader card (RivalSetting).
		/// </summary>
		static JsonData StartFriendBattle(Request r)
		{
			var p = r.Player;
			var rival = r["rival_gameuser_id"];
			var user = User(p, rival);
			var deck = p.List("decks").Cast<JsonData>().FirstOrDefault(d => (int)d["deckId"] == r.Int("deck_id"));
			if (user == null || !Contains(p.List("friends"), rival) || deck == null) {
				throw new ApiStatus(160006);
			}
			var q = p.Data["quest"];
			q["instanceId"] = NewInstance(p);
			q["rival"] = rival;
			q["stage"] = string.Empty;
			var row = VersusRow(new JsonData(), p, user);
			var data = new JsonData();
			data["PlayerSetting"] = Rows(BattleTeam(r, "deck_id").ToList());
			data["RivalSetting"] = Rows(new[] { Enemy((string)user["inventoryLeader"]["mstId"], (int)user["inventoryLeader"]["level"], "Rival01") });
			row["QuestData"] = data;
			var table = new JsonData();
			table["index"] = "0";
			table["battleAreaRnd"] = random.Next(3);
			row["battleTableSetting"] = Rows(new[] { table });
			return row;
		}

		/// <summary>End of the mock battle (instance_id; 160002 when it is not the running one): no rewards.</summary>
		static JsonData EndFriendBattle(Request r)
		{
			var q = r.Player.Data["quest"];
			if ((string)q["rival"] == string.Empty || r["instance_id"] != q["instanceId"].ToString()) {
				throw new ApiStatus(160002);
			}
			q["rival"] = string.Empty;
			q["instanceId"] = 0;
			var row = new JsonData();
			row["status"] = Status(r.Player, 0);
			row["isLevelUp"] = false;
			row["commonDropList"] = Rows(new JsonData[0]);
			row["maskInfoList"] = Rows(new JsonData[0]);
			row["roundClearCount"] = 0;
			row["roundClearInfoList"] = Rows(new JsonData[0]);
			return row;
		}

		/// <summary>A result's status: the player's exp total and level, with the money gained.</summary>
		static JsonData Status(Player p, int money)
		{
			var status = new JsonData();
			status["exp"] = (int)p.Profile["exp"];
			status["money"] = money;
			status["level"] = (int)p.Profile["level"];
			return status;
		}

		// ===== present box =====

		/// <summary>
		/// Receives the present present_id: its contents go into the player's cards, items or balance (Grant) and it
		/// leaves the box; answers the presents left. One not in the box: data_status 170001; cards past the unit box's
		/// limit (maxInventory): 170002.
		/// </summary>
		static JsonData ReceivePresent(Request r)
		{
			var box = r.Player.List("presents");
			var present = box.Cast<JsonData>().FirstOrDefault(x => (string)x["index"] == r["present_id"]);
			if (present == null) {
				throw new ApiStatus(170001, true);
			}
			int cards = present["present"].Cast<JsonData>().Where(x => (int)x["category"] == 1).Sum(x => (int)x["count"]);
			if (cards > 0 && r.Player.List("monsters").Count + cards > (int)r.Player.Profile["maxInventory"]) {
				throw new ApiStatus(170002, true);
			}
			foreach (JsonData x in present["present"]) {
				Grant(r.Player, (int)x["category"], x["itemId"].ToString(), (int)x["count"]);
			}
			r.Player.Data["presents"] = Rows(box.Cast<JsonData>().Where(x => x != present));
			return r.Player.Data["presents"];
		}

		// ===== login bonus =====

		/// <summary>
		/// The login bonus sheet (state key): the first call of a day stamps the next day of the sheet (after the last it
		/// starts again), counts a login day and gives the stamp's prize and a long-login prize reached that day.
		/// </summary>
		static JsonData LoginBonus(Player p, string key)
		{
			var lb = p.Data[key];
			var prizes = lb["prizes"];
			var today = DateTime.Now.ToString("yyyy-MM-dd");
			bool stamped = (string)lb["last_day"] != today && prizes.Count > 0;
			JsonData achieved = null;
			if (stamped) {
				lb["last_day"] = today;
				lb["stamp"] = (int)lb["stamp"] % prizes.Count + 1;
				lb["days"] = (int)lb["days"] + 1;
				var prize = prizes[(int)lb["stamp"] - 1];
				Grant(p, (int)prize["category"], prize["itemId"].ToString(), (int)prize["count"]);
				achieved = lb["long"].Cast<JsonData>().FirstOrDefault(x => (int)x["days"] == (int)lb["days"]);
				if (achieved != null) {
					foreach (JsonData x in achieved["list"]) {
						Grant(p, (int)x["category"], x["itemId"].ToString(), (int)x["count"]);
					}
				}
			}
			var row = new JsonData();
			row["sheetId"] = (int)lb["sheetId"];
			row["normalFlag"] = stamped;
			row["now_stamp_number"] = (int)lb["stamp"];
			row["next_stamp_number"] = prizes.Count == 0 ? 0 : (int)lb["stamp"] % prizes.Count + 1;
			row["bonus_prize_list"] = prizes;
			var lg = new JsonData();
			lg["currentDays"] = (int)lb["days"];
			lg["completedFlag"] = lb["long"].Cast<JsonData>().All(x => (int)x["days"] <= (int)lb["days"]);
			lg["achievedFlag"] = achieved != null;
			if (achieved != null) {
				lg["achievedPrize"] = achieved;
			}
			lg["allPrizeList"] = lb["long"];
			row["longLoginBonus"] = lg;
			return row;
		}

		// ===== missions =====

		/// <summary>
		/// The missions with their progress, counted from the player's state: a mission's "count" names what it
		/// counts (cards, friends, login days, level), up to its goal.
		/// </summary>
		static JsonData MissionDetail(Request r)
		{
			var p = r.Player;
			var counts = new Dictionary<string, int> {
				{ "cards", p.List("monsters").Count },
				{ "friends", p.List("friends").Count },
				{ "login_days", (int)p.Data["login_bonus"]["days"] },
				{ "level", (int)p.Profile["level"] },
			};
			return Rows(p.List("missions").Cast<JsonData>().Select(m => {
				var row = new JsonData();
				var goal = (int)m["goal"];
				var progress = Math.Min(goal, counts[(string)m["count"]]);
				row["index"] = (string)m["index"];
				row["title"] = (string)m["title"];
				row["description"] = (string)m["description"];
				row["progress"] = progress;
				row["goal"] = goal;
				row["cleared"] = progress >= goal;
				row["reward"] = m["reward"];
				return row;
			}));
		}

		// ===== shop and purchase =====

		/// <summary>The most of one item a player may hold.</summary>
		const int MAX_ITEM = 99;

		/// <summary>
		/// Buys product shop_product_id: takes its price in stones (costType 1; free ones first), gives its card
		/// (category 1) or item (category 2) and records the use. Answers the product; with a refusal it also
		/// carries data_status: 271001 max_item, 271002 max_inventory, 271011 cost_short, 271012 limit_buy_item.
		/// An unknown product answers no row.
		/// </summary>
		static JsonData BuyShopItem(Request r)
		{
			var p = r.Player;
			var product = p.List("shop_products").Cast<JsonData>().FirstOrDefault(x => x["id"].ToString() == r["shop_product_id"]);
			if (product == null) {
				return Rows(new JsonData[0]);
			}
			if (!p.Data.ContainsKey("shop_bought")) {
				p.Data["shop_bought"] = new JsonData();
				p.Data["shop_bought"].SetJsonType(JsonType.Object);
			}
			var bought = p.Data["shop_bought"];
			var key = product["id"].ToString();
			int times = bought.ContainsKey(key) ? (int)bought[key] : 0;
			int count = (int)product["count"], price = (int)product["price"];
			var itemId = product["itemId"].ToString();
			int status = 0;
			if ((int)product["limit"] > 0 && times >= (int)product["limit"]) {
				status = 271012;
			} else if ((int)product["category"] == 1 && p.List("monsters").Count + count > (int)p.Profile["maxInventory"]) {
				status = 271002;
			} else if ((int)product["category"] == 2 && p.List("items").Cast<JsonData>().Where(x => (string)x["item_id"] == itemId).Sum(x => (int)x["num"]) + count > MAX_ITEM) {
				status = 271001;
			} else if ((int)product["costType"] != 1 || Stones(p) < price) {
				status = 271011;
			}
			if (status != 0) {
				throw new ApiStatus(status, true) { Result = product };
			}
			UseStones(p, price, (string)product["name"]);
			Grant(p, (int)product["category"], itemId, count);
			bought[key] = times + 1;
			return product;
		}

		/// <summary>The stones held (free, paid) and how many rows each stone history holds.</summary>
		static JsonData StoneStatus(Player p)
		{
			var row = new JsonData();
			row["RestPointFree"] = (int)p.Profile["freePoint"];
			row["RestPointPaid"] = (int)p.Profile["paidPoint"];
			row["RowCountPointGetPaid"] = p.List("point_get_history").Count;
			row["RowCountPointUsed"] = p.List("point_used_history").Count;
			return row;
		}

		/// <summary>A page of a stone history, newest first: limit rows from offset.</summary>
		static JsonData HistoryPage(Request r, string key)
		{
			return Rows(r.Player.List(key).Cast<JsonData>().Reverse().Skip(r.Int("offset")).Take(r.Int("limit", 100)));
		}

		// ===== PvP district =====

		/// <summary>Now in Japan time, the server's time.</summary>
		static DateTime Jst { get { return DateTime.UtcNow.AddHours(9); } }

		/// <summary>A date as the client reads it (MyDateTime).</summary>
		static JsonData Date(DateTime jst)
		{
			var d = new JsonData();
			d["date"] = jst.ToString("yyyy-MM-dd HH:mm:ss");
			d["timezone_type"] = 3;
			d["timezone"] = "Asia/Tokyo";
			return d;
		}

		/// <summary>The district timer: the current period began on the hour, the next begins on the next hour; BP.</summary>
		static JsonData PvpTimer(Player p)
		{
			var row = new JsonData();
			var hour = Jst.Date.AddHours(Jst.Hour);
			row["currentDistrictTimerId"] = (int)p.Data["pvp"]["timerId"];
			row["nextDistrictTimerId"] = (int)p.Data["pvp"]["timerId"] + 1;
			row["currentDistrictTimerStartDate"] = Date(hour);
			row["nextDistrictTimerStartDate"] = Date(hour.AddHours(1));
			row["secondsToNextDistrictTimer"] = (int)(hour.AddHours(1) - Jst).TotalSeconds;
			row["consumableCost"] = (int)p.Profile["pvpStamina"];
			return row;
		}

		static JsonData District(Player p, string id)
		{
			return p.Data["pvp"]["districts"].Cast<JsonData>().FirstOrDefault(d => (string)d["districtId"] == id);
		}

		/// <summary>
		/// The district map: the timer and BP, the districts with the player's progress, the number cleared, and the
		/// suppression dialog of the last boss beaten (shown once).
		/// </summary>
		static JsonData GetPvpDistrictList(Request r)
		{
			var p = r.Player;
			var pvp = p.Data["pvp"];
			var row = PvpTimer(p);
			row["survivalModeStatus"] = 0;
			row["rankingOpenFlag"] = true;
			row["rankingDeadlineDate"] = Date(Jst.Date.AddDays(7));
			row["currentRankingId"] = (int)p.Data["pvp24"]["rankingId"];
			row["userClearDistrictCount"] = pvp["districts"].Cast<JsonData>().Count(d => (int)d["userProgressType"] == 2);
			foreach (var k in new[] { "dialog", "bossArrival" }) {
				row[k == "dialog" ? "dialogFlag" : "bossArrivalDialogFlag"] = pvp[k] != null;
				if (pvp[k] != null) {
					row[k == "dialog" ? "dialog" : "bossArrivalDialog"] = pvp[k];
				}
			}
			row["completionDialogFlag"] = false;
			row["districtList"] = pvp["districts"];
			pvp["dialog"] = null;
			pvp["bossArrival"] = null;
			return row;
		}

		/// <summary>A player of the users list as a rival (profile, leader card, deck level).</summary>
		static JsonData Rival(JsonData u)
		{
			var row = JsonMapper.ToObject(u.ToJson());
			row["inventoryLeader"]["inventoryId"] = int.Parse((string)u["inventoryLeader"]["mstId"]);
			row["deckAvarageLevel"] = (int)u["inventoryLeader"]["level"];
			return row;
		}

		/// <summary>
		/// The helpers for a battle: friends first (type 2, 20 friend points), then the other players (type 1, 5), each with
		/// how long ago it last played as the friend lists show it.
		/// </summary>
		static JsonData QuestCooper(Request r)
		{
			var p = r.Player;
			return Rows(p.List("users").Cast<JsonData>().OrderBy(u => Contains(p.List("friends"), (string)u["gameuserId"]) ? 0 : 1).Select(u => {
				var row = Rival(u);
				bool friend = Contains(p.List("friends"), (string)u["gameuserId"]);
				row["type"] = friend ? 2 : 1;
				row["point"] = friend ? 20 : 5;
				row["timeAgoString"] = TimeAgo(u);
				return row;
			}).ToList());
		}

		/// <summary>A PvP start (stamina_type 2): a start id for the BP call and the battle; the stage is the mode's start call's.</summary>
		static JsonData PublishPvpStart(Request r)
		{
			var q = r.Player.Data["quest"];
			q["startId"] = NewKey(16);
			q["stage"] = string.Empty;
			q["instanceId"] = 0;
			var row = new JsonData();
			row["startId"] = (string)q["startId"];
			return row;
		}

		/// <summary>
		/// Takes the BP of a PvP battle (server.pvp_cost) for the published start (start_id): 160009 another start,
		/// 160004 not enough BP (the client offers the recovery before, so this is the server's own check).
		/// </summary>
		static JsonData UseBp(Request r)
		{
			var q = r.Player.Data["quest"];
			var prof = r.Player.Profile;
			if ((string)q["startId"] == string.Empty || r["start_id"] != (string)q["startId"]) {
				throw new ApiStatus(160009);
			}
			int cost = (int)r.Player.Data["server"]["pvp_cost"];
			if ((int)prof["pvpStamina"] < cost) {
				throw new ApiStatus(160004);
			}
			prof["pvpStamina"] = (int)prof["pvpStamina"] - cost;
			var row = new JsonData();
			row["pvpStamina"] = (int)prof["pvpStamina"];
			return row;
		}

		/// <summary>
		/// Opens the battle of the published start (160009 another start): the mode, the district (district_id) or
		/// ranking, the quest and the rival are kept for its end. The rival is rival_gameuser_id, or the first other player.
		/// The quest data: the team of select_deck with the helper (PlayerSetting) against the rival's leader card
		/// (RivalSetting), or against the district's or the survival's boss (EnemySetting).
		/// </summary>
		static JsonData PvpQuestStart(Request r, string mode)
		{
			var p = r.Player;
			var q = p.Data["quest"];
			if ((string)q["startId"] == string.Empty || r["start_id"] != (string)q["startId"]) {
				throw new ApiStatus(160009);
			}
			var district = mode.StartsWith("23") ? District(p, r["district_id"]) : null;
			if (mode.StartsWith("23") && district == null) {
				throw new ApiStatus(BAD_PARAM);
			}
			var rival = User(p, r["rival_gameuser_id"] ?? string.Empty) ?? p.List("users")[0];
			var battle = new JsonData();
			battle["mode"] = mode;
			battle["district"] = r["district_id"] ?? string.Empty;
			battle["quest"] = r.Int("quest_id");
			battle["rival"] = (string)rival["gameuserId"];
			q["pvp"] = battle;
			q["instanceId"] = NewInstance(p);
			var row = VersusRow(PvpTimer(p), p, rival);
			// the battle: the team (and helper) against the rival's leader, or against the boss
			var quest = new JsonData();
			quest["questId"] = r.Int("quest_id").ToString();
			quest["PlayerSetting"] = Rows(BattleTeam(r).ToList());
			// the rival's leader at its level (Rival01, the rival the battle builds as an enemy), or the district's boss at its
			// recommended level, the survival's at 50
			if (mode.EndsWith("ghost")) {
				quest["RivalSetting"] = Rows(new[] { Enemy((string)rival["inventoryLeader"]["mstId"], (int)rival["inventoryLeader"]["level"], "Rival01") });
			} else {
				var boss = district != null ? district["bossEnemyList"][BossIndex(district, r.Int("quest_id"))] : null;
				var mstId = boss != null ? (string)boss["inventoryId"] : (string)p.Data["pvp24"]["boss_setting"]["setting"]["inventoryId"];
				quest["EnemySetting"] = Rows(new[] { Enemy(mstId, boss != null ? (int)boss["recommendLevel"] : 50, "Enemy_01") });
			}
			row["QuestData"] = quest;
			var table = new JsonData();
			table["index"] = "0";
			table["battleAreaRnd"] = random.Next(3);
			row["battleTableSetting"] = Rows(new[] { table });
			var helper = User(p, r["helper_id"] ?? string.Empty);
			if (helper != null) {
				row["helperList"] = Rival(helper);
			}
			if (district != null) {
				row["userCurrentProgress"] = (int)district["userProgress"];
				row["districtTotalProgress"] = (int)district["totalProgress"];
			}
			return row;
		}

		/// <summary>
		/// The district's boss of the quest: its place in questIdList, which bossEnemyList follows (0, the first boss
		/// and an unknown quest; 1-3 the suppression levels, the boss menu's tabs).
		/// </summary>
		static int BossIndex(JsonData district, int quest)
		{
			return Math.Max(district["questIdList"].Cast<JsonData>().Select(v => (int)v).ToList().IndexOf(quest), 0);
		}

		/// <summary>The PvP battle of instance_id (160002 none), taken off the quest state.</summary>
		static JsonData EndPvpBattle(Request r)
		{
			var q = r.Player.Data["quest"];
			if ((int)q["instanceId"] == 0 || r["instance_id"] != q["instanceId"].ToString() || !q.ContainsKey("pvp") || q["pvp"] == null) {
				throw new ApiStatus(160002);
			}
			var battle = q["pvp"];
			q["pvp"] = null;
			q["instanceId"] = 0;
			q["startId"] = string.Empty;
			var prof = r.Player.Profile;
			bool won = r.Int("battle_result", 1) == 1;
			prof[won ? "pvpTotalWonCount" : "pvpTotalLostCount"] = (int)prof[won ? "pvpTotalWonCount" : "pvpTotalLostCount"] + 1;
			return battle;
		}

		/// <summary>
		/// End of a district battle (battle_result 1 won). A won stage battle moves the district on by one rival; the
		/// last one opens its boss (the map's boss arrival dialog). A won boss battle clears the district: the boss and
		/// district clear counts, its honour and pvp.clear_bonus stones, and the suppression dialog the map shows next
		/// (the boss's suppression level and clear count).
		/// A win pays server.pvp_money. status = {exp, money (gained), level}.
		/// </summary>
		static JsonData PvpQuestEnd(Request r)
		{
			var p = r.Player;
			var battle = EndPvpBattle(r);
			bool won = r.Int("battle_result", 1) == 1;
			var district = District(p, (string)battle["district"]);
			int money = won ? (int)p.Data["server"]["pvp_money"] : 0;
			if (won && (string)battle["mode"] == "23ghost" && (int)district["userProgressType"] == 0) {
				district["userProgress"] = (int)district["userProgress"] + 1;
				if ((int)district["userProgress"] >= (int)district["totalProgress"]) {
					district["userProgressType"] = 1;
					var arrival = new JsonData();
					arrival["districtNumber"] = (int)district["number"];
					arrival["type"] = 1;
					p.Data["pvp"]["bossArrival"] = arrival;
				}
			}
			if (won && (string)battle["mode"] == "23boss") {
				int index = BossIndex(district, (int)battle["quest"]);
				var boss = district["bossEnemyList"][index];
				boss["clearCount"] = (int)boss["clearCount"] + 1;
				district["clearCount"] = (int)district["clearCount"] + 1;
				district["userProgressType"] = 2;
				int honor = (int)district["honorId"], bonus = (int)p.Data["pvp"]["clear_bonus"];
				if (!p.Profile["honorIdList"].Cast<JsonData>().Any(h => (int)h == honor)) {
					p.Profile["honorIdList"].Add(honor);
				}
				Grant(p, 4, "0", bonus);
				var dialog = new JsonData();
				dialog["districtNumber"] = (int)district["number"];
				dialog["type"] = 1;
				dialog["honorId"] = honor;
				dialog["paidPoint"] = bonus;
				dialog["difficultyType"] = index;
				dialog["clearCount"] = (int)boss["clearCount"];
				p.Data["pvp"]["dialog"] = dialog;
			}
			p.Profile["money"] = (int)p.Profile["money"] + money;
			var row = new JsonData();
			row["isLevelUp"] = false;
			row["status"] = Status(p, money);
			row["commonDropList"] = Rows(new JsonData[0]);
			row["maskInfoList"] = Rows(new JsonData[0]);
			row["roundClearCount"] = 0;
			row["roundClearInfoList"] = Rows(new JsonData[0]);
			return row;
		}

		// ===== PvP24 survival =====

		/// <summary>The player's rank this month: 1 + the players with more points; 0 (out of the ranking) without points.</summary>
		static int SurvivalRank(Player p, string list, int point)
		{
			return point <= 0 ? 0 : 1 + p.Data["pvp24"][list].Cast<JsonData>().Count(x => (int)x["point"] > point);
		}

		/// <summary>A survival rival with its rank this month (rank: 0, out of the ranking, when it has no points there).</summary>
		static JsonData SurvivalRival(Player p, JsonData u)
		{
			var row = Rival(u);
			var s = p.Data["pvp24"];
			var entry = s["ranking"].Cast<JsonData>().FirstOrDefault(x => (string)x["gameuserId"] == (string)u["gameuserId"]);
			int point = entry != null ? (int)entry["point"] : 0;
			row["rank"] = SurvivalRank(p, "ranking", point) + (point > 0 && (int)s["point"] > point ? 1 : 0);
			return row;
		}

		/// <summary>The first reward row of the list (key: rank "upperRank"/"lowerRank", or points "achievePoint") the player has not reached yet.</summary>
		static JsonData NextReward(JsonData rows, Func<JsonData, bool> reached)
		{
			return rows.Cast<JsonData>().FirstOrDefault(x => !reached(x));
		}

		/// <summary>
		/// The survival top: ranking open, BP, the month's and the total points, the rank, wins and losses, the deadline
		/// (the month's end), the boss gauge (pvp24.gauge, down pvp24.down_per_sec a second since it last moved) and an
		/// arrived boss, the next prizes, and the prize dialogs (shown once).
		/// </summary>
		static JsonData GetPvpSurvivalTop(Request r)
		{
			var p = r.Player;
			var s = p.Data["pvp24"];
			int point = (int)s["point"];
			var row = new JsonData();
			row["rankingOpenFlag"] = true;
			row["currentRankingId"] = (int)s["rankingId"];
			row["consumableCost"] = (int)p.Profile["pvpStamina"];
			row["bossArrivalPercent"] = (double)s["gauge"];
			row["bossArrivalPercentDownedDate"] = s["gauge_date"];
			row["bossArrivalPercentDownPerSec"] = (double)s["down_per_sec"];
			row["bossArrivalMaxPercent"] = 100;
			var boss = s["boss"];
			row["isBossArrival"] = boss != null;
			if (boss != null) {
				row["arrivalBossEndDate"] = boss["arrival_end_date"];
				row["arrivalBossPartId"] = (int)boss["part_id"];
				row["arrivalBossRankingPoint"] = (int)boss["ranking_point"];
				row["arrivalBossEnemySetting"] = JsonMapper.ToObject(boss["setting"].ToJson());
			}
			var rewards = s["rewards"];
			int rank = SurvivalRank(p, "ranking", point);
			var info = new JsonData();
			info["currentUserRank"] = rank;
			info["currentUserPoint"] = point;
			info["totalUserPoint"] = (int)s["total"];
			var nextRank = NextReward(rewards["rewardRankList"], x => rank > 0 && rank <= (int)x["lowerRank"]) ?? rewards["rewardRankList"][0];
			var rankInfo = new JsonData();
			rankInfo["rank"] = (int)nextRank["lowerRank"];
			rankInfo["reward"] = nextRank["reward"];
			info["nextRankRewardInfo"] = rankInfo;
			foreach (var k in new[] { new[] { "nextPeriodPointRewardInfo", "rewardMonthlyRpList", "point" }, new[] { "nextTotalPointRewardInfo", "rewardTotalRpList", "total" } }) {
				var next = NextReward(rewards[k[1]], x => (int)s[k[2]] >= (int)x["achievePoint"]);
				if (next != null) {
					var pointInfo = new JsonData();
					pointInfo["point"] = (int)next["achievePoint"];
					pointInfo["reward"] = next["reward"];
					info[k[0]] = pointInfo;
				}
			}
			var period = new JsonData();
			period["point"] = point;
			period["rank"] = rank;
			period["wonCount"] = (int)s["won"];
			period["lostCount"] = (int)s["lost"];
			period["consecutiveWon"] = (int)s["streak"];
			period["distinctHonorCount"] = p.Profile["honorIdList"].Count;
			var month = new DateTime(Jst.Year, Jst.Month, 1).AddMonths(1).AddSeconds(-1);
			period["deadlineDate"] = Date(month);
			info["currentPeriodInfo"] = period;
			// the record of all months: the stand-in keeps this month's wins and losses and both months' points
			var total = new JsonData();
			int preRank = SurvivalRank(p, "ranking_pre", (int)s["point_pre"]);
			total["mostMonthlyPoint"] = Math.Max(point, (int)s["point_pre"]);
			total["mostRank"] = rank == 0 || preRank == 0 ? Math.Max(rank, preRank) : Math.Min(rank, preRank);
			total["mostConsecutiveWon"] = (int)s["streak"];
			total["totalWonCount"] = (int)s["won"];
			total["totalLostCount"] = (int)s["lost"];
			total["totalDistinctHonorCount"] = p.Profile["honorIdList"].Count;
			total["totalPoint"] = (int)s["total"];
			info["totalInfo"] = total;
			row["rankingInfo"] = info;
			row["dialogFlag"] = s["dialogs"].Count > 0;
			row["dialogList"] = JsonMapper.ToObject(s["dialogs"].ToJson());
			s["dialogs"].Clear();
			return row;
		}

		/// <summary>
		/// The points of a won survival battle against a rival: 10, and 5 more for each win in a row before it, at most 30.
		/// </summary>
		static int SurvivalPoint(int streak)
		{
			return Math.Min(10 + 5 * streak, 30);
		}

		/// <summary>
		/// End of a survival battle (battle_result 1 won). A won rival battle adds SurvivalPoint(wins in a row) to the
		/// month's and the total points and pvp24.gauge_step to the boss gauge; a full gauge (100) brings the boss for
		/// pvp24.boss_minutes. A won boss battle adds the boss's points and sends the boss away. A loss ends the row.
		/// A win pays server.pvp_money.
		/// </summary>
		static JsonData Pvp24QuestEnd(Request r)
		{
			var p = r.Player;
			var s = p.Data["pvp24"];
			var battle = EndPvpBattle(r);
			bool won = r.Int("battle_result", 1) == 1;
			int add = 0;
			if (won && (string)battle["mode"] == "24boss" && s["boss"] != null) {
				add = (int)s["boss"]["ranking_point"];
				s["boss"] = null;
			} else if (won) {
				add = SurvivalPoint((int)s["streak"]);
				double gauge = Math.Max(0, (double)s["gauge"] - (int)(Jst - DateTime.Parse((string)s["gauge_date"]["date"])).TotalSeconds * (double)s["down_per_sec"]) + (double)s["gauge_step"];
				if (gauge >= 100 && s["boss"] == null) {
					var boss = JsonMapper.ToObject(s["boss_setting"].ToJson());
					boss["arrival_end_date"] = Date(Jst.AddMinutes((int)s["boss_minutes"]));
					s["boss"] = boss;
					gauge = 0;
				}
				s["gauge"] = Math.Min(gauge, 100);
				s["gauge_date"] = Date(Jst);
			}
			s[won ? "won" : "lost"] = (int)s[won ? "won" : "lost"] + 1;
			s["streak"] = won ? (int)s["streak"] + 1 : 0;
			s["point"] = (int)s["point"] + add;
			s["total"] = (int)s["total"] + add;
			int money = won ? (int)p.Data["server"]["pvp_money"] : 0;
			p.Profile["money"] = (int)p.Profile["money"] + money;
			var row = new JsonData();
			row["isLevelUp"] = false;
			row["status"] = Status(p, money);
			row["commonDropList"] = Rows(new JsonData[0]);
			row["maskInfoList"] = Rows(new JsonData[0]);
			row["addRankingPoint"] = add;
			row["monthlyRankingPointAfter"] = (int)s["point"];
			row["totalRankingPointAfter"] = (int)s["total"];
			// the month's ranking ends with it, as on the survival top
			row["rankingDeadlineDate"] = Date(new DateTime(Jst.Year, Jst.Month, 1).AddMonths(1).AddSeconds(-1));
			row["isBossArrival"] = s["boss"] != null;
			row["bossArrivalPercent"] = (double)s["gauge"];
			row["bossArrivalPercentDownedDate"] = s["gauge_date"];
			row["bossArrivalPercentDownPerSec"] = (double)s["down_per_sec"];
			row["bossArrivalMaxPercent"] = 100;
			if (s["boss"] != null) {
				row["arrivalBossEndDate"] = s["boss"]["arrival_end_date"];
				row["arrivalBossPartId"] = (int)s["boss"]["part_id"];
				row["arrivalBossRankingPoint"] = (int)s["boss"]["ranking_point"];
				row["arrivalBossEnemySetting"] = JsonMapper.ToObject(s["boss"]["setting"].ToJson());
			}
			return row;
		}

		/// <summary>
		/// A ranking list (list: this month's or last month's other players, with the player when it has points), ranked
		/// by points: neighbor = the players from two above to two below the player, else the highest ten.
		/// </summary>
		static JsonData RankingList(Player p, string list, bool neighbor)
		{
			var s = p.Data["pvp24"];
			int point = list == "ranking" ? (int)s["point"] : (int)s["point_pre"];
			var me = new JsonData();
			me["gameuserId"] = (string)p.Account["gameuser_id"];
			me["nickname"] = (string)p.Profile["nickname"];
			me["point"] = point;
			var rows = s[list].Cast<JsonData>().Concat(point > 0 ? new[] { me } : new JsonData[0]).OrderByDescending(x => (int)x["point"]).ToList();
			int at = rows.IndexOf(me);
			var shown = neighbor ? rows.Skip(Math.Max(0, at - 2)).Take(5) : rows.Take(10);
			var row = new JsonData();
			row["currentRankingId"] = (int)s["rankingId"];
			row["rankingOpenFlag"] = true;
			row["rankingCalculatedDate"] = Date(Jst);
			row["userNickname"] = (string)p.Profile["nickname"];
			row["userRankingPoint"] = point;
			row["userRank"] = SurvivalRank(p, list, point);
			row["rankingList"] = Rows(shown.Select(x => {
				var e = new JsonData();
				e["gameuserId"] = (string)x["gameuserId"];
				e["nickname"] = (string)x["nickname"];
				e["rankingPoint"] = (int)x["point"];
				e["rank"] = 1 + rows.Count(y => (int)y["point"] > (int)x["point"]);
				var u = User(p, (string)x["gameuserId"]);
				e["honorIdList"] = u != null ? u["honorIdList"] : p.Profile["honorIdList"];
				e["leaderInventoryId"] = u != null ? (string)u["inventoryLeader"]["mstId"] : string.Empty;
				return e;
			}).ToList());
			return row;
		}

		/// <summary>Sets the arrived boss by hand (part_id, quest_id, boss_hp; arrival_end_date YYYYmmddHHiiss, else boss_minutes from now).</summary>
		static JsonData FixPvpSurvivalBossArrival(Request r)
		{
			var s = r.Player.Data["pvp24"];
			var boss = JsonMapper.ToObject(s["boss_setting"].ToJson());
			if (r.Has("part_id")) boss["part_id"] = r.Int("part_id");
			if (r.Has("quest_id")) boss["setting"]["questId"] = r.Int("quest_id");
			DateTime end;
			boss["arrival_end_date"] = Date(DateTime.TryParseExact(r["arrival_end_date"] ?? string.Empty, "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out end) ? end : Jst.AddMinutes((int)s["boss_minutes"]));
			s["boss"] = boss;
			var row = new JsonData();
			row["gameuser_id"] = (string)r.Player.Account["gameuser_id"];
			row["ranking_id"] = (int)s["rankingId"];
			row["part_id"] = (int)boss["part_id"];
			row["quest_id"] = (int)boss["setting"]["questId"];
			row["type"] = r.Int("type");
			row["boss_hp"] = r.Int("boss_hp");
			row["arrived_date"] = Date(Jst);
			row["arrival_end_date"] = boss["arrival_end_date"];
			return row;
		}

		/// <summary>Sets the boss gauge by hand (boss_arrival_percent, from now on).</summary>
		static JsonData FixPvpSurvivalProgress(Request r)
		{
			var s = r.Player.Data["pvp24"];
			double percent;
			s["gauge"] = double.TryParse(r["boss_arrival_percent"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out percent) ? Math.Min(Math.Max(percent, 0), 100) : (double)s["gauge"];
			s["gauge_date"] = Date(Jst);
			var row = new JsonData();
			row["gameuser_id"] = (string)r.Player.Account["gameuser_id"];
			row["ranking_id"] = (int)s["rankingId"];
			row["difficulty_point"] = double.TryParse(r["difficulty_point"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out percent) ? percent : 0;
			row["boss_arrival_percent"] = (double)s["gauge"];
			row["percent_last_downed_date"] = s["gauge_date"];
			return row;
		}

		// ===== profile, titles, navigator =====

		/// <summary>The navigator characters the player has: one row with the list.</summary>
		static JsonData NavicharaList(Request r)
		{
			var row = new JsonData();
			row["list"] = Rows(r.Player.List("navicharas").Cast<JsonData>().Select(id => { var n = new JsonData(); n["navicharaId"] = (string)id; return n; }));
			return Rows(new[] { row });
		}

		/// <summary>Sets the navigator to navichara_id, one the player has (else a bad request).</summary>
		static JsonData ChangeNavichara(Request r)
		{
			var id = r["navichara_id"];
			if (!Contains(r.Player.List("navicharas"), id)) {
				throw new ApiStatus(BAD_PARAM);
			}
			// A new object, not a changed one: LitJson keeps the profile's JSON text until a key of its own is set.
			var navi = new JsonData();
			navi["navicharaId"] = id;
			r.Player.Profile["navicharaInfo"] = navi;
			return Rows(new JsonData[0]);
		}

		/// <summary>Every title word of the master, whether the player has it and whether it is set.</summary>
		static JsonData HonorList(Request r)
		{
			var p = r.Player;
			var set = p.List("honors")[0]["honorIdList"].Cast<JsonData>().Select(v => (int)v).ToList();
			var row = new JsonData();
			row["list"] = Rows(Master("TitleData").Keys.Select(int.Parse).Select(id => {
				var h = new JsonData();
				h["honorId"] = id;
				h["has"] = p.List("honor_owned").Cast<JsonData>().Any(v => (int)v == id);
				h["isSet"] = set.Contains(id);
				return h;
			}));
			return Rows(new[] { row });
		}

		/// <summary>Sets the three title slots (send_id_list "1,3,2"): each a word the player has, else a bad request.</summary>
		static JsonData SetHonorIdList(Request r)
		{
			var p = r.Player;
			var ids = r.Ints("send_id_list");
			if (ids.Length != 3 || ids.Any(id => !p.List("honor_owned").Cast<JsonData>().Any(v => (int)v == id))) {
				throw new ApiStatus(BAD_PARAM);
			}
			var honors = new JsonData();
			honors["index"] = "0";
			honors["honorIdList"] = Rows(ids.Select(id => new JsonData(id)));
			p.Data["honors"] = Rows(new[] { honors });
			p.Profile["honorIdList"] = Rows(ids.Select(id => new JsonData(id)));
			var row = new JsonData();
			row["honorIdList"] = Rows(ids.Select(id => new JsonData(id)));
			return Rows(new[] { row });
		}

		// ===== settings =====

		/// <summary>Push notification choices "info*lp*event", each 1 or 0: kept as the player's; no rows.</summary>
		static JsonData GameSetting(Request r)
		{
			var v = r["push_notification"] ?? string.Empty;
			if (!System.Text.RegularExpressions.Regex.IsMatch(v, "^[01]\\*[01]\\*[01]$")) {
				throw new ApiStatus(BAD_PARAM);
			}
			r.Player.Data["push_notification"] = v;
			return Rows(new JsonData[0]);
		}

		// ===== serial code =====

		/// <summary>
		/// A serial code (cp_id, code) of the state's serial_codes. Data statuses: 100006 a code that is no code (not 1-16
		/// letters or digits), 250001 unknown code, 250003 a code of another campaign, 250002 the code's time is over,
		/// 250005 the code was used, 250004 the player has used a code of this campaign. Else the code is used, its reward
		/// goes to the present box and the answer names it.
		/// </summary>
		static JsonData SerialCode(Request r)
		{
			var p = r.Player;
			var code = r["code"] ?? string.Empty;
			if (!System.Text.RegularExpressions.Regex.IsMatch(code, "^[0-9A-Za-z]{1,16}$")) {
				throw new ApiStatus(BAD_PARAM, true);
			}
			var row = p.List("serial_codes").Cast<JsonData>().FirstOrDefault(c => string.Equals((string)c["code"], code, StringComparison.OrdinalIgnoreCase));
			if (row == null) {
				throw new ApiStatus(250001, true);
			}
			if ((string)row["cp_id"] != r.Int("cp_id").ToString()) {
				throw new ApiStatus(250003, true);
			}
			if (string.CompareOrdinal((string)row["closedate"], DateTime.Now.ToString("yyyyMMddHHmm")) < 0) {
				throw new ApiStatus(250002, true);
			}
			if ((bool)row["used"]) {
				throw new ApiStatus(250005, true);
			}
			if (Contains(p.List("serial_campaigns_used"), (string)row["cp_id"])) {
				throw new ApiStatus(250004, true);
			}
			row["used"] = true;
			p.List("serial_campaigns_used").Add((string)row["cp_id"]);
			AddPresent(p, "Serial code " + code, row["reward"]);
			var result = new JsonData();
			result["itemId"] = row["reward"]["itemId"].ToString();
			result["category"] = row["reward"]["category"].ToString();
			result["count"] = row["reward"]["count"].ToString();
			return Rows(new[] { result });
		}

		/// <summary>Puts a reward ({category, itemId, count}) in the present box, to be taken within a year.</summary>
		static void AddPresent(Player p, string param, JsonData reward)
		{
			var presents = p.List("presents");
			int id = presents.Cast<JsonData>().Select(x => (int)x["presentId"]).DefaultIfEmpty(0).Max() + 1;
			var item = new JsonData();
			item["category"] = (int)reward["category"];
			item["itemId"] = (int)reward["itemId"];
			item["itemKey"] = reward["itemId"].ToString();
			item["count"] = (int)reward["count"];
			Func<DateTime, JsonData> date = d => { var j = new JsonData(); j["date"] = d.ToString("yyyy-MM-dd HH:mm:ss"); j["timezone_type"] = 3; j["timezone"] = "Asia/Tokyo"; return j; };
			var present = new JsonData();
			present["index"] = id.ToString();
			present["presentId"] = id;
			present["param"] = param;
			present["present"] = Rows(new[] { item });
			present["receiveDate"] = date(DateTime.Now);
			present["receiveLimitDate"] = date(DateTime.Now.AddYears(1));
			presents.Add(present);
		}

		// ===== social =====

		/// <summary>
		/// A social link (social_type, create_date in Unix seconds): the first of each type puts the state's
		/// social_reward in the present box and the answer lists it; a later one gives nothing.
		/// </summary>
		static JsonData SocialLinkage(Request r)
		{
			var p = r.Player;
			var type = r.Int("social_type").ToString();
			if (!r.Has("create_date")) {
				throw new ApiStatus(BAD_PARAM);
			}
			var given = new List<JsonData>();
			if (!Contains(p.List("social_linked"), type)) {
				p.List("social_linked").Add(type);
				var reward = p.Data["social_reward"];
				AddPresent(p, "Review", reward);
				given.Add(reward);
			}
			var row = new JsonData();
			row["present"] = Rows(given);
			return Rows(new[] { row });
		}

		// ===== points (stamina recovery, continue) =====

		/// <summary>The player's stones: free and paid (the stand-in takes no payment, so paid stones never come in).</summary>
		static JsonData PointStatus(Player p)
		{
			var row = new JsonData();
			row["paidPoint"] = (int)p.Profile["paidPoint"];
			row["freePoint"] = (int)p.Profile["freePoint"];
			return row;
		}

		// ===== rewards (login bonus) =====

		/// <summary>A reward by PresentData.DataCategory: 1 card, 2 item, 3 paid stones, 4 free stones, 5 money, 6 friend points.</summary>
		public static void Grant(Player p, int category, string itemId, int count)
		{
			var field = new Dictionary<int, string> { { 3, "paidPoint" }, { 4, "freePoint" }, { 5, "money" }, { 6, "friendPoint" } };
			if (category == 1) {
				for (int i = 0; i < count; i++) AddCard(p, itemId);
			} else if (category == 2) {
				AddItem(p, itemId, count);
			} else if (field.ContainsKey(category)) {
				p.Profile[field[category]] = (int)p.Profile[field[category]] + count;
			}
		}
	}
}
