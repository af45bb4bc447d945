/*
 * Scales integers by 2^n through repeated halving or doubling; a non-positive n returns x
 * unchanged.
 */
namespace C1.Win.C1ChartBase
{
	//------------------------------------------------------------------------------------
	internal class PowerOfTwoHelpers 
	{
		//------------------------------------------------------------------------------------
		internal class PowerOfTwoScaling 
		{
			public static int DivideByPowerOfTwo(int x, int n)
			{
				// Each halving truncates toward zero, so -7 with n 1 gives -3, whereas -7 >> 1
				// gives -4.
				for (; n > 0; n--) x /= 2;
				return x;
			}

			public static int MultiplyByPowerOfTwo(int x, int n)
			{
				for (; n > 0; n--) x *= 2;
				return x;
			}
		}
	}
}
