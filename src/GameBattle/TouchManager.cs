/*
 * Holds the inputs that touch handling needs: the deck, screen and map half sizes, the touch area
 * and the marker. It also holds factory delegates for cursor, field, no-field and chain-link
 * effects, a deck-selection callback, a skill-label factory, a gimmick list source and the item
 * range. Each is supplied through its own setter. selectUnit and isTouch are the state cleared by
 * Reset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameBattle
{
	/// <summary>
	/// タッチ操作 (ユニットの選択と移動先の指示) の管理
	/// </summary>
	public class TouchManager
	{
		List<CharacterUnit> allDeck;
		Vector2 halfScreen;
		Vector2 halfMap;
		Rect area;
		MarkerManager.Marker marker;
		Func<SpriteEffectController> createCursor;
		Func<SpriteEffectController> createField;
		Func<SpriteEffectController> createNoField;
		Func<SpriteEffectController> createChainLink;
		Action selectDeck;
		Func<UILabel> createFieldSkillLabel;
		Func<List<Gimmick.Status>> getGimmicks;
		CircleData itemRange;

		/// <summary>選択中のユニット (無ければ null)</summary>
		public CharacterUnit selectUnit { get; private set; }
		public bool isTouch { get; private set; }

		public void Initialize()
		{
			// Starts with an empty deck, so allDeck is not null before SetAllDeck is called.
			allDeck = new List<CharacterUnit>();
			Reset();
		}

		/// <summary>タッチと選択を解く</summary>
		public void Reset()
		{
			selectUnit = null;
			isTouch = false;
		}

		/// <summary>
		/// Keeps the caller's list reference rather than a copy, so later changes to that list are
		/// seen here.
		/// </summary>
		public void SetAllDeck(List<CharacterUnit> units) { allDeck = units; }
		public void SetHalfScreen(Vector2 v) { halfScreen = v; }
		public void SetHalfMap(Vector2 v) { halfMap = v; }
		public void SetArea(Rect a) { area = a; }
		public void SetMarker(MarkerManager.Marker m) { marker = m; }
		public void SetCursorEffectCall(Func<SpriteEffectController> f) { createCursor = f; }
		public void SetFieldEffectCall(Func<SpriteEffectController> f) { createField = f; }
		public void SetNoFieldEffectCall(Func<SpriteEffectController> f) { createNoField = f; }
		public void SetChainLinkEffectCall(Func<SpriteEffectController> f) { createChainLink = f; }
		public void SetSelectDeckCallBack(Action f) { selectDeck = f; }
		public void SetFieldSkillLabelCreateCall(Func<UILabel> f) { createFieldSkillLabel = f; }
		public void SetGimmicks(Func<List<Gimmick.Status>> f) { getGimmicks = f; }
		public void SetItemRangeData(CircleData data) { itemRange = data; }
	}
}
