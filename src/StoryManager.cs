/*
 * Loads and plays stories as a singleton. StartStory runs a coroutine that calls ConnectOpen,
 * reloads the story atlas and wipes the screen in, with no wipe time when the battle scene is
 * missing or inactive. It then loads the story asset for the id, instantiates it under the common
 * manager's story parent and plays it with StoryEnd as the finish handler. StoryEnd wipes in,
 * marks the story for removal, runs the caller's callback, and wipes out only when the battle
 * scene is active. The next Update destroys the marked story and releases the atlas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 649

public class StoryManager : SingleObject<StoryManager>
{
    /// <summary>
    /// Filled only by AddStory, which replaces the list on each call with at most one cloned entry.
    /// </summary>
    public List<StoryDataList> storyDataList;
    public Transform storyParent;

    /// <summary>
    /// The story instance currently playing. It is set in the load callback and cleared by Update
    /// after the story ends.
    /// </summary>
    protected StoryDataList playStory;
    /// <summary>
    /// DestroyStory copies playStory into this field. A non-null value tells the next Update to
    /// destroy that object.
    /// </summary>
    protected StoryDataList endStory;

    public delegate void FinishCallBack();
    protected StoryManager.FinishCallBack finishCallBack;

    protected UIAtlas atlas = null;
    protected int storyId = -1;
    #region accessor
    public ResourceManager rm { get { return SingleObject<ResourceManager>.instance; } }
    public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
    public AssetBundleResource.ABRManager abrm { get { return SingleObject<AssetBundleResource.ABRManager>.instance; } }
    #endregion
    // Use this for initialization
    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The story is removed here, one frame after StoryEnd's wipe-in callback has marked it,
        // not inside that callback.
        if (endStory != null)
        {
            // Deactivating hides the story at once. DestroyImmediate then removes it in this
            // frame, before CleanAtlas destroys the atlas its sprites were given.
            endStory.gameObject.SetActive(false);
            GameObject.DestroyImmediate(endStory.gameObject);

            // Pairs with LoadAtlas in StartLoad, so each played story loads and frees its own
            // atlas instance.
            this.CleanAtlas();

            playStory = null;
            endStory = null;
        }
    }

    public void AddStory(int _id)
    {
        StoryList list = null;
        // The list is replaced, not appended to, so it holds only the entry for the latest id, or
        // nothing when no entry matches.
        storyDataList = new List<StoryDataList>();

        // Instantiates the Storys prefab found under Prefabs/Story/ in Resources as a temporary
        // object.
        GameObject obj = Instantiate(Resources.Load(StoryList.GetAssetPath() + StoryList.GetPrefixList())) as GameObject;
        if (obj != null)
        {
            if (cm.storyPlayerEvent != null)
            {
                // Puts the temporary copy under the story parent at unit scale and zero offset.
                // The copy is destroyed a few lines below in every case.
                obj.transform.parent = cm.storyPlayerEvent;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
            }

            list = obj.GetComponent<StoryList>();
            playStory = null;
            if (list != null)
            {
                for (int i = 0; i < list.storyDataList.Count; ++i)
                {
                    // Takes the first entry with a matching id and stops, so later entries with
                    // the same id are never copied. The clone is made before the temporary object
                    // is destroyed.
                    if (list.storyDataList[i].id == _id)
                    {
						storyDataList.Add(list.storyDataList[i].Clone());

                        break;
                    }
                }
            }
            GameObject.DestroyImmediate(obj);
        }
    }

    public void StartStory(uint _story_id)
    {
        // Returns at once. Loading and playback continue in the coroutine over later frames.
        this.StartCoroutine(this.StartLoad(_story_id));
    }

    private IEnumerator StartLoad(uint _story_id)
    {
        StoryDataList storyList = null;

        // ConnectClose is called only inside the load callback below, so this stays open until the
        // story asset has been delivered.
        this.cm.ConnectOpen();

        // Frees any atlas left from an earlier story before a new one is loaded into the same
        // field.
        this.CleanAtlas();

        bool waitLoad = false;
        // LoadAtlas already stores the atlas in this.atlas. The callback stores it again and
        // raises the flag that the loop below checks once per frame.
        this.LoadAtlas((UIAtlas asset) => {
            this.atlas = asset;
            waitLoad = true;
        } );

        while(!waitLoad)
        {
            yield return null;
        }

        float wipeTime = 1.0f;

        bool wipeInEnd = false;

        // With no cached battle scene, or one that is not active and enabled, the wipe-in gets a
        // time of 0 instead of one second.
        ManagerPageBase sceneBattle = SceneManager.instance.GetSceneCache(SceneList.SceneBattle);
        if(sceneBattle == null || !sceneBattle.isActiveAndEnabled)
        {
            wipeTime = 0.0f;
        }

        // ディスプレイを暗くする（取得完了まで下がったままなので問題が起きたら演出を削るかスピードを上げる）
        cm.TransitionWipeIn(
            () => {
                wipeInEnd = true;
            },
            wipeTime);

        while (!wipeInEnd)
        {
            yield return null;
        }
        // Waits for the asset-bundle manager's story coroutine for this id. The callback
        // instantiates a copy of the loaded StoryDataList, so the bundle's own object is never
        // played.
        yield return this.StartCoroutine(this.abrm.LoadObfuscatedStoryCoroutine(_story_id, (Transform trans) => {
            this.cm.ConnectClose();
            storyList = trans.gameObject.GetComponent<StoryDataList>();
            playStory = null;
            // If the loaded object has no StoryDataList, playStory stays null and nothing is
            // played, but the wipe-out below still runs.
            if (storyList != null)
            {
                playStory = GameObject.Instantiate(storyList);

                // Includes inactive children. Only sprites with a non-empty sprite name get the
                // new atlas; the others keep whatever atlas they had.
                StoryDataSprite[] sds = playStory.GetComponentsInChildren<StoryDataSprite>(true);
                foreach (StoryDataSprite sd in sds)
                {
                    if (!string.IsNullOrEmpty(sd.spriteName))
                    {
                        sd.atlas = this.atlas;
                    }
                }

                if (cm.storyPlayerEvent != null)
                {
                    Transform storyTransform = playStory.transform;
                    storyTransform.parent = cm.storyPlayerEvent;
                    storyTransform.localScale = Vector3.one;
                    storyTransform.localPosition = Vector3.zero;
                    // Copies the parent's layer onto the story's root object only; child objects
                    // keep their own layers.
                    storyTransform.gameObject.layer = storyTransform.parent.gameObject.layer;
                }
                // The atlas and StoryEnd are handed over here. StoryEnd later runs through the
                // story's Play callback.
                playStory.SetStoryAtlas(this.atlas);
                playStory.Play(this.StoryEnd);
            }
        } ) );

        // 再表示
        cm.TransitionWipeOut(null, 1.0f);
    }
    
    void LoadAtlas(System.Action<UIAtlas> callback)
    {
        // Each call instantiates a new copy of the atlas prefab from the bundle. CleanAtlas
        // destroys it and unloads its material.
        this.StartCoroutine(this.abrm.LoadAssetBundleCoroutine("commontextures/download/storyatlas.prefab",
                                       "storyatlas.prefab",
                                       false,false,true,
                                       (UnityEngine.Object asset) => {
            this.atlas = GameObject.Instantiate(asset as GameObject).GetComponent<UIAtlas>();
            callback(this.atlas);
        }));
    }
    
    void CleanAtlas()
    {
        // Returns early when no atlas is held, so calling it twice, or before any story, does
        // nothing.
        if(this.atlas == null) return;
        
        // The material is unloaded while the atlas object still exists to provide spriteMaterial.
        // Only then is the object destroyed.
        this.rm.UnloadAssetBundleMaterial(this.atlas.spriteMaterial);
        GameObject.Destroy(this.atlas.gameObject);
        
        this.atlas = null;
    }

    public void StartStory(uint _story_id, StoryManager.FinishCallBack callBack)
    {
        // Replaces any callback stored by an earlier StartStory whose story has not finished yet.
        this.finishCallBack = callBack;
        StartStory(_story_id);
    }

    void DestroyStory()
    {
        // Only hands the story over to Update. The object stays alive until the next Update runs.
        this.endStory = this.playStory;
    }

    public bool IsPlayingStory()
    {
        // False when no story has been instantiated, or after Update has cleared it.
        if (this.playStory != null)
        {
            return this.playStory.IsPlaying();
        }
        return false;
    }

    public void StoryEnd()
    {

        // Teardown and the callback run only after a one-second wipe-in has completed.
        cm.TransitionWipeIn(()=>{
            this.DestroyStory();

            if(this.finishCallBack != null) {
                // Cleared before the call, so a later story started without a callback does not run it again.
                StoryManager.FinishCallBack callBack = this.finishCallBack;
                this.finishCallBack = null;
                callBack();
            }

            // The screen is wiped back out only when the battle scene is active; otherwise it
            // stays wiped in.
            ManagerPageBase sceneBattle = SceneManager.instance.GetSceneCache(SceneList.SceneBattle);

            if(null != sceneBattle && sceneBattle.isActiveAndEnabled)
            {
                cm.TransitionWipeOut(null, 1.0f);
            }

        }, 1.0f);
    }
}
