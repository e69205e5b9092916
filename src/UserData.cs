/*
 * Keeps the player's progress as nested hashtables and exposes it as typed properties that read
 * and write those tables directly, with nothing cached. InitData must run first: it builds the
 * per-index entry lists and installs a fresh body, and SetBody then pushes every stored value to
 * the change events. Entry objects hold only a part name and an index, so the same lists stay
 * valid when SetBody swaps in a loaded body. Credits are spent through ConsumeCost, which checks
 * the balance before it adds the negative amount.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's progress. Every value lives in dic, the body of the "userData" save file:
/// "player", "conf", "stage0".., "buyplane0".., "inventory0".. hold lowercase keys. Each setter
/// raises its part's event with that key.
/// </summary>
[Serializable]
public class UserData {
	// buyPlaneData is indexed by Lastship (1..7); the gem slots read up to 8.
	const int planeCount = 8;
	/// <summary>
	/// GetDodgeBonus reads slots 0 to DCConst.maxDodgeItem-1, so that constant must not exceed this
	/// count.
	/// </summary>
	const int inventoryCount = 8;

	/// <summary>
	/// Keys are a part name, with the index appended for listed parts (for example "stage3"); the
	/// whole dictionary is replaced only by SetBody.
	/// </summary>
	public Dictionary<string, Hashtable> dic;

	/// <summary>
	/// One view per index into dic; these lists are null until InitData runs.
	/// </summary>
	public List<StageSave> stageData;
	public List<BuyPlane> buyPlaneData;
	public List<Inventory> inventoryData;

	/// <summary>
	/// Player and conf events get only key and value; the indexed parts also pass the entry index.
	/// </summary>
	public DCAction<string, int> OnPlayerChange;
	public DCAction<string, int> OnConfChange;
	public DCAction<int, string, int> OnStageChange;
	public DCAction<int, string, int> OnBuyplaneChange;
	public DCAction<int, string, int> OnInventoryChange;

	#region 리스트 항목
	/// <summary>
	/// An Entry stores no value; every read and write goes through owner.GetVal and SetVal, so it
	/// follows whatever body dic currently holds.
	/// </summary>
	public class Entry {
		UserData owner;
		string part;
		int index;

		protected Entry(UserData u, string p, int i) {
			owner = u;
			part = p;
			index = i;
		}

		protected int this[string key] {
			get { return owner.GetVal(part, index, key); }
			set { owner.SetVal(part, index, key, value); }
		}
	}

	public class StageSave : Entry {
		public StageSave(UserData u, int i) : base(u, "stage", i) { }
		public int On { get { return this["on"]; } set { this["on"] = value; } }
		public int play { get { return this["play"]; } set { this["play"] = value; } }
		public int score { get { return this["score"]; } set { this["score"] = value; } }
		public int hour { get { return this["hour"]; } set { this["hour"] = value; } }
		public int minute { get { return this["minute"]; } set { this["minute"] = value; } }
		public int second { get { return this["second"]; } set { this["second"] = value; } }
	}

	public class BuyPlane : Entry {
		public BuyPlane(UserData u, int i) : base(u, "buyplane", i) { }
		/// <summary>1 = owned, above 10 = free plays left + 10, 0 = locked.</summary>
		public int Plane { get { return this["plane"]; } set { this["plane"] = value; } }
		public int Primaryweaponlv { get { return this["primaryweaponlv"]; } set { this["primaryweaponlv"] = value; } }
		public int Secondlyweaponlv { get { return this["secondlyweaponlv"]; } set { this["secondlyweaponlv"] = value; } }
	}

	public class Inventory : Entry {
		public Inventory(UserData u, int i) : base(u, "inventory", i) { }
		/// <summary>Gem item ID (DCConst.ItemID2Number), 0 = empty.</summary>
		public int Slot { get { return this["slot"]; } set { this["slot"] = value; } }
	}
	#endregion

	#region 초기화
	/// <summary>
	/// Must run before any property, SetBody or GetDodgeBonus, because SetBody loops over the
	/// counts of the lists built here.
	/// </summary>
	public void InitData() {
		stageData = new List<StageSave>();
		for (int i = 0; i < DCConst.maxStage; i++)
			stageData.Add(new StageSave(this, i));
		buyPlaneData = new List<BuyPlane>();
		for (int i = 0; i < planeCount; i++)
			buyPlaneData.Add(new BuyPlane(this, i));
		inventoryData = new List<Inventory>();
		for (int i = 0; i < inventoryCount; i++)
			inventoryData.Add(new Inventory(this, i));

		SetBody(MakeBody());
	}

	/// <summary>
	/// A new player's save: the first stage open and the first plane owned.
	/// </summary>
	public static Dictionary<string, Hashtable> MakeBody() {
		Dictionary<string, Hashtable> body = new Dictionary<string, Hashtable>();
		// score starts as a long, and the score property keeps it as one; it is the only value
		// here that may exceed int range.
		body["player"] = new Hashtable { {"laststage", 0}, {"lastship", 1}, {"powerlevel", 1},
			{"shield", 0}, {"resurrection", 0}, {"score", 0L} };
		body["conf"] = new Hashtable { {"coin", 0}, {"wing", 0}, {"first", 0}, {"banner", 0},
			{"version", DCConst.dataVer} };
		for (int i = 0; i < DCConst.maxStage; i++)
			body["stage" + i] = new Hashtable { {"on", i == 0 ? 1 : 0}, {"play", 0}, {"score", 0},
				{"hour", 0}, {"minute", 0}, {"second", 0} };
		// plane is 1 only at index 1, which matches the default lastship of 1; index 0 starts
		// locked.
		for (int i = 0; i < planeCount; i++)
			body["buyplane" + i] = new Hashtable { {"plane", i == 1 ? 1 : 0}, {"primaryweaponlv", 0},
				{"secondlyweaponlv", 0} };
		for (int i = 0; i < inventoryCount; i++)
			body["inventory" + i] = new Hashtable { {"slot", 0} };
		return body;
	}

	/// <summary>
	/// Takes a loaded body and tells the listeners every value, so open screens show it.
	/// </summary>
	public void SetBody(Dictionary<string, Hashtable> body) {
		// The body is kept by reference, so later setters also change the caller's dictionary.
		// Every part the lists cover must be present, or RaiseAll throws KeyNotFoundException.
		dic = body;
		RaiseAll("player", -1);
		RaiseAll("conf", -1);
		for (int i = 0; i < stageData.Count; i++)
			RaiseAll("stage", i);
		for (int i = 0; i < buyPlaneData.Count; i++)
			RaiseAll("buyplane", i);
		for (int i = 0; i < inventoryData.Count; i++)
			RaiseAll("inventory", i);
	}

	void RaiseAll(string part, int index) {
		Hashtable h = Dic(part, index);
		// The keys are copied first because a handler may write back into this hashtable, and a
		// Hashtable enumerator fails once its table changes.
		foreach (string key in new ArrayList(h.Keys))
			Raise(part, index, key, (int)Math.Min(Convert.ToInt64(h[key]), int.MaxValue));
	}
	#endregion

	#region 저장 사전
	public Hashtable Dic(string part, int index = -1) {
		// Any negative index selects the unnumbered part, so Dic("stage", 3) reads dic["stage3"]
		// and Dic("conf") reads dic["conf"].
		return dic[index < 0 ? part : part + index];
	}

	/// <summary>
	/// A key missing from the table reads as 0, since Convert.ToInt32(null) is 0. A stored long
	/// outside int range throws OverflowException, so the player score must be read through the
	/// score property.
	/// </summary>
	int GetVal(string part, int index, string key) {
		return Convert.ToInt32(Dic(part, index)[key]);
	}

	void SetVal(string part, int index, string key, int val) {
		// The write happens before the raise, so a listener that reads the property back sees the
		// new value.
		Dic(part, index)[key] = val;
		Raise(part, index, key, val);
	}

	void Raise(string part, int index, string key, int val) {
		// An unknown part name raises nothing.
		switch (part) {
		case "player": OnPlayerChange.doAction(key, val); break;
		case "conf": OnConfChange.doAction(key, val); break;
		case "stage": OnStageChange.doAction(index, key, val); break;
		case "buyplane": OnBuyplaneChange.doAction(index, key, val); break;
		case "inventory": OnInventoryChange.doAction(index, key, val); break;
		}
	}
	#endregion

	#region 프로퍼티
	public int version { get { return GetVal("conf", -1, "version"); } set { SetVal("conf", -1, "version", value); } }
	public int Coin { get { return GetVal("conf", -1, "coin"); } set { SetVal("conf", -1, "coin", value); } }
	public int Wing { get { return GetVal("conf", -1, "wing"); } set { SetVal("conf", -1, "wing", value); } }
	public int first { get { return GetVal("conf", -1, "first"); } set { SetVal("conf", -1, "first", value); } }
	public int banner { get { return GetVal("conf", -1, "banner"); } set { SetVal("conf", -1, "banner", value); } }

	/// <summary>1-based: PlaneData.list[Lastship-1], buyPlaneData[Lastship].</summary>
	public int Lastship { get { return GetVal("player", -1, "lastship"); } set { SetVal("player", -1, "lastship", value); } }
	public int Laststage { get { return GetVal("player", -1, "laststage"); } set { SetVal("player", -1, "laststage", value); } }
	public int Powerlevel { get { return GetVal("player", -1, "powerlevel"); } set { SetVal("player", -1, "powerlevel", value); } }
	public int Shield { get { return GetVal("player", -1, "shield"); } set { SetVal("player", -1, "shield", value); } }
	public int Resurrection { get { return GetVal("player", -1, "resurrection"); } set { SetVal("player", -1, "resurrection", value); } }

	/// <summary>
	/// Convert.ToInt64 reads the stored long unnarrowed, whether the body holds a long or an int.
	/// </summary>
	public long score {
		get { return Convert.ToInt64(Dic("player")["score"]); }
		set {
			Dic("player")["score"] = value;
			Raise("player", -1, "score", (int)Math.Min(value, int.MaxValue));
		}
	}
	#endregion

	#region 재화
	/// <summary>
	/// Only flower and coin have a balance; free and notAvailable report 0.
	/// </summary>
	public int GetCredit(DCCostType type) {
		switch (type) {
		case DCCostType.flower: return Wing;
		case DCCostType.coin: return Coin;
		default: return 0;
		}
	}

	/// <summary>
	/// Other types change nothing. A negative amount spends, and no lower bound is checked here.
	/// </summary>
	public void AddCredit(DCCostType type, int amount) {
		if (type == DCCostType.flower)
			Wing += amount;
		else if (type == DCCostType.coin)
			Coin += amount;
	}

	/// <summary>
	/// Pays the cost when the player holds enough; a free cost always passes, a cost that is not
	/// available never does.
	/// </summary>
	public bool ConsumeCost(DCCost cost) {
		if (cost.type == DCCostType.free)
			return true;
		// With Coin at 50, a coin cost of 80 returns false and changes nothing, while a cost of 30
		// leaves 20.
		if (cost.type == DCCostType.notAvailable || GetCredit(cost.type) < cost.amount)
			return false;
		AddCredit(cost.type, -cost.amount);
		return true;
	}
	#endregion

	/// <summary>
	/// Sum of the bonusDodgeRatio of the gems in the six slots; a gem of grade g was bought as
	/// AppData.dodgeItemData[g-1]. 0.5 means +50 %.
	/// </summary>
	public float GetDodgeBonus() {
		float bonus = 0f;
		for (int i = 0; i < DCConst.maxDodgeItem; i++) {
			// An empty slot must map to 0 or less to be skipped. For example, grades 2 and 0 in
			// the first two slots add dodgeItemData[1].bonusDodgeRatio once.
			int grade = DCConst.ItemID2Number(inventoryData[i].Slot);
			if (grade > 0)
				bonus += AppData.Instance.dodgeItemData[grade - 1].bonusDodgeRatio;
		}
		return bonus;
	}
}
