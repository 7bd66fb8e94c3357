/*
 * Keeps sub-mission preset records in a ScriptableObject asset and hands out copies of them.
 * LoadSaveData reads the asset from Resources and returns clones of its entries; when the asset is
 * missing it returns one default preset instead. SetSaveList replaces the asset's list with clones
 * of the given records. SubMissionPresetData is one record of id, condition, comparison and limit
 * values, with a default factory and a Clone.
 */
using UnityEngine;
using System.Collections.Generic;

using sgydef;

[CreateAssetMenu(fileName = "SubMissionPreset", menuName = "ScriptableObject/Create SubMissionPreset")]
public class SubMissionPresetAsset : ScriptableObject
{
	// ファイル名
	const string assetName = "SubMissionPreset";

	[SerializeField]
	public List<SubMissionPresetData> data = new List<SubMissionPresetData>();

	//===========================================================
	// Get/Set メソッド
	//===========================================================
	// ディレクトリパスの取得
	public static string GetSaveAssetDir()
	{
		// Lies under Assets/Resources, which is what lets ResourcesLoad find the saved asset by a
		// Resources-relative path.
		return "Assets/Resources/Data/SubMissionPreset";
	}

	// アセットパスの取得
	public static string GetAssetFile()
	{
		return assetName;
	}

	// セーブ用アセットパスの取得(ファイル名含む)
	public static string GetSaveAssetPath()
	{
		// Gives "Assets/Resources/Data/SubMissionPreset/SubMissionPreset.asset", the editor path
		// of the same asset ResourcesLoad reads.
		return GetSaveAssetDir() + "/" + GetAssetFile() + ".asset";
	}
	//===========================================================

	/// <summary>
	/// リソースのデータ取得
	/// </summary>
	static private List<SubMissionPresetData> ResourcesLoad()
	{
        // Written out directly, so it must match GetSaveAssetDir plus assetName, minus the
        // Assets/Resources prefix and the extension.
        string path = "Data/SubMissionPreset/SubMissionPreset";

		SubMissionPresetAsset getData = Resources.Load<SubMissionPresetAsset>(path);
		if (getData != null)
		{
			// Returns the asset's own list, so callers must copy it before editing, as
			// LoadSaveData does.
			return getData.data;
		}
		else
		{
			List<SubMissionPresetData> presetList = new List<SubMissionPresetData>();
			// Without the asset, a one-entry list holding the default preset is returned, never an
			// empty or null list.
			presetList.Add(SubMissionPresetData.PresetData());
			return presetList;
		}
	}

	static public List<SubMissionPresetData> LoadSaveData()
	{
		List<SubMissionPresetData> loadSaveData = ResourcesLoad();
		List<SubMissionPresetData> cloneData = new List<SubMissionPresetData>();
		foreach (SubMissionPresetData data in loadSaveData)
		{
			// Cloning keeps edits to the returned records from reaching the loaded asset.
			cloneData.Add(data.Clone());
		}
		return cloneData;
	}

	public void SetSaveList(List<SubMissionPresetData> argSaveList)
	{
		// A new list replaces the old one, so records in argSaveList can change later without
		// touching the asset. A null argument throws in the loop after data has already been
		// replaced.
		data = new List<SubMissionPresetData>();
		foreach (SubMissionPresetData preset in argSaveList)
		{
			data.Add(preset.Clone());
		}
	}
}

[System.Serializable]
public class SubMissionPresetData
{
	[Header("ID")]
	public int id;
	[Header("条件ID")]
	public int state;
	[Header("条件名")]
	public string name;
	[Header("条件文言ID")]
	public string langID;
	[Header("比較方法")]
	public int sign;
	[Header("比較値")]
	public int value;
	[Header("制限値")]
	public int limited;

    public readonly string[] compareMethodType = { "同じ", "より下", "より上", "以下", "以上" };

    /// <summary>
    /// A property without SerializeField, so it is not saved and is false on records loaded from
    /// the asset.
    /// </summary>
    public bool isDelete { get; set; }

    public static SubMissionPresetData PresetData()
	{
		SubMissionPresetData preset = new SubMissionPresetData();
		preset.id = 1;
		preset.state = 0;
		preset.name = "_";
		preset.langID = "_";
		preset.sign = 0;
		preset.value = 0;
		preset.limited = -1;
        preset.isDelete = false;

        return preset;
    }
	public SubMissionPresetData Clone()
	{
		// MemberwiseClone copies every field, including the compareMethodType array reference, so
		// the copy and the original share that array.
		SubMissionPresetData returnData = (SubMissionPresetData)MemberwiseClone();
		returnData.id = id;
		returnData.state = state;
		returnData.name = name;
		returnData.langID = langID;
		returnData.sign = sign;
		returnData.value = value;
		returnData.limited = limited;
        returnData.isDelete = isDelete;
        return returnData;
	}
}
