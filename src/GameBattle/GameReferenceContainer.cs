/*
 * Scene component whose public fields hold the battle's panel roots, UIPanels, prefabs, textures,
 * HUD labels and gauges. Unity serializes these fields, so they are assigned in the scene and read
 * by other battle code.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// バトルシーンに置かれたパネル、ルート、プレハブの参照 (シーンで設定する)
	/// </summary>
	public class GameReferenceContainer : MonoBehaviour
	{
		/// <summary>マップのフィールドの高さ (仮想画面の高さからHUDを除いたもの)</summary>
		public float mapFieldHeight = 960f;

		public Transform panelRoot;
		public Transform panelCenterRoot;
		public Transform panelHudRoot;
		public Transform panelHudUnderRoot;
		public Transform panelBgRoot;
		public Transform topRoot;
		public Transform zoomRoot;

		/// <summary>
		/// UIPanel references. GameUtility.SetOrderUIPanel can move any of them to the ground or
		/// finish sorting order.
		/// </summary>
		public UIPanel panel;
		public UIPanel panelBg;
		public UIPanel panelCenter;
		public UIPanel panelHud;
		public UIPanel panelHudUnder;
		public UIPanel unitPanel;
		public UIPanel noZoomPanel;
		public UIPanel overPanel;
		public UIPanel mapEffectBackRoot;

		public DamageCountLabel dcLabelPrefab;
		public UISprite dcSpritePrefab;
		public CutInLabel cutinLabelPrefab;
		public PolyLine polyLinePrefab;
		public ConnectLine connectLinePrefab;
		public SumiLine sumiLinePrefab;
		public Texture comboSphereTexture;
		public Texture cardDropTexture;

		public UILabel dropLabel;
		public UILabel floorLabel;
		public BattleHelpMessage helpMessage;
		/// <summary>
		/// nextTap and helpMessage are two fields of the same BattleHelpMessage type, each assigned
		/// on its own.
		/// </summary>
		public BattleHelpMessage nextTap;
		public GameObject multiStampMenu;
		public GameObject AutoPlayPlateObject;
		public GameObject SpeedPlateObject;
		public VsLifeGauge vsLifeGauge;
		public LifeGauge lifeGauge;
		public VirtualRoot vrRoot;
	}
}
