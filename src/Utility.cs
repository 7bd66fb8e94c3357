/// <summary>
/// 汎用処理
/// </summary>
public static class Utility
{
	/// <summary>
	/// メルセンヌ・ツイスタ (MT19937)。同じ種子からは同じ乱数列を返す。
	/// </summary>
	public class RandomMT
	{
		const int N = 624;
		const int M = 397;
		const uint MATRIX_A = 0x9908b0dfu;
		const uint UPPER_MASK = 0x80000000u;
		const uint LOWER_MASK = 0x7fffffffu;

		readonly uint[] mt = new uint[N];
		int mti;

		/// <summary>種子を指定しない場合は起動からの時間で初期化する。</summary>
		public RandomMT() : this((uint)System.Environment.TickCount)
		{
		}

		public RandomMT(uint seed)
		{
			mt[0] = seed;
			for (mti = 1; mti < N; ++mti) {
				// Standard MT19937 seeding, where the uint product wraps modulo 2^32. The loop
				// leaves mti at N, so the first draw regenerates the table.
				mt[mti] = 1812433253u * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti;
			}
		}

		/// <summary>
		/// 32bit の乱数を返す。
		/// </summary>
		public uint GenrandInt32()
		{
			uint y;
			if (N <= mti) {
				int kk = 0;
				for (; kk < N - M; ++kk) {
					y = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
					// (y & 1u) * MATRIX_A adds the matrix term only when y is odd.
					mt[kk] = mt[kk + M] ^ (y >> 1) ^ ((y & 1u) * MATRIX_A);
				}
				for (; kk < N - 1; ++kk) {
					y = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
					// Here kk + (M - N) wraps to the start of the table: kk 227 reads index 0.
					mt[kk] = mt[kk + (M - N)] ^ (y >> 1) ^ ((y & 1u) * MATRIX_A);
				}
				y = (mt[N - 1] & UPPER_MASK) | (mt[0] & LOWER_MASK);
				mt[N - 1] = mt[M - 1] ^ (y >> 1) ^ ((y & 1u) * MATRIX_A);
				mti = 0;
			}

			y = mt[mti++];
			// Tempering mixes the raw word's bits before returning it; each call uses one of the N
			// words.
			y ^= (y >> 11);
			y ^= (y << 7) & 0x9d2c5680u;
			y ^= (y << 15) & 0xefc60000u;
			y ^= (y >> 18);
			return y;
		}
	}
}
