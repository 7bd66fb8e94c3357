/*
 * Tracks each kind of buff and debuff on one battle unit and turns their stored ranks into rates
 * from shared tables. DefaultSetting loads the static rank tables once from the player parameter
 * data, and all instances read them through the gGet helpers; each nested buff class maps its rank
 * to a rate with those helpers. An instance keeps one object per buff kind in buffs and indexes
 * them by BuffType in sortBuffs. TurnUpdate advances them once per turn by decrementing and then
 * cleaning up. The transform, share id and counter id sit beside the buffs, and InterruptedBuff
 * snapshots and restores all of this state through MileStone records.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameBattle;

namespace BattleCompute{
/// <summary>
/// Each instance owns its own buff objects. Only the rank tables, default rates and caps are
/// static, and every instance reads the same ones.
/// </summary>
public class BuffStatus : IEnumerable<IBuff>{

	/// <summary>
	/// Reads the player parameter data from the shared ExternalData instance. Call this before any
	/// rate getter or Add, because both read the statics it sets, and gMaxBuffTurn keeps its
	/// initial 99 until then.
	/// </summary>
	public static void DefaultSetting(){
		DefaultSetting(SingleObject<ExternalData>.instance.playerParamInfo);
	}

	/// <summary>
	/// Each call replaces the previous tables outright instead of merging into them.
	/// </summary>
	private static void DefaultSetting(PlayerParamInfo ppInfo){
		SetBetterList(gAtkUpRanks,ppInfo.AtkUpRanks);
		SetBetterList(gBarrierRanks,ppInfo.BarrierRanks);
		SetBetterList(gScapeGoatRanks,ppInfo.ScapeGoatRanks);
		SetBetterList(gAtkDownRanks,ppInfo.AtkDownRanks);
		SetBetterList(gSlipRanks,ppInfo.SlipRanks);
		SetBetterList(gResistRanks,ppInfo.ResistRanks);
		SetBetterList(gReliefRanks,ppInfo.ReliefRanks);
		SetBetterList(gSpdUpRanks,ppInfo.SpdUpRanks);
		SetBetterList(gSpdDownRanks,ppInfo.SpdDownRanks);
		SetBetterList(gAdvUpRanks,ppInfo.AdvUpRanks);
		SetBetterList(gAttrKillerRanks,ppInfo.AttrKillerRanks);
		gMaxBuffTurn = ppInfo.maxBuffTurn;
		gProtectLength = ppInfo.ProtectMaxRank;
		gTurnHealLimit = ppInfo.TurnHealLimit;

		// Resetting the cache makes the next cachedEnumLength read recount BuffType, so BuffStatus
		// instances built afterwards size sortBuffs afresh.
		_cachedEnumLength = -1;
	}

	/// <summary>
	/// Points the list at the given array and takes its length as the size. Arrays are references,
	/// so the list reads the caller's array directly and later changes to that array show through.
	/// </summary>
	private static void SetBetterList<T>(BetterList<T> list,T[] array){
		list.buffer = array;
		list.size = array.Length;
	}

	/// <summary>
	/// Calls Release on each rank list named below. DefaultSetting refills lists by reassigning
	/// buffer and size, so run it again before rates are read after a Free.
	/// </summary>
	public static void Free(){
		gAtkUpRanks.Release();
		gBarrierRanks.Release();
		gScapeGoatRanks.Release();
		gAtkDownRanks.Release();
		gSlipRanks.Release();
		gResistRanks.Release();
		gReliefRanks.Release();
		gSpdUpRanks.Release();
		gSpdDownRanks.Release();
		gAdvUpRanks.Release();
	}

	/// <summary>
	/// -1 means no counter is waiting; SetCounter stores an id and CurrentReset sets it back to -1.
	/// Any id of 0 or more counts as waiting.
	/// </summary>
	public bool isCounterWait{
		get{return 0 <= isExCounter;}
	}

	public int ExCounterId{
		get{return isExCounter;}
	}

	/// <summary>
	/// Counts the BuffType values once through reflection and caches the count. A negative cache
	/// value, as set initially and by DefaultSetting, triggers a recount.
	/// </summary>
	public static int cachedEnumLength{
		get{
			if(_cachedEnumLength < 0){
				_cachedEnumLength = Enum.GetValues(typeof(BuffType)).Length;
			}
			return _cachedEnumLength;
		}
	}

	/// <summary>
	/// Builds sortBuffs so that GetBuff is a plain array lookup: each buff lands in the slot equal
	/// to its BuffType value. Enum values that have no buff object stay null. Every buff's type
	/// value must be below the enum's value count, or the store throws.
	/// </summary>
	public BuffStatus(){
		// 順番を入れ替えたりenumで間を埋める
		// getter等を使用しているところに影響があるのでそっちも修正地致命
		sortBuffs = new IBuff[cachedEnumLength];
		// The loop runs from the end, so if two buffs ever shared a type, the one earlier in buffs
		// would keep the slot.
		for(int i = buffs.Length-1;0 <= i;i--){
			sortBuffs[(int)buffs[i].buffType] = buffs[i];
		}
		// Bind is cached because TurnUpdate and isBind read it on every call.
		bind = sortBuffs[(int)BuffType.Bind];
	}

	/// <summary>
	/// Advances all buffs by one turn. Once TimerBuffStart has been called, the timer buffs (Bind,
	/// SkillBind, SpeedUp, SpeedDown and Relief) are skipped here and keep their turns. CleanUp
	/// runs last, after both the buffs and the transform have been decremented.
	/// </summary>
	public void TurnUpdate(){
		for(int i = buffs.Length-1;0 <= i;i--){
			if(isTimer && buffs[i].isTimer)continue;
			buffs[i].TurnDecrement();
		}
		// This check comes after the decrements, so sharedId follows the bind's state for the new
		// turn.
		if(!bind.isActive){
			sharedId = -1;
		}
		// A transform whose update flag is set is neither decremented nor reported as ending this
		// turn. Otherwise isTransformExit comes from the turn count before the decrement: 1 sets
		// it true, and 2 or more sets it false.
		if(!transform.update){
			isTransformExit = transform.turn==1;
			transform.TurnDecrement();
		}else{
			isTransformExit = false;
		}

		CleanUp();
	}

	/// <summary>
	/// Runs CleanUp on each buff and then on the transform. TurnUpdate calls it at its end, and it
	/// can also be called on its own.
	/// </summary>
	public void CleanUp(){
		for(int i = buffs.Length-1;0 <= i;i--){
			buffs[i].CleanUp();
		}
		transform.CleanUp();
	}

	/// <summary>
	/// Nothing in this class sets isTimer back to false, and InterruptedBuff does not store it.
	/// From this call on, TurnUpdate leaves timer buffs undecremented.
	/// </summary>
	public void TimerBuffStart(){
		isTimer = true;
	}

	public void CurrentReset(){
		isExCounter = -1;
	}

	/// <summary>
	/// Looks up sortBuffs by enum value and returns null for a BuffType that has no buff object.
	/// </summary>
	public IBuff GetBuff(BuffType type){
		return sortBuffs[(int)type];
	}

	/// <summary>
	/// Maps attributes 1 to 5 onto AttrKiller1 to AttrKiller5. Any other value, 0 included, returns
	/// null, so callers must handle a missing killer.
	/// </summary>
	public IBuff GetAttrKiller(int attribute){
		switch(attribute){
		case 1:return GetBuff(BuffType.AttrKiller1);
		case 2:return GetBuff(BuffType.AttrKiller2);
		case 3:return GetBuff(BuffType.AttrKiller3);
		case 4:return GetBuff(BuffType.AttrKiller4);
		case 5:return GetBuff(BuffType.AttrKiller5);
		}
		return null;
	}

	/// <summary>
	/// The cast holds because the constructor stores the Buff_Barrier instance in the Barrier slot.
	/// Boost returns false for a value or turn of 0 or less.
	/// </summary>
	public bool AddBoostBarrier(int value,int turn){
		return ((Buff_Barrier)GetBuff(BuffType.Barrier)).Boost(value,turn);
	}
	/// <summary>
	/// A negative id also resets the Bind buff, so clearing the share always clears the bind. An id
	/// of 0 or more leaves the bind as it is.
	/// </summary>
	public void SetSharedId(int id){
		sharedId = id;
		if(id < 0){
			GetBuff(BuffType.Bind).Reset();
		}
	}

	/// <summary>
	/// The transform is kept outside buffs, so BuffReset, DebuffReset, isBuff, isDebuff and
	/// enumeration never see it.
	/// </summary>
	public bool AddTransform(int turn){
		return transform.Add(turn);
	}

	/// <summary>
	/// Any id of 0 or more makes isCounterWait true until CurrentReset is called.
	/// </summary>
	public void SetCounter(int exId){
		isExCounter = exId;
	}

	/// <summary>
	/// Resets each buff whose isFine is true and returns whether any Reset reported true. The |=
	/// does not short-circuit, so every fine buff is reset even after one has returned true.
	/// </summary>
	public bool BuffReset(){
		bool rs = false;
		foreach(var buff in buffs){
			if(buff.isFine){
				rs |= buff.Reset();
			}
		}
		return rs;
	}

	/// <summary>
	/// Works like BuffReset for buffs whose isFine is false. It also drops the share id, since Bind
	/// is among the buffs reset.
	/// </summary>
	public bool DebuffReset(){
		bool rs = false;
		foreach(var buff in buffs){
			if(!buff.isFine){
				rs |= buff.Reset();
			}
		}
		sharedId = -1;
		return rs;
	}

	public bool isBind(){
		return bind.isActive;
	}

	public bool isTransform(){
		return transform.isActive;
	}

	/// <summary>
	/// True only after a TurnUpdate that decremented the transform from a turn count of 1; the next
	/// TurnUpdate recomputes it.
	/// </summary>
	public bool isTransExit(){
		return isTransformExit;
	}

	/// <summary>
	/// Returns as soon as one fine buff is active, so the order of buffs does not change the
	/// result.
	/// </summary>
	public bool isBuff(){
		foreach(var buff in buffs){
			if(buff.isFine && buff.isActive)return true;
		}
		return false;
	}

	public bool isDebuff(){
		foreach(var buff in buffs){
			if(!buff.isFine && buff.isActive)return true;
		}
		return false;
	}

	public int GetSharedId(){
		return sharedId;
	}

	/// <summary>
	/// Each rate getter below maps a rank index to a rate from its own table through gGetRate. An
	/// index of 0 or less yields that table's default.
	/// </summary>
	public static float gGetAtkUpRate(int index){
		return gGetRate(index,DEFAULT_ATKUP,gAtkUpRanks);
	}
	public static float gGetScapeGoatRate(int index){
		return gGetRate(index,DEFAULT_SCAPEGOAT,gScapeGoatRanks);
	}
	public static float gGetAtkDownRate(int index){
		return gGetRate(index,DEFAULT_ATKDOWN,gAtkDownRanks);
	}
	public static float gGetSlipRate(int index){
		return gGetRate(index,DEFAULT_SLIP,gSlipRanks);
	}
	public static float gGetResistRate(int index){
		return gGetRate(index,DEFAULT_RESIST,gResistRanks);
	}
	public static float gGetReliefRate(int index){
		return gGetRate(index,DEFAULT_RELIEF,gReliefRanks);
	}
	public static float gGetSpeedUpRate(int index){
		return gGetRate(index,DEFAULT_SPEED_UP,gSpdUpRanks);
	}
	public static float gGetSpeedDownRate(int index){
		return gGetRate(index,DEFAULT_SPEED_DOWN,gSpdDownRanks);
	}
	/// <summary>
	/// Both AdvantageUp and DisadvantageUp use this getter, so they share gAdvUpRanks and
	/// DEFAULT_ADV_UP.
	/// </summary>
	public static float gGetAdvUpRate(int index){
		return gGetRate(index,DEFAULT_ADV_UP,gAdvUpRanks);
	}
	public static float gGetAttrKillerRate(int index){
		return gGetRate(index,DEFAULT_ATTR_KILLER,gAttrKillerRanks);
	}


	/// <summary>
	/// Unlike the rate getters, this clamps the index into 1..size, so 0 or a negative index still
	/// yields the first entry. With four entries, index 0 reads entry 0 and index 9 reads entry 3.
	/// </summary>
	public static int gGetBarrierRank(int index){
		return gBarrierRanks[Mathf.Clamp(index,1,gBarrierRanks.size)-1];
	}

	/// <summary>
	/// Ranks are 1-based, and any index past the end reads the last entry. With five entries, index
	/// 2 reads ranks[1], index 7 reads ranks[4], and index 0 returns defaultRate.
	/// </summary>
	private static float gGetRate(int index,float defaultRate,BetterList<float> ranks){
		return 0<index? ranks[Mathf.Min(index,ranks.size)-1]:defaultRate;
	}

	public void SimulateTimerResult(){
		// Drops the share once the timer bind has worn off. The bind buff itself is not touched
		// here.
		if(0<=sharedId && !isBind()){
			// タイマーバインドが解けた場合はシェアバインドも解除
			sharedId = -1;
		}
	}

	/// <summary>
	/// The local bind shadows the field. The result is true only when the Bind slot holds a
	/// Buff_Bind whose Timer is above 0 and whose update flag is clear.
	/// </summary>
	public bool isViewBindTimer{
		get{
			var bind = GetBuff(BuffType.Bind) as Buff_Bind;
			return bind != null && 0f < bind.Timer && !bind.update;
		}
	}
	
	/// <summary>
	/// Base for anything whose value, turn and update flag can be snapshotted. MileStone.Record
	/// copies the three record properties out, and Reflect writes them back. Both ignore null and
	/// leave their target as it was.
	/// </summary>
	[Serializable]
	public abstract class MileStoneAccessor{
	
		protected abstract int recordValue{get;set;}
		protected abstract int recordTurn{get;set;}
		protected abstract bool recordUpdate{get;set;}
	
		[Serializable]
		public class MileStone{
			public int value,turn;
			public bool update;
			public MileStone(){}
			/// <summary>
			/// A null accessor leaves the previous value, turn and update in place. That is also
			/// what happens when InterruptedBuff passes a buff that is not a MileStoneAccessor,
			/// since the as cast then yields null.
			/// </summary>
			public void Record(MileStoneAccessor msa){
				if(msa==null)return;
				value = msa.recordValue;
				turn = msa.recordTurn;
				update = msa.recordUpdate;
			}
		}
		
		/// <summary>
		/// Overwrites all three record properties together, so a snapshot restores the update flag
		/// along with value and turn.
		/// </summary>
		public void Reflect(MileStone ms){
			if(ms==null)return;
			recordValue = ms.value;
			recordTurn = ms.turn;
			recordUpdate = ms.update;
		}
	}

	/// <summary>
	/// A positive multiplier buff. While active, getFloat is the rank rate for val plus getInstant
	/// as percentage points, and 1 otherwise. With a rank rate of 1.2 and getInstant 5, getFloat is
	/// 1.25, and statusText passes the excess 0.25 to PerToInt.
	/// </summary>
	private class Buff_AtkUp : TurnValue,IBuff{
		public BuffType buffType {get{return BuffType.AtkUp;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_up";}}
		public string effect {get{return "sys_0042_kougeki_up";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.AtkUpLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat-1f));}
		}
		public float getFloat {
			get{return (isActive)? gGetAtkUpRate(val)+getInstant*0.01f:DEFAULT_ATKUP;}
		}
		/// <summary>
		/// The rank cap equals the table length and is passed to _Add together with gMaxBuffTurn.
		/// </summary>
		public int limit {
			get{return gAtkUpRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// Holds a count, not a rate: getFloat and statusText show getValue as it is, capped at
	/// gProtectLength taken from ProtectMaxRank.
	/// </summary>
	private class Buff_Protect : TurnValue,IBuff{
		public BuffType buffType {get{return BuffType.Protect;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_counter";}}
		public string effect {get{return "sys_0043_bunshin";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.ProtectLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}",label,getValue);}
		}
		public float getFloat {
			get{return getValue;}
		}
		public int limit {
			get{return gProtectLength;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// The barrier amount accumulates instead of being replaced. limit is the last entry of
	/// gBarrierRanks.
	/// </summary>
	private class Buff_Barrier : TurnValue,IBuff {
		public BuffType buffType {get{return BuffType.Barrier;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_damagecut";}}
		public string effect {get{return "sys_0044_baria";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.BarrierLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}",label,getValue);}
		}
		public override int getInt {
			get{return getValue;}
		}
		public float getFloat {
			get{return getValue;}
		}
		public int limit {
			get{return gBarrierRanks[gBarrierRanks.size-1];}
		}
		/// <summary>
		/// The parameter val is a rank, while this.val is the stored amount. _Add with value 0 and
		/// cap 0 only refreshes the turns; then the rank's amount, clamped into the table, is added
		/// and capped at limit. With 30 stored, an amount of 20 and limit 100, the result is 50 and
		/// update is set. At 100 it stays 100, and update keeps what _Add left.
		/// </summary>
		public bool Add(int val,int turn){
			_Add(0,turn,0,gMaxBuffTurn);
			if(0<val){
				// カンストで加算するからブール値を逆にして上書き
				update |= this.val != (this.val = Mathf.Min(this.val+gBarrierRanks[Mathf.Clamp(val,1,gBarrierRanks.size)-1],limit));
			}
			return update;
		}
		/// <summary>
		/// Applies the raw value through _Add with the normal caps and returns whether that set
		/// update. It then restores the update flag from before the call, so a boost does not
		/// change what update reports afterwards. A value or turn of 0 or less changes nothing and
		/// returns false.
		/// </summary>
		public bool Boost(int value,int turn){
			if(value <= 0 || turn <= 0)return false;
			var tmp = update;
			_Add(value,turn,limit,gMaxBuffTurn);
			var rs = update;
			update = tmp;
			return rs;
		}
	}

	/// <summary>
	/// The negative counterpart of AtkUp. While active, getFloat is the rank rate minus getInstant
	/// percentage points, and 1 otherwise. statusText shows the reduction 1 - getFloat, so a rate
	/// of 0.8 reaches PerToInt as 0.2.
	/// </summary>
	private class Buff_AtkDown : TurnValue,IBuff {
		public BuffType buffType {get{return BuffType.AtkDown;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_down";}}
		public string effect {get{return "sys_0045_kougeki_down";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return false;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.AtkDownLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(1f-getFloat));}
		}
		public float getFloat {
			get{return (isActive)? gGetAtkDownRate(val)-getInstant*0.01f:DEFAULT_ATKDOWN;}
		}
		public int limit {
			get{return gAtkDownRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// An additive rate with a default of 0, shown as it is; val selects the entry in gSlipRanks,
	/// plus getInstant percentage points.
	/// </summary>
	private class Buff_Slip : TurnValue,IBuff {
		public BuffType buffType {get{return BuffType.Slip;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_damage";}}
		public string effect {get{return "sys_0046_doku";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return false;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.SlipDamage;}}
		public string label {get{return GameUtility.SlipLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat));}
		}
		public float getFloat {
			get{return (isActive)? gGetSlipRate(val)+getInstant*0.01f:DEFAULT_SLIP;}
		}
		public int limit {
			get{return gSlipRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// A turn-only debuff: Add ignores value, and limit is 0 because there is no rank to cap.
	/// </summary>
	private class Buff_HealBind : Turn,IBuff {
		public BuffType buffType {get{return BuffType.HealBind;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_kaihukuhunou";}}
		public string effect {get{return "sys_0047_noroi";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return false;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.NotHealHp;}}
		public string label {get{return GameUtility.HealBindLabel;}}
		public string statusText {
			get{return label;}
		}
		public int limit {
			get{return 0;}
		}
		public bool Add(int value,int turn){
			return _Add(turn,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// Bind is the only buff here with isAppend false. It is also one of the timer buffs that
	/// TurnUpdate stops decrementing after TimerBuffStart. BuffStatus caches it in bind and ties
	/// sharedId to it.
	/// </summary>
	private class Buff_Bind : Turn,IBuff{
		public BuffType buffType {get{return BuffType.Bind;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_koudouhunou";}}
		public string effect {get{return "sys_0048_genjyutu";}}
		public bool isTimer {get{return true;}}
		public bool isFine {get{return false;}}
		public bool isAppend {get{return false;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.NotAction;}}
		public string label {get{return GameUtility.BindLabel;}}
		public string statusText {
			get{return label;}
		}
		public int limit {
			get{return 0;}
		}
		public bool Add(int value,int turn){
			return _Add(turn,gMaxBuffTurn);
		}
	}

	private class Buff_SkillBind : Turn,IBuff{
		public BuffType buffType {get{return BuffType.SkillBind;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_ninjutsuhunou";}}
		public string effect {get{return "sys_0050_jyutu_fuin";}}
		public bool isTimer {get{return true;}}
		public bool isFine {get{return false;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.NotSkill;}}
		public string label {get{return GameUtility.SkillBindLabel;}}
		public string statusText {
			get{return label;}
		}
		public int limit {
			get{return 0;}
		}
		public bool Add(int value,int turn){
			return _Add(turn,gMaxBuffTurn);
		}
	}

	private class Buff_ChangeBind : Turn,IBuff{
		public BuffType buffType {get{return BuffType.ChangeBind;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_koutaihunou";}}
		public string effect {get{return "sys_0051_koutai_fuin";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return false;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.NotChange;}}
		public string label {get{return GameUtility.ChangeBindLabel;}}
		public string statusText {
			get{return label;}
		}
		public int limit {
			get{return 0;}
		}
		public bool Add(int value,int turn){
			return _Add(turn,gMaxBuffTurn);
		}
	}

	private class Buff_ChakraBind : Turn,IBuff{
		public BuffType buffType {get{return BuffType.ChakraBind;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_tyakurahunou";}}
		public string effect {get{return "sys_0052_keiro_mahi";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return false;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.NotHealChakra;}}
		public string label {get{return GameUtility.ChakraBindLabel;}}
		public string statusText {
			get{return label;}
		}
		public int limit {
			get{return 0;}
		}
		public bool Add(int value,int turn){
			return _Add(turn,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// Unlike the multiplier buffs, ScapeGoat indexes its table with getValue instead of val and
	/// adds no getInstant part.
	/// </summary>
	private class Buff_ScapeGoat : TurnValue,IBuff{
		public BuffType buffType {get{return BuffType.ScapeGoat;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_scapegoat";}}
		public string effect {get{return "sys_0053_kawarimi";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.ScapeGoatLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat));}
		}
		public float getFloat {
			get{return (isActive)? gGetScapeGoatRate(getValue):DEFAULT_SCAPEGOAT;}
		}
		public int limit {
			get{return gScapeGoatRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// All resistance buffs read gResistRanks by getValue and default to 0. Their resist property
	/// names the debuff type each one is paired with, not its own type.
	/// </summary>
	private class Buff_ResAtkDown : TurnValue,IBuff {
		public BuffType buffType {get{return BuffType.ResAtkDown;}}
		public BuffType resist {get{return BuffType.AtkDown;}}
		public string icon {get{return "06_Icon_taisei_down";}}
		public string effect {get{return "sys_0058_kougeki_taisei";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.ResAtkDownLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat));}
		}
		public float getFloat {
			get{return (isActive)? gGetResistRate(getValue):DEFAULT_RESIST;}
		}
		public int limit {
			get{return gResistRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	private class Buff_ResSlip : TurnValue,IBuff {
		public BuffType buffType {get{return BuffType.ResSlip;}}
		public BuffType resist {get{return BuffType.Slip;}}
		public string icon {get{return "06_Icon_taisei_damage";}}
		public string effect {get{return "sys_0060_slip_taisei";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.ResSlipLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat));}
		}
		public float getFloat {
			get{return (isActive)? gGetResistRate(getValue):DEFAULT_RESIST;}
		}
		public int limit {
			get{return gResistRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	private class Buff_ResHealBind : TurnValue,IBuff {
		public BuffType buffType {get{return BuffType.ResHealBind;}}
		public BuffType resist {get{return BuffType.HealBind;}}
		public string icon {get{return "06_Icon_taisei_kaihukuhunou";}}
		public string effect {get{return "sys_0057_tairyoku_taisei";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.ResHealBindLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat));}
		}
		public float getFloat {
			get{return (isActive)? gGetResistRate(getValue):DEFAULT_RESIST;}
		}
		public int limit {
			get{return gResistRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// Paired with Bind through resist; like the other resistances, its own rate comes from the
	/// shared gResistRanks.
	/// </summary>
	private class Buff_ResBind : TurnValue,IBuff {
		public BuffType buffType {get{return BuffType.ResBind;}}
		public BuffType resist {get{return BuffType.Bind;}}
		public string icon {get{return "06_Icon_taisei_koudouhunou";}}
		public string effect {get{return "sys_0055_koudou_taisei";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.ResBindLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat));}
		}
		public float getFloat {
			get{return (isActive)? gGetResistRate(getValue):DEFAULT_RESIST;}
		}
		public int limit {
			get{return gResistRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	private class Buff_ResSkillBind : TurnValue,IBuff {
		public BuffType buffType {get{return BuffType.ResSkillBind;}}
		public BuffType resist {get{return BuffType.SkillBind;}}
		public string icon {get{return "06_Icon_taisei_ninjutsuhunou";}}
		public string effect {get{return "sys_0054_jyutu_taisei";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.ResSkillBindLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat));}
		}
		public float getFloat {
			get{return (isActive)? gGetResistRate(getValue):DEFAULT_RESIST;}
		}
		public int limit {
			get{return gResistRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	private class Buff_ResChangeBind : TurnValue,IBuff {
		public BuffType buffType {get{return BuffType.ResChangeBind;}}
		public BuffType resist {get{return BuffType.ChangeBind;}}
		public string icon {get{return "06_Icon_taisei_koutaihunou";}}
		public string effect {get{return "sys_0056_koutai_taisei";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.ResChangeBindLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat));}
		}
		public float getFloat {
			get{return (isActive)? gGetResistRate(getValue):DEFAULT_RESIST;}
		}
		public int limit {
			get{return gResistRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	private class Buff_ResChakraBind : TurnValue,IBuff {
		public BuffType buffType {get{return BuffType.ResChakraBind;}}
		public BuffType resist {get{return BuffType.ChakraBind;}}
		public string icon {get{return "06_Icon_taisei_tyakurahunou";}}
		public string effect {get{return "sys_0059_keiro_taisei";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.ResChakraBindLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat));}
		}
		public float getFloat {
			get{return (isActive)? gGetResistRate(getValue):DEFAULT_RESIST;}
		}
		public int limit {
			get{return gResistRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// val is set straight to the circle id passed as value, with no rank cap. _Add gets value 0
	/// and cap 0 only to set the turns, so limit is never passed to it here.
	/// </summary>
	private class Buff_CircleChange : TurnValue,IBuff {
		public BuffType buffType {get{return BuffType.CircleChange;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_range_expansion";}}
		public string effect {get{return "sys_0061_rangebig";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.CircleChangeLabel;}}
		public string statusText {
			// The circle name is appended only while the buff is active; otherwise an empty string
			// follows the label.
			get{return string.Format("{0} {1}",label,(isActive)? GetCircleText(val):string.Empty);}
		}
		public float getFloat {
			get{return getValue;}
		}
		public override int getInt {
			get{return getValue;}
		}
		public int limit {
			get{return 99999;}
		}
		public bool Add(int value,int turn){
			val = value;
			return _Add(0,turn,0,gMaxBuffTurn);
		}
		
		/// <summary>
		/// Looks the id up in the shared circle data. An entry whose id is 0 or less gives an empty
		/// string instead of a language lookup.
		/// </summary>
		private static string GetCircleText(int id){
			var edata = SingleObject<ExternalData>.instance;
			var cData = edata.GetCircleData((uint)id);
			return 0 < cData.id? edata.GetLanguageData(cData.langId) : string.Empty;
		}
	}

	/// <summary>
	/// A timer buff that uses the AtkUp multiplier formula on gSpdUpRanks.
	/// </summary>
	private class Buff_SpeedUp : TurnValue,IBuff {
		public BuffType buffType {get{return BuffType.SpeedUp;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_agility_up";}}
		public string effect {get{return "sys_0062_acceralator";}}
		public bool isTimer {get{return true;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.SpeedUpLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat-1f));}
		}
		public float getFloat {
			get{return (isActive)? gGetSpeedUpRate(val)+getInstant*0.01f:DEFAULT_SPEED_UP;}
		}
		public int limit {
			get{return gSpdUpRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// A timer debuff that mirrors AtkDown on gSpdDownRanks; statusText shows the reduction from 1.
	/// </summary>
	private class Buff_SpeedDown : TurnValue,IBuff {
		public BuffType buffType {get{return BuffType.SpeedDown;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_agility_down";}}
		public string effect {get{return "sys_0063_decelerator";}}
		public bool isTimer {get{return true;}}
		public bool isFine {get{return false;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.Decelerator;}}
		public string label {get{return GameUtility.SpeedDownLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(1f-getFloat));}
		}
		public float getFloat {
			get{return (isActive)? gGetSpeedDownRate(val)-getInstant*0.01f:DEFAULT_SPEED_DOWN;}
		}
		public int limit {
			get{return gSpdDownRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// Stores a flat amount, returned through getInt and getFloat as getValue and capped at
	/// gTurnHealLimit taken from TurnHealLimit.
	/// </summary>
	private class Buff_TurnHeal : TurnValue,IBuff {
		public BuffType buffType {get{return BuffType.TurnHeal;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_recovery";}}
		public string effect {get{return "sys_0064_recovery";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		// チャクラ回復もこれの影響を受けるべきな気もするけど、、HPのみ
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.TurnHealLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}",label,getValue);}
		}
		public float getFloat {
			get{return getValue;}
		}
		public override int getInt {
			get{return getValue;}
		}
		public int limit {
			get{return gTurnHealLimit;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// A turn-only fine buff; like the other Turn-based buffs, it ignores value in Add.
	/// </summary>
	private class Buff_InvalidateAtk : Turn,IBuff{
		public BuffType buffType {get{return BuffType.InvalidateAtk;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_invalidate_attack";}}
		public string effect {get{return "sys_0065_invalidate_attack";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.InvalidateAtkLabel;}}
		public string statusText {
			get{return label;}
		}
		public int limit {
			get{return 0;}
		}
		public bool Add(int value,int turn){
			return _Add(turn,gMaxBuffTurn);
		}
	}

	private class Buff_InvalidateSklScrt : Turn,IBuff{
		public BuffType buffType {get{return BuffType.InvalidateSklScrt;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_invalidate_skill";}}
		public string effect {get{return "sys_0066_invalidate_skill";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.InvalidateSklScrtLabel;}}
		public string statusText {
			get{return label;}
		}
		public int limit {
			get{return 0;}
		}
		public bool Add(int value,int turn){
			return _Add(turn,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// A timer buff with an additive rate that defaults to 0. The rate is read from gReliefRanks by
	/// val, plus getInstant percentage points.
	/// </summary>
	private class Buff_Relief : TurnValue,IBuff{
		public BuffType buffType {get{return BuffType.Relief;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_relief";}}
		public string effect {get{return "sys_0067_relief";}}
		public bool isTimer {get{return true;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.ReliefLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat));}
		}
		public float getFloat {
			get{return (isActive)? gGetReliefRate(val)+getInstant*0.01f:DEFAULT_RELIEF;}
		}
		public int limit {
			get{return gReliefRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	private class Buff_AdvantageUp : TurnValue,IBuff{
		public BuffType buffType {get{return BuffType.AdvantageUp;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_cause_boosts_damage_elemental_properly";}}
		public string effect {get{return "sys_0143_yuuri_zokusei_up";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public string label {get{return GameUtility.AdvantageUpLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat-1f));}
		}
		public float getFloat {
			get{return (isActive)? gGetAdvUpRate(val)+getInstant*0.01f:DEFAULT_ADV_UP;}
		}
		public int limit {
			get{return gAdvUpRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// Counted as a debuff because isFine is false, yet its rate comes from the AdvantageUp table
	/// and default, so both show the same multiplier for the same rank.
	/// </summary>
	private class Buff_DisadvantageUp : TurnValue,IBuff{
		public BuffType buffType {get{return BuffType.DisadvantageUp;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_suffer_boosts_damage_elemental_disadvantage";}}
		public string effect {get{return "sys_0144_huri_zokusei_up";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return false;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.Disadvantage;}}
		public string label {get{return GameUtility.DisadvantageUpLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat-1f));}
		}
		public float getFloat {
			get{return (isActive)? gGetAdvUpRate(val)+getInstant*0.01f:DEFAULT_ADV_UP;}
		}
		public int limit {
			get{return gAdvUpRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}

	/// <summary>
	/// The shared body of the five attribute killers. Subclasses supply only type, label, icon and
	/// effect, and they declare IBuff themselves, so the members inherited from here satisfy the
	/// interface.
	/// </summary>
	private abstract class Buff_AttrKiller : TurnValue{
		public abstract BuffType buffType{get;}
		public BuffType resist {get{return buffType;}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.DownAtk;}}
		public abstract string label{get;}
		public string statusText {
			get{return string.Format("{0} {1}％",label,PerToInt(getFloat-1f));}
		}
		public float getFloat {
			get{return (isActive)? gGetAttrKillerRate(val)+getInstant*0.01f:DEFAULT_ATTR_KILLER;}
		}
		public int limit {
			get{return gAttrKillerRanks.size;}
		}
		public bool Add(int value,int turn){
			return _Add(value,turn,limit,gMaxBuffTurn);
		}
	}
	
	/// <summary>
	/// Each subclass's buffType decides its slot in sortBuffs; GetAttrKiller maps attributes 1 to 5
	/// onto them in order.
	/// </summary>
	private class Buff_AttrKiller1 : Buff_AttrKiller,IBuff {
		public override BuffType buffType {get{return BuffType.AttrKiller1;}}
		public string icon {get{return "06_Icon_heart_elemental_killer";}}
		public string effect {get{return "sys_0145_heart_killer";}}
		public override string label {get{return GameUtility.AttrKiller1Label;}}
	}

	private class Buff_AttrKiller2 : Buff_AttrKiller,IBuff {
		public override BuffType buffType {get{return BuffType.AttrKiller2;}}
		public string icon {get{return "06_Icon_skill_elemental_killer";}}
		public string effect {get{return "sys_0146_skill_killer";}}
		public override string label {get{return GameUtility.AttrKiller2Label;}}
	}

	private class Buff_AttrKiller3 : Buff_AttrKiller,IBuff {
		public override BuffType buffType {get{return BuffType.AttrKiller3;}}
		public string icon {get{return "06_Icon_body_elemental_killer";}}
		public string effect {get{return "sys_0147_skill_killer";}}
		public override string label {get{return GameUtility.AttrKiller3Label;}}
	}

	private class Buff_AttrKiller4 : Buff_AttrKiller,IBuff {
		public override BuffType buffType {get{return BuffType.AttrKiller4;}}
		public string icon {get{return "06_Icon_bravery_elemental_killer";}}
		public string effect {get{return "sys_0148_bravery_killer";}}
		public override string label {get{return GameUtility.AttrKiller4Label;}}
	}

	private class Buff_AttrKiller5 : Buff_AttrKiller,IBuff {
		public override BuffType buffType {get{return BuffType.AttrKiller5;}}
		public string icon {get{return "06_Icon_wisdom_elemental_killer";}}
		public string effect {get{return "sys_0149_wisdom_killer";}}
		public override string label {get{return GameUtility.AttrKiller5Label;}}
	}

	/// <summary>
	/// Like CircleChange, this stores the attribute passed as value directly and sets the turns
	/// through _Add with value 0 and cap 0. getInt reports 0 while inactive, so statusText then
	/// asks GameUtility for the label of attribute 0.
	/// </summary>
	private class Buff_ChangeAttribute : TurnValue,IBuff{
		public BuffType buffType {get{return BuffType.ChangeAttribute;}}
		public BuffType resist {get{return buffType;}}
		public string icon {get{return "06_Icon_switching_elemental";}}
		public string effect {get{return "sys_0141_zokusei_change";}}
		public bool isTimer {get{return false;}}
		public bool isFine {get{return true;}}
		public bool isAppend {get{return true;}}
		public BossBoost.ImmuneType immune {get{return BossBoost.ImmuneType.Disadvantage;}}
		public string label {get{return GameUtility.ChangeAttributeLabel;}}
		public string statusText {
			get{return string.Format("{0} {1}",label,GameUtility.GetAttributeLabel(getInt));}
		}
		public float getFloat {
			get{return getValue;}
		}
		public override int getInt {
			get{return (isActive)? getValue:0;}
		}
		public int limit {
			get{return 5;}
		}
		public bool Add(int value,int turn){
			val = value;
			return _Add(0,turn,0,gMaxBuffTurn);
		}
	}

	// バフに含める必要があるのかあれだけど、onとoffしかない
	[Serializable]
	private class B_Transform : Turn {
		/// <summary>
		/// Takes only a turn count, capped at gMaxBuffTurn. TurnUpdate decrements it apart from the
		/// buffs and derives isTransformExit from it.
		/// </summary>
		public bool Add(int turn){
			return _Add(turn,gMaxBuffTurn);
		}
	}

	// バフ
	private IBuff[] buffs = new IBuff[]{
		new Buff_AtkUp(),
		new Buff_Protect(),
		new Buff_Barrier(),
		new Buff_AtkDown(),
		new Buff_Slip(),
		new Buff_HealBind(),
		new Buff_Bind(),
		new Buff_SkillBind(),
		new Buff_ChangeBind(),
		new Buff_ChakraBind(),
		new Buff_ScapeGoat(),
		new Buff_ResAtkDown(),
		new Buff_ResSlip(),
		new Buff_ResHealBind(),
		new Buff_ResBind(),
		new Buff_ResSkillBind(),
		new Buff_ResChangeBind(),
		new Buff_ResChakraBind(),
		new Buff_CircleChange(),
		new Buff_SpeedUp(),
		new Buff_SpeedDown(),
		new Buff_TurnHeal(),
		new Buff_InvalidateAtk(),
		new Buff_InvalidateSklScrt(),
		new Buff_Relief(),
		new Buff_AdvantageUp(),
		new Buff_DisadvantageUp(),

		new Buff_AttrKiller1(),
		new Buff_AttrKiller2(),
		new Buff_AttrKiller3(),
		new Buff_AttrKiller4(),
		new Buff_AttrKiller5(),

		new Buff_ChangeAttribute(),
	};

	/// <summary>
	/// Indexed by BuffType value and filled once in the constructor from the same objects as buffs,
	/// so both arrays refer to the same buff instances.
	/// </summary>
	private IBuff[] sortBuffs;
	private B_Transform transform = new B_Transform();

	/// <summary>
	/// TurnUpdate rewrites isTransformExit each time it runs; isTimer only turns true, through
	/// TimerBuffStart.
	/// </summary>
	private bool isTransformExit,isTimer;
	/// <summary>
	/// Public flags that InterruptedBuff snapshots and restores along with the buffs.
	/// </summary>
	public bool isLastChakraDamage,isLastChakraHeal;

	private IBuff bind;

	/// <summary>
	/// -1 means no share for sharedId and no waiting counter for isExCounter.
	/// </summary>
	private int sharedId = -1,isExCounter = -1;
	

	// 攻撃バフランク 順位
	private static int gMaxBuffTurn = 99;
	/// <summary>
	/// These lists are static, so one set of tables serves every BuffStatus. Buff ranks index into
	/// them from 1.
	/// </summary>
	private static BetterList<float> gAtkUpRanks = new BetterList<float>(); //rate
	private static BetterList<int> gBarrierRanks = new BetterList<int>(); //value
	private static BetterList<float> gScapeGoatRanks = new BetterList<float>(); //rate
	private static BetterList<float> gAtkDownRanks = new BetterList<float>(); //rate
	private static BetterList<float> gSlipRanks = new BetterList<float>(); //rate
	private static BetterList<float> gResistRanks = new BetterList<float>(); //rate
	private static BetterList<float> gReliefRanks = new BetterList<float>(); //rate
	private static BetterList<float> gSpdUpRanks = new BetterList<float>(); //rate
	private static BetterList<float> gSpdDownRanks = new BetterList<float>(); //rate
	private static BetterList<float> gAdvUpRanks = new BetterList<float>(); //rate
	private static BetterList<float> gAttrKillerRanks = new BetterList<float>(); //rate
	/// <summary>
	/// Filled from ProtectMaxRank and TurnHealLimit; they cap the Protect and TurnHeal amounts.
	/// </summary>
	private static int gProtectLength = 0;
	private static int gTurnHealLimit = 0;

	private static int _cachedEnumLength = -1;

	/// <summary>
	/// Rates returned while a buff is inactive or its rank is 0 or less: 1 for multipliers and 0
	/// for additive rates.
	/// </summary>
	private static float DEFAULT_ATKUP = 1f;
	private static float DEFAULT_SCAPEGOAT = 0f;
	private static float DEFAULT_ATKDOWN = 1f;
	private static float DEFAULT_SLIP = 0f;
	private static float DEFAULT_RESIST = 0f;
	private static float DEFAULT_RELIEF = 0f;
	private static float DEFAULT_SPEED_UP = 1f;
	private static float DEFAULT_SPEED_DOWN = 1f;
	private static float DEFAULT_ADV_UP = 1f;
	private static float DEFAULT_ATTR_KILLER = 1f;

	/// <summary>
	/// A serializable snapshot of one BuffStatus. It holds per-buff milestones matched by position
	/// in buffs, plus the transform, the share and counter ids and the chakra flags. isTimer and
	/// isTransformExit are not part of it.
	/// </summary>
	[Serializable]
	public class InterruptedBuff{
		public bool isLastChakraDamage,isLastChakraHeal;
		/// <summary>
		/// Starts empty, so the first Record allocates one milestone per buff.
		/// </summary>
		public BuffStatus.MileStoneAccessor.MileStone[] buffs = new BuffStatus.MileStoneAccessor.MileStone[0];
		private B_Transform transform = new B_Transform();
	
		public int sharedId = -1,isExCounter = -1;

		/// <summary>
		/// Reallocates the milestone array only when the buff count differs; a matching array is
		/// reused and overwritten in place.
		/// </summary>
		public void Record(BuffStatus status){
			if(this.buffs.Length != status.buffs.Length){
				this.buffs = new BuffStatus.MileStoneAccessor.MileStone[status.buffs.Length];
				for(int i = this.buffs.Length-1;0<=i;i--){
					this.buffs[i] = new BuffStatus.MileStoneAccessor.MileStone();
				}
			}
			for(int i = this.buffs.Length-1;0<=i;i--){
				// 最大要素数が変更ならこっちも再確保が必要
				this.buffs[i].Record(status.buffs[i] as BuffStatus.MileStoneAccessor);
			}
			// The transform's turns are copied, so later turns of the status leave the record as it is.
			var ms = new BuffStatus.MileStoneAccessor.MileStone();
			ms.Record(status.transform);
			transform.Reflect(ms);
			sharedId = status.sharedId;
			isExCounter = status.isExCounter;
			isLastChakraDamage = status.isLastChakraDamage;
			isLastChakraHeal = status.isLastChakraHeal;
		}

		/// <summary>
		/// Copies back only as many buffs as both arrays hold. A record made with a different buff
		/// count restores the common prefix and leaves the rest of status unchanged.
		/// </summary>
		public void Reflect(BuffStatus status){
			for(int i = Mathf.Min(status.buffs.Length,this.buffs.Length)-1;0<=i;i--){
				status.buffs[i].Reflect(this.buffs[i]);
			}
			// The turns are copied back, so the record can be reflected again later.
			var ms = new BuffStatus.MileStoneAccessor.MileStone();
			ms.Record(transform);
			status.transform.Reflect(ms);
			status.sharedId = sharedId;
			status.isExCounter = isExCounter;
			status.isLastChakraDamage = isLastChakraDamage;
			status.isLastChakraHeal = isLastChakraHeal;
		}
	}

	#region IEnumerable implementation

	/// <summary>
	/// Yields the buffs in their declaration order from buffs, not in BuffType order, and leaves
	/// out the transform.
	/// </summary>
	public IEnumerator<IBuff> GetEnumerator ()
	{
		return ((IEnumerable<IBuff>)buffs).GetEnumerator();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
	{
		return GetEnumerator();
	}

	#endregion

}

}
