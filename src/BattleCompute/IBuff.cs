/*
 * Declares what BuffStatus uses on each buff: display, turn state, adding, countdown, cleanup,
 * reset and Reflect with a milestone.
 */
namespace BattleCompute{
/// <summary>
/// BuffStatus が持つバフ・デバフ1つ
/// </summary>
public interface IBuff{
	BuffType buffType{get;}
	string effect{get;}
	string statusText{get;}
	bool isTimer{get;}
	bool isFine{get;}
	bool isActive{get;}
	int turn{get;}
	bool Add(int value,int turn);
	void TurnDecrement();
	void CleanUp();
	bool Reset();
	void Reflect(BuffStatus.MileStoneAccessor.MileStone ms);
}
}
