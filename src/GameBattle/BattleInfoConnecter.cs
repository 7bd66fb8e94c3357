/*
 * Holds the battle's receive-side callbacks for online versus and co-op play, registered in three
 * groups: six general receivers, the two give-up receivers, and a getter/setter pair for think
 * time. Each group is replaced only by its own setter.
 */
using UnityEngine;
using System;

namespace GameBattle
{
	/// <summary>
	/// 通信対戦・協力の受信口 (受信した情報をバトルへ渡す)
	/// </summary>
	public class BattleInfoConnecter : MonoBehaviour
	{
		/// <summary>バトル開始の同期が済んだか</summary>
		public bool isSync;
		public Transform cachedTransform { get { return transform; } }

		Action receiveInfo;
		Action receiveNext;
		Action receiveContinue;
		Action receiveGameOver;
		Action receiveMarker;
		Action receiveStamp;
		Action receiveGiveup;
		Action receiveGiveupCall;
		Func<float> getThinkTime;
		Action<float> setThinkTime;

		public void SetReceiveCallBack(Action info, Action next, Action cont, Action gameOver, Action marker, Action stamp)
		{
			receiveInfo = info;
			receiveNext = next;
			receiveContinue = cont;
			receiveGameOver = gameOver;
			receiveMarker = marker;
			receiveStamp = stamp;
		}

		/// <summary>
		/// 新しいバトルの受信を始める (開始の同期はまだ)
		/// </summary>
		public void Setup()
		{
			// Only the sync flag is reset here. Registered callbacks stay from the previous battle
			// until their setters are called again.
			isSync = false;
		}

		public void SetGiveUpReceiveCallBack(Action giveup, Action giveupCall)
		{
			receiveGiveup = giveup;
			receiveGiveupCall = giveupCall;
		}

		/// <summary>思考時間の読み書き</summary>
		public void ThinkCall(Func<float> get, Action<float> set)
		{
			getThinkTime = get;
			setThinkTime = set;
		}
	}
}
