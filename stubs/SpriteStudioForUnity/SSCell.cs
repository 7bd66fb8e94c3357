// Stand-in for the SpriteStudio player runtime: a cell (a rectangle of the sprite atlas).
using UnityEngine;

namespace SpriteStudioForUnity
{
	/// <summary>セル</summary>
	public class SSCell
	{
		public Vector2 size;
	}
}
