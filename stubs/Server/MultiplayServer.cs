// Stand-in for the multiplayer (Photon) room server and its client-side manager: the room hands its random seed to each client that joins, and reports the battle start sync once every player is ready.
using UnityEngine;
using System.Collections.Generic;

namespace ExitGames.Client.MultiplayCode
{
	public static class MultiplayServer
	{
		static uint roomSeed;
		static int roomPlayers;
		static int readyPlayers;
		static readonly List<MultiplayManager> members = new List<MultiplayManager>();

		public static void CreateRoom(uint seed, int players)
		{
			roomSeed = seed;
			roomPlayers = players;
			readyPlayers = 0;
			members.Clear();
		}

		public static void Join(MultiplayManager client)
		{
			members.Add(client);
			client.randomSeed = roomSeed;
			client.IsBattleStartSyncReady = false;
		}

		public static void BattleStartReady()
		{
			if (++readyPlayers < roomPlayers) return;
			foreach (var m in members) {
				if (m) m.IsBattleStartSyncReady = true;
			}
		}
	}

	public class MultiplayManager : MonoBehaviour
	{
		public uint randomSeed { get; internal set; }
		public bool IsBattleStartSyncReady { get; internal set; }
	}
}
