/// <summary>
/// メモリ上では鍵と混ぜて保持する整数 (改ざん対策)
/// </summary>
public class EntangledInt
{
	readonly int key;
	int entangled;

	public EntangledInt(int value)
	{
		key = new System.Random().Next();
		this.value = value;
	}

	public int value
	{
		// Stores value XOR key, and reading XORs again: key 6 and value 5 store 3.
		get { return entangled ^ key; }
		set { entangled = value ^ key; }
	}
}
