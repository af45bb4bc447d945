/*
 * Picks date-axis tick steps, label formats and rounded axis bounds from a time span, working in
 * whole seconds for units of a second or more and in 100 ns ticks below that. GetAxisStep turns
 * the annotation format into a smallest TimeUnit; for manual formats it gets that unit from the
 * custom format string through GetFormatUnit. It then climbs the unit tiers with FindStep until a
 * step from a fixed multiplier list covers the span, and GetAxisStepDays wraps it for spans in
 * days. GetDateFormat chooses a label pattern from the gap between two OA dates. RoundToStep snaps
 * an OA date to a step by rounding one DateParts field and resetting the finer ones; the static
 * methods share no state.
 */
namespace C1.Win.C1ChartBase
{
    using System;
    using System.Drawing.Drawing2D;
    
    internal class DateAxisSteps
    {
        /// <summary>
        /// Converts a unit to its length: positive units are read as seconds, negative ones as a
        /// power of ten of a second built in ticks, e.g. Millisecond (-3) gives -3+7 = 4
        /// multiplications, so 10^4 ticks = 1 ms.
        /// </summary>
        private static TimeSpan UnitToTimeSpan(TimeUnit unit)
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds(1);

            // The else below pairs with the inner if, so Unbounded skips both branches and keeps
            // the one-second default.
            if (!unit.Equals(TimeUnit.Unbounded))
            if (unit.CompareTo(TimeUnit.HundredMilliseconds) > 0)
                timeSpan = TimeSpan.FromSeconds((int)unit);
            else
            {
                int n = (int)unit;
                long num = 1L;

                for (n += 7; n > 0; n--)
                    num *= 10L;

                timeSpan = new TimeSpan(num);
            }
            return timeSpan;
        }
        /// <summary>
        /// Finds the finest unit a custom date format shows, testing letters from fine to coarse;
        /// null or empty gives Second. Letters match case-sensitively, so 'm' means minutes and 'M'
        /// months.
        /// </summary>
        private static TimeUnit GetFormatUnit(string format)
        {
            TimeUnit result = TimeUnit.Second;

            if (format == null || format.Length == 0)
                return result;

            int nIdx_f = format.IndexOf('f');        
            if (nIdx_f >= 0)
            {
                int n = -1;
                // A lone "%f" is the one-digit fraction, i.e. tenths of a second.
                if (nIdx_f > 0 && format.Substring(nIdx_f - 1, 1).Equals("%"))
                    n = -1;
                else
                {
                    // Each further consecutive 'f' lowers the exponent by one, up to five more:
                    // "fff" gives -3 (Millisecond), and runs longer than six stop at -6
                    // (Microsecond).
                    for (int i = 1; i < 6; i++)
                    {
                        if (nIdx_f + i >= format.Length || !format.Substring(nIdx_f + i, 1).Equals("f"))
                            break;
                        n--;
                    }
                }
                result = (TimeUnit)n;
            }
            else if (format.IndexOf('s') >= 0)
                result = TimeUnit.Second;
            else if (format.IndexOf('m') >= 0)
                result = TimeUnit.Minute;
            else if (format.IndexOfAny(new[] { 'h', 'H' }) >= 0)
                result = TimeUnit.Hour;
            else if (format.IndexOf('d') >= 0)
                result = TimeUnit.Day;
            else if (format.IndexOf('M') >= 0)
                result = TimeUnit.Month;
            else if (format.IndexOf('y') >= 0)
                result = TimeUnit.Year;

            return result;
        }
        /// <summary>
        /// Returns the first multiplier times unit that reaches value, e.g. {1,5,10,15,30} with
        /// unit 60 and value 700 gives 900; returns 0 when even the largest product falls short,
        /// which callers read as moving to the next coarser unit.
        /// </summary>
        private static long FindStep(int[] multipliers, long value, long unit)
        {
            int i;

            for (i = 0; i < multipliers.Length; i++)
            {
                long result = (int)multipliers[i] * unit;

                if (value <= result)
                    return result;
            }
            return 0L;
        }

        /// <summary>
        /// Returns the smallest step from the tier tables that is at least the span, never finer
        /// than the unit the format can display.
        /// </summary>
        public static TimeSpan GetAxisStep(TimeSpan timeSpan, AnnotationFormatEnum annoFormat, string format)
        {
            TimeUnit fakeResult = TimeUnit.Unbounded;
            // fakeResult starts at Unbounded, so the comparisons below are always true and those
            // cases just set Minute, Day or Month.
            switch (annoFormat)
            {
                case AnnotationFormatEnum.DateFull:
                case AnnotationFormatEnum.DateGeneral:
                case AnnotationFormatEnum.DateRFC1123:
                case AnnotationFormatEnum.DateSortable:
                case AnnotationFormatEnum.DateLongTime:
                case AnnotationFormatEnum.DateUniversalSortable:
                case AnnotationFormatEnum.DateUniversal:
                    fakeResult = TimeUnit.Second;
                    break;
                case AnnotationFormatEnum.DateFullShortTime:
                case AnnotationFormatEnum.DateGeneralShortTime:
                case AnnotationFormatEnum.DateShortTime:
                    if (fakeResult.CompareTo(TimeUnit.Minute) > 0)
                        fakeResult = TimeUnit.Minute;
                    break;
                case AnnotationFormatEnum.DateShort:
                case AnnotationFormatEnum.DateLong:
                case AnnotationFormatEnum.DateMonth:
                    if (fakeResult.CompareTo(TimeUnit.Day) > 0)
                        fakeResult = TimeUnit.Day;
                    break;
                case AnnotationFormatEnum.DateYear:
                    if (fakeResult.CompareTo(TimeUnit.Month) > 0)
                        fakeResult = TimeUnit.Month;
                    break;
                case AnnotationFormatEnum.DateManual:
                    fakeResult = GetFormatUnit(format);
                    break;
                default:
                    fakeResult = TimeUnit.Second;
                    break;
            }

            long ticksVal = 0L;
            long secInterval = 0L;

            // Sub-second branch: starts at one unit in ticks and multiplies by ten until ten steps
            // cover the span, e.g. Millisecond with 0.5 s (5,000,000 ticks) goes 10,000, 100,000,
            // 1,000,000 and returns 0.1 s.
            if((int)fakeResult < 1 && timeSpan.TotalSeconds < 1)
            {
                ticksVal = timeSpan.Ticks;
                secInterval = UnitToTimeSpan(fakeResult).Ticks;

                while (ticksVal > 10L * secInterval)
                    secInterval *= 10L;

                return TimeSpan.FromTicks(secInterval);
            }

            // From here the span is truncated to whole seconds; a span under one second with a
            // unit of a second or more returns one unit.
            ticksVal = (long)timeSpan.TotalSeconds;
            if (ticksVal == 0)
                return UnitToTimeSpan(fakeResult);

            // Sub-second units with a span of at least a second are promoted to Second so the tier
            // arithmetic stays in whole seconds.
            if ((int)fakeResult < 1)
                fakeResult = TimeUnit.Second;

            // Each tier runs while the unit is finer than its ceiling; if the span is below it,
            // FindStep tries multiples of the current unit, otherwise or on no fit the unit is
            // promoted. E.g. 2000 s from Second: 2000 ≥ 60 gives Minute; 60 to 1800 all fall
            // short, so Hour; 3600 ≥ 2000 gives a one-hour step. A negative span yields the first
            // multiplier times the unit.
            if ((int)fakeResult < 60)
            {
                secInterval = 1L;
                if (ticksVal < 60L)
                {
                    secInterval = FindStep(new int[5] { 1, 5, 10, 15, 30 }, ticksVal, (int)fakeResult);
                    if (secInterval != 0)
                        return TimeSpan.FromSeconds(secInterval);
                }
                fakeResult = TimeUnit.Minute;
            }
            if ((int)fakeResult < 3600)
            {
                secInterval = 1L;
                if (ticksVal < 3600L)
                {
                    secInterval = FindStep(new int[5] { 1, 5, 10, 15, 30 }, ticksVal, (int)fakeResult);
                    if (secInterval != 0)
                        return TimeSpan.FromSeconds(secInterval);
                }
                fakeResult = TimeUnit.Hour;
            }
            if ((int)fakeResult < 86400)
            {
                secInterval = 1L;
                if (ticksVal < 86400L)
                {
                    secInterval = FindStep(new int[4] { 1, 3, 6, 12 }, ticksVal, (int)fakeResult);
                    if (secInterval != 0)
                        return TimeSpan.FromSeconds(secInterval);
                }
                fakeResult = TimeUnit.Day;
            }
            if ((int)fakeResult < 2678400)
            {
                secInterval = 1L;
                if (ticksVal < 2678400L)
                {
                    secInterval = FindStep(new int[4] { 1, 2, 7, 14 }, ticksVal, (int)fakeResult);
                    if (secInterval != 0)
                        return TimeSpan.FromSeconds(secInterval);
                }
                fakeResult = TimeUnit.Month;
            }
            if ((int)fakeResult < 31536000)
            {
                secInterval = 1L;
                if (ticksVal < 31536000L)
                {
                    secInterval = FindStep(new int[5] { 1, 2, 3, 4, 6 }, ticksVal, (int)fakeResult);
                    if (secInterval != 0)
                        return TimeSpan.FromSeconds(secInterval);
                }
                fakeResult = TimeUnit.Year;
            }
            // The last tier's cap is 3153600000 s, 100 times the 365-day Year; spans at or above
            // it, or above 50 years, get that cap.
            secInterval = 3153600000L;
            if (ticksVal < 3153600000L)
            {
                secInterval = FindStep(new int[6] { 1, 2, 5, 10, 20, 50 }, ticksVal, (int)fakeResult);
                if (secInterval == 0)
                    secInterval = 3153600000L;
            }
            return TimeSpan.FromSeconds(secInterval);
        }
        /// <summary>
        /// Same step for spans in days, the unit of OLE Automation dates; the TimeSpan round trip
        /// keeps the result in days.
        /// </summary>
        public static double GetAxisStepDays(double days, AnnotationFormatEnum annoFormat, string format)
        {
            TimeSpan timeSpan = TimeSpan.FromDays(days);
            return GetAxisStep(timeSpan, annoFormat, format).TotalDays;
        }
        /// <summary>
        /// Chooses a label pattern from how far dblValue lies after dblAnotherValue, thresholds in
        /// seconds: over two 365-day years "yyyy", over one "MMM yy", over 93 days "MMM", over 14
        /// days "MMM d", down to "H:mm:ss" from one second. A zero or negative gap keeps "s".
        /// </summary>
        public static string GetDateFormat(double dblValue, double dblAnotherValue)
        {
            string result = "s";

            DateTime dt1 = DateTime.FromOADate(dblValue);
            DateTime dt2 = DateTime.FromOADate(dblAnotherValue);
            TimeSpan tDiff = dt1.Subtract(dt2);

            long l = (long)tDiff.TotalSeconds;
            if (l > 63072000)
                result = "yyyy";
            else if (l > 31536000)
                result = "MMM yy";
            else if (l > 8035200)
                result = "MMM";
            else if (l > 1209600)
                result = "MMM d";
            else if (l > 172800)
                result = "ddd d";
            else if (l > 86400)
                result = "ddd H:mm";
            else if (l > 3600)
                result = "H:mm";
            else if (l >= 1)
                result = "H:mm:ss";
            else if (tDiff.Ticks > 0)
            {
                // Under a second, adds one 'f' per factor of ten needed to reach one second in
                // ticks, e.g. 0.05 s = 500,000 ticks gives two, so "s.ff" with a '.' separator.
                long ticksVal = tDiff.Ticks;
                result = "s" + System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

                while (ticksVal < 10000000)
                { 
                    ticksVal *= 10;
                    result += "f";
                }
            }
            return result;
        }
        /// <summary>
        /// Integer division truncates, so value drops to a multiple of step and roundUp adds one
        /// step when it was not exact: 17 by 5 gives 15, or 20 rounding up. Step must be nonzero;
        /// RoundToStep always passes at least 1.
        /// </summary>
        private static int RoundIntToStep(int value, long step, bool roundUp)
        {
            int i = (int)((long)value / step * step);
            if (roundUp && i != (long)value)
                i += (int)step;
            return i;
        }
        /// <summary>
        /// Rounds an OA date to a step in days, using the step's whole-second length to pick the
        /// field: under a minute rounds seconds, under an hour minutes (step/60), then hours, days,
        /// 31-day months and 365-day years, resetting every finer field. DateParts keeps whole
        /// seconds only, so fractions of a second are dropped.
        /// </summary>
        public static double RoundToStep(double value, double step, bool roundUp)
        {
            TimeSpan timeSpan = TimeSpan.FromDays(step);
            long l = (long)timeSpan.TotalSeconds;

            double num2;
            if (l > 0L)
            {
                DateParts enObj = new DateParts(value);

                if (l < 60L)
                {
                    enObj.Second = RoundIntToStep(enObj.Second, l, roundUp);
                    return enObj.ToOADate2();
                }

                enObj.Second = 0;
                if (l < 3600L)
                {
                    l /= 60L;
                    enObj.Minute = RoundIntToStep(enObj.Minute, l, roundUp);
                    return enObj.ToOADate2();
                }

                enObj.Minute = 0;
                if (l < 86400L)
                {
                    l /= 3600L;
                    enObj.Hour = RoundIntToStep(enObj.Hour, l, roundUp);
                    return enObj.ToOADate2();
                }

                enObj.Hour = 0;
                if (l < 2678400L)
                {
                    l /= 86400L;
                    enObj.Day = RoundIntToStep(enObj.Day, l, roundUp);
                    return enObj.ToOADate2();
                }

                enObj.Day = 1;
                if (l < 31536000L)
                {
                    l /= 2678400L;
                    enObj.Month = RoundIntToStep(enObj.Month, l, roundUp);
                    return enObj.ToOADate2();
                }

                enObj.Month = 1;
                l /= 31536000L;
                enObj.Year = RoundIntToStep(enObj.Year, l, roundUp);
                return enObj.ToOADate2();
            }

            // A step under one second makes l zero, so value is rounded directly as a multiple of
            // step in days.
            double dblResult = value;
            double num1 = dblResult - (double)l;
            num2 = Math.Truncate(num1 / step) * step;
            if (roundUp && num2 != num1)
                num2 += step;
            dblResult = (double)l + num2;

            return dblResult;
        }

        /// <summary>
        /// Holds a date split into fields so one can be rounded and the finer ones reset before
        /// reassembling.
        /// </summary>
        private class DateParts
        {
            public int Year;
            public int Month;
            public int Day;
            public int Hour;
            public int Minute;
            public int Second;

            private void Assign(DateTime dt)
            {
                Year = dt.Year;
                Month = dt.Month;
                Day = dt.Day;
                Hour = dt.Hour;
                Minute = dt.Minute;
                Second = dt.Second;
            }
            public DateParts(DateTime dt)
            {
                Assign(dt);
            }
            public DateParts(double dbltime)
            {
                Assign(DateTime.FromOADate(dbltime));
            }
            /// <summary>
            /// Adds the fields as offsets from 1 January instead of using the DateTime constructor,
            /// so results of rounding up such as Minute 60 or Month 15 roll over into the next hour
            /// or year instead of throwing.
            /// </summary>
            public DateTime ToDateTime()
            {
                return new DateTime(Year, 1, 1).AddMonths(Month - 1).AddDays(Day - 1)
                    .AddHours(Hour).AddMinutes(Minute).AddSeconds(Second);
            }
            public double ToOADate2()
            {
                return ToDateTime().ToOADate();
            }
        }
        /// <summary>
        /// Negative values are powers of ten of a second, read by UnitToTimeSpan; positive values
        /// are lengths in seconds, with Month fixed at 31 days and Year at 365, and the tier checks
        /// compare these numbers directly.
        /// </summary>
        public enum TimeUnit
        {
            HundredNanoseconds = -7,    // 1.E-07
            Microsecond = -6,    // 1.E-06,
            TenMicroseconds = -5,    // 1.E-05,
            HundredMicroseconds = -4,    // 0.0001
            Millisecond = -3,    // 0.001
            TenMilliseconds = -2,    // 0.01
            HundredMilliseconds = -1,    // 0.1
            Second = 1,     // 1, s
            Minute = 60,    // 60, m
            Hour = 3600,  // 3600,  h
            Day = 86400, // 86400
            Week = 604800,    // 604800 week
            Month = 2678400,   // 2678400
            Year = 31536000,  // 31536000 year
            Unbounded = 2147483647
        }
    }
}
