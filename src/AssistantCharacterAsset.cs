/*
 * Holds the assistant character records for each region and the editor paths for their prefab and
 * binary forms. AssistantCharacterAsset is a MonoBehaviour whose data field carries a Japanese and
 * an English list. The assistantCharacterDatas property picks one of the two lists each time it is
 * read, based on the current user's region code.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AssistantCharacter
{
	public uint title_id;
	public uint chara_id;

	public string playerName = "_";
	public uint rank = 1;
	public uint chara_level = 1;
	public uint luck = 1;

	public uint plus_s;
	public uint plus_a;
	public uint plus_sp;

	public uint ability_count;
	public uint exlimit_count;

	public int stageId;

	public uint friend_point = 5;

	public int stageIdListIndex;
	public uint titleIdListIndex;
	public uint charaIdListIndex;

	/// <summary>
	/// Field initializers run before this body. After construction rank, chara_level and luck are
	/// therefore 0, not 1, while friend_point stays 5.
	/// </summary>
	public AssistantCharacter()
	{
		playerName = "_";
		rank = 0;
		title_id = 0;
		chara_id = 0 ;
		chara_level = 0 ;
		luck = 0 ;
		plus_s = 0 ;
		plus_a = 0 ;
		plus_sp = 0 ;
		ability_count = 0 ;
		exlimit_count = 0 ;
		stageId = 0 ;
		friend_point = 5 ;
		stageIdListIndex = 0;
		titleIdListIndex = 0;
		charaIdListIndex = 0;
	}

	/// <summary>
	/// Every field is a value type or a string, so this shallow copy shares nothing mutable with
	/// the original.
	/// </summary>
	public AssistantCharacter Clone(){
		return ( AssistantCharacter )this.MemberwiseClone();
	}
}

[System.Serializable]
public class AssistantCharacterData
{
	public List<AssistantCharacter> assistantCharacterDatas_jp = new List<AssistantCharacter>();
	public List<AssistantCharacter> assistantCharacterDatas_en = new List<AssistantCharacter>();

	/// <summary>
	/// Uses the Japanese list when no ExternalData instance exists. Otherwise a region_code equal
	/// to JPN selects Japanese and any other code selects English. The stored list itself is
	/// returned, so adding to it changes the asset.
	/// </summary>
	public List<AssistantCharacter> assistantCharacterDatas{
		get {
			List<AssistantCharacter> res = assistantCharacterDatas_jp;
			if( SingleObject<ExternalData>.isInstance ){
				if( SingleObject<ExternalData>.instance.userInfo.region_code == (int)GuiaAppSettings.REGION.JPN ){
					res = assistantCharacterDatas_jp;
				}else{
					res = assistantCharacterDatas_en;
				}
			}
			return res;
		}
	}
	public AssistantCharacterData(){
		assistantCharacterDatas_jp = new List<AssistantCharacter>();
		assistantCharacterDatas_en = new List<AssistantCharacter>();
	}
}

[System.Serializable]
public class AssistantCharacterAsset : MonoBehaviour
{
	public static string GetAssetDir(){
		return "Assets/SourceResources" + "/HelperData/";
	}

	public static string GetAssetFile(){
		return "AssistantCharacterData";
	}

	public static string GetAssetPath(){
		// Yields Assets/SourceResources/HelperData/AssistantCharacterData.prefab. GetAssetBinPath
		// builds the matching .bytes path under HelperDataBin.
		return GetAssetDir() + GetAssetFile() + ".prefab";
	}

	public static string GetAssetBinDir(){
		return "Assets/ImportAssets" + "/HelperDataBin/";
	}

	public static string GetAssetBinPath(){
		return GetAssetBinDir() + GetAssetFile() + ".bytes";
	}


	/// <summary>
	/// Column names in a fixed order, mostly matching AssistantCharacter field names. The three
	/// list-index fields have no entry here.
	/// </summary>
	public static string[] tsvCategorys = {
		"stage_id" ,
		"playerName"	,
		"rank"	,
		"title_id"	,
		"chara_id"	,
		"chara_level"	,
		"luck"	,
		"plus_s"	,
		"plus_a"	,
		"plus_sp"	,
		"ability_count"	,
		"exlimit_count"	,
		"friend_point",
	};

	public AssistantCharacterData data = new AssistantCharacterData();
}
