/*
 * Stores factories for damage number labels, damage sprites and texture strings. The two label
 * factories take a bool chosen by the caller, and Initialize nulls all three.
 */
using UnityEngine;
using System;

namespace GameBattle
{
	/// <summary>
	/// ダメージ数などのラベルの管理
	/// </summary>
	public class LabelManager
	{
		Func<bool, DamageCountLabel> createDCLabel;
		Func<UISprite> createDCSprite;
		Func<bool, TextureString> createTextureString;

		public void Initialize()
		{
			createDCLabel = null;
			createDCSprite = null;
			createTextureString = null;
		}

		public void SetCreateDCLabelCall(Func<bool, DamageCountLabel> f) { createDCLabel = f; }
		public void SetCreateDCSpriteCall(Func<UISprite> f) { createDCSprite = f; }
		public void SetCreateTextureStringCall(Func<bool, TextureString> f) { createTextureString = f; }
	}
}
