/*
 * Describes the serialized list of combined story textures. Each CombinedStoryTextureData names an
 * asset and lists the path and name of every texture recorded for it. StoryTextureDataList is the
 * component that holds these records. Its static helpers build fixed project paths for the prefab
 * and the binary file from one shared file name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class CombinedStoryTexture
{
	public string	path;
	public string	name;
	
	/// <summary>
	/// The empty constructor leaves path and name null.
	/// </summary>
	public CombinedStoryTexture()
	{
	}
	
	public CombinedStoryTexture( string path, string name )
	{
		this.path	= path;
		this.name	= name;
	}
}

[Serializable]
public class CombinedStoryTextureData
{
	public string assetName;
	/// <summary>
	/// The constructor stores the given list by reference. The empty constructor leaves it null.
	/// </summary>
	public List<CombinedStoryTexture> storyTextures;
	
	public CombinedStoryTextureData()
	{
	}
	
	public CombinedStoryTextureData( string assetName, List<CombinedStoryTexture> storyTextures )
	{
		this.assetName			= assetName;
		this.storyTextures		= storyTextures;
	}
}

[Serializable]
public class StoryTextureDataList : MonoBehaviour 
{
	public List<CombinedStoryTextureData>	textureDatas = new List<CombinedStoryTextureData>();

    /*--------------------------------------------------------*/
    /*! @brief StoryTextureDataList.prefab用のパスを返します
	*/
	public static string GetAssetPath()
	{
		// Yields "Assets/SourceResources/StoryTextureDataList/StoryTextureDataList.prefab".
		return GetAssetDir() + GetAssetName() + ".prefab";
	}
	
	/*! @brief StoryTextureDataList.bytes用のパスを返します
	*/
	public static string GetAssetBinPath()
	{
		// Yields "Assets/ImportAssets/StoryTextureDataListBin/StoryTextureDataList.bytes". Both
		// paths change together if GetAssetName changes.
		return GetAssetBinDir() + GetAssetName() + ".bytes";
	}
	
	/*--------------------------------------------------------*/
    /*! @brief StoryTextureDataList.prefab用のディレクトリを返します
	*/
	public static string GetAssetDir()
	{
		return "Assets/SourceResources/StoryTextureDataList/";
	}
	
	/*! @brief StoryTextureDataList.bytes用のディレクトリを返します
	*/
	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/StoryTextureDataListBin/";
	}
	
	/*--------------------------------------------------------*/
    /*! @brief StoryTextureDataListで使うファイル名
	*/
	public static string GetAssetName()
	{
		return "StoryTextureDataList";
	}
}
