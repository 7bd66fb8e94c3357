/*
 * Base for copyable data. Clone makes a shallow copy, then passes it to DeepCopy, which subclasses
 * override to replace reference members.
 */
using System;

namespace GameBattle
{
	/// <summary>
	/// 複製できるデータの基底 (Clone はメンバーごとの複製のあと DeepCopy で参照先を複製する)
	/// </summary>
	[Serializable]
	public abstract class CloneObject<T> where T : CloneObject<T>
	{
		public T Clone
		{
			get {
				T clone = ( T )this.MemberwiseClone();
				DeepCopy( clone );
				return clone;
			}
		}

		/// <summary>
		/// 参照型のメンバーを複製する。値だけのデータには複製するものがない
		/// </summary>
		public virtual void DeepCopy( T clone )
		{
		}

		protected static void CloneArrayStruct<U>( U[] src, ref U[] dst ) where U : struct
		{
			dst = ( U[] )src.Clone();
		}

		protected static void CloneArray<U>( U[] src, ref U[] dst ) where U : CloneObject<U>
		{
			U[] array = new U[ src.Length ];
			// Each element is cloned through its own Clone. dst is only assigned after the whole
			// array is built, so a null element leaves dst untouched.
			for ( int i = src.Length - 1; 0 <= i; --i ) {
				array[ i ] = src[ i ].Clone;
			}
			dst = array;
		}
	}
}
