/*
 * Counts down turn-based effects: _Add raises turn up to a cap and sets update, which stops
 * TurnDecrement for that turn until CleanUp clears it.
 */
using UnityEngine;
using System;

namespace BattleCompute{
/// <summary>
/// ターン数で続く効果。ターンは加算で上限まで、変化したターン(update)はカウントダウンしない。
/// update はそのターンの CleanUp で下ろす
/// </summary>
[Serializable]
public abstract class Turn : BuffStatus.MileStoneAccessor{

	public int turn{get;private set;}
	public bool update;

	public bool isActive{
		get{return 0 < turn;}
	}

	/// <summary>
	/// タイマー表示用の残り
	/// </summary>
	public float Timer{
		get{return turn;}
	}

	public void TurnDecrement(){
		if(!update && isActive)turn--;
	}

	public virtual void CleanUp(){
		update = false;
	}

	public virtual bool Reset(){
		var rs = isActive;
		turn = 0;
		update = false;
		return rs;
	}

	protected bool _Add(int turn,int maxTurn){
		// Example: turn 2, add 3, cap 4 gives turn 4 and update true; already at 4, turn stays and
		// update is false.
		update = this.turn != (this.turn = Mathf.Min(this.turn+turn,maxTurn));
		return update;
	}

	// ターンだけのものは値を持たない
	protected override int recordValue{
		get{return 0;}
		set{}
	}
	protected override int recordTurn{
		get{return turn;}
		set{turn = value;}
	}
	protected override bool recordUpdate{
		get{return update;}
		set{update = value;}
	}
}
}
