// The game server stand-in's game side: master data read from res/'s plain tables, and the
// accounts: create, login, check_hack, mail and pay-shop lists, floors and unsent data. Costs,
// prices and popularity come from the game's own GameCalc on its own master data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

public static partial class Server
{
	const int OWL_COINS = 10;
	static string hack_;
	static int enemy_lv_;
	static int summon_update_ = 600;
	static readonly Dictionary<string, List<string[]>> tables_ = new Dictionary<string, List<string[]>>();

	/// <summary>The rows of a master table, cells as written.</summary>
	static List<string[]> Table(string name)
	{
		if (!tables_.TryGetValue(name, out var rows))
		{
			rows = File.ReadAllLines(Path.Combine(res_, "Bytes", name + ".tbl"))
				.Where(l => l.Trim().Length > 0 && !l.StartsWith("//") && !l.StartsWith("#")).Select(l => l.Split('\t')).ToList();
			tables_[name] = rows;
		}
		return rows;
	}

	static string[] Row(string table, string label) { return Table(table).FirstOrDefault(r => r[0] == label); }

	/// <summary>The game's own master data in this process: res/'s tables installed for its loaders as the client installs them.</summary>
	static void LoadGameData()
	{
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(data_, "game"));
		Directory.CreateDirectory(AssetManager.DataPath + "res/" + PkgType.BYTES);
		foreach (Id.Bytes id in Enum.GetValues(typeof(Id.Bytes)))
		{
			Garrimex.File.Write(AssetManager.DataPath + "res/" + PkgType.BYTES + "/" + (int)id, ResConv.Load(Path.Combine(res_, "Bytes", id.ToString())));
		}
		OriginData.Init();
		WeaponData.Init();
	}

	/// <summary>The user's figures where GameCalc reads them: the floor, the goods' bonus rates and the cost boost running.</summary>
	static void Figures(JsonObject u)
	{
		CommonData.Floor = Math.Max(1, Int(u["floor"]));
		ShopData.Init();
		ShopData.AddData(ShopList(u).Select(s => UnityEngine.JsonUtility.FromJson<Web.Api.ResultShopData>(s.ToJsonString())).ToArray());
		var boost = Effects(u).FirstOrDefault(e => Int(e["mode"]) == (int)ID.SHOP_MODE.SPM_POW_UP_COST);
		CommonData.PowUpCostRate = boost == null ? 1 : Int(boost["rate"]) * 0.01f;
	}

	/// <summary>A unit as the game's HeroData, for GameCalc.</summary>
	static HeroData Hero(JsonObject unit)
	{
		HeroData.AddData(UnityEngine.JsonUtility.FromJson<Web.Api.ResultUnitData>(unit.ToJsonString()));
		return HeroData.GetData(Int(unit["id"]));
	}

	static void AddMoney(JsonObject u, long money) { u["money"] = (long.Parse((string)u["money"]) + money).ToString(); }
	static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }
	static int Int(JsonNode n) { return n == null ? 0 : (int)n; }
	static long Long(JsonNode n) { return n == null ? 0 : (long)n; }

	static int NextId(JsonObject u, string key)
	{
		int id = Int(u["next_" + key]) + 1;
		u["next_" + key] = id;
		return id;
	}

	/// <summary>A hero as the client takes it: hp and max hp by the game's own rule.</summary>
	static JsonObject NewUnit(JsonObject u, string label, int sort)
	{
		var row = Row("DATHEROLIST", label);
		int hp = GameCalc.HpCalc(int.Parse(row[18]), 1);
		return new JsonObject
		{
			["id"] = NextId(u, "unit"), ["label"] = label, ["rank"] = int.Parse(row[4]), ["lv"] = 1, ["weapon_id"] = 0,
			["max_hp"] = hp, ["hp"] = hp, ["sort_id"] = sort, ["escape_floor"] = 0,
		};
	}

	static JsonObject NewWeapon(JsonObject u, string label, int local_id)
	{
		return new JsonObject { ["server_id"] = NextId(u, "weapon"), ["local_id"] = local_id, ["label"] = label, ["lv"] = 1, ["equip_hero_id"] = -1 };
	}

	static void AddItem(JsonObject u, string label, int count)
	{
		var items = (JsonArray)u["item"];
		var item = items.FirstOrDefault(i => (string)i["label"] == label);
		if (item == null) { items.Add(new JsonObject { ["id"] = items.Count + 1, ["label"] = label, ["count"] = count }); }
		else { item["count"] = Int(item["count"]) + count; }
	}

	static JsonObject Coins(JsonObject u) { return (JsonObject)u["sx_coin"].DeepClone(); }

	/// <summary>A new account: the master data's first seven heroes, each with a weapon of its kind.</summary>
	static JsonObject NewUser(string hash, string smile_id, string lang)
	{
		var u = new JsonObject
		{
			["hash"] = hash, ["smile_id"] = smile_id, ["name"] = "Player" + smile_id, ["lv"] = 1, ["money"] = "1000", ["popular"] = "0",
			["skill_crest"] = 3, ["skill_crest_max"] = 5, ["floor"] = 1, ["back"] = 1, ["hero_max"] = 20, ["item_max"] = 50, ["weapon_max"] = 50,
			["sx_coin"] = new JsonObject { ["pay"] = 0, ["ads"] = 0, ["free"] = 300 },
			["unit"] = new JsonArray(), ["weapon"] = new JsonArray(), ["item"] = new JsonArray(), ["quest"] = new JsonArray(),
			["shop_effect"] = new JsonArray(), ["mail"] = new JsonArray(), ["bgm"] = 1, ["se"] = 1, ["lang"] = lang, ["last_login"] = 0,
		};
		var weapons = Table("DATWEAPONLIST");
		foreach (var hero in Table("DATHEROLIST").Take(7))
		{
			var unit = NewUnit(u, hero[0], ((JsonArray)u["unit"]).Count);
			var weapon = NewWeapon(u, weapons.First(w => w[7] == hero[12])[0], 0);
			weapon["equip_hero_id"] = unit["id"].DeepClone();
			unit["weapon_id"] = weapon["server_id"].DeepClone();
			((JsonArray)u["unit"]).Add(unit);
			((JsonArray)u["weapon"]).Add(weapon);
		}
		AddItem(u, "IT_HAMMER", 3);
		AddItem(u, "IT_EVO_STONE", 1);
		var mails = (JsonArray)u["mail"];
		mails.Add(Mail(1, "Welcome!", "A gift for your first climb.", 2, "", 500, "IC_SXCOINPAY"));
		mails.Add(Mail(2, "Supplies", "Gold for the road.", 1, "", 1000, "IC_GEM"));
		mails.Add(Mail(3, "A hammer", "For your weapons.", 3, "IT_HAMMER", 2, "IC_HAMMER"));
		return u;
	}

	static JsonObject Mail(int id, string title, string text, int type, string reward, int num, string icon)
	{
		return new JsonObject
		{
			["id"] = id, ["mail_type"] = 0, ["state"] = 0, ["title"] = title, ["text"] = text, ["reward_type"] = type,
			["reward"] = reward, ["reward_num"] = num, ["reward_icon"] = icon, ["received_at"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"), ["limit"] = 0,
		};
	}

	static IEnumerable<string> AllUsers()
	{
		return Directory.GetFiles(data_, "*.json").Select(f => Path.GetFileNameWithoutExtension(f));
	}

	/// <summary>The floors from the user's floor on, each with its enemies (a boss every fifth).</summary>
	static JsonArray Floors(int from)
	{
		var list = new JsonArray();
		var enemies = Table("CHRENEMYLIST");
		var normal = enemies.Where(e => e[4] == "0").ToList();
		var boss = enemies.Where(e => e[4] == "1").ToList();
		for (int f = Math.Max(1, from); f < from + 5; f++)
		{
			var floor = new JsonArray();
			int n = f % 5 == 0 ? 1 : 2 + f % 3;
			for (int i = 0; i < n; i++)
			{
				var e = f % 5 == 0 ? boss[(f / 5) % boss.Count] : normal[(f + i) % normal.Count];
				floor.Add(new JsonObject { ["label"] = e[0], ["lv"] = enemy_lv_ > 0 ? enemy_lv_ : f, ["weapon"] = "", ["drop"] = Drop(e[f % 5 == 0 ? 12 : 11], f, i), ["weapon_lv"] = 0 });
			}
			list.Add(new JsonObject { ["enemys"] = floor, ["floor"] = f, ["return_bonus"] = 10 * f });
		}
		return list;
	}

	/// <summary>A drop of the drop class that the floor allows, picked by weight.</summary>
	static string Drop(string drop_class, int floor, int seed)
	{
		var rows = Table("DATDROPITEMLIST").Where(r => r[1] == drop_class && int.Parse(r[5]) <= floor).ToList();
		int total = rows.Sum(r => int.Parse(r[4]));
		int pick = (floor * 37 + seed * 11) % Math.Max(1, total);
		foreach (var r in rows)
		{
			pick -= int.Parse(r[4]);
			if (pick < 0) { return r[0]; }
		}
		return "";
	}

	/// <summary>
	/// Quest counts the client sends, added up; the totals for those quests back. A point-gain
	/// quest (QTYP_0100) that reaches its count pays that count in popularity.
	/// </summary>
	static JsonArray Quests(JsonObject u, JsonNode sent)
	{
		var quests = (JsonArray)u["quest"];
		var back = new JsonArray();
		foreach (var q in sent?.AsArray() ?? new JsonArray())
		{
			string label = (string)q["label"];
			var held = quests.FirstOrDefault(x => (string)x["label"] == label);
			if (held == null) { quests.Add(held = new JsonObject { ["label"] = label, ["count"] = 0 }); }
			var row = Row("DATQUESTLIST", label);
			int before = Int(held["count"]), target = int.Parse(row[6]);
			held["count"] = before + Int(q["count"]);
			if (row[4] == "QTYP_0100" && before < target && Int(held["count"]) >= target)
			{
				u["popular"] = (long.Parse((string)u["popular"]) + target).ToString();
			}
			back.Add(held.DeepClone());
		}
		return back;
	}

	/// <summary>Unsent data: money, drops (items, and weapons with the client's local ids), hero states, floor, crests.</summary>
	static JsonObject Unsent(JsonObject u, JsonNode body)
	{
		var weapons = new JsonArray();
		foreach (var f in body["floor_datas"]?.AsArray() ?? new JsonArray())
		{
			var floor = JsonNode.Parse((string)f);
			AddMoney(u, Long(floor["money"]));
			var drops = floor["drops"]?.AsArray() ?? new JsonArray();
			var ids = floor["drop_local_ids"]?.AsArray() ?? new JsonArray();
			for (int i = 0; i < drops.Count; i++)
			{
				var drop = Row("DATDROPITEMLIST", (string)drops[i]);
				if (drop == null) { continue; }
				if (drop[2] == "0") { AddItem(u, drop[3], 1); }
				else
				{
					var w = NewWeapon(u, drop[3], Int(ids[i]));
					((JsonArray)u["weapon"]).Add(w);
					weapons.Add(w.DeepClone());
				}
			}
		}
		foreach (var h in body["hero_datas"]?.AsArray() ?? new JsonArray())
		{
			var hero = JsonNode.Parse((string)h);
			var unit = ((JsonArray)u["unit"]).FirstOrDefault(x => Int(x["id"]) == Int(hero["id"]));
			if (unit == null) { continue; }
			unit["hp"] = Int(hero["hp"]);
			unit["escape_floor"] = Int(hero["escape"]);
			unit["sort_id"] = Int(hero["sort"]);
		}
		u["floor"] = Int(body["floor"]);
		u["skill_crest"] = Int(body["skill"]);
		return new JsonObject { ["state"] = weapons.Count > 0 ? 1 : 0, ["drops"] = new JsonObject { ["weapons"] = weapons } };
	}

	static void RegisterGame()
	{
		api_["user/create"] = (b, u) =>
		{
			string smile_id = (string)b["smile_id"];
			if (smile_id.StartsWith("?"))
			{
				smile_id = smile_id.Substring(1);
				string found = AllUsers().FirstOrDefault(h => (string)Users.Get(h)["smile_id"] == smile_id);
				return new JsonObject { ["hash"] = found ?? "" };
			}
			string hash = Guid.NewGuid().ToString("N");
			Users.Save(hash, NewUser(hash, smile_id, (string)b["lang_1st"]));
			return new JsonObject { ["hash"] = hash };
		};
		api_["user/check_hack"] = (b, u) => new JsonObject { ["check"] = hack_ == null ? 0 : int.Parse(hack_) };
		api_["user/login"] = (b, u) =>
		{
			// The options the device has saved, when it sent any, are the account's from now on.
			if (!string.IsNullOrEmpty((string)b["lang"])) { u["bgm"] = Int(b["bgm"]); u["se"] = Int(b["se"]); u["lang"] = (string)b["lang"]; }
			long last = Long(u["last_login"]);
			long bonus = last == 0 ? 0 : Math.Max(0, Now - last) * Int(u["floor"]);
			AddMoney(u, bonus);
			u["last_login"] = Now;
			var r = (JsonObject)u.DeepClone();
			foreach (var key in new[] { "hash", "smile_id", "mail", "back", "last_login", "summon_list" }) { r.Remove(key); }
			foreach (var key in u.Select(kv => kv.Key).Where(k => k.StartsWith("next_")).ToList()) { r.Remove(key); }
			r["logout_time_bonus"] = bonus.ToString();
			r["shop"] = new JsonObject { ["list"] = ShopList(u) };
			r["shop_effect"] = Effects(u);
			r["pay_shop"] = new JsonObject { ["list"] = PayShopList() };
			r["summon"] = Summons(u);
			return r;
		};
		api_["mail/get_mail_list"] = (b, u) => new JsonObject { ["mail_list"] = u["mail"].DeepClone() };
		api_["shop/get_pay_shop_list"] = (b, u) => new JsonObject { ["list"] = PayShopList() };
		api_["mail/get_mail_reward"] = (b, u) =>
		{
			// A mail's reward once (1 money, 2 paid coins, 3 item, 4 weapon, 5 hero, 6 popularity); again it is COMPLETED (1).
			var mail = ((JsonArray)u["mail"]).FirstOrDefault(m => Int(m["id"]) == Int(b["id"]));
			var r = new JsonObject { ["id"] = Int(b["id"]), ["success"] = mail == null ? 4 : Int(mail["state"]) != 0 ? 1 : 0, ["state"] = 1 };
			if (Int(r["success"]) == 0)
			{
				mail["state"] = 1;
				string label = (string)mail["reward"];
				int num = Int(mail["reward_num"]);
				switch (Int(mail["reward_type"]))
				{
					case 1: AddMoney(u, num); r["money"] = num; break;
					case 2: u["sx_coin"]["pay"] = Int(u["sx_coin"]["pay"]) + num; break;
					case 3: AddItem(u, label, num); r["item"] = new JsonObject { ["label"] = label, ["count"] = num }; break;
					case 4: var w = NewWeapon(u, label, 0); ((JsonArray)u["weapon"]).Add(w); r["weapon"] = new JsonArray(w.DeepClone()); break;
					case 5: var h = NewUnit(u, label, ((JsonArray)u["unit"]).Count); ((JsonArray)u["unit"]).Add(h); r["hero"] = new JsonArray(h.DeepClone()); break;
					case 6: u["popular"] = (long.Parse((string)u["popular"]) + num).ToString(); r["popular"] = num; break;
				}
			}
			r["sx_coin"] = Coins(u);
			return r;
		};
		api_["shop/purchase"] = (b, u) =>
		{
			// The paid coins of the pay-shop row the product is, granted once per store transaction.
			var done = (JsonArray)(u["purchases"] ??= new JsonArray());
			string transaction = (string)b["transaction_id"];
			if (!done.Any(t => (string)t == transaction))
			{
				var good = Table("DATSHOPLIST").First(r => "com.example.tower." + r[0].ToLowerInvariant() == (string)b["product_id"]);
				done.Add(transaction);
				u["sx_coin"]["pay"] = Int(u["sx_coin"]["pay"]) + (int.TryParse(good[8], out int coins) ? coins : 0) + int.Parse(good[9]);
			}
			return new JsonObject { ["sx_coin"] = Coins(u) };
		};
		api_["shop/buy"] = (b, u) => Buy(u, Row("DATSHOPLIST", (string)b["label"]));
		api_["shop/get_shop_list"] = (b, u) => new JsonObject { ["list"] = ShopList(u) };
		api_["floor/get_enemy_list"] = (b, u) => new JsonObject { ["floor_enemys"] = Floors(Int(b["floor"])), ["quest_datas"] = Quests(u, b["quest_datas"]) };
		api_["unsent/send"] = (b, u) => Unsent(u, b);
		api_["summon/get_summon_list"] = (b, u) => Summons(u);
		api_["weapon/equip"] = (b, u) =>
		{
			// The id may still be the local id of a drop; the weapon the hero held and the one's old holder change too.
			var weapons = (JsonArray)u["weapon"];
			int id = Int(b["weapon_id"]), hero = Int(b["hero_id"]);
			var weapon = weapons.FirstOrDefault(w => Int(w["server_id"]) == id) ?? weapons.First(w => Int(w["local_id"]) == id);
			var changed = new JsonArray();
			foreach (var w in weapons.Where(w => w != weapon && Int(w["equip_hero_id"]) == hero))
			{
				w["equip_hero_id"] = -1;
				changed.Add(w.DeepClone());
			}
			int old = Int(weapon["equip_hero_id"]);
			if (old > 0) { Unit(u, old)["weapon_id"] = 0; }
			weapon["equip_hero_id"] = hero;
			Unit(u, hero)["weapon_id"] = Int(weapon["server_id"]);
			changed.Add(weapon.DeepClone());
			return new JsonObject { ["weapons"] = changed };
		};
		api_["hero/lv_up"] = (b, u) =>
		{
			// GameCalc.HeroLvUpCost, the cost boost included; the hit points rise with their maximum.
			var unit = Unit(u, Int(b["id"]));
			Figures(u);
			long cost = GameCalc.HeroLvUpCost(Hero(unit), Int(b["up_lv"]));
			u["money"] = Math.Max(0, long.Parse((string)u["money"]) - cost).ToString();
			unit["lv"] = Int(unit["lv"]) + Int(b["up_lv"]);
			MaxHp(unit);
			return new JsonObject { ["hero"] = unit.DeepClone() };
		};
		api_["hero/rank_up"] = (b, u) =>
		{
			// The next rank, as the hero it becomes (RevHero) where there is one; the items are spent.
			var unit = Unit(u, Int(b["id"]));
			var row = Row("DATHEROLIST", (string)unit["label"]);
			unit["rank"] = Int(unit["rank"]) + 1;
			if (row[14] != "NONE") { unit["label"] = row[14]; }
			if (row[15] != "NONE") { AddItem(u, row[15], -int.Parse(row[16])); }
			MaxHp(unit);
			return new JsonObject { ["hero"] = unit.DeepClone() };
		};
		api_["hero/return"] = (b, u) =>
		{
			// A dismissed hero leaves for GameCalc.GetHeroPopular, the popularity good's rate included; its weapon stays unheld.
			var unit = Unit(u, Int(b["id"]));
			Figures(u);
			u["popular"] = (long.Parse((string)u["popular"]) + GameCalc.GetHeroPopular(Hero(unit))).ToString();
			foreach (var w in ((JsonArray)u["weapon"]).Where(w => Int(w["equip_hero_id"]) == Int(unit["id"]))) { w["equip_hero_id"] = -1; }
			((JsonArray)u["unit"]).Remove(unit);
			return new JsonObject { ["popular"] = (string)u["popular"] };
		};
		api_["summon/summon"] = (b, u) =>
		{
			// A hero of the list last given, for its price (coins free first, or money); it joins with an id of the server's.
			var offer = ((JsonArray)u["summon_list"]).First(s => Int(s["id"]) == Int(b["id"]));
			var origin = OriginHero.GetData((string)offer["label"]);
			if (Int(offer["sx_coin"]) == 1) { TakeCoins(u, origin.Charge); }
			else { AddMoney(u, -origin.Cost); }
			((JsonArray)u["summon_list"]).Remove(offer);
			var hero = NewUnit(u, origin.Label, ((JsonArray)u["unit"]).Count);
			((JsonArray)u["unit"]).Add(hero);
			return new JsonObject { ["hero"] = hero.DeepClone() };
		};
		api_["weapon/lv_up"] = (b, u) =>
		{
			// GameCalc.WeaponLvUpCost, the cost boost included, and one of the weapon's level-up item an up.
			var weapons = (JsonArray)u["weapon"];
			int id = Int(b["id"]), up = Int(b["up_lv"]);
			var weapon = weapons.FirstOrDefault(w => Int(w["server_id"]) == id) ?? weapons.First(w => Int(w["local_id"]) == id);
			var origin = OriginWeapon.GetData((string)weapon["label"]);
			Figures(u);
			AddMoney(u, -GameCalc.WeaponLvUpCost(WeaponData.CreateEnemyWeapon(origin, Int(weapon["lv"])), up));
			AddItem(u, origin.LvUpItem.Label, -up);
			weapon["lv"] = Int(weapon["lv"]) + up;
			return new JsonObject { ["weapon"] = weapon.DeepClone() };
		};
		api_["item/sell"] = (b, u) =>
		{
			// The item's sell price a piece; an item sold out stays with none, as the client keeps it.
			string label = (string)b["label"];
			AddMoney(u, (long)OriginItem.GetData(label).SellPrice * Int(b["count"]));
			AddItem(u, label, -Int(b["count"]));
			return new JsonObject { ["item"] = ((JsonArray)u["item"]).First(i => (string)i["label"] == label).DeepClone() };
		};
		api_["ticker/get_ticker"] = (b, u) => new JsonObject { ["success"] = 1, ["text"] = "News from the tower: floor " + Int(u["floor"]) + " and climbing!", ["time"] = 5 };
		api_["floor/defeat"] = (b, u) =>
		{
			// A wiped party stands up again a few floors down; the floor it fell on is where a rescue reaches.
			int floor = Int(b["floor"]);
			foreach (var unit in (JsonArray)u["unit"]) { unit["hp"] = Int(unit["max_hp"]); unit["escape_floor"] = 0; }
			u["back"] = floor;
			u["floor"] = Math.Max(1, floor - 3);
			return new JsonObject
			{
				["unit_list"] = u["unit"].DeepClone(), ["floor_data"] = Floors(Int(u["floor"])), ["floor"] = Int(u["floor"]),
				["back"] = floor, ["quest_datas"] = Quests(u, b["quest_datas"]),
			};
		};
		api_["ad_movie/check_ad_play"] = (b, u) => new JsonObject { ["type"] = 1 };
		api_["ad_movie/play_ad_movie"] = (b, u) =>
		{
			u["ad_playing"] = (string)b["item"] ?? "";
			return new JsonObject();
		};
		api_["ad_movie/end_ad_movie"] = (b, u) =>
		{
			// A watched ad (state 1) pays once for the ad the play request announced: coins for the owl.
			bool paid = Int(b["state"]) == 1 && u["ad_playing"] != null;
			u.Remove("ad_playing");
			if (paid && Int(b["owl"]) == 1) { u["sx_coin"]["ads"] = Int(u["sx_coin"]["ads"]) + OWL_COINS; }
			// A shop good paid by the ad is granted as if bought.
			var items = new JsonArray();
			var good = Row("DATSHOPLIST", (string)b["item"] ?? "");
			if (paid && Int(b["owl"]) != 1 && good != null) { items.Add(Grant(u, good, 0)); }
			return new JsonObject { ["state"] = paid ? 1 : 2, ["items"] = items, ["sx_coin"] = Coins(u) };
		};
		api_["unsent/pre_login"] = (b, u) =>
		{
			Unsent(u, JsonNode.Parse((string)b["data"]));
			return new JsonObject();
		};
	}

	/// <summary>Three heroes on offer, not owned yet, each for money or coins by turns.</summary>
	static JsonObject Summons(JsonObject u)
	{
		var owned = ((JsonArray)u["unit"]).Select(x => (string)x["label"]).ToList();
		var list = new JsonArray();
		int round = NextId(u, "summon");
		foreach (var hero in Table("DATHEROLIST").Where(h => !owned.Contains(h[0])).Take(3))
		{
			list.Add(new JsonObject { ["id"] = 1000 * round + list.Count + 1, ["label"] = hero[0], ["sx_coin"] = list.Count % 2, ["summoned"] = 0 });
		}
		u["summon_list"] = list.DeepClone();
		return new JsonObject { ["list"] = list, ["update"] = summon_update_ };
	}

	static JsonObject Unit(JsonObject u, int id)
	{
		return (JsonObject)((JsonArray)u["unit"]).First(x => Int(x["id"]) == id);
	}

	/// <summary>The maximum hit points of the unit's hero and level; the hit points rise or fall with it.</summary>
	static void MaxHp(JsonNode unit)
	{
		int old = Int(unit["max_hp"]);
		unit["max_hp"] = GameCalc.HpCalc(OriginHero.GetData((string)unit["label"]).HpBase, Int(unit["lv"]));
		unit["hp"] = Int(unit["hp"]) + Int(unit["max_hp"]) - old;
	}

	/// <summary>Coins spent free first, then those of ads, then paid ones.</summary>
	static void TakeCoins(JsonObject u, int cost)
	{
		foreach (var kind in new[] { "free", "ads", "pay" })
		{
			int take = Math.Min(cost, Int(u["sx_coin"][kind]));
			u["sx_coin"][kind] = Int(u["sx_coin"][kind]) - take;
			cost -= take;
		}
	}

	static JsonArray ShopList(JsonObject u)
	{
		var bought = u["shop"]?.AsArray();
		var list = new JsonArray();
		foreach (var s in Table("DATSHOPLIST").Where(s => s[4] != "4"))
		{
			var b = bought?.FirstOrDefault(x => (string)x["label"] == s[0]);
			int count = b == null ? 0 : Int(b["count"]), max = int.Parse(s[13]);
			list.Add(new JsonObject { ["label"] = s[0], ["count"] = count, ["limit"] = max > 0 ? max - count : 0 });
		}
		return list;
	}

	static JsonArray PayShopList()
	{
		var list = new JsonArray();
		int id = 0;
		foreach (var s in Table("DATSHOPLIST").Where(s => s[4] == "4"))
		{
			list.Add(new JsonObject { ["id"] = ++id, ["label"] = s[0], ["product_id"] = "com.example.tower." + s[0].ToLowerInvariant(), ["start_at"] = "", ["end_at"] = "" });
		}
		return list;
	}

	/// <summary>
	/// A shop good bought: its cost (money, any coins free first, or paid coins) checked and taken,
	/// its count and what is left of its limit, and the good granted.
	/// </summary>
	static JsonObject Buy(JsonObject u, string[] good)
	{
		var bought = (JsonArray)(u["shop"] ??= new JsonArray());
		var entry = bought.FirstOrDefault(x => (string)x["label"] == good[0]);
		if (entry == null) { bought.Add(entry = new JsonObject { ["label"] = good[0], ["count"] = 0 }); }
		int cost = int.Parse(good[5]), max = int.Parse(good[13]), count = Int(entry["count"]);
		if (max > 0 && count >= max) { throw new InvalidOperationException("limit reached: " + good[0]); }
		var coins = u["sx_coin"];
		switch (int.Parse(good[4]))
		{
			case 0:
				long money = long.Parse((string)u["money"]);
				if (money < cost) { throw new InvalidOperationException("too little money"); }
				u["money"] = (money - cost).ToString();
				break;
			case 1:
				if (Int(coins["free"]) + Int(coins["ads"]) + Int(coins["pay"]) < cost) { throw new InvalidOperationException("too few coins"); }
				TakeCoins(u, cost);
				break;
			case 2:
				if (Int(coins["pay"]) < cost) { throw new InvalidOperationException("too few paid coins"); }
				coins["pay"] = Int(coins["pay"]) - cost;
				break;
		}
		entry["count"] = ++count;
		return new JsonObject
		{
			["sx_coin"] = Coins(u), ["items"] = new JsonArray(Grant(u, good, count)), ["count"] = count, ["limit"] = max > 0 ? max - count : 0,
		};
	}

	/// <summary>The good by its ItemMode1 (ID.SHOP_MODE): a hero, a weapon, money, or a boost's rate and time.</summary>
	static JsonObject Grant(JsonObject u, string[] good, int count)
	{
		int mode = int.Parse(good[7]), floor = Math.Max(1, Int(u["floor"]));
		switch (mode)
		{
			case 0:
			case 1:
				var heroes = GachaHeroes();
				var unit = NewUnit(u, mode == 1 ? good[8] : heroes[count % heroes.Count][0], ((JsonArray)u["unit"]).Count);
				((JsonArray)u["unit"]).Add(unit);
				return new JsonObject { ["hero"] = unit.DeepClone() };
			case 2:
			case 3:
				var weapons = Table("DATWEAPONLIST");
				var weapon = NewWeapon(u, mode == 3 ? good[8] : weapons[(count * 3 + floor) % weapons.Count][0], 0);
				((JsonArray)u["weapon"]).Add(weapon);
				return new JsonObject { ["weapon"] = weapon.DeepClone() };
			case 4:
			case 5:
				Figures(u);
				long money = mode == 4 ? GameCalc.GetShopMoneyADS() : GameCalc.GetShopMoney();
				AddMoney(u, money);
				return new JsonObject { ["money"] = money.ToString() };
			default:
				var effect = new JsonObject { ["mode"] = mode, ["rate"] = int.Parse(good[8]), ["time"] = int.Parse(good[9]), ["end"] = Now + int.Parse(good[9]) };
				if (mode > 7) { ((JsonArray)(u["shop_effect"] ??= new JsonArray())).Add(effect); }
				return new JsonObject { ["item"] = effect.DeepClone() };
		}
	}

	/// <summary>The heroes the hero draw gives (GachaType 1).</summary>
	static List<string[]> GachaHeroes()
	{
		return Table("DATHEROLIST").Where(h => h[6] == "1").ToList();
	}

	/// <summary>The boosts still running, with the seconds they have left.</summary>
	static JsonArray Effects(JsonObject u)
	{
		var list = new JsonArray();
		foreach (var e in (JsonArray)(u["shop_effect"] ??= new JsonArray()))
		{
			if (Long(e["end"]) > Now) { list.Add(new JsonObject { ["mode"] = Int(e["mode"]), ["rate"] = Int(e["rate"]), ["time"] = (int)(Long(e["end"]) - Now) }); }
		}
		return list;
	}
}
