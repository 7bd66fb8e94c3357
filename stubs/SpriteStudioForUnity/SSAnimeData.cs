// Stand-in for the SpriteStudio player runtime: the animation data of a sprite (length, labels, user data).
using System.Collections.Generic;

namespace SpriteStudioForUnity
{
	/// <summary>アニメーションデータ</summary>
	public class SSAnimeData
	{
		/// <summary>長さ(秒)</summary>
		public float length;
		/// <summary>ラベル(開始時間順)</summary>
		public List<SSLabel> labels = new List<SSLabel>();
		/// <summary>ユーザーデータ(時間順)</summary>
		public List<SSUserData> userData = new List<SSUserData>();
	}

	/// <summary>ラベル: ここから次のラベル(または終端)までが一区間</summary>
	public class SSLabel
	{
		public string label;
		public float time;
	}

	/// <summary>指定時間に送られるユーザーデータ文字列</summary>
	public class SSUserData
	{
		public float time;
		public string text;
	}
}
