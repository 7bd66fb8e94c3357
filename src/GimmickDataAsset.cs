/*
 * Stores the list of gimmick records on a MonoBehaviour and builds the editor paths for its
 * prefab, binary and TSV forms.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class GimmickData{
	public int typeId = 0;
	public bool enabled = true;

	public int imageId = 1;
	public string titleLangId = "_";
	public string textLangId = "_";

	public GimmickData(){}
	/// <summary>
	/// Every field is a value type or a string, so the shallow copy is independent of the original.
	/// </summary>
	public GimmickData Clone(){
		return ( GimmickData )this.MemberwiseClone();
	}
}

[Serializable]
public class GimmickDataAsset : MonoBehaviour
{
	public List<GimmickData> gimmickDatas = new List<GimmickData>();

	public static string GetAssetBinDir(){
		return "Assets/ImportAssets" + "/GimmickDataBin/";
	}

	public static string GetAssetDir(){
		return "Assets/SourceResources" + "/GimmickData/";
	}
	public static string GetAssetFile(){
		return "GimmickData";
	}
	public static string GetTSVDir(){
		//エクセルのある場所
		return "Assets" + "/../TsvData/";
	}

	public static string GetAssetPath(){
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}
	/// <summary>
	/// Gives Assets/ImportAssets/GimmickDataBin/GimmickData.bytes, the binary counterpart of the
	/// prefab named by GetAssetPath.
	/// </summary>
	public static string GetAssetBinPath(){
		return GetAssetBinDir() + GetAssetFile() + ".bytes";
	}
}
