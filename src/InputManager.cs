/*
 * Holds one InputManager made by Create and the VirtualRoot given to SetVR; getInstance is null
 * until Create runs.
 */
using GameBattle;

/// <summary>
/// タッチ入力の管理 (位置は仮想画面のルートで見る)
/// </summary>
public class InputManager
{
	static InputManager instance;

	public static InputManager getInstance { get { return instance; } }

	public VirtualRoot vr { get; private set; }

	public static void Create()
	{
		instance = new InputManager();
	}

	public void SetVR(VirtualRoot vr)
	{
		this.vr = vr;
	}
}
