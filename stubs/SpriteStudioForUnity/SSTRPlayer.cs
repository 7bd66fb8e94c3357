// Stand-in for the SpriteStudio player runtime: the player that runs the time of an SSController's animation.
using UnityEngine;

namespace SpriteStudioForUnity
{
	/// <summary>
	/// 再生プレイヤー
	/// 作られると全体を先頭から再生し、区間の終端で止まる(ループなら先頭へ戻る)
	/// 通り過ぎたユーザーデータは同じオブジェクトのSSController.OnStringEventへ送る
	/// </summary>
	public class SSTRPlayer : MonoBehaviour
	{
		public enum PlayType
		{
			/// <summary>時間で進む</summary>
			Normal,
			/// <summary>区間の割合の点に置く</summary>
			Lerp,
			/// <summary>親プレイヤーの時間に合わせる</summary>
			Sync,
		}

		public SSAnimeData animeData;
		public float playSpeed = 1f;
		public bool pause;
		public bool loop;
		public bool reverse;
		public bool stop { get; private set; }

		float time;
		float end = -1f;
		float lerpT;
		bool sendHead = true;
		PlayType playType;
		SSTRPlayer syncParent;

		/// <summary>区間の開始時間</summary>
		public float startTime { get; private set; }
		/// <summary>区間の終了時間 (未設定なら全体の長さ)</summary>
		public float endTime { get { return end < 0f ? (animeData != null ? animeData.length : 0f) : end; } }

		float head { get { return reverse ? endTime : startTime; } }

		public float getTime { get { return time; } }

		public float getT
		{
			get
			{
				float len = endTime - startTime;
				return 0f < len ? (time - startTime) / len : 0f;
			}
		}

		/// <summary>区間を先頭から再生</summary>
		public void Play()
		{
			stop = false;
			SeekHead();
		}

		public void Stop()
		{
			stop = true;
		}

		public void SeekHead()
		{
			time = head;
			sendHead = true;
		}

		/// <summary>再生区間の設定 (先頭へ移動)</summary>
		public void SetRange(float start, float end)
		{
			startTime = start;
			this.end = end;
			SeekHead();
		}

		public void SetPlayType(PlayType type)
		{
			playType = type;
		}

		public void SetLerpT(float t)
		{
			lerpT = t;
		}

		public void SetSyncParent(SSTRPlayer parent)
		{
			syncParent = parent;
		}

		void Update()
		{
			if (stop || pause) return;
			float prev = time;
			switch (playType)
			{
			case PlayType.Normal:
				time += (reverse ? -playSpeed : playSpeed) * Time.deltaTime;
				break;
			case PlayType.Lerp:
				time = startTime + (endTime - startTime) * lerpT;
				break;
			case PlayType.Sync:
				if (syncParent) time = syncParent.time;
				break;
			}

			float tail = reverse ? startTime : endTime;
			if (playType != PlayType.Lerp && (reverse ? time <= tail : tail <= time))
			{
				if (playType == PlayType.Normal && loop && tail != head)
				{
					Send(prev, tail);
					time = head + (time - tail);
					prev = head;
					sendHead = true;
				}
				else
				{
					time = tail;
					stop = true;
				}
			}
			Send(prev, time);
		}

		/// <summary>from から to までに通ったユーザーデータを送る</summary>
		void Send(float from, float to)
		{
			SSController ctrl = GetComponent<SSController>();
			bool withHead = sendHead;
			sendHead = false;
			if (animeData == null || !ctrl) return;
			foreach (SSUserData u in animeData.userData)
			{
				bool passed = reverse
					? (u.time < from || withHead && u.time == from) && to <= u.time
					: (from < u.time || withHead && u.time == from) && u.time <= to;
				if (passed && ctrl.OnStringEvent != null) ctrl.OnStringEvent(u.text);
			}
		}
	}
}
