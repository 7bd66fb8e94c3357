/*
 * Story playback timer. Play stores a callback and starts at frame 0; each Update counts one
 * frame, and on reaching totalFrame it stops and calls the callback. SetStoryAtlas gives child
 * sprites that have no atlas the story atlas.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoryDataList : MonoBehaviour
{
    public int id;

    /// <summary>
    /// 元のリストが破棄されても残る複製を作る
    /// </summary>
    public StoryDataList Clone()
    {
        return Instantiate(this);
    }

    /// <summary>再生する長さ (フレーム)</summary>
    public int totalFrame;

    private int frame = -1;
    private System.Action onEnd;

    /// <summary>
    /// 画像の決まっていないスプライトにもストーリーのアトラスを使わせる
    /// </summary>
    public void SetStoryAtlas(UIAtlas atlas)
    {
        foreach (StoryDataSprite sd in GetComponentsInChildren<StoryDataSprite>(true))
        {
            if (sd.atlas == null) sd.atlas = atlas;
        }
    }

    /// <summary>
    /// 最初から再生し、最後まで進んだら onEnd を呼ぶ
    /// </summary>
    public void Play(System.Action onEnd)
    {
        this.onEnd = onEnd;
        frame = 0;
    }

    public bool IsPlaying()
    {
        return frame >= 0;
    }

    void Update()
    {
        // Example: with totalFrame 3, playback ends on the third Update after Play; a frame of -1
        // means stopped.
        if (frame < 0 || ++frame < totalFrame) return;
        frame = -1;
        onEnd();
    }
}
