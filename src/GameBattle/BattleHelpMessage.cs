/*
 * Guidance message object. ViewMessage records which message type is meant, then activates the
 * object so it appears.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// バトル中の案内メッセージ
	/// </summary>
	public class BattleHelpMessage : MonoBehaviour
	{
		public enum MessageType
		{
			NextTap,
		}

		/// <summary>表示中のメッセージ</summary>
		public MessageType messageType { get; private set; }

		public void ViewMessage(MessageType type)
		{
			messageType = type;
			gameObject.SetActive(true);
		}
	}
}
