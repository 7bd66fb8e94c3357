/*
 * Adds a capped value to Turn. Any excess over limit goes to instant, which getValue counts until
 * CleanUp, and CleanUp also zeroes val once the turns run out.
 */
using UnityEngine;
using System;

namespace BattleCompute{
/// <summary>
/// 値(ランクや量)を持つターン効果。値は加算で limit まで、超えた分はそのターンだけ instant に乗る
/// </summary>
[Serializable]
public abstract class TurnValue : Turn{

	public int val;
	private int instant;

	public int getValue{
		get{return val+instant;}
	}

	public int getInstant{
		get{return instant;}
	}

	public virtual int getInt{
		get{return val;}
	}

	protected bool _Add(int value,int turn,int limit,int maxTurn){
		_Add(turn,maxTurn);
		if(0<value){
			// val 3, value 4, limit 5: add is 2, val becomes 5, instant gets 2.
			var add = Mathf.Min(val+value,limit)-val;
			val += add;
			instant += value-add;
			update = true;
		}
		return update;
	}

	public override void CleanUp(){
		base.CleanUp();
		instant = 0;
		if(!isActive)val = 0;
	}

	public override bool Reset(){
		// The non-short-circuit | makes base.Reset always run and clear turn and update.
		var rs = base.Reset() | 0 != val | 0 != instant;
		val = instant = 0;
		return rs;
	}

	/// <summary>
	/// 倍率を％の整数に。例: 0.25 は 25
	/// </summary>
	protected static int PerToInt(float rate){
		return (int)Math.Round(rate*100f);
	}

	protected override int recordValue{
		get{return val;}
		set{val = value;}
	}
}
}
