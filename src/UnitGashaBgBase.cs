/*
 * Shows a gasha background image on a UITexture. Initialize, which must be called from outside,
 * takes the image from the download cache when it is there. Otherwise Start waits for Initialize
 * and then loads the image through a coroutine. Both paths set the same texture, material and
 * 750x492 size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;		// List<T>
using System.IO;						// StreamReader
using System.Xml;						// XmlWriter
using System;
using System.Text.RegularExpressions;	// Regex
using System.Reflection;				// Assembly get Version

/*
 * ユニットガシャ背景　根底クラス 
 */
public class UnitGashaBgBase : MonoBehaviour {

	/*
	 * 一度でも背景をInitializeメソッド実行ずみか？
	 */
	private bool isInitialized ;

	/*
	 * リソース画像リソースID 
	 * (Ex) R.resource.unitgasha_big_interface_dekanpemu_tex
	 */
	private int imageId ;

	/*
	 * UITextrue "UnitGashaBgImage"をドラッグして代入して下さい
	 */
	public UITexture uiTexture ;

	/*
	 * ダウンロード済みリソースのキャッシュに画像があればtrue
	 */
	private bool isUseMemCache ;

	/*
	 * ExternalDataのインスタンス
	 */
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }


	/*
	 * 継承クラス用初期化メソッド　外部から必ず代入しなければならない変数の代入とリソース読込み等
	 * @param 
	 * 		_imageId, R.resource.unitgasha_big_2018new_tex
	 */
	public void Initialize( int _imageId ) {

		// The cache result is kept in a field so that Start knows whether it still has to load
		// anything.
		isUseMemCache = ed.rm.IsDownLoadResourceCache( ResourceManager.TextureNamesType.UnitGashaBg, _imageId ) ;

		if ( isUseMemCache ) {
			Texture2D texture2D = ed.rm.GetDownLoadResourceCache( ResourceManager.TextureNamesType.UnitGashaBg, _imageId ) ;
			uiTexture.mainTexture = texture2D ;
			
			uiTexture.material = ResourceManager.CreateMaterial( texture2D ) ;

			uiTexture.width = 750 ;	
			uiTexture.height = 492 ;

		} 

		this.imageId = _imageId ;
		// This is set last, so Start sees imageId only after it holds the requested id.
		isInitialized = true ;

	}
	
	/*
	 * unityFW側メソッド、初回のみ
	 */
	IEnumerator Start () {
		// Start checks once per frame, so if Initialize is never called, Start never finishes.
		while( !isInitialized ) {
			yield return null ;
		}
		if ( isUseMemCache ) {
			yield break ;
		} else {
			// Start waits on the nested coroutine, so it ends only after the callback has applied
			// the texture.
			yield return StartCoroutine( ed.abrm.LoadUnitGashaBgTextureCoroutine( imageId, (texture) => {
				uiTexture.mainTexture = texture ;
				uiTexture.material = ResourceManager.CreateMaterial( texture ) ;
				uiTexture.width = 750 ;	 
				uiTexture.height = 492 ;
			} ) ) ;
		}
		yield break ;
	}
}
