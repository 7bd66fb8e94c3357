using UnityEngine;

/// <summary>
/// ストーリーの中の画像。spriteName の画像を atlas から出す
/// </summary>
public class StoryDataSprite : MonoBehaviour
{
	public string spriteName;
	public UIAtlas atlas;
}
