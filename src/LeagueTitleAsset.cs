/*
 * Component that keeps the league titles in a serialized list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LeagueTitleAsset : MonoBehaviour
{
	public List<LeagueTitleData> leagueTitles = new List<LeagueTitleData>();
}
