/*
 * Starts coroutines on the shared GlobalCoroutine object that SingleObject finds or creates, not
 * on the caller's object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// どのオブジェクトにも付かないコルーチン (呼び出し元が非表示になっても止まらない)
/// </summary>
public class GlobalCoroutine : MonoBehaviour
{
	public static void Go(IEnumerator routine)
	{
		SingleObject<GlobalCoroutine>.instance.StartCoroutine(routine);
	}
}
