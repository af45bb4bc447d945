/*
 * Holds two helpers: LicenseValidator, which records the outcome of a LicenseManager check, and
 * AxisMath, a set of stateless numeric and geometry routines used for chart axes and drawing.
 * Validate must run before IsEvaluation and IsValid reflect a license, and Release disposes what
 * it obtained. AxisMath covers rounding to nice steps, tick arrays for linear and logarithmic
 * scales, rectangle union, text conversion of number lists, side and distance tests, arc polygons
 * and line clipping. Its only shared state is the two public angle conversion fields read by the
 * arc code.
 */
using System;
using System.Security.Permissions;
using System.ComponentModel;
using System.Security;
using System.Runtime.Remoting;
using System.Security.Policy;
using System.Text;
using System.Globalization;
using System.Drawing;

using System.Windows.Forms;

namespace C1.Win.C1ChartBase 
{
	internal class LicenseValidator 
	{
		/// <summary>
		/// Returned as is by GetRunTimeInfo; only the string constructor changes it.
		/// </summary>
		private string runTimeInfo = "none";
        private License license = null;
        private bool isEvaluation = true;
        /// <summary>
        /// Both flags keep these defaults until Validate runs.
        /// </summary>
        private bool isValid = false;

        internal LicenseValidator(){}
		internal LicenseValidator(bool iseval)
		{
			isEvaluation = iseval;
		}

		internal LicenseValidator(string RunTimeInfo)
		{
			runTimeInfo = RunTimeInfo;
		}

		internal bool IsEvaluation
		{
			get 
			{
				return isEvaluation;
			}
		}

        internal bool IsValid
        {
            get
            {
                return isValid;
            }
        }

        /// <summary>
        /// LicenseManager.Validate throws a LicenseException when no valid license is granted, so
        /// the assignments below run only when it returns. The evaluation flag is set for a trial
        /// or unspecifiedTestingOnly key source, and also when no license object comes back.
        /// </summary>
        internal void Validate(Type type, Object instance)
		{
			ReflectionPermission permission = new ReflectionPermission(PermissionState.Unrestricted);
			permission.Assert();
			license = LicenseManager.Validate( type, instance );

            if (license != null)
            {
                ParsedLicense pi = ProviderInfo.ParseLicenseKey(license.LicenseKey);
                isEvaluation = pi.Source == ColorSchemeEnum.trial ||
                     pi.Source == ColorSchemeEnum.unspecifiedTestingOnly;

                isValid = pi.IsEntryAssemblyMissing;
            }
            else
            {
                isEvaluation = true;
            }
		}

		internal string GetRunTimeInfo()
		{
			return runTimeInfo;
		}

		/// <summary>
		/// Disposes the held license once; later calls find null and do nothing.
		/// </summary>
		internal void Release()
		{
			if (license != null)
			{
				license.Dispose(); 
				license = null;
			}
		}
	}

	//------------------------------------------------------------------------------------
	internal class AxisMath
	{
		//------------------------------------------------------------------------------------
		public static int Divide(int _1, int _2) 
		{ 
			// Integer division truncates toward zero (7/2 = 3, -7/2 = -3) and throws on a zero
			// divisor.
			return _1 / _2; 
		}

		public static int Halve(int _1) 
		{
			// The arithmetic shift rounds toward negative infinity, so -5 gives -3 where -5/2
			// would give -2.
			return _1 >> 1; 
		}

		public static int FloatToInt(float _d) 
		{ 
			// Casts truncate toward zero: 2.9 gives 2 and -2.9 gives -2.
			return (int)_d; 
		}

		public static int DoubleToInt(double _d) 
		{ 
			return (int)_d; 
		}

		public static int BitwiseAnd(int _1, int _2) 
		{ 
			return _1 & _2; 
		}

		public static int BitwiseOr(int _1, int _2) 
		{ 
			return _1 | _2; 
		}

		public static double TowardZero(double a)
		{
			// -2.5 gives -2 and 2.5 gives 2, while AwayFromZero gives -3 and 3.
			return (a < 0) ? Math.Ceiling(a) : Math.Floor(a);
		}

		public static double AwayFromZero(double a)
		{
			return (a < 0) ? Math.Floor(a) : Math.Ceiling(a);
		}

		public static int GetExponent10Float(Single v)
		{
			return GetExponent10((double)v);
		}

		/// <summary>
		/// Returns the negated power of ten of v, plus one when the leading part is below 3. For
		/// 250, lg is 2.39, k is 2, vk is 2.5, and the result is -1; 500 gives -2. For 0.05, k is
		/// -1 (truncated toward zero), vk is 0.5, and the result is 2. Zero, negatives and NaN
		/// return 0.
		/// </summary>
		public static int GetExponent10(double v)
		{
			if (v <= 0 || Double.IsNaN(v)) return 0;
			double lg = Math.Log10(v);
			int k = (int)AxisMath.TowardZero(lg);
			double vk = v / Math.Pow(10, k);
			if (vk < 3) k = -k + 1;
			else k = -k;
			return k;
		}

		public static float CeilToStepFloat(int space, Single val)
		{
			return (Single)CeilToStep(space, (double)val);
		}

		/// <summary>
		/// Rounds val up to a multiple of 10^space: space 1 and val 23 give 30, and space -1 and
		/// val 1.23 give 1.3 within double precision. FloorToStep does the same downward, giving 20
		/// for 23.
		/// </summary>
		public static double CeilToStep(int space, double val)
		{
			double R = Math.Pow(10, space);
			double num = val / R;
			num = Math.Ceiling(num);
			return num * R;
		}

		public static float FloorToStepFloat(int space, Single val)
		{
			return (Single)FloorToStep(space, (double)val);
		}

		public static double FloorToStep(int space, double val)
		{
			double R = Math.Pow(10, space);
			double num = val / R;
			num = Math.Floor(num);
			return num * R;
		}


		public static float NiceStepFloat(Single val, int len, bool doRound)
		{
			return (Single)NiceStep((double)val, len, doRound);
		}

		/// <summary>
		/// Scales the magnitude of val by 10^len and snaps it to 1, 2, 5 or 10 times 10^len; the
		/// sign is dropped and 0 returns 0. With doRound the cut points are 1.5, 3 and 7, otherwise
		/// values round up at 1, 2 and 5. For val 250 and len 2, num is 2.5, giving 200 with
		/// doRound and 500 without.
		/// </summary>
		public static double NiceStep(double val, int len, bool doRound)
		{
			if (val == 0) return val;
			if (val < 0) val = -val;

			double num = val / Math.Pow(10, len);
			double R = 10;
			if (doRound)
			{
				if (num < 1.5) R = 1;
				else if (num < 3) R = 2;
				else if (num < 7) R = 5;
			}
			else
			{
				if (num <= 1) R = 1;
				else if (num <= 2) R = 2;
				else if (num <= 5) R = 5;
			}
			return R * Math.Pow(10, len);
		}

		public static float NiceRoundFloat(Single val)
		{
			return (Single)NiceRound((double)val);
		}

		/// <summary>
		/// Works like NiceStep without rounding, but takes the power from floor(log10). 37 gives
		/// len 1, num 3.7 and result 50; 0.03 gives len -2 and result 0.05. Negative input yields a
		/// positive result.
		/// </summary>
		public static double NiceRound(double val)
		{
			if (val == 0) return val;
			if (val < 0) val = -val;

			double lg = Math.Log10(val);
			int len = (int)Math.Floor(lg);
			double num = val / Math.Pow(10, len);
			double R = 10;
			if (num <= 1) R = 1;
			else if (num <= 2) R = 2;
			else if (num <= 5) R = 5;
			return R*Math.Pow(10, len);
		}

		public static float[] GetTickValuesFloat(Single min, Single max, 
			Single stepValue, int precision)
		{
			double[] mas = GetTickValues(min, max, stepValue, precision);
			float[] fmas = new float[mas.Length];
			for (int i = 0; i < mas.Length; i++) fmas[i] = (float)mas[i];
			return fmas;
		}

		public static double[] GetTickValues(double min, double max, 
			double stepValue, int precision)
		{
			// Always asks for rounded values by passing skipOuter as true.
			return GetLinearTicks(min, max, stepValue, precision, true);
		}
        
		public static double[] GetLinearTicks(double min, double max, 
			double stepValue, int precision, bool skipOuter)
		{
			double[] res = null;
			try
			{
				if (stepValue == 0)
				{
					res = new double[2];
					res[0] = min; res[1] = max;
				}
				else
				{
					// max limitation
					double tmax = AxisMath.AwayFromZero(max/stepValue)*stepValue;
					// max is replaced by its grid value, rounded away from zero, only when that
					// value lies below min: max 1 with step 2 becomes 2.
					if (tmax < min) max = tmax;

					// Casting to long truncates the five-digit rounded index, so min 9 with step 2
					// gives index 4, not 5.
					long ptt  = (long)Math.Round(min/stepValue, 5);
					long ptt2 = (long)Math.Round(max/stepValue, 5);
					int count = (int)(ptt - ptt2 + 1);
					if (count > 1) 
					{
						// harden constraints
						double ptt3 = ptt2 * stepValue;
						// When the grid line for max's index lies below max, one line is dropped
						// and max moves up a step.
						if (ptt3 < max)
						{
							// move down lower bound if upper bound is aligned with grid
							// in order to avoid superfluous gridline at min
							count--;
							max += stepValue;
						}
						ptt3 = (double)max + (count - 1) * stepValue;
						// Drops the last line when max + (count-1)*step would exceed min. For
						// example, min 9.999999 rounds to index 5 with step 2 and max 2; the line
						// at 10 is removed, leaving 2 through 8.
						if (ptt3 > min)
							// is first gridline at max and its value is GT min?
						{
							count--; // quench the first gridline (at max) on the chart, but keep it in the collection
						}
						// non-intuitive situation: even min > max at this point we can have count == 2
						// that means that OuterMax != OuterMin and grid lines at OuterMax and OuterMin make sense
						// according grid line at max is the first gridline within inverse zoom-in
					}
					if (count < 1)
						// that's for degenerate grid axes:
						// Min == Max and inner Max == inner Min, so we set count == 2
						// in order to return set of two gridline and make sure outer axes
						// below and above still make sense
					{
						// With no positive count, two values are returned: max, then max + (min -
						// max), which is min. For example, min 0 and max 10 give {10, 0}.
						count = 2;
						stepValue = min - max;
					}
					// Math.Round rejects negative digit counts, so any precision below -1 is
					// raised to -1, meaning rounding to whole numbers.
					if (precision + 1 < 0) precision = -1;
					res = new double[count];
					for (int i = 0; i < count; i++)
					{
						if (skipOuter)
						{
							// Only this branch rounds, to precision + 1 decimal places.
							res[i] = Math.Round(max + i * stepValue, precision + 1);
						}
						else 
						{
							res[i] = max + i * stepValue;
						}
					}
				}
			}
			catch {}
			return res;
		}

		// create series of ranges according axis scale
		public static double[] GetLogTicks(double min, double max, double powbase)
		{
			// Returns the integer powers of the base between max and min, again with min as the
			// upper bound. For example, min 1000, max 10 and base 10 give exponents 1 to 3 and
			// {10, 100, 1000}. A base of 1 or below, or e, selects natural powers. A reversed
			// exponent range makes the size negative; that exception is swallowed and {min, max}
			// is returned. An empty range gives an empty array.
			double[] mas = {min, max};
			double[] res = mas;

			try
			{
				bool isbaseE = (powbase <= 1 || powbase == Math.E);
				int imin, imax, cnt;
				if (isbaseE)
				{	// processing exponential scale as logarithmic with e base
					imin = (int)Math.Ceiling(Math.Log(max));
					imax = (int)Math.Floor(Math.Log(min));
				}
				else
				{
					imin = (int)Math.Ceiling(Math.Log(max, powbase));
					imax = (int)Math.Floor(Math.Log(min, powbase));
				}
				cnt = imax - imin + 1;
				res = new double[cnt];
				for (int i = imin; i <= imax; i++)
					res[i - imin] = isbaseE ? Math.Exp((double)i) : Math.Pow(powbase, (double)i);
			}
			catch {}

			return res;
		}

		// create series of ranges according axis scale
		public static double[] GetLogTicksWithBase(double min, double max, double stepValue, double powbase)
		{
			// Unlike GetLogTicks, the exponents are widened outward, using floor for max and
			// ceiling for min, so for natural and non-integer bases the powers can reach past both
			// bounds. Exceptions are swallowed.
			double[] res = null;

			try
			{
				int imin, imax, cnt;
				bool isbaseE = (powbase <= 1 || powbase == Math.E);
				if (isbaseE)
				{	// processing exponential scale as logarithmic with e base
					imin = DoubleToInt(Math.Floor(Math.Log(max)));
					imax = DoubleToInt(Math.Ceiling(Math.Log(min)));
					cnt = imax - imin + 1;
					res = new double[cnt];
					for (int i = imin; i <= imax; i++)
						res[i - imin] = Math.Exp((double)i);
					return res;
				}

				imin = DoubleToInt(Math.Floor(Math.Log(max, powbase)));
				imax = DoubleToInt(Math.Ceiling(Math.Log(min, powbase)));
				if (powbase != Math.Round(powbase))
				{
					cnt = imax - imin + 1;
					res = new double[cnt];
					for (int i = imin; i <= imax; i++)
						res[i - imin] = Math.Pow(powbase, (double)i);
					return res;
				}
                
				// For an integer base the step is capped at the base and a non-positive step
				// returns null. cnt is an upper bound on the values: (imax - imin + 1) decades of
				// base/step slots each.
				if (stepValue > powbase) stepValue = powbase;
				if (stepValue <= 0) return null;
				cnt = DoubleToInt((imax - imin + 1) * powbase / stepValue);
				double[] rr = new double[cnt];

				int k = 0;

				for (int l = imin; l <= imax; l++)
				{
					double od = (powbase < 2) ? Math.Exp((double)l) : Math.Pow(powbase, (double)l);
					// Each power is followed by od*(1 + m*step) while m*step < base - 1, and only
					// values inside [max, min] are kept. For example, min 1000, max 10, base 10
					// and step 1 give 10, 20, …, 90, 100, …, 900 and 1000, nineteen values.
					for (int m = 0; (m * stepValue < (powbase - 1)) ; m++)
					{
						double ss = od*(1 + m*stepValue);
						if (ss >= max && ss <= min)
						{
							rr[k] = ss;
							k++;
						}
					}
				}
				// Trims the array to the k values kept.
				res = new double[k];
				Array.Copy(rr, res, k);
			}
			catch {}
			
			return res;
		}
		//------------------------------------------------------------------------------------
		public static void UnionRectangleF(ref RectangleF dest, ref RectangleF src)
		{
			// Grows dest in place to the smallest rectangle that also encloses src; src is
			// unchanged. For example, dest (10,10,5,5) and src (0,12,3,3) give (0,10,15,5). The
			// width grows by the same amount X moves, so Right stays put for the next test.
			if (src.X < dest.X)
			{
				dest.Width  += dest.X - src.X;
				dest.X = src.X;
			}
			if (src.Right > dest.Right)
			{
				dest.Width += src.Right - dest.Right;
			}
			if (src.Y < dest.Y)
			{
				dest.Height += dest.Y - src.Y;
				dest.Y = src.Y;
			}
			if (src.Bottom > dest.Bottom)
			{
				dest.Height += src.Bottom - dest.Bottom;
			}
		}

		//------------------------------------------------------------------------------------
		public static void UnionRectangle(ref Rectangle dest, ref Rectangle src)
		{
			// Same growth as UnionRectangleF, for integer rectangles.
			if (src.X < dest.X)
			{
				dest.Width  += dest.X - src.X;
				dest.X = src.X;
			}
			if (src.Right > dest.Right)
			{
				dest.Width += src.Right - dest.Right;
			}
			if (src.Y < dest.Y)
			{
				dest.Height += dest.Y - src.Y;
				dest.Y = src.Y;
			}
			if (src.Bottom > dest.Bottom)
			{
				dest.Height += src.Bottom - dest.Bottom;
			}
		}

		//------------------------------------------------------------------------------------
		public static string JoinFloats(float[] _f, char c) { return JoinFloatsWithFormat(_f, c, "r"); }
		/// <summary>
		/// Writes each value with the given format and the invariant culture, separated by c; the
		/// "r" format used by JoinFloats keeps enough digits to parse back exactly. Null or empty
		/// input gives an empty string.
		/// </summary>
		public static string JoinFloatsWithFormat(float[] _f, char c, string type)
		{
			StringBuilder ret = new StringBuilder();
			if (_f != null && _f.Length > 0)
			{
				int cnt = _f.Length;
				ret.Append(_f[0].ToString(type, CultureInfo.InvariantCulture));
				for (int n = 1; n < cnt; n++)
				{
					ret.Append(c); ret.Append(_f[n].ToString(type,CultureInfo.InvariantCulture));
				}
			}
			return ret.ToString();
		}

		/// <summary>
		/// Splits on c and parses each piece with the invariant culture. A piece that fails to
		/// parse stays 0, and null or empty text returns null rather than an empty array.
		/// </summary>
		public static float[] SplitFloats(string cnstr, char c)
		{
			float[] mas = null;
			if (cnstr != null && cnstr.Length > 0)
			{
				string[] masloc = cnstr.Split(c);
				int cnt = masloc.Length;
				mas = new float[cnt];
				for (int n = 0; n < cnt; n++)
				{
					try
					{ mas[n] = float.Parse(masloc[n], CultureInfo.InvariantCulture); } 
					catch {}
				}
			}
			return mas;
		}

		//------------------------------------------------------------------------------------
		public static string JoinDoubles(double[] _f, char c) { return JoinDoublesWithFormat(_f, c, "r"); }
		public static string JoinDoublesWithFormat(double[] _f, char c, string type)
		{
			StringBuilder ret = new StringBuilder();
			if (_f != null && _f.Length > 0)
			{
				int cnt = _f.Length;
				ret.Append(_f[0].ToString(type,CultureInfo.InvariantCulture));
				for (int n = 1; n < cnt; n++)
				{
					ret.Append(c); ret.Append(_f[n].ToString(type,CultureInfo.InvariantCulture));
				}
			}
			return ret.ToString();
		}

		public static double[] SplitDoubles(string cnstr, char c)
		{
			double[] mas = null;
			if (cnstr != null && cnstr.Length > 0)
			{
				string[] masloc = cnstr.Split(c);
				int cnt = masloc.Length;
				mas = new double[cnt];
				for (int n = 0; n < cnt; n++)
				{
					// TryParse sets the slot to 0 when a piece cannot be parsed.
					Double.TryParse(masloc[n], NumberStyles.Float, CultureInfo.InvariantCulture, out mas[n]);

				}
			}
			return mas;
		}

		//------------------------------------------------------------------------------------
		public static bool AllOnSameSide(int side, PointF[] mas, Single x, Single y)
		{
			// For each edge from mas[i] to mas[i+1], with i below side - 1, dr is a cross product
			// whose sign tells which side of that edge's line (x, y) lies on. The result is false
			// as soon as one sign differs from the first; a point exactly on a line has sign 0.
			// With side below 2 no edge is tested and the result is true.
			int sign = 0;
			for (int i = 0; i < side - 1; i++)
			{
				float dr = (mas[i].X)*y + x*(mas[i + 1].Y) + (mas[i + 1].X)*(mas[i].Y) -
					(mas[i + 1].X)*y - x*(mas[i].Y) - (mas[i].X)*(mas[i + 1].Y);
				if (i == 0) sign = Math.Sign(dr);
				else if (sign != Math.Sign(dr)) return false;
			}
			return true;
		}

		//------------------------------------------------------------------------------------
		public static double PointSegmentDistance(double x0, double y0, double x1, double y1, double x, double y)
		{
			// default values out of band
			double d = Double.MaxValue;
			double dx, dy;
			double xi, yi;

			// case: projection is in line itself
			if (Math.Abs(x1 - x0) < 1e-323)
			{	// abscissa is equal, but distance can vary up to d += (x0 - x) according various dy
				if (Math.Abs(y1 - y0) < 1e-323)
				{	// it's a degenerate line into a point
					dx = x0 - x;
					dy = y0 - y;
				}
				else
				{
					dx = Math.Abs(x0 - x);
					// If y lies within the vertical segment's span, the distance is just the
					// horizontal gap; otherwise that gap is combined with the gap to the nearer
					// endpoint in y.
					if ((y0 <= y && y <= y1) || (y0 >= y && y >= y1)) return dx;
					dy = Math.Abs(y0 - y);
					yi = Math.Abs(y1 - y);
					if (yi < dy) dy = yi;
				}
			}
			else if (Math.Abs(y1 - y0) < 1e-323)
			{	// ordinate is equal, but distance can vary up to d += (y0 - y) according various dx
				dy = Math.Abs(y0 - y);
				if ((x0 <= x && x <= x1) || (x0 >= x && x >= x1)) return dy;
				dx = Math.Abs(x0 - x);
				xi = Math.Abs(x1 - x);
				if (xi < dx) dx = xi;
			}
			else
			{	// regular case: let's project point to the line
				// Projects the point onto the line using slope k1 and the perpendicular slope
				// -1/k1. For example, segment (0,0)-(4,4) and point (0,4) give projection (2,2)
				// and distance √8 ≈ 2.83.
				double k1 = (y1 - y0) / (x1 - x0);
				double b1 = y0 - k1 * x0;
				double k2 = -1 / k1;
				double b2 = y - k2 * x;
				// projection koordinates: solve system of equations
				xi = (b2 - b1) / (k1 - k2);
				yi = (k2 * xi + b2);
				if ((x0 <= xi && xi <= x1) || (x0 >= xi && xi >= x1))
				{	// point is inside lines
					dx = xi - x;
					dy = yi - y;
				}
				else
				{	// otherwise ignore point
					// estimate distance to one of vertexes
					dx = x0 - x;
					dy = y0 - y;
					xi = Math.Sqrt(dx * dx + dy * dy);
					dx = x1 - x;
					dy = y1 - y;
					yi = Math.Sqrt(dx * dx + dy * dy);
					if (xi < yi) yi = xi;
					return yi; // we have to return here because our point is projected to another line
				}
			}
			d = Math.Sqrt(dx*dx + dy*dy);
			return d;
		}

		//------------------------------------------------------------------------------------
		public static Point[] CreateArcPoints(Point c, int sa, int ea, int r)
		{
			return CreateArcPointsWithStep(c, sa, ea, r, r, 15);
		}

		//------------------------------------------------------------------------------------
		public static Point[] CreateArcPointsEllipse(Point c, int sa, int ea, int R, int r)
		{
			return CreateArcPointsWithStep(c, sa, ea, R, r, 15);
		}

		//------------------------------------------------------------------------------------
		public static Point[] CreateArcPointsWithStep(Point c, int sa, int ea, int R, int r, int minangle)
		{
			// Builds a polygon that approximates an elliptic arc about c, with x radius R and y
			// radius r and one vertex per minangle degrees; a partial arc starts with the centre,
			// forming a pie slice. For sa 0, ea 90, minangle 15 and R = r, NVerteses is 6 and the
			// array holds 8: the centre plus vertices at 0, 15, …, 90.
			if (minangle <= 0) throw new ArgumentException(C1.Util.Localization.LocalizationStrings.DI("Minimal angle should be positive"));

			bool isFullArc = false;
			int step = 2;
			int sGrad;
			// A span that is a multiple of 360, including sa equal to ea, becomes a full circle
			// from 0 to 360 with no centre point and one spare slot instead of two.
			if ((ea - sa) % 360 == 0)
			{	// represent a closed arc as full arc
				sa = 0;
				ea = 360;
				isFullArc = true;
				step = 1; // prohibit additional closing of the figure around the center
			}
			else if (ea < sa)
			{	// reverse direction of rotation
				sGrad = ea;
				ea = sa;
				sa = sGrad;
			}
			// Reduces the span below 360: sa 10 and ea 400 give ea 40.
			if (!isFullArc) ea = sa + (ea - sa) % 360;

			// calculate necessary vetexes quantity
			int NVerteses = (ea - sa) / minangle;
			if (NVerteses == 0) NVerteses = 1;
			Point[] masPoints = new Point[NVerteses + step];
			double step2 = ((double)(ea - sa)) / ((double)NVerteses);
			//prepare the vertex forming loop
			int cnt = 0;
			if (!isFullArc)
			{	// setup method starting point inside the ellipse center
				masPoints[0] = c;
				cnt = 1;
			}

			// get effective rotation shift
			double KShiftSA;
			if (R != r)
			{	// as we get an ellipse, we need to shift param angles
				KShiftSA = ((double)R) / ((double)r); // Rx/Ry
                // For an ellipse, the requested angles are mapped to the parametric angles whose
                // points lie on those rays, and the step is recomputed; ea moves up by 360 if the
                // mapping wraps below sa.
                sa = DoubleToInt(CalcEffectiveShift(sa * DegreesToRadians, KShiftSA) * RadiansToDegrees);
                ea = DoubleToInt(CalcEffectiveShift(ea * DegreesToRadians, KShiftSA) * RadiansToDegrees);

				if (ea < sa) ea += 360;
				step2 = ((double)(ea - sa)) / ((double)NVerteses);
				if (step2 < 1.0) step2 = 1.0; // darkly but sometimes there are more vertexes than can be done
			} // watch to form ellipse, rather than circle, in normal and decart coordinate systems

			// set up vertexes
			// while stepping check if sequence isn't broken by break by NVerteses
			// which exceed some reasonable quantity of elements
			for (double i = sa; i <= ea; i += step2)
			{
				// The bound check stops writing once the array is full, even if the loop
				// continues.
				if (cnt < masPoints.Length)
				{
					masPoints[cnt].X = c.X + DoubleToInt(R * Math.Cos(i*DegreesToRadians));
					masPoints[cnt].Y = c.Y + DoubleToInt(r * Math.Sin(i*DegreesToRadians));
					cnt++;
				}
			}
			// When the loop ends one vertex short, as can happen when the fractional step2 sums
			// past ea, the last slot gets the exact end-angle point.
			if (cnt == masPoints.Length - 1)
			{
				masPoints[cnt].X = c.X + DoubleToInt(R * Math.Cos(((double)ea)*DegreesToRadians));
				masPoints[cnt].Y = c.Y + DoubleToInt(r * Math.Sin(((double)ea)*DegreesToRadians));
			}
			return masPoints;
		}

		//------------------------------------------------------------------------------------------------------
		private static double CalcEffectiveShift(double kAngle, double kShiftSA)
		{
			// Brings the angle into 0 to 2π. A point x = R cos t, y = r sin t has polar tangent
			// (r/R) tan t, so t = atan((R/r) tan a). For R 2, r 1 and a 45°, t ≈ 63.4° and the
			// point (0.89, 0.89) lies on the 45° ray. The corrections below keep t in the same
			// quadrant as a.
			for (; kAngle < 0; kAngle += 2*Math.PI);
			for (; kAngle > 2*Math.PI; kAngle -= 2*Math.PI);
			double b = Math.Atan( kShiftSA*Math.Tan(kAngle) );

			if (kAngle > Math.PI*0.5 && kAngle <= Math.PI*1.5) b += Math.PI;
			if (b < 0) b += Math.PI*2;

			return b;
		}

		//------------------------------------------------------------------------------------
		public static double Clamp(double value, double min, double max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		//------------------------------------------------------------------------------------
		public static float ClampFloat(Single value, Single min, Single max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		//------------------------------------------------------------------------------------
		public static Font LimitFontSize(Font f)
		{
			if (f != null)
				if (f.Size > 10000) // GDI+ doesn't manage fonts bigger than this.
				{
					// The passed font is disposed and replaced by a size-10000 copy, so callers
					// must use the returned font, not the one they passed.
					Font nf = new Font(f.FontFamily, 10000, f.Style, f.Unit, f.GdiCharSet, f.GdiVerticalFont);
					f.Dispose();
					f = nf;
				}
			return f;
		}

		//------------------------------------------------------------------------------------
		private static int SideCode(RectangleF r, PointF point)
		{
			// Cohen–Sutherland outcode: 1 is left, 2 right, 4 below Bottom (larger Y), 8 above
			// Top, and 0 inside; two points sharing a bit lie wholly beyond the same edge.
			int code = 0;
			if      (point.X < r.Left)   code += 1;
			else if (point.X > r.Right)  code += 2;
			if      (point.Y > r.Bottom) code += 4;
			else if (point.Y < r.Top)    code += 8;
			return code;
		}

		//------------------------------------------------------------------------------------
		public static PointF[] ClipLineToRect(RectangleF r, PointF[] line)
		{
			// k1 (dy/dx) moves an end onto a vertical edge, and k (dx/dy) onto a horizontal edge;
			// each stays 0 when its divisor is 0.
			Single k = 0, k1 = 0;
			bool empty = false;
			PointF p1 = line[0], p2 = line[1];
			int code1 = SideCode(r, p1);
			int code2 = SideCode(r, p2);
			if ((p2.X - p1.X) != 0)
				k1 = (p2.Y - p1.Y) / (p2.X - p1.X);
			else
				if ((p2.Y - p1.Y) == 0)
				{
					// A zero-length line is returned only if its point is inside.
					if (code1 == 0 && code2 == 0)
						return new PointF[] { p1, p2 };
					else
						return null;
				}
			if ((p2.Y - p1.Y) != 0)
				k = (p2.X - p1.X) / (p2.Y - p1.Y);
			// The loop runs at most five times; if both ends are not inside by then, null is
			// returned.
			int imax = 4;
			do
			{
				if ((code1 & code2) > 0) break;
				if (code1 == 0 && code2 == 0) { empty = true; break; }
				// The swap makes p1 the outside end, so the returned points can come back in
				// reversed order.
				if (code1 == 0)
				{
					int ti;
					ti = code1; code1 = code2; code2 = ti;
					Single px;
					px = p1.X; p1.X = p2.X; p2.X = px;
					px = p1.Y; p1.Y = p2.Y; p2.Y = px;
				}
				// cohen-sutherland line clipping
				if ((code1 & 1) > 0) 
				{
					p1.Y += k1*(r.Left - p1.X);
					p1.X = r.Left;
				}
				else
					if ((code1 & 2) > 0) 
				{
					p1.Y += k1*(r.Right - p1.X);
					p1.X = r.Right;
				}
				else
					if ((code1 & 4) > 0)
				{
					p1.X += k*(r.Bottom - p1.Y);
					p1.Y = r.Bottom;
				}
				else
					if ((code1 & 8) > 0) 
				{
					p1.X += k*(r.Top - p1.Y);
					p1.Y = r.Top;
				}
				code1 = SideCode(r, p1);
			} while (--imax >= 0);
			if (empty)
			{
				// Reached only when both ends ended inside. For example, r (0,0,10,10) and line
				// (-5,5)-(5,5) move p1 to (0,5) and return {(0,5), (5,5)}.
				return new PointF[] { p1, p2 };
			}
			return null;
		}
		
		// degrees -> radians: a * DegreesToRadians; radians -> degrees: a * RadiansToDegrees
		public static double DegreesToRadians = 0.017453292519943295;
		/// <summary>
		/// 180/π, the inverse of DegreesToRadians (π/180); both are mutable public fields read by
		/// the arc code.
		/// </summary>
		public static double RadiansToDegrees = 57.29577951308232;
	}

}
