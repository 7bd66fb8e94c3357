/*
 * Builds the visual pieces a battle uses and wires each one into the scene under a panel root,
 * with its own layer and render queue: map gimmick effects with collision data, damage labels,
 * sprites, HP bars, buff icons, particles, lines, drop cards and many named sprite effects. Most
 * named effects pass through CreateEffect or CreateUXEffect, which ask esc for an instance by name
 * and, when one comes back, hand it to EffectSetup to set parent, local position, scale, layer,
 * render queue and active state. CreateMapGimmickEffect is a coroutine that places one effect per
 * map entry, waits a frame, reads child bones into GCollision entries and then writes them back
 * into the Status before calling its callback. The factories share container references, viewLayer
 * and the renderQueue_* values, and CreateItemCard also updates the shared drop counters and
 * lists.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Gimmick;
using GameBattle;
using Quest;

/// <summary>
/// バトル時に生成して使うもの全般を管理する、バトル用グローバル空間みたいなクラス
/// GameReferenceContainerの初期化をすると共に、各パーツの生成メソッドを多数所持している
/// </summary>

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// Must be driven with StartCoroutine; it yields once for each map that yields an effect, so N
    /// effects finish after N frames. Maps for which esc returns nothing are skipped, and the
    /// callback gets the remaining effects in map order. Collisions from all maps are gathered into
    /// one list and written to status only after the loop ends.
    /// </summary>
    private IEnumerator CreateMapGimmickEffect(Status status, Action<SpriteEffectController[]> success)
    {
        var result = new List<SpriteEffectController>();
        var collisions = new List<GCollision>();
        // Half the gap between the virtual screen height and the map field height; it moves each
        // map position so the field sits vertically centred. For example, a virtual height of 1136
        // and a field height of 960 give an offset of 88.
        var fieldOffsetY = (SystemConfig.virtualScreenHeight - container.mapFieldHeight) * 0.5f;
        foreach (var map in status.maps) {
            var ef = esc.CreateGimmickEffect(map);
            if (!ef) {
                continue;
            }
            // Moves the origin from the corner of the map area to its centre before FlipY is
            // applied. For example, position (100, 50) in an area of size (640, 480) gives (-220,
            // -190) before the flip.
            var mapPosition = (map.position - mapArea.size * 0.5f).FlipY();
            mapPosition.y += fieldOffsetY;
            var mapPosition_v3 = (Vector3)mapPosition;
            // offsetTypeで前後関係を切り替える
            switch (map.offsetType) {
                // Front draws in the centre panel's queue at z = -100.
                case Gimmick.OffsetType.Front:
                    ef.SetRenderQueue(renderQueue_centerPanel);
                    mapPosition_v3.z = -100f;
                    break;
                // Back draws one queue below the background panel at z = 100.
                case Gimmick.OffsetType.Back:
                    ef.SetRenderQueue(renderQueue_bgPanel - 1);
                    mapPosition_v3.z = 100f;
                    break;
                // Every other type, Center included, takes its z from the vertical position plus
                // map.offset, scaled by invHeight * 100, so depth follows screen height. For
                // example, y = 200 and offset = 0 with invHeight = 1/1000 give z = 20. A Center
                // map may have this value replaced after the baseline bone is read.
                default:
                    ef.SetRenderQueue(renderQueue_centerPanel);
                    mapPosition_v3.z = (mapPosition.y + map.offset) * invHeight * 100f;
                    break;
            }

            // The parent is assigned before localPosition, so the position computed above is
            // relative to panelCenterRoot.
            ef.cachedTransform.parent = container.panelCenterRoot;
            ef.cachedTransform.localPosition = mapPosition_v3;
            ef.cachedTransform.localScale = Vector3.one;
            ef.SetLayer(viewLayer);
            ef.SetNoCache();
            ef.SetActive(true);

            // Starts from label index 0; nextIndex is passed by ref, so the call may move it on.
            ef.SetIndexLabel(0);
            var nextIndex = 0;
            ef.PlayEffectLabelNext(ref nextIndex, true, true);
            ef.SetLerpPlayer(0.5f);
            // Lets one frame run after playback starts, so the bone transforms read below reflect
            // the animation after that frame.
            yield return null;
            // Each child of the "node" bone becomes one GCollision entry. If the effect has no
            // such bone, it adds no collisions.
            var node = ef.GetBoneNode("node");

            if (node) {
                foreach (Transform n in node.cachedTransform) {
                    var collision = new GCollision();
                    var ssp = n.GetComponent<SpriteStudioForUnity.SSPart>();
                    // The scale starts at one and is multiplied by the x and y localScale of each
                    // SSPart up the parent chain. For example, a part scaled 2 under a parent
                    // scaled 0.5 ends at 1.
                    var scale = Vector3.one;
                    var p = ssp;
                    while (p) {
                        var localScale = p.cachedTransform.localScale;
                        scale.x *= localScale.x;
                        scale.y *= localScale.y;
                        p = p.parent;
                    }
                    
                    // Only a part with an SSPart and a non-negative cellId is sized by its cell.
                    // Any other child gets a fixed factor of 2 on top of the chain scale.
                    if (ssp && 0.0f <= ssp.cellId) {
                        // SSセルはこの辺り
                        var cells = new List<SpriteStudioForUnity.SSCell>();
                        // The list is filled through the controller callback. If the callback has
                        // not run before the bounds check below, the list stays empty and the
                        // cell-size step is skipped.
                        ef.SendConstroller(c2 => {
                            cells = c2.cellList;
                        });
                        // A cellId past the end of the cell list leaves the scale as the chain
                        // product, with no size factor.
                        if (ssp.cellId < cells.Count) {
                            // The float cellId is truncated to an int index.
                            var cell = cells[(int)ssp.cellId].size;
                            scale.x *= cell.x;
                            scale.y *= cell.y;
                        }
                            
                    } else {
                        scale.x *= 2.0f;
                        scale.y *= 2.0f;
                    }
                    // The bone's world position is flipped and scaled by half the screen height
                    // into collision space. The up direction is the bone's rotated up vector,
                    // flipped the same way.
                    collision.point = (GVector2)(n.position.FlipY() * ScreenHeight * 0.5f);
                    collision.scale = (GVector2)scale;
                    collision.up = (GVector2)(n.rotation * Vector3.up).FlipY();
                    collisions.Add(collision);
                }
                // Turns off the node bone after its children are read; deactivating a GameObject
                // also hides all of its children.
                node.cachedGameObject.SetActive(false);
            }
            // For Center maps, the baseline bone's local y replaces map.offset in the z formula,
            // overriding the depth set in the switch. When the bone is missing, the switch value
            // stays.
            if (map.offsetType == OffsetType.Center) {
                node = ef.GetBoneNode("baseline");
                if (node) {
                    mapPosition_v3.z = (mapPosition.y + node.cachedTransform.localPosition.y) * invHeight * 100f;
                    ef.cachedTransform.localPosition = mapPosition_v3;
                }
            }
            // After the map transfer is sent and the sync player is reset, playback starts again
            // from label index 0.
            ef.SendConstroller(SSControllerMapTransfer);
            ef.ResetSyncPlayer();
            nextIndex = 0;
            ef.PlayEffectLabelNext(ref nextIndex, true, true);
            // Mirroring negates x only after all z adjustments, then writes the position back.
            if (GameUtility.mirrorWorld)
            {
                mapPosition_v3.x = -mapPosition_v3.x;
                ef.cachedTransform.localPosition = mapPosition_v3;
            }

            result.Add(ef);
        }
        //コリジョンの追加
        status.collision = collisions.ToArray();
        status.len       = status.collision.Length;
        // The callback is optional. The effects are created and positioned whether or not it is
        // given.
        if (null != success)
        {
            success(result.ToArray());
        }

        yield break;
    }

    /// <summary>
    /// damageLabelの生成
    /// </summary>
    private DamageCountLabel CreateDCLabel(UIPanel parentPanel) {
        // Created inactive under the panel; the caller is expected to activate it.
        var obj = Instantiate(container.dcLabelPrefab);
        obj.cachedGameObject.SetActive(false);
        obj.cachedTransform.parent = parentPanel.cachedTransform;
        obj.cachedTransform.localScale = Vector3.one;
        // Draws 10 queues above the panel's start, so labels sit above the sprites from
        // CreateDCSprite and the strings from CreateTextureString, which both use the panel's
        // start queue.
        obj.startRenderQueue = parentPanel.startingRenderQueue + 10;
        return obj;
    }
    /// <summary>
    /// UIDCスプライトの生成
    /// </summary>
    private UISprite CreateDCSprite(UIPanel parentPanel) {
        var obj = Instantiate(container.dcSpritePrefab);
        obj.cachedGameObject.SetActive(false);
        obj.cachedTransform.parent = parentPanel.cachedTransform;
        obj.cachedTransform.localScale = Vector3.one;
        // Sets the queue on the sprite's material, not on the widget.
        obj.material.renderQueue = parentPanel.startingRenderQueue;
        return obj;
    }
    /// <summary>
    /// TextureStringの生成
    /// </summary>
    private TextureString CreateTextureString(UIPanel parentPanel) {
        // Built from an empty GameObject with TextureString and UITexture attached, not from a
        // prefab, so the layer is copied from the panel.
        var obj = new GameObject("TextureString", typeof(TextureString), typeof(UITexture)).GetComponent<TextureString>();
        obj.cachedGameObject.SetActive(false);
        obj.cachedGameObject.layer = parentPanel.cachedGameObject.layer;
        obj.cachedTransform.parent = parentPanel.cachedTransform;
        obj.cachedTransform.localScale = Vector3.one;
        obj.renderQueue = parentPanel.startingRenderQueue;
        return obj;
    }
    /// <summary>
    /// Stampのボックスを生成（無視）
    /// </summary>
    private UITexture CreateStampFrame() {
        var tag = CreateUITexture(container.panelRoot, false);
        tag.cachedGameObject.layer = viewLayer;
        // With a bottom pivot, the widget's position marks its bottom edge.
        tag.pivot = UIWidget.Pivot.Bottom;
        return tag;
    }
    /// <summary>
    /// 再生映像の出力
    /// </summary>
    private CriMovieViewer CreateCRIMovieView()
    {
        // The viewer is not parented here. Its starting render queue follows the wipe, and its
        // layer follows the main panel.
        var obj = new GameObject("movie", typeof(CriMovieViewer)).GetComponent<CriMovieViewer>() ;
        obj.startingRenderQueue = wipe.startRenderQueue;
        obj.cacheObj.layer = container.panel.cachedGameObject.layer;
        return obj;
    }

    /// <summary>
    /// カットインの生成
    /// </summary>
    private CutInLabel CreateCutInLabel()
    {
        var obj = Instantiate(container.cutinLabelPrefab);
        // Reset under the HUD root and enabled at once, unlike most factories here, which return
        // objects inactive.
        obj.transform.SetTransIdentity(container.panelHudRoot);
        obj.enabled = true;
        return obj;
    }
    /// <summary>
    /// HpBarの生成
    /// </summary>
    private HpBar CreateHpBar(HpBar prefab) {
        // Overload that uses the main panel's transform as the parent.
        return CreateHpBar(prefab, container.panel.cachedTransform);
    }
    /// <summary>
    /// HpBarの生成
    /// </summary>
    private HpBar CreateHpBar(HpBar prefab, Transform parent) {
        // The parameter is reused to hold the new instance, so the prefab itself is never changed.
        // Init runs after parenting and before the layer change, and the bar is returned inactive.
        prefab = Instantiate(prefab);
        prefab.cachedTransform.SetTransIdentity(parent);
        prefab.Init();
        prefab.cachedGameObject.SetLayerRecursively(viewLayer);
        prefab.cachedGameObject.SetActive(false);
        return prefab;
    }
    /// <summary>
    /// BuffIconの生成
    /// </summary>
    private BattleBuffIcon CreateBuffIcon(BattleBuffIcon prefab, Transform parent, Vector3 offset) {
        prefab = Instantiate(prefab);
        prefab.cachedTransform.SetTransIdentity(parent);
        // The offset is added after the identity reset, so it is measured from the parent's
        // origin.
        prefab.cachedTransform.localPosition += offset;
        prefab.Init();
        prefab.cachedGameObject.SetLayerRecursively(viewLayer);
        prefab.cachedGameObject.SetActive(false);
        return prefab;
    }
    /// <summary>
    /// BattleParticlの生成
    /// </summary>
    private BattleParticle CreateParticle(UIPanel panel, int renderQueue) {
        // Built from an empty GameObject, so the layer comes from the panel. The texture is left
        // for the caller or for the two wrappers below.
        var obj = new GameObject("particle", typeof(BattleParticle)).GetComponent<BattleParticle>();
        obj.cachedTransform.SetTransIdentity(panel.cachedTransform);
        obj.cachedGameObject.layer = panel.cachedGameObject.layer;
        obj.renderQueue = renderQueue;
        return obj;
    }
    /// <summary>
    /// ComboSphere用特殊パーティクルの生成
    /// </summary>
    private BattleParticle CreateComboSphereParticle(UIPanel panel, int renderQueue) {
        var obj = CreateParticle(panel, renderQueue);
        obj.SetTexture(container.comboSphereTexture);
        return obj;
    }
    /// <summary>
    /// ドロップカード用特殊パーティクルの生成
    /// </summary>
    private BattleParticle CreateCardParticle(UIPanel panel, int renderQueue) {
        var obj = CreateParticle(panel, renderQueue);
        obj.SetTexture(container.cardDropTexture);
        return obj;
    }

    /// <summary>
    /// ドロップカードの生成
    /// </summary>
    private BattleItemCard CreateItemCard(CharacterUnit unit) {
        // The sprite goes under the HUD-under root. Its particle is made lazily through the
        // factory lambda, 50 queues below the HUD-under panel.
        var sprite = CreateCommonUISprite(container.panelHudUnderRoot);
        var card = new BattleItemCard();
        card.SetResource(sprite, null, null,
            () => CreateCardParticle(container.panelHudUnder, renderQueue_hudUnderPanel - 50));
        card.SetUp();
        // The callback raises dropCount and shows it with two digits at least, so 7 shows as "07"
        // and 123 as "123".
        card.SetParam(() => {
            ++dropCount;
            container.dropLabel.text = dropCount.ToString("D2");
        });
        card.mapPosition = unit.mapPosition;
        sprite.cachedGameObject.SetActive(true);
        sprite.depth = -40;
        // Rarity is clamped to 1..99 and used directly as the index into dropIconList, so index 0
        // is never read. dropRares is indexed by rank - 1.
        var rank = Mathf.Clamp(unit.dropCardRarity, 1, 99);
        sprite.spriteName = GameConfig.dropIconList[rank];
        // The floor, unit index and rarity tallies are recorded when the card is created, not when
        // the drop callback fires.
        dropsFloor.Add(mapManager.mapIndex);
        drops.Add(unit.wIndex);
        dropRares[rank - 1]++;
        sprite.MakePixelPerfect();
        cards.Add(card);
        return card;
    }
    /// <summary>
    /// PolyLineの生成
    /// </summary>
    private PolyLine CreatePolyLine() {
        var polyLine = Instantiate(container.polyLinePrefab);
        polyLine.cacheTransform.SetTransIdentity(container.panel.cachedTransform);
        polyLine.renderQueue = renderQueue_centerPanel;
        // Starts as a red arrow with both end points at the origin and zero sizes, so the caller
        // must set the real points.
        polyLine.SetArrow(PolyLine.ArrowType.Red, Vector2.zero, Vector2.zero, 0.0f, 0.0f);
        return polyLine;
    }
    /// <summary>
    /// ConnectLineの生成
    /// </summary>
    private ConnectLine CreateConnectLine(Vector2 start, Transform parent, float widthScale, int renderQueue) {
        var connect = Instantiate(container.connectLinePrefab);
        connect.cacheTransform.SetTransIdentity(parent);
        // Multiplies the prefab's widths, so a start width of 4 with widthScale 0.5 becomes 2.
        connect.startWidth *= widthScale;
        connect.endWidth *= widthScale;
        connect.renderQueue = renderQueue;
        connect.SetStartPosition(start);
        return connect;
    }

    /// <summary>
    /// エフェクトスプライトの生成
    /// </summary>
    private SpriteEffectController CreateEffect(string EffectName, Transform parent, int baseOrderQueue, Vector3 startP, bool active) {
        // Returns null when esc has no effect for the name, and EffectSetup is then skipped.
        // CreateUXEffect below works the same way through CreateSyncEffect.
        var effect = esc.CreateEffect(EffectName);
        if (!effect) {
            return null;
        }
        EffectSetup(effect, parent, baseOrderQueue, startP, active);
        return effect;
    }
    /// <summary>
    /// SyncEffectの生成
    /// </summary>
    private SpriteEffectController CreateUXEffect(string EffectName, Transform parent, int baseOrderQueue, Vector3 startP, bool active) {
        var effect = esc.CreateSyncEffect(EffectName);
        if (!effect) {
            return null;
        }
        EffectSetup(effect, parent, baseOrderQueue, startP, active);
        return effect;
    }
    /// <summary>
    /// エフェクトスプライトの生成
    /// </summary>
    private SpriteEffectController CreateExItemEffect(string EffectName, bool isHud) {
        // A null or empty name returns null before esc is asked. Both roots use the top panel
        // queue, a zero position and an active state.
        if (string.IsNullOrEmpty(EffectName)) {
            return null;
        }
        var effect = esc.CreateExItemEffect(EffectName);
        if (!effect) {
            return null;
        }
        if (isHud) {
            EffectSetup(effect, container.panelHudUnderRoot, renderQueue_topPanel, Vector3.zero, true);
        } else {
            EffectSetup(effect, container.panelCenterRoot, renderQueue_topPanel, Vector3.zero, true);
        }
        return effect;
    }
    /// <summary>
    /// エフェクトの基礎セットアップ
    /// </summary>
    private void EffectSetup(SpriteEffectController effect, Transform parent, int baseOrderQueue, Vector3 startP, bool active) {
        // The parent is set before localPosition, so startP is read in the parent's space. The
        // scale is reset to one, since reparenting may have changed it.
        effect.cachedTransform.parent = parent;
        effect.cachedTransform.localPosition = startP;
        effect.cachedTransform.localScale = Vector3.one;
        effect.SetLayer(viewLayer);
        effect.SetRenderQueue(baseOrderQueue);
        effect.SetActive(active);
    }
    ////////////////////////////////////////////////////////////
    #region HUDエフェクトの生成
    /// <summary>
    /// 連撃エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateChainHitEffect() {
        // The HUD effects in this region come from the sync factory under the HUD-under root.
        // Those passed false start hidden for the caller to show, and those given
        // centerTopScreenOffset start at that offset.
        return CreateUXEffect("sys_0091_rengeki_chou", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, true);
    }
    /// <summary>
    /// スタートエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateStartEffect() {
        // The start sound plays when the effect is created, even though the effect itself is
        // returned hidden.
        audioMng.SEPlay("SE_93_mission_start", ed.getSEVolume, false);
        return CreateUXEffect("sys_0100_kaishi", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
    }
    /// <summary>
    /// クリアエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateClearEffect() {
        return CreateUXEffect("sys_0101_tassei", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
    }
    /// <summary>
    /// 失敗エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateFailedEffect() {
        return CreateUXEffect("sys_0102_sippai", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
    }
    /// <summary>
    /// 勝利エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateVictoryEffect() {
        return CreateUXEffect("sys_0103_win", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
    }
    /// <summary>
    /// 敗北エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateDefeatEffect() {
        return CreateUXEffect("sys_0104_lose", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
    }
    /// <summary>
    /// 勝利エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateVictoryEffect_League() {
        return CreateUXEffect("sys_0103_win_ninkai", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
    }
    /// <summary>
    /// 敗北エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateDefeatEffect_League() {
        return CreateUXEffect("sys_0104_lose_ninkai", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
    }
    /// <summary>
    /// ボスエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateBossEffect() {
        // As with the start effect, the boss sound plays at creation time.
        audioMng.SE_UI_play(AudioManager.SE_Type.SE_BOSS_AWAKE_AUDIO, ed.getSEVolume, false);
        return CreateUXEffect("sys_0105_boss_toujyou", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
    }
    /// <summary>
    /// 最後のボスエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateLastBossEffect() {
        return CreateUXEffect("sys_0106_sinobi_lastboss", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
    }
    /// <summary>
    /// ブーストエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateBoostGetEffect() {
        return CreateUXEffect("sys_0107_boostget", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
    }
    /// <summary>
    /// ボーナスエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateBonusEffect() {
        return CreateUXEffect("sys_0108_raremap_chance", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
    }
    /// <summary>
    /// バベルスタートエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateTowerStart() {
        return CreateUXEffect("sys_0109_sinobi_start", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
    }
    /// <summary>
    /// 追撃エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateFollowEffect() {
        return CreateUXEffect("sys_0110_tuigeki", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, true);
    }
    /// <summary>
    /// 引き分けエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateEvenEffect() {
        return CreateUXEffect("sys_0111_draw", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
    }
    private SpriteEffectController CreateRemainEvenEffect() {
        return CreateUXEffect("sys_0111_draw_remain", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
    }
    /// <summary>
    /// 戦闘開始エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateBattleStartEffect() {
        // Plays the same mission-start sound as CreateStartEffect.
        audioMng.SEPlay("SE_93_mission_start", ed.getSEVolume, false);
        return CreateUXEffect("sys_0112_sentou_kaishi", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
    }
    /// <summary>
    /// 友情エフェクトの生成（通知無し）
    /// </summary>
    private SpriteEffectController CreateConnectUIEffect() {
        // Plays right away and destroys itself when playback ends, so the returned reference may
        // point to a destroyed object later.
        var ef = CreateUXEffect("sys_0113_kyoumei_moji", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, true);
        ef.PlayEffect();
        ef.SetPlayEndDestroy(true);
        return ef;
    }
    /// <summary>
    /// ステージ縮小アラートの生成
    /// </summary>
    private SpriteEffectController CreateShrinkAlertEffect() {
        // Sits on the HUD root, 1000 queues above the unit panel. The countdown below uses the
        // same placement.
        return CreateUXEffect("sys_0114_jiantanshuku", container.panelHudRoot, renderQueue_unitPanel + 1000, Vector3.zero, true);
    }
    /// <summary>
    /// ウェーブ終了カウントダウンの生成
    /// </summary>
    private SpriteEffectController CreateCountDownEffect() {
        return CreateUXEffect("sys_0115_count_ninkai", container.panelHudRoot, renderQueue_unitPanel + 1000, Vector3.zero, true);
    }
    #endregion
    /// <summary>
    /// カーソルエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateCursorEffect() {
        // The cursor is created hidden at the origin of the centre root.
        return CreateEffect("sys_0003_cursor", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, false);
    }
    /// <summary>
    /// ユニットエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateSmokeEffect() {
        // Vector3.back * 3 is (0, 0, -3), a small z shift from the parent.
        return CreateEffect("sys_0007_kemuri", container.panelCenterRoot, renderQueue_centerPanel, Vector3.back * 3.0f, true);
    }
    /// <summary>
    /// 煙エフェクトの生成（友情）
    /// </summary>
    private SpriteEffectController CreateSmokeEffect_League()
    {
        return CreateEffect("sys_0131_kemuri_ninkai", container.panelCenterRoot, renderQueue_centerPanel, Vector3.back * 3.0f, true);
    }
    /// <summary>
    /// 変身エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateTransEndEffect()
    {
        return CreateEffect("sys_0041_down", container.panelCenterRoot, renderQueue_centerPanel, Vector3.back, true);
    }
    /// <summary>
    /// みじん隠れ時の黒画像エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateRemoveShadowEffect(Transform parent)
    {
        // Unlike the smoke effects above, this one goes under a caller-given parent.
        return CreateEffect("sys_0012_kemuri_b", parent, renderQueue_centerPanel, Vector3.back * 3.0f, true);
    }
    /// <summary>
    /// ユニットの影エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateShadowEffect(Transform parent) {
        // Draws two queues above the background panel, under the caller's transform.
        return CreateEffect("sys_0008_shadow", parent, renderQueue_bgPanel + 2, Vector3.back, true);
    }

    /// <summary>
    /// ユニットの影エフェクトの生成(ロビー)
    /// </summary>
    private SpriteEffectController CreateShadowEffect_LHost() {
        // Both lobby markers use the shadow's queue but sit under the centre root instead of a
        // unit transform.
        return CreateEffect("sys_0025_ally_marker", container.panelCenterRoot, renderQueue_bgPanel + 2, Vector3.back, true);
    }
    /// <summary>
    /// ユニットの影エフェクトの生成(ロビー)
    /// </summary>
    private SpriteEffectController CreateShadowEffect_LGuest() {
        return CreateEffect("sys_0026_enemy_marker", container.panelCenterRoot, renderQueue_bgPanel + 2, Vector3.back, true);
    }
    /// <summary>
    /// アイコン無しカットインの生成
    /// </summary>
    private SpriteEffectController CreateNoIconCutInEffect() {
        // The cut-ins in this group start hidden at (0, 0, -10) under the HUD-under root. They
        // differ only by effect name.
        return CreateEffect("Cutin_5", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.forward * -10, false);
    }
    /// <summary>
    /// 必殺カットインの生成
    /// </summary>
    private SpriteEffectController CreateCutInEffect() {
        return CreateEffect("Cutin_1", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.forward * -10, false);
    }
    /// <summary>
    /// レアアビリティカットインの生成
    /// </summary>
    private SpriteEffectController CreateRareCutInEffect() {
        return CreateEffect("cutin_3", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.forward * -10, false);
    }
    /// <summary>
    /// 秘奥義オーラ使用カットインの生成
    /// </summary>
    private SpriteEffectController CreateSecretNormalCutInEffect() {
        return CreateEffect("cutin_4", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.forward * -10, false);
    }
    /// <summary>
    /// 秘奥義カットインの生成
    /// </summary>
    private SpriteEffectController CreateSecretCutInEffect() {
        return CreateEffect("Cutin_2", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.forward * -10, false);
    }
    #region ChainEffect...CHそのものにかかわる演出
    /// <summary>
    /// 連携エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateChainEffect() {
        // Both chain effects start hidden at centerTopScreenOffset on the centre root.
        return CreateEffect("sys_0084_renkei_hatudou", container.panelCenterRoot, renderQueue_centerPanel, centerTopScreenOffset, false);
    }
    /// <summary>
    /// 連携エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateChainEnemyEffect() {
        return CreateEffect("sys_0085_renkei_hatudou", container.panelCenterRoot, renderQueue_centerPanel, centerTopScreenOffset, false);
    }
    #endregion
    #region battle...味方が出す演出関係
    /// <summary>
    /// チェンジエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateChangeEffect() {
        // Vector3.forward * -10 gives z = -10. The chakra sign below uses +10.
        return CreateEffect("sys_0092_koutai", container.panelCenterRoot, renderQueue_centerPanel, Vector3.forward * -10, true);
    }
    /// <summary>
    /// サインエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateChakraSignEffect() {
        return CreateEffect("sys_0094_chakra_standby", container.panelCenterRoot, renderQueue_centerPanel, Vector3.forward * 10, true);
    }
    /// <summary>
    /// ヘルパー根絶エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateNoSupportFieldEffect()
    {
        return CreateEffect("sys_0080_aka", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, false);
    }

    /// <summary>
    /// ヘルパー展開エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateSupportFieldEffect() {
        return CreateEffect("sys_0081_ao", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, false);
    }
    /// <summary>
    /// 連携エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateChainLinkEffect() {
        return CreateEffect("sys_0083_renkei_ao", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
    }
    /// <summary>
    /// 連携用カットインの生成
    /// </summary>
    private SpriteEffectController CreateChainCutInEffect(bool countFirst) {
        // countFirst selects "chain_cutin_2"; otherwise "chain_cutin_3" is used.
        string name = countFirst ? "chain_cutin_2" : "chain_cutin_3";
        return CreateEffect(name, container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, true);
    }
    /// <summary>
    /// 友情コンボカットインの生成
    /// </summary>
    private SpriteEffectController CreateConnectCutInEffect()
    {
        // Goes under the HUD-under root but draws in the unit panel's queue.
        return CreateEffect("kyoumei_cutin", container.panelHudUnderRoot, renderQueue_unitPanel, Vector3.zero, true);
    }
    /// <summary>
    /// 回復ゲージエフェクトの生成（ワンダーフォーゲル用）
    /// </summary>
    private SpriteEffectController CreateHealBarEffect() {
        return CreateEffect("sys_0011_recovery_gauge", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, true);
    }
    /// <summary>
    /// アイテム使用エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateItemEmitEffect(BattleItemManager.PotionType type) {
        var name = BattleItemManager.GetEmitEffectName(type);
        // A null or empty name from the item manager gives null without calling CreateEffect. The
        // three item factories below follow the same pattern.
        return !string.IsNullOrEmpty(name) ? CreateEffect(name, container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true) : null;
    }
    /// <summary>
    ///  アイテム装着エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateItemMountEffect(BattleItemManager.PotionType type) {
        var name = BattleItemManager.GetMountEffectName(type);
        return !string.IsNullOrEmpty(name) ? CreateEffect(name, container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true) : null;
    }
    /// <summary>
    ///  アイテムレベルアップエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateItemLevelUpEffect(BattleItemManager.PotionType type)
    {
        var name = BattleItemManager.GetLevelUpEffectName(type);
        return !string.IsNullOrEmpty(name) ? CreateEffect(name, container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true) : null;
    }
    /// <summary>
    ///  アイテム使用エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateItemUseEffect(BattleItemManager.PotionType type)
    {
        var name = BattleItemManager.GetUseEffectName(type);
        return !string.IsNullOrEmpty(name) ? CreateEffect(name, container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true) : null;
    }
    /// <summary>
    /// 回復エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateHealCharaEffect() {
        return CreateEffect("sys_0010_recovery_chara", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
    }

    /// <summary>
    /// Picks the effect name from the level and whether the target is chakra, attaches it to the
    /// unit, then sets it to destroy itself when done and plays it.
    /// </summary>
    private void PlayHealCharaEffect(CharacterUnit unit, GameUtility.ItemLevelType level, bool isChakra) {
        string name;
        switch (level) {
            // Any level not listed shares the Normal names.
            case GameUtility.ItemLevelType.Normal: default: name = isChakra ? "sys_0014_recovery_chakra" : "sys_0010_recovery_chara"; break;
            case GameUtility.ItemLevelType.Rare: name = isChakra ? "sys_0115_recovery_chakra" : "sys_0111_recovery_chara"; break;
            case GameUtility.ItemLevelType.SRare: name = isChakra ? "sys_0116_recovery_chakra": "sys_0112_recovery_chara"; break;
        }
        var ef = CreateEffect(name, container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
        unit.AttachHealEffectFakeTrans(ef);
        ef.SetPlayEndDestroy(true);
        ef.PlayEffect();
    }
    /// <summary>
    /// 召還エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateMountEffect(CharacterUnit unit, Transform trans) {
        // Boss parts get no mount effect, and null is returned.
        if (unit.isBossParts) {
            return null;
        }
        return CreateEffect("sys_0018_mob_append", trans, renderQueue_centerPanel, Vector3.forward * -10, true);
    }
    /// <summary>
    /// 戦闘開始時の瞬間移動エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateTeleportEffect() {
        return CreateEffect("sys_0019_mob_teleport", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
    }
    /// <summary>
    /// 連携中の瞬間表示エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateChainTeleportEffect() {
        // Uses the same effect name and placement as CreateTeleportEffect.
        return CreateEffect("sys_0019_mob_teleport", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
    }
    /// <summary>
    /// 生贄エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateScapeGoatEffect(Transform trans) {
        var obj = CreateEffect("sys_0006_kawarimi", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
        // The effect is parented to the centre root first, then moved to the target's world
        // position. The target's localScale is copied as is, not its world scale.
        obj.cachedTransform.position = trans.position;
        obj.cachedTransform.localScale = trans.localScale;
        return obj;
    }
    /// <summary>
    /// 墨エフェクトの生成
    /// </summary>
    public SumiLine CreateSumiLine(Transform trans, bool isFlipX = false) {
        // Reuses a line from SumiLine.Get when one is available and instantiates the prefab
        // otherwise.
        var tl = SumiLine.Get();
        if (tl == null) {
            tl = Instantiate(container.sumiLinePrefab);
        }
        tl.cacheTransform.SetTransIdentity(container.panel.cachedTransform);
        // Uses a fixed queue of 3010 instead of one of the panel-based values.
        tl.renderQueue = 3010;
        tl.cacheTransform.position = trans.position;
        // The line is placed at the target's world position, then lifted 100 local units.
        tl.cacheTransform.localPosition += Vector3.up * 100.0f;
        // A negative x scale mirrors the line when isFlipX is set.
        tl.cacheTransform.localScale = new Vector3(isFlipX ? -1.0f : 1.0f, 1.0f, 1.0f);
        return tl;
    }
    /// <summary>
    /// 墨エフェクトの座標を計算して返す
    /// </summary>
    public Vector3 GetSumiMapPosition(CharacterUnit unit) {
        // The head position is scaled by half the screen height and converted in place by
        // screenMng. The unit then inverts it into map space, and FlipY is applied.
        var pos = unit.HeadPosition * ScreenHeight * 0.5f;
        screenMng.FollowConvertToPoint(ref pos);
        return unit.InvertMapPosition(pos).FlipY();
    }
    /// <summary>
    /// ターン開始時のエフェクトの生成
    /// </summary>
    private SpriteEffectController TurnStartEffect(Transform parent) {
        var ef = CreateEffect("sys_0093_chakra_recovery", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
        // Created under the centre root, then reset against the given parent with
        // SetTransFakeIdentity. After that, z is shifted by -10.
        ef.cachedTransform.SetTransFakeIdentity(parent);
        ef.cachedTransform.localPosition += Vector3.back * 10.0f;
        return ef;
    }
    /// <summary>
    /// 必殺発動待機エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateStandBySkillEffect() {
        return CreateEffect("sys_0070_jyutu_standby", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
    }
    /// <summary>
    /// 秘奥義発動待機エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateStandBySecretEffect() {
        return CreateEffect("sys_0071_ougi_standby", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
    }
    /// <summary>
    /// レアアビリティ発動待機エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateStandByRareEffect() {
        return CreateEffect("sys_0097_rare_effect", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
    }

    /// <summary>
    /// 限界突破演出の生成
    /// </summary>
    private SpriteEffectController CreateExtremeUnitEffect()
    {
        return CreateEffect("sys_0133_ren_effect2", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
    }

    /// <summary>
    /// 出撃時のエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateSortiePressEffect() {
        // Starts 320 units below the HUD-under root's origin.
        return CreateEffect("sys_0098_sinobi_shutugeki", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.down * 320.0f, true);
    }
    /// <summary>
    /// ブーストゲットエフェクトの生成
    /// </summary>
    private SpriteEffectController CreateTowerBoostEffect() {
        var ef = CreateEffect("sys_0099_sinobi_boost", container.panelHudUnderRoot, renderQueue_hudUnderPanel - 60, Vector3.up * 505.0f, true);
        // Setting Transform.parent keeps the world position, so the saved local position (0, 505,
        // 0) is written back to keep the same offset under topRoot.
        var prePos = ef.cachedTransform.localPosition;
        ef.cachedTransform.parent = container.topRoot;
        ef.cachedTransform.localPosition = prePos;
        return ef;
    }

    /// <summary>
    /// 必殺発動エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateStartSkillEffect() {
        return CreateEffect("sys_0072_jyutu_hatudou", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
    }

    /// <summary>
    /// 秘奥義発動エフェクトの生成
    /// </summary>
    private SpriteEffectController CreateStartSecretEffect() {
        return CreateEffect("sys_0073_ougi_hatsdou", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
    }
    /// <summary>
    /// 必殺発動菅制約エフェクトの生成
    /// </summary>
    private SpriteEffectController CreatePlateSkillMaxEffect()
    {
        // Both plate-max effects use the HUD root at 1000 queues above the unit panel. The plain
        // plate effects below use the HUD panel queue.
        return CreateEffect("sys_0118_chakramax", container.panelHudRoot, renderQueue_unitPanel + 1000, Vector3.zero, true);
    }
    /// <summary>
    /// 秘奥義発動菅制約エフェクトの生成
    /// </summary>
    private SpriteEffectController CreatePlateSecretMaxEffect()
    {
        return CreateEffect("sys_0119_chakramax_ougi", container.panelHudRoot, renderQueue_unitPanel + 1000, Vector3.zero, true);
    }
    /// <summary>
    /// 必殺発動菅エフェクトの生成
    /// </summary>
    private SpriteEffectController CreatePlateSkillEffect() {
        return CreateEffect("sys_0108_ninjutsu", container.panelHudRoot, renderQueue_hudPanel, Vector3.zero, true);
    }

    /// <summary>
    /// 秘奥義発動菅エフェクトの生成
    /// </summary>
    private SpriteEffectController CreatePlateSecretEffect() {
        return CreateEffect("sys_0109_ougi", container.panelHudRoot, renderQueue_hudPanel, Vector3.zero, true);
    }
    #endregion
}
