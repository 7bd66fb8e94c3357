/*
 * Texture-drawn string with a render queue and shortcuts to its own GameObject and Transform.
 */
using UnityEngine;

/// <summary>
/// テクスチャで描く文字列
/// </summary>
public class TextureString : MonoBehaviour
{
	/// <summary>描くUITextureのレンダーキュー</summary>
	public int renderQueue;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
}
