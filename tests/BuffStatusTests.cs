/*
 * Checks BuffStatus against the rank tables that the constructor puts in
 * ExternalData.playerParamInfo. The tests cover adding a buff with a rank and a turn count,
 * counting down with TurnUpdate, the two resets, the shared id tied to a bind, the display texts,
 * and saving and restoring through InterruptedBuff. Each test starts after StandIn.Reset, and
 * BuffStatus.DefaultSetting is called only once the tables and labels are in place.
 */
using System.Linq;
using BattleCompute;
using Xunit;

public class BuffStatusTests
{
	public BuffStatusTests()
	{
		UnityEngine.StandIn.Reset();
		var ed = SingleObject<ExternalData>.instance;
		ed.playerParamInfo = new BattleCompute.PlayerParamInfo {
			AtkUpRanks = new[] { 1.1f, 1.2f, 1.3f },
			ScapeGoatRanks = new[] { 0.3f },
			AtkDownRanks = new[] { 0.9f, 0.8f },
			SlipRanks = new[] { 0.05f },
			ResistRanks = new[] { 0.5f },
			ReliefRanks = new[] { 0.1f },
			SpdUpRanks = new[] { 1.5f },
			SpdDownRanks = new[] { 0.5f },
			AdvUpRanks = new[] { 1.2f },
			AttrKillerRanks = new[] { 1.5f },
			BarrierRanks = new[] { 100, 300, 500 },
			maxBuffTurn = 5,
			ProtectMaxRank = 3,
			TurnHealLimit = 1000,
		};
		// The status texts look up these labels; each text is the label, a space, then the value.
		ed.languageData["AtkUpLabel"] = "攻撃UP";
		ed.languageData["AtkDownLabel"] = "攻撃DOWN";
		ed.languageData["BarrierLabel"] = "バリア";
		ed.languageData["CircleChangeLabel"] = "範囲";
		ed.languageData["ChangeAttributeLabel"] = "属性";
		ed.languageData["AttributeLabel2"] = "技";
		ed.languageData["circle_wide"] = "広範囲";
		// Circle 7 gets its name through langId circle_wide; no circle 9 is defined.
		ed.circleDataList.Add(new CircleData { id = 7, langId = "circle_wide" });
		BuffStatus.DefaultSetting();
	}

	[Fact]
	public void BuffsFromTheTuningDataCountDownAndWearOff()
	{
		var status = new BuffStatus();
		var atkUp = status.GetBuff(BuffType.AtkUp);

		// Add takes a rank and a number of turns: rank 2 reads the second AtkUp entry, 1.2, shown
		// as 20 percent.
		Assert.True(atkUp.Add(2, 2));
		Assert.True(status.isBuff());
		Assert.False(status.isDebuff());
		Assert.Equal("攻撃UP 20％", atkUp.statusText);
		Assert.Equal(new[] { "sys_0042_kougeki_up" }, status.Where(b => b.isActive).Select(b => b.effect));

		// the turn of the add is not counted
		status.TurnUpdate();
		Assert.Equal(2, atkUp.turn);
		// Two more updates take the turn from 2 down to 0, and the buff then shows 0 percent.
		status.TurnUpdate();
		status.TurnUpdate();
		Assert.False(status.isBuff());
		Assert.Equal("攻撃UP 0％", atkUp.statusText);
	}

	[Fact]
	public void AddsStayWithinRankTablesAndTurnCap()
	{
		var status = new BuffStatus();
		var atkUp = status.GetBuff(BuffType.AtkUp);
		// Turns add up and are capped at maxBuffTurn: 4 + 4 is held at 5.
		atkUp.Add(2, 4);
		atkUp.Add(3, 4);
		Assert.Equal(5, atkUp.turn);
		// rank 5 on a 3-rank table: the last rank, the 2 over it count as percent for this turn
		Assert.Equal("攻撃UP 32％", atkUp.statusText);
		status.TurnUpdate();
		// After one turn the extra 2 is gone, and the last rank, 1.3, shows 30.
		Assert.Equal("攻撃UP 30％", atkUp.statusText);
		// Rank 0 with 0 turns adds nothing and returns false.
		Assert.False(atkUp.Add(0, 0));

		var barrier = status.GetBuff(BuffType.Barrier);
		barrier.Add(2, 1);
		// Barrier ranks read BarrierRanks directly: rank 2 is 300, and rank 9 is held at the last
		// entry, 500.
		Assert.Equal("バリア 300", barrier.statusText);
		barrier.Add(9, 1);
		Assert.Equal("バリア 500", barrier.statusText);
		Assert.False(status.AddBoostBarrier(100, 0));

		// Rank 0 gives a rate of 1, meaning no change, but a barrier of 100, the first entry.
		// Ranks past the end of a table give its last entry.
		Assert.Equal(1f, BuffStatus.gGetAtkUpRate(0));
		Assert.Equal(1.3f, BuffStatus.gGetAtkUpRate(7));
		Assert.Equal(100, BuffStatus.gGetBarrierRank(0));
		Assert.Equal(500, BuffStatus.gGetBarrierRank(7));
	}

	[Fact]
	public void ExpiredBuffsAreClearedAndTransformExitsOnItsLastTurn()
	{
		var status = new BuffStatus();
		var atkDown = status.GetBuff(BuffType.AtkDown);
		// Rank 2 for one turn: the buff is still active after the first update, because the adding
		// turn is skipped, and gone after the second.
		atkDown.Add(2, 1);
		status.TurnUpdate();
		Assert.True(atkDown.isActive);
		status.TurnUpdate();
		Assert.False(atkDown.isActive);
		// starts again from nothing, not from the worn-off rank 2
		atkDown.Add(1, 1);
		// The 0.9 entry shows as 10 percent.
		Assert.Equal("攻撃DOWN 10％", atkDown.statusText);

		// A two-turn transform lasts through two updates. On the third it reports its exit, and
		// isTransform is already false by then.
		Assert.True(status.AddTransform(2));
		status.TurnUpdate();
		status.TurnUpdate();
		Assert.True(status.isTransform());
		Assert.False(status.isTransExit());
		status.TurnUpdate();
		Assert.True(status.isTransExit());
		Assert.False(status.isTransform());
	}

	[Fact]
	public void TimerBuffsStopCountingTurnsAfterTimerBuffStart()
	{
		var status = new BuffStatus();
		var atkUp = status.GetBuff(BuffType.AtkUp);
		// Bind and AtkUp are added for one turn each; the bind timer view is off before
		// TimerBuffStart.
		status.GetBuff(BuffType.Bind).Add(0, 1);
		atkUp.Add(1, 1);
		Assert.False(status.isViewBindTimer);

		status.TimerBuffStart();
		// After TimerBuffStart, one update turns the bind timer view on. A second update ends
		// AtkUp, but the bind still holds.
		status.TurnUpdate();
		Assert.True(status.isViewBindTimer);
		status.TurnUpdate();
		Assert.True(status.isBind());
		Assert.False(atkUp.isActive);
	}

	[Fact]
	public void ShareIdLastsOnlyWhileTheBindHolds()
	{
		var status = new BuffStatus();
		var bind = status.GetBuff(BuffType.Bind);
		bind.Add(0, 1);
		// The shared id 4 lasts as long as the one-turn bind does and reads -1 once the bind ends.
		status.SetSharedId(4);
		status.TurnUpdate();
		Assert.Equal(4, status.GetSharedId());
		status.TurnUpdate();
		Assert.Equal(-1, status.GetSharedId());

		bind.Add(0, 3);
		// Setting -1 as the shared id ends the bind as well.
		status.SetSharedId(-1);
		Assert.False(status.isBind());

		bind.Add(0, 3);
		status.SetSharedId(2);
		// SimulateTimerResult keeps the id while the bind is on and drops it to -1 once the bind
		// is reset.
		status.SimulateTimerResult();
		Assert.Equal(2, status.GetSharedId());
		bind.Reset();
		status.SimulateTimerResult();
		Assert.Equal(-1, status.GetSharedId());
	}

	[Fact]
	public void BuffResetAndDebuffResetClearOnlyTheirSide()
	{
		var status = new BuffStatus();
		status.GetBuff(BuffType.AtkUp).Add(1, 3);
		status.GetBuff(BuffType.Bind).Add(0, 3);
		status.SetSharedId(5);

		// BuffReset returns true only when it cleared something: AtkUp goes, while the bind and
		// its shared id 5 stay. DebuffReset then clears both the bind and the id.
		Assert.True(status.BuffReset());
		Assert.False(status.BuffReset());
		Assert.False(status.isBuff());
		Assert.True(status.isDebuff());
		Assert.Equal(5, status.GetSharedId());

		Assert.True(status.DebuffReset());
		Assert.False(status.isDebuff());
		Assert.Equal(-1, status.GetSharedId());
	}

	[Fact]
	public void StatusTextsNameTheCircleAndTheAttribute()
	{
		var status = new BuffStatus();
		var circle = status.GetBuff(BuffType.CircleChange);
		circle.Add(7, 1);
		Assert.Equal("範囲 広範囲", circle.statusText);
		// The unknown circle 9 leaves an empty name after the label.
		circle.Add(9, 1);
		Assert.Equal("範囲 ", circle.statusText);

		var attr = status.GetBuff(BuffType.ChangeAttribute);
		// Attribute 2 is shown with the AttributeLabel2 text.
		attr.Add(2, 1);
		Assert.Equal("属性 技", attr.statusText);
	}

	[Fact]
	public void InterruptedBattleIsRestoredFromItsRecord()
	{
		var status = new BuffStatus();
		status.GetBuff(BuffType.AtkUp).Add(2, 3);
		status.GetBuff(BuffType.Barrier).Add(1, 2);
		status.TurnUpdate();
		status.GetBuff(BuffType.Bind).Add(0, 2);
		status.AddTransform(2);
		status.SetSharedId(3);
		status.SetCounter(8);
		status.isLastChakraHeal = true;
		var record = new BuffStatus.InterruptedBuff();
		// The record is taken after one update, which has counted AtkUp down but not the bind
		// added later. It keeps turns, texts, the shared id, the counter, the transform and the
		// chakra flag.
		record.Record(status);

		var restored = new BuffStatus();
		record.Reflect(restored);
		// Texts and turns must match buff for buff.
		Assert.Equal(status.Select(b => b.statusText + b.turn), restored.Select(b => b.statusText + b.turn));
		Assert.Equal(3, restored.GetSharedId());
		Assert.Equal(8, restored.ExCounterId);
		Assert.True(restored.isTransform());
		Assert.True(restored.isLastChakraHeal);

		// the bind was added in the recorded turn, so it still skips this countdown
		restored.TurnUpdate();
		Assert.Equal(2, restored.GetBuff(BuffType.Bind).turn);
		Assert.Equal(2, restored.GetBuff(BuffType.AtkUp).turn);

		// later turns change neither the record nor, once restored, the record again
		for (int i = 0; i < 6; i++) { if (i == 3) record.Reflect(status); status.TurnUpdate(); }
		// This last Reflect brings the transform back even though status has counted past its end.
		record.Reflect(status);
		Assert.True(status.isTransform());
	}
}
