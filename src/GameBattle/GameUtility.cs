/*
 * Shared battle helpers: sorting values for UI panels, language-table labels, the mirrored-world
 * flag, Transform and GameObject extension methods, vector flips and gimmick effect ids. Every
 * label comes from the ExternalData singleton's language data, so those calls need that singleton
 * loaded. mirrorWorld is static state that CharacterUnit.InvertMapPosition reads and
 * DefaultSetting resets.
 */
using UnityEngine;
using System;

namespace GameBattle
{
	public static class GameUtility
	{
		/// <summary>描画順のレイヤー</summary>
		public enum OrderLayer
		{
			/// <summary>地面 (一番奥)</summary>
			Ground,
			/// <summary>決着 (一番手前)</summary>
			Finish,
		}

		/// <summary>レイヤーのソート順 (通常は0)</summary>
		public static int GetOrderLayerValue( OrderLayer layer )
		{
			// Only Ground is checked, so Ground gives -100 and Finish gives 100. Used as
			// sortingOrder, this puts ground panels behind and finish panels in front.
			return layer == OrderLayer.Ground ? -100 : 100;
		}

		/// <summary>パネルを描画順のレイヤーに置く</summary>
		public static void SetOrderUIPanel( OrderLayer layer, UIPanel panel )
		{
			panel.sortingOrder = GetOrderLayerValue( layer );
		}

		/// <summary>
		/// バフ名など、言語データIDがメンバー名のラベル
		/// </summary>
		private static string GetLabel( string langId )
		{
			// Thin wrapper over ExternalData.GetLanguageData, which receives the id as it is
			// passed.
			return SingleObject<ExternalData>.instance.GetLanguageData( langId );
		}

		/// <summary>
		/// 属性名 (言語データID "AttributeLabel" + 属性)
		/// </summary>
		public static string GetAttributeLabel( int attribute )
		{
			// Example: attribute 3 looks up "AttributeLabel3". The number is appended without
			// padding.
			return GetLabel( "AttributeLabel" + attribute );
		}

		/// <summary>
		/// nameof makes each language id equal its property name, so AtkUpLabel looks up
		/// "AtkUpLabel". Renaming a property changes the id it reads, and each read queries the
		/// language data again.
		/// </summary>
		public static string AtkUpLabel { get { return GetLabel( nameof( AtkUpLabel ) ); } }
		public static string ProtectLabel { get { return GetLabel( nameof( ProtectLabel ) ); } }
		public static string BarrierLabel { get { return GetLabel( nameof( BarrierLabel ) ); } }
		public static string AtkDownLabel { get { return GetLabel( nameof( AtkDownLabel ) ); } }
		public static string SlipLabel { get { return GetLabel( nameof( SlipLabel ) ); } }
		public static string HealBindLabel { get { return GetLabel( nameof( HealBindLabel ) ); } }
		public static string BindLabel { get { return GetLabel( nameof( BindLabel ) ); } }
		public static string SkillBindLabel { get { return GetLabel( nameof( SkillBindLabel ) ); } }
		public static string ChangeBindLabel { get { return GetLabel( nameof( ChangeBindLabel ) ); } }
		public static string ChakraBindLabel { get { return GetLabel( nameof( ChakraBindLabel ) ); } }
		public static string ScapeGoatLabel { get { return GetLabel( nameof( ScapeGoatLabel ) ); } }
		public static string ResAtkDownLabel { get { return GetLabel( nameof( ResAtkDownLabel ) ); } }
		public static string ResSlipLabel { get { return GetLabel( nameof( ResSlipLabel ) ); } }
		public static string ResHealBindLabel { get { return GetLabel( nameof( ResHealBindLabel ) ); } }
		public static string ResBindLabel { get { return GetLabel( nameof( ResBindLabel ) ); } }
		public static string ResSkillBindLabel { get { return GetLabel( nameof( ResSkillBindLabel ) ); } }
		public static string ResChangeBindLabel { get { return GetLabel( nameof( ResChangeBindLabel ) ); } }
		public static string ResChakraBindLabel { get { return GetLabel( nameof( ResChakraBindLabel ) ); } }
		public static string CircleChangeLabel { get { return GetLabel( nameof( CircleChangeLabel ) ); } }
		public static string SpeedUpLabel { get { return GetLabel( nameof( SpeedUpLabel ) ); } }
		public static string SpeedDownLabel { get { return GetLabel( nameof( SpeedDownLabel ) ); } }
		public static string TurnHealLabel { get { return GetLabel( nameof( TurnHealLabel ) ); } }
		public static string InvalidateAtkLabel { get { return GetLabel( nameof( InvalidateAtkLabel ) ); } }
		public static string InvalidateSklScrtLabel { get { return GetLabel( nameof( InvalidateSklScrtLabel ) ); } }
		public static string ReliefLabel { get { return GetLabel( nameof( ReliefLabel ) ); } }
		public static string AdvantageUpLabel { get { return GetLabel( nameof( AdvantageUpLabel ) ); } }
		public static string DisadvantageUpLabel { get { return GetLabel( nameof( DisadvantageUpLabel ) ); } }
		public static string AttrKiller1Label { get { return GetLabel( nameof( AttrKiller1Label ) ); } }
		public static string AttrKiller2Label { get { return GetLabel( nameof( AttrKiller2Label ) ); } }
		public static string AttrKiller3Label { get { return GetLabel( nameof( AttrKiller3Label ) ); } }
		public static string AttrKiller4Label { get { return GetLabel( nameof( AttrKiller4Label ) ); } }
		public static string AttrKiller5Label { get { return GetLabel( nameof( AttrKiller5Label ) ); } }
		public static string ChangeAttributeLabel { get { return GetLabel( nameof( ChangeAttributeLabel ) ); } }

		/// <summary>アイテムの効果の段階</summary>
		public enum ItemLevelType
		{
			Normal,
			Rare,
			SRare,
		}

		/// <summary>左右反転した世界か (対戦の相手側)</summary>
		public static bool mirrorWorld;

		/// <summary>
		/// バトルごとに変わる設定を初期値に戻す
		/// </summary>
		public static void DefaultSetting()
		{
			mirrorWorld = false;
		}

		/// <summary>親の下で位置・回転・拡縮を初期値にする</summary>
		public static void SetTransIdentity( this Transform t, Transform parent )
		{
			// The parent is set first so that the following local position, rotation and scale are
			// relative to the new parent, leaving t exactly on the parent's origin.
			t.parent = parent;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}

		/// <summary>親は変えずに、対象と同じ位置に置く</summary>
		public static void SetTransFakeIdentity( this Transform t, Transform target )
		{
			// Unlike SetTransIdentity, the parent is kept here. Only the world position is copied
			// from target, and rotation and scale are reset relative to t's current parent.
			t.position = target.position;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}

		public static void SetLayerRecursively( this GameObject go, int layer )
		{
			// Recurses depth-first through the Transform's children, so every descendant, active
			// or not, gets the same layer.
			go.layer = layer;
			foreach ( Transform child in go.transform ) {
				child.gameObject.SetLayerRecursively( layer );
			}
		}

		public static Vector2 FlipY( this Vector2 v )
		{
			// Example: (3, 5) becomes (3, -5).
			return new Vector2( v.x, -v.y );
		}

		public static Vector3 FlipY( this Vector3 v )
		{
			return new Vector3( v.x, -v.y, v.z );
		}

		/// <summary>
		/// ギミックのエフェクトID (フォルダIDを上3桁、エフェクトIDを下4桁にした7桁)
		/// </summary>
		public static int GetGimmickEffectId( int folderId, int effectId )
		{
			// Example: folder 12 and effect 345 give 12 * 10000 + 345 = 120345. An effectId of
			// 10000 or more would spill into the folder digits.
			return folderId * 10000 + effectId;
		}
	}
}
