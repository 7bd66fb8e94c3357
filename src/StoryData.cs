/*
 * Holds the serialized story setup: a component with default atlas, font and size, the list of
 * story entries, default keyframe data, and named colour, text-speed, position and scale presets.
 * Static helpers build the fixed resource, asset and bundle paths that the story loader combines.
 * StoryDefaultDataList groups keyframe tracks by a type string behind a string indexer.
 * StoryDefaultParam stores one track as four parallel lists: time, value, in tangent and out
 * tangent.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class StoryList : MonoBehaviour 
{
    // default値
    public UIAtlas defaultAtlas;
    public Font defaultFont;
    public int defaultFontSize;

    // stroyData本体
    public List<StoryDataList> storyDataList = new List<StoryDataList>();

    // storyDefaultData本体
    public List<StoryDefaultDataList> storyDefaultData = new List<StoryDefaultDataList>();
    
    // Color遷移リスト
    [Serializable]
    public class ColorList
    {
        public string key;
        public Color color;
    }

    /// <summary>
    /// Nothing in this class keeps keys unique across entries.
    /// </summary>
    public List<ColorList> colorList = new List<ColorList>();
    
    // TextSpeed遷移リスト
    [Serializable]
    public class TextSpeedList
    {
        public string key;
        public int speed;
    }
    
    public List<TextSpeedList> textSpeedList = new List<TextSpeedList>();
    
    // Position遷移リスト
    [Serializable]
    public class PositionList
    {
        public string key;
        public float x;
        public float y;
    }
    
    /// <summary>
    /// PositionList is reused for both position and scale presets, so a scale entry keeps its x and
    /// y factors in the same fields.
    /// </summary>
    public List<PositionList> defaultPosition = new List<PositionList>();
    
    // Scale遷移リスト
    public List<PositionList> defaultScale = new List<PositionList>();
    
    // ファイルのあるパスを返します
    public static string GetResourcesPath()
    {
        // A project-relative source folder, unlike GetAssetPath, which is relative to a Resources
        // folder.
        return "Assets/SourceResources/Story/";
    }

    // リソースディレクトリを返します
    public static string GetAssetPath()
    {
        return "Prefabs/Story/";
    }
    
    // 書き出すパスを返します
    public static string GetAssetDir()
    {
        // Gives "Assets/Resources/Prefabs/Story/". StoryManager.AddStory passes the same relative
        // part to Resources.Load, so changing GetAssetPath moves both.
        return "Assets/Resources/" + GetAssetPath();
    }
    
    public static string GetAssetBinDir()
    {
        return "Prefabs/Story/&StoryBin/";
    }

    public static string GetBundlePath(uint _story_id)
    {
      // For story id 12 this yields "story/mission_story_12.prefab". GetBundleName gives the same
      // name without the folder prefix.
      return string.Format("story/mission_story_{0}.prefab", _story_id);
   }

    public static string GetBundleName(uint _story_id)
    {
      return string.Format("mission_story_{0}.prefab", _story_id);
   }

    public static string GetPrefixList()
    {
        // StoryManager.AddStory appends this to GetAssetPath, so the prefab it loads is
        // Prefabs/Story/Storys.
        return "Storys";
    }

    /*--------------------------------------------------------*/
    /* データクローン
    /*
    /* @param	なし
    /* @return	複製した自身を返す
    /*--------------------------------------------------------*/
    public List<StoryDataList> Clone()
    {
        // Builds a new list in the same order, filled with each entry's own Clone result. An empty
        // storyDataList yields an empty list.
        List<StoryDataList> list = new List<StoryDataList>();
        for (int i = 0; i < this.storyDataList.Count; ++i)
        {
            list.Add(this.storyDataList[i].Clone());
        }
        return list;
    }
}

[Serializable]
public class StoryDefaultDataList
{
    public string name = string.Empty;

    public string type = string.Empty;
    
    [Serializable]
    public class DefaultParam
    {
        public string type = string.Empty;
        /// <summary>
        /// Pairs a type string with the keyframe tracks stored under it.
        /// </summary>
        public List<StoryDefaultParam> param = new List<StoryDefaultParam>();
    }

    public List<DefaultParam> m_defaultDataParam = new List<DefaultParam>();

    public List<StoryDefaultParam> this[string key]
    {
        get {
            // Linear search that returns the first group whose type equals key, or null when none
            // matches, so callers with unknown keys need a null check.
            for (int i = 0; i < m_defaultDataParam.Count; ++i)
            {
                if(m_defaultDataParam[i].type == key)
                {
                    return m_defaultDataParam[i].param;
                }
            }
            return null;
        }
        set {
            // Adds a group only when no group already has this type. Assigning to an existing key
            // leaves that group's list as it was.
            for (int i = 0; i < m_defaultDataParam.Count; ++i)
            {
                if(m_defaultDataParam[i].type == key)
                {
                    return;
                }
            }
            // The assigned list is stored by reference, so later changes to it show through the
            // indexer.
            DefaultParam d = new DefaultParam();
            d.type = key;
            d.param = value;
            m_defaultDataParam.Add(d);
        }
    }
}

[Serializable]
public class StoryDefaultParam
{
	public string		type;
	
	/// <summary>
	/// The time, value and tangent lists are parallel: index i of each describes the same key. The
	/// constructors, Add and Clear keep their counts equal.
	/// </summary>
	public List<int>	m_time;
	
	public List<float>	m_param;
	
	public List<float>	m_inTangent;
	
	public List<float>	m_outTangent;

    /// <summary>
    /// Starts with one key at time 0 whose value and tangents are all 0, so Length is 1, not 0.
    /// </summary>
    public StoryDefaultParam()
    {
        List<int> list = new List<int>();
        list.Add(0);

        m_time = list;
        
        List<float> param = new List<float>();
        param.Add(0);

        m_param = param;
        
        param = new List<float>();
        param.Add(0);

        m_inTangent = param;
        
        param = new List<float>();
        param.Add(0);

        m_outTangent = param;
    }
    
    /// <summary>
    /// Same single-key start as the default constructor, then overwrites that key. For (30, 1.5f)
    /// the track is one key at time 30 with value 1.5 and flat tangents.
    /// </summary>
    public StoryDefaultParam(int stime,float sparam)
    {
        List<int> list = new List<int>();
        list.Add(0);

        m_time = list;
        
        List<float> param = new List<float>();
        param.Add(0);

        m_param = param;
        
        param = new List<float>();
        param.Add(0);

        m_inTangent = param;
        
        param = new List<float>();
        param.Add(0);

        m_outTangent = param;

        m_time[0] = stime;
        m_param[0] = sparam;
    }
    
    /// <summary>
    /// Builds a two-key track: the first key from stime and sparam, and a second appended by Add
    /// with zero tangents. (0, 60, 0f, 1f) gives times [0, 60] and values [0, 1].
    /// </summary>
    public StoryDefaultParam(int stime,int etime,float sparam,float eparam)
    {
        List<int> list = new List<int>();
        list.Add(0);

        m_time = list;
        
        List<float> param = new List<float>();
        param.Add(0);

        m_param = param;
        
        param = new List<float>();
        param.Add(0);

        m_inTangent = param;
        
        param = new List<float>();
        param.Add(0);

        m_outTangent = param;

        m_time[0] = stime;
        m_param[0] = sparam;
        Add(etime,eparam);
    }
    
    /// <summary>
    /// Appends at the end without sorting or checking for a duplicate time, so keys keep the order
    /// of the calls.
    /// </summary>
    public void Add(int time, float param)
    {
        m_time.Add(time);
        m_param.Add(param);

        m_inTangent.Add(0);
        m_outTangent.Add(0);
    }
    
    public void Add(int time, float param, float inTangent, float outTangent)
    {
        m_time.Add(time);
        m_param.Add(param);
        
        m_inTangent.Add(inTangent);
        m_outTangent.Add(outTangent);

    }
    
    
    /// <summary>
    /// Empties all four lists, leaving Length 0. Unlike after construction, no default key remains.
    /// </summary>
    public void Clear()
    {
        m_time.Clear();
        m_param.Clear();
        m_inTangent.Clear();
        m_outTangent.Clear();
    }
    
    public int Length
    {
        // Counts only m_time, which matches the other lists while they are changed only through
        // this class.
        get { return m_time.Count; }
    }

    /// <summary>
    /// These return the live lists, so edits through the properties change the track itself.
    /// </summary>
    public List<int> time { get { return m_time; } }
    public List<float> param { get { return m_param; } }

    public List<float> inTangent { get { return m_inTangent; } }
    public List<float> outTangent { get { return m_outTangent; } }


}
