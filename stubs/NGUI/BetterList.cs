// Stand-in for NGUI (Tasharen Entertainment's UI library): BetterList<T>, a list whose buffer and size are open to its users.
using System;

public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) Array.Resize(ref buffer, Math.Max(8, size * 2));
		buffer[size++] = item;
	}

	public void RemoveAt(int index)
	{
		--size;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	public void Release()
	{
		size = 0;
		buffer = null;
	}
}
