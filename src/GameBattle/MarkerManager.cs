/*
 * Holds the movement marker and factories for arrows, blocks and polylines. Initialize replaces
 * the marker with a new unset one but leaves the factories as they were. GetMarker returns null
 * before Initialize, and a marker fetched earlier is no longer the current one afterward.
 */
using UnityEngine;
using System;

namespace GameBattle
{
	/// <summary>
	/// 移動先の指示マーカー (矢印、範囲、軌跡) の管理
	/// </summary>
	public class MarkerManager
	{
		/// <summary>指示マーカー</summary>
		public class Marker
		{
			public bool isSet;
		}

		Marker marker;
		Func<UISprite> createBackUIArrow;
		Func<UISprite> createFrontUIArrow;
		Func<UISprite> createBackUISArrow;
		Func<UITexture> createFrontBlock;
		Func<UITexture> createBackBlock;
		Func<PolyLine> createPolyLine;

		public void Initialize()
		{
			marker = new Marker();
		}

		public Marker GetMarker()
		{
			return marker;
		}

		public void SetCreateBackUIArrowCall(Func<UISprite> f) { createBackUIArrow = f; }
		public void SetCreateFrontUIArrowCall(Func<UISprite> f) { createFrontUIArrow = f; }
		public void SetCreateBackUISArrowCall(Func<UISprite> f) { createBackUISArrow = f; }
		public void SetCreateFrontBlockCall(Func<UITexture> f) { createFrontBlock = f; }
		public void SetCreateBackBlockCall(Func<UITexture> f) { createBackBlock = f; }
		public void SetCreatePolyLineCall(Func<PolyLine> f) { createPolyLine = f; }
	}
}
