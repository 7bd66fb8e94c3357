using UnityEngine;

/// <summary>
/// アプリ全体の管理 (画面の枠を描くカメラを持つ)
/// </summary>
public class ProjectManager : MonoBehaviour
{
	/// <summary>画面比が仮想画面と違うときに余白の枠を描くカメラ</summary>
	public GameObject frameCameraObject;
}
