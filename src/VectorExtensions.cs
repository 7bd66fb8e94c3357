/*
 * Vector3 is a struct, so SetX changes a copy and returns it.
 */
using UnityEngine;

public static class VectorExtensions
{
	/// <summary>x だけを替えたベクトルを返す</summary>
	public static Vector3 SetX(this Vector3 v, float x)
	{
		v.x = x;
		return v;
	}
}
