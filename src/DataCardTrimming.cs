/*
 * Describes how a card image is cropped and scaled on each screen, and looks up per-unit settings
 * with a fallback. Each preset subclass fixes a rect and a percent scale. CardTrimmingList.Get
 * returns the entry with a matching id, otherwise defaultData.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class DataCardTrimming
{
	public Rect rect = new Rect();
	public int scale;

	public DataCardTrimming(){}
	public DataCardTrimming( Rect rect , int scale ){
		this.rect = rect;
		this.scale = scale;
	}

	/// <summary>
	/// Negates x and keeps y. For example, the gasha preset with x -150 gives position (150, -32,
	/// 0).
	/// </summary>
	public Vector3 GetPosition( ){
		return new Vector3( -rect.x , rect.y , 0f );
	}

	/// <summary>
	/// scale is a percentage, so 130 gives (1.3, 1.3, 1).
	/// </summary>
	public Vector3 GetScalef( ){
		float scale = this.scale / 100f;
		return new Vector3( scale , scale , 1f );
	}
}

[Serializable]
public class DataCardHomeTopTrimming : DataCardTrimming{
	public DataCardHomeTopTrimming():base(new Rect(0f,0,750f,1134f), 130){
	}
}

[Serializable]
public class DataCardGashaTrimming : DataCardTrimming{
	public DataCardGashaTrimming():base(new Rect( -150f,-32f,750f,1134f), 100){
	}
}

[Serializable]
public class DataCardDetailTrimming : DataCardTrimming{
	public DataCardDetailTrimming():base(new Rect( 0f,92f,750f,1134f), 95){
	}
}

[Serializable]
public class DataCardTrimmingList{
	public int id = -1;
	public DataCardHomeTopTrimming home = new DataCardHomeTopTrimming();
	public DataCardGashaTrimming gasha = new DataCardGashaTrimming();

	public DataCardTrimmingList(){}
	public DataCardTrimmingList( Unit unit ){
		id = (int)unit.id;
	}
}

[Serializable]
public class CardTrimmingList{
	public List<DataCardTrimmingList> trimmingDatas = new List<DataCardTrimmingList>();
	public DataCardTrimmingList defaultData = new  DataCardTrimmingList();

	public CardTrimmingList(){}

	/// <summary>
	/// Returns the first entry with a matching id. On no match it returns the one shared
	/// defaultData, so changing that object affects every fallback lookup.
	/// </summary>
	public DataCardTrimmingList Get( int seqId ){
		var list = trimmingDatas.Find( ( data ) => { return data.id == seqId; } );
		return list != null ? list : defaultData;
	}
}
