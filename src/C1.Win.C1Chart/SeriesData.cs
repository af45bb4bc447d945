#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.CodeDom;

namespace C1.Win.C1Chart
{
	#region ChartDataSeriesEventArgs
	public class ChartDataSeriesEventArgs : EventArgs
	{
		public ChartDataSeriesEventArgs()
		{
		}
	}
	#endregion

	#region SeriesData
	/// <summary>
	/// Per-series value storage, with one double array per dimension. The arrays may differ in
	/// length; any entry past an array's end reads as HoleValue.
	/// </summary>
	[TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartToStringTypeConverter))]	
	internal class SeriesData 
	{
		#region Data members

		private C1.Win.C1Chart.ChartDataSeries series = null;
		// one data array per data dimension
		internal double[] XData = null;
		internal double[] YData = null;
		internal double[] Y1Data = null;
		internal double[] Y2Data = null;
		internal double[] Y3Data = null;

		internal enum ArrayKind
		{
			X = 0, // the X dimension
			Y = 1, // the Y dimension
			Y1 = 2, // the Y1 dimension
			Y2 = 3, // the Y2 dimension
			Y3 = 4, // the Y3 dimension
			Point = 5 // the point dimension
		}


		/// <summary>
		/// Indexed by (int)ArrayKind, so the order must match the enum.
		/// </summary>
		internal Type[] ValueTypes = new Type[]
		{
			typeof(double),
			typeof(double),
			typeof(double),
			typeof(double),
			typeof(double),
			typeof(System.Drawing.PointF)
		};

		internal SeriesData(C1.Win.C1Chart.ChartDataSeries series)
		{
			this.series = series;
		}

		#endregion Data members
		#region Helpers

		private float ToSingle(double value)
		{
			return C1ChartDataConverter.ConvertToSingle(value, true, false);
		}

		private double ToDouble(float value)
		{
			return C1ChartDataConverter.ConvertFromSingle(value, true, false);
		}
		
		#endregion Helpers
		#region Common properties

		internal double HoleValue
		{
			get
			{
				return series._parent.Hole;
			}
		}

		internal bool IsHole(double value)
		{
			return series.IsHole(value);
		}
		
		/// <summary>
		/// Returns the number of dimensions represented by 
		/// the used arrays that belong to this item of data (customized series).
		/// </summary>
		internal int ValueCount
		{			
            // The number of Y dimensions is 1 by default, 2 for Bubble, HiLo and Gantt, and 4 for
            // HiLoOpenClose and Candle. With no series or group it is 1.
            get
            {
				int dimensions = 1;

			    if(series != null && series._group != null)
                {
                    switch (series._group.ChartType)
                    {
                        case Chart2DTypeEnum.Bubble:
                        case Chart2DTypeEnum.HiLo:
                        case Chart2DTypeEnum.Gantt:
                        {
						    dimensions = 2;
						    break;
                        }
                        case Chart2DTypeEnum.HiLoOpenClose:
                        case Chart2DTypeEnum.Candle:
                        {
						    dimensions = 4;
						    break;
                        }
                    }
                }
				return dimensions;
            }
        }

		internal int VisibleValueCount
		{
			get
			{
				int dimensions = ValueCount;

				if(series._group.ChartType == Chart2DTypeEnum.Bubble)
				{
					dimensions--; // a bubble chart has the number of dimensions reduced, because of its Z-value representing the value of the cell size
				}
				return dimensions;
			}
		}

		/// <summary>
		/// Only ever shrinks the array, keeping the leading values (length 3 on a 5-element array
		/// keeps elements 0..2). A null or empty array, a negative length, or a length not below
		/// the current one leaves the array untouched.
		/// </summary>
		internal void ResizeArray(ref double[] array, int length)
		{
			if(array != null && array.Length > 0 && length >= 0 && length < array.Length)
			{
				double[] result = (double[])System.Array.CreateInstance(typeof(double), length);
				for(int i = 0; i < length; i++)
				{
					result[i] = array[i];
				}
				array = result;
			}
			return;
		}

		/// <summary>
		/// Count always indicates the dimensions of the biggest (returned) single data item of the series.
		/// However, not all the data arrays are initialized to this number of data points.
		/// </summary>
		internal int Count
		{
			// A negative value is clamped to 0. Growing extends only a non-null XData, padding it
			// with holes. Otherwise every array longer than the value is truncated, while shorter
			// or null arrays are left as they are.
			set
			{
				if(value < 0)
				{
					value = 0;
				}
				double[] xTemp = null;
				if(XData != null && value > XData.Length)
				{
					xTemp = (double[])EnsureArrayLength(XData, value, HoleValue);
					XData = xTemp;
				}
				else
				{
					ResizeArray(ref XData, value);
					ResizeArray(ref YData, value);
					ResizeArray(ref Y1Data, value);
					ResizeArray(ref Y2Data, value);
					ResizeArray(ref Y3Data, value);
				}
			}
			// The largest length among X, Y and the Y1..Y3 arrays that ValueCount uses. For
			// example, X of 5, Y of 3 and Y1 of 7 gives 5 when ValueCount is 1 and 7 when it is 2
			// or more.
			get
			{
				int length = 0;
				int ylength = 0;
				if(XData != null)
				{
					length = XData.Length;
				}				
				if(YData != null)
				{
					ylength = YData.Length;
				}
				if(ylength > length)
				{
					length = ylength;
				}
				// get the dimensions of this item of data - at least the dimensions of
				// non-null parts of it should be handled - get the biggest from these
				int dimensions = this.ValueCount;
				if(dimensions > 1)
				{
					int ayValues = 0;
					if(Y1Data != null)
					{
						ayValues = Y1Data.Length;
					}
					if(ayValues > length)
					{
						length = ayValues;
					}
					if(dimensions > 2)
					{
						int ayValues2 = 0;
						if(Y2Data != null)
						{
							ayValues2 = Y2Data.Length;
						}
						if(ayValues2 > length)
						{
							length = ayValues2;
						}
						if(dimensions > 3)
						{
							int ayValues3 = 0;
							if(Y3Data != null)
							{
								ayValues3 = Y3Data.Length;
							}
							if(ayValues3 > length)
							{
								length = ayValues3;
							}
						}
					}
				}
				return length;
			}
		}

		/// <summary>
		/// Builds 0, 1, ..., count-1 as the X values of an enumerated series. Returns null when
		/// count is zero or negative.
		/// </summary>
		internal static double[] CreateIndexArray(int count)
		{
			if(count <= 0)
			{
				return null;
			}
			double[] result = (double[])System.Array.CreateInstance(typeof(double), count);
			for(int i = 0; i < count; i++)
			{
				result[i] = i;
			}
			return result;
		}

		/// <summary>
		/// Never shrinks, and always returns a new array. Existing values are copied and the tail
		/// is filled, so [1, 2] at length 4 becomes [1, 2, fill, fill]. A null array yields an
		/// array holding only fill.
		/// </summary>
		internal static double[] ResizeArrayFilled(double[] array, int length, double fill)
		{
			if(array != null && array.Length > length)
			{
				length = array.Length;
			}
			double[] result = (double[])System.Array.CreateInstance(typeof(double), length);
			int i = 0;
			if(array != null)
			{
				i = array.Length;
				array.CopyTo(result, 0);
			}
			for(; i < length; i++)
			{
				result[i] = fill;
			}
			return result;
		}

		/// <summary>
		/// Unlike ResizeArrayFilled, a null array stays null instead of becoming an all-fill array.
		/// </summary>
		internal static double[] EnsureArrayLength(double[] array, int length, double fill)
		{
			if(array == null)
			{
				return null;
			}
			return ResizeArrayFilled(array, length, fill);
		}

		/// <summary>
		/// Gets the coordinates of the specified point in the data array.
		/// </summary>
		/// <param name="index">The number of the point in the data series (the index of both arrays).</param>
		/// <returns></returns>
		public ChartPoint GetPoint(int index)
		{
			// An index X is used only when XData is null on an enumerated series. A non-null XData
			// that is too short yields a hole instead.
			int count = this.Count;
			if(index < 0 || index >= count)
			{
				throw new ArgumentOutOfRangeException();
			}
			double X;
			if(XData != null && index < XData.Length)
			{
				X = XData[index];
			}
			else if(XData == null && series.m_enumerated)
			{
				X = index;
			}
			else
			{
				X = HoleValue;
			}
			double Y;
			if(YData != null && index < YData.Length)
			{
				Y = YData[index];
			}
			else
			{
				Y = HoleValue;
			}
			ChartPoint result = new ChartPoint(X, Y);
			return result;
		}

		/// <summary>
		/// Sets the coordinates of the specified point in the data array.
		/// </summary>
		/// <param name="point">The value/location of the point (x, y coordinates are taken).</param>
		/// <param name="index">The index of the point in the data arrays, that is the point number.</param>
		public void SetPoint(ChartPoint point, int index)
		{
			int count = this.Count;
			if(index < 0 || index >= count)
			{
				throw new ArgumentOutOfRangeException();
			}
			double hole = this.HoleValue;
			// The index array is created before the write so that the other points of an
			// enumerated series keep their index X values.
			if(XData == null && series.m_enumerated)
			{
				this.XData = CreateIndexArray(count);
			}
			// ensure the X value array exists and enough data points and set the X value
			if(this.XData == null || index >= this.XData.Length)
			{
				// Grown to Count rather than index + 1, so that X and Y stay as long as the
				// longest array.
				this.XData = ResizeArrayFilled(this.XData, count, hole);
			}
			this.XData[index] = point.X;			
			// ensure the Y value array exists and enough data points and set the Y value
			if(this.YData == null || index >= this.YData.Length)
			{
				this.YData = ResizeArrayFilled(this.YData, count, hole);
			}
			this.YData[index] = point.Y;
		}

		internal Type GetValueType(SeriesData.ArrayKind kind)
		{
			Type result = ValueTypes[(int)kind];
			return result;
		}

		internal void SetValueType(SeriesData.ArrayKind kind, Type type)
		{
			C1.Win.C1Chart.ChartDataArray cda = null;
			switch(kind)
			{
				case SeriesData.ArrayKind.X: // X dimension
					cda = series.m_cdaX;
					break;
				case SeriesData.ArrayKind.Y: // Y dimension
					cda = series.m_cdaY;
					break;
				case SeriesData.ArrayKind.Y1: // Y1 dimension
					cda = series.m_cdaY1;
					break;
				case SeriesData.ArrayKind.Y2: // Y2 dimension
					cda = series.m_cdaY2;
					break;
				case SeriesData.ArrayKind.Y3: // Y3 dimension
					cda = series.m_cdaY3;
					break;
			}
			// The hole is read before and after the type change because its converted double can
			// differ. Stored entries equal to the old hole are rewritten so that they still read
			// as holes.
			C1ChartDataConverter C = new C1ChartDataConverter(cda.Hole);
            double oldHole = C.DoubleVal;
            ValueTypes[(int)kind] = type;
            C = new C1ChartDataConverter(cda.Hole);
            double hole = C.DoubleVal;
			if(oldHole != hole)
            {
				double[] arr = this.GetArray(kind);
				if(arr != null)
				{
					for(int i = 0; i < arr.Length; i++)
					{
						if(arr[i] == oldHole)
						{
							arr[i] = hole;
						}
					}
				}
			}
		}

		internal double[] GetArray(SeriesData.ArrayKind kind)
		{
			// For an enumerated series without X data, a fresh index array is returned and not
			// stored, so writes to it are lost. ArrayKind.Point always returns null.
			double[] ayValues = null;
			switch(kind)
			{
				case SeriesData.ArrayKind.X: // X dimension
					ayValues = XData;
					if(ayValues == null && series.m_enumerated)
					{
						ayValues = CreateIndexArray(Count);
					}
					break;
				case SeriesData.ArrayKind.Y: // Y dimension
					ayValues = YData;
					break;
				case SeriesData.ArrayKind.Y1: // Y1 dimension
					ayValues = Y1Data;
					break;
				case SeriesData.ArrayKind.Y2: // Y2 dimension
					ayValues = Y2Data;
					break;
				case SeriesData.ArrayKind.Y3: // Y3 dimension
					ayValues = Y3Data;
					break;
			}
			return ayValues;
		}

		internal void SetArray(SeriesData.ArrayKind kind, double[] values)
		{
			switch(kind)
			{
				case SeriesData.ArrayKind.X: // X dimension
					XData = values;
					break;
				case SeriesData.ArrayKind.Y: // Y dimension
					YData = values;
					break;
				case SeriesData.ArrayKind.Y1: // Y1 dimension
					Y1Data = values;
					break;
				case SeriesData.ArrayKind.Y2: // Y2 dimension
					Y2Data = values;
					break;
				case SeriesData.ArrayKind.Y3: // Y3 dimension
					Y3Data = values;
					break;
			}
		}

		internal int GetArrayLength(SeriesData.ArrayKind kind)
		{
			double[] ayValues = this.GetArray(kind);
			if(ayValues == null)
			{
				return 0;
			}
			return ayValues.Length;
		}

		/// <summary>
		/// A length of 0 or less clears the array to null. An equal length returns without change.
		/// Growth pads with holes.
		/// </summary>
		internal void SetArrayLength(SeriesData.ArrayKind kind, int length)
		{
			double[] ayValues = null;
			if(length > 0)
			{
				ayValues = this.GetArray(kind);
				if(ayValues == null)
				{
					ayValues = ResizeArrayFilled(ayValues, length, HoleValue);
				}
				else if(ayValues.Length < length)
				{
					ayValues = EnsureArrayLength(ayValues, length, HoleValue);
				}
				else if(ayValues != null && ayValues.Length > length)
				{
					ResizeArray(ref ayValues, length);
				}
				else
				{
					return;
				}
			}
			SetArray(kind, ayValues);
		}

		/// <summary>
		/// Gets the established value according to its index in the specified dimension, from the available number of values. 
		/// NOTE: Use "Count" for obtaining the number of all the possible values of the current item.
		/// </summary>
		/// <param name="kind">The dimension of the search within the item.</param>
		/// <param name="index">The index of the value.</param>
		/// <param name="value">The return value (value found in the corresponding array) - if such index exists.</param>
		/// <returns></returns>
		public bool TryGetValue(SeriesData.ArrayKind kind, int index, ref double value)
		{
			// An index below Count but past the array's end returns HoleValue and true. On false,
			// value is left unchanged.
			double[] X = this.GetArray(kind);
			if(index >= 0)
			{
				if(index < this.Count || index < X.Length)
				{
					value = GetValueOrDefault(X, index, this.HoleValue);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sets a value of the current data item within one of the data arrays according to its index.
		/// This method automatically extends the arrays with additional, uninitialized (alias 'hole') data points if necessary.
		/// Each of these arrays are extended just as necessary (which means each have the 
		/// possibility to extend by its own), according to their need, while the series can extend
		/// according to the maximum length of its data.
		/// </summary>
		/// <param name="kind">The dimension where the value will be established at.</param>
		/// <param name="index">The index of the position of the value.</param>
		/// <param name="value">The value to be set in the position.</param>
		public bool TrySetValue(SeriesData.ArrayKind kind, int index, double value)
		{
			// The index must fall below Count or below the current array length. The array grows
			// only to index + 1, padded with holes, and is stored back only when a new array was
			// created.
			double[] X = this.GetArray(kind);
			double[] ayValues = X;
			if(index >= 0)
			{
				if(index < this.Count || (X != null && index < X.Length))
				{
					if(X == null || index >= X.Length)
					{
						X = ResizeArrayFilled(X, index + 1, this.HoleValue);
					}
					X[index] = value;
					if(!object.ReferenceEquals(X, ayValues))
					{
						this.SetArray(kind, X);
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// There is no lower-bound check, so callers must pass index &gt;= 0.
		/// </summary>
		internal static double GetValueOrDefault(double[] array, int index, double defaultValue)
		{
			if(array != null && index < array.Length)
			{
				defaultValue = array[index];
			}
			return defaultValue;
		}

		/// <summary>
		/// Gets/sets data dimension values within a data item of the dimension index given.
		/// </summary>
		/// <param name="index">Index of the item required - the number of the data item.</param>
		/// <returns></returns>
		public double[] this[int index]
		{
			// Returns ValueCount + 1 values in the order X, Y, Y1, Y2, Y3. HiLoOpenClose, for
			// example, gives 5.
			get
			{
				int length = this.Count;
				if(index < 0 || index >= this.Count)
				{
					throw new ArgumentOutOfRangeException();
				}
				int dimensions = this.ValueCount;
				double hole = this.HoleValue;
				double[] result = (double[])System.Array.CreateInstance(typeof(double), dimensions + 1);
				if(XData == null && series.m_enumerated)
				{
					result[0] = index;
				}
				else
				{
					result[0] = GetValueOrDefault(XData, index, hole);
				}
				result[1] = GetValueOrDefault(YData, index, hole);
				if(dimensions > 1)
				{
					result[2] = GetValueOrDefault(Y1Data, index, hole);
					if(dimensions > 2)
					{
						result[3] = GetValueOrDefault(Y2Data, index, hole);
						if(dimensions > 3)
						{
							result[4] = GetValueOrDefault(Y3Data, index, hole);
						}
					}
				}
				return result;
			}
			// A shorter value array limits how many Y dimensions are written, but it needs at
			// least two entries for X and Y. Any array that must grow is padded with holes up to
			// Count.
			set
			{
				int count = Count;
				if (index < 0 || index >= count)
				{
					throw new ArgumentOutOfRangeException();
				}
				int dimensions = this.ValueCount;
				if (dimensions > value.Length - 1)
				{
					dimensions = value.Length - 1;
				}
				double hole = this.HoleValue;
				if (XData == null && series.m_enumerated)
				{
					XData = CreateIndexArray(count);
				}
				if (XData == null || index >= XData.Length)
				{
					XData = ResizeArrayFilled(XData, count, hole);
				}
				XData[index] = value[0];
				if (YData == null || index >= YData.Length)
				{
					YData = ResizeArrayFilled(YData, count, hole);
				}
				YData[index] = value[1];
				if (dimensions > 1)
				{
					if (Y1Data == null || index >= Y1Data.Length)
					{
						Y1Data = ResizeArrayFilled(Y1Data, count, hole);
					}
					Y1Data[index] = value[2];
					if (dimensions > 2)
					{
						if (Y2Data == null || index >= Y2Data.Length)
						{
							Y2Data = ResizeArrayFilled(Y2Data, count, hole);
						}
						Y2Data[index] = value[3];
						if (dimensions > 3)
						{
							if (Y3Data == null || index >= Y3Data.Length)
							{
								Y3Data = ResizeArrayFilled(Y3Data, count, hole);
							}
							Y3Data[index] = value[4];
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces X and Y with new arrays; null clears both. Y1..Y3 are left untouched.
		/// </summary>
		public void SetPoints(ChartPoint[] points)
		{
			if(points == null)
			{
				this.XData = null;
				this.YData = null;
				return;
			}
			int length = points.Length;
			double[] ayValues = (double[])System.Array.CreateInstance(typeof(double), length);
			double[] ayValues2 = (double[])System.Array.CreateInstance(typeof(double), length);
			for(int i = 0; i < length; i++)
			{
				ayValues[i] = points[i].X;
				ayValues2[i] = points[i].Y;
			}
			this.XData = ayValues;
			this.YData = ayValues2;
		}

		public void SetFromPointFs(PointF[] points)
		{
			if(points == null)
			{
				this.XData = null;
				this.YData = null;
				return;
			}
			int length = points.Length;
			double[] ayValues = (double[])System.Array.CreateInstance(typeof(double), length);
			double[] ayValues2 = (double[])System.Array.CreateInstance(typeof(double), length);
			for(int i = 0; i < length; i++)
			{
				ayValues[i] = points[i].X;
				ayValues2[i] = points[i].Y;
			}
			this.XData = ayValues;
			this.YData = ayValues2;
		}

		/// <summary>
		/// Entries equal to the X or Y array's own hole are mapped to the series HoleValue, as are
		/// positions past an array's end.
		/// </summary>
		public ChartPoint[] GetChartPoints()
		{
			// get the "Hole" value as double for comparing:
			C1ChartDataConverter C = new C1ChartDataConverter(series.m_cdaX.Hole);
			double holeX = C.DoubleVal;
			C = new C1ChartDataConverter(series.m_cdaY.Hole);
			double holeY = C.DoubleVal;
			int length = this.Count;
			double hole = this.HoleValue;
			double[] ayValuesX = this.XData;
			double[] ayValuesY = this.YData;
			int ayValuesXLength = 0;
			int ayValuesYLength = 0;

			if(ayValuesX == null && series.m_enumerated && length > 0)
			{
				ayValuesX = CreateIndexArray(length);
			}
			if(ayValuesX != null)
			{
				ayValuesXLength = ayValuesX.Length;
			}
			if(ayValuesY != null)
			{
				ayValuesYLength = ayValuesY.Length;
			}
			ChartPoint[] result = (ChartPoint[])System.Array.CreateInstance(typeof(ChartPoint), length);
			for(int i = 0; i < length; i++)
			{
				if(i < ayValuesXLength && ayValuesX[i] != holeX)
				{
					result[i].X = ayValuesX[i];
				}
				else
				{
					result[i].X = hole;
				}
				if(i < ayValuesYLength && ayValuesY[i] != holeY)
				{
					result[i].Y = ayValuesY[i];
				}
				else
				{
					result[i].Y = hole;
				}
			}
			return result;
		}

		/// <summary>
		/// Unlike GetChartPoints, stored holes are not remapped; only the positions past an array's
		/// end get the converted series hole.
		/// </summary>
		public PointF[] GetPointFs()
		{
			int length = this.Count;
			float hole = this.ToSingle(this.HoleValue);
			double[] ayValuesX = this.XData;
			double[] ayValuesY = this.YData;
			int ayValuesXLength = 0;
			int ayValuesYLength = 0;
			if(ayValuesX == null && series.m_enumerated && length > 0)
			{
				ayValuesX = CreateIndexArray(length);
			}
			if(ayValuesX != null)
			{
				ayValuesXLength = ayValuesX.Length;
			}
			if(ayValuesY != null)
			{
				ayValuesYLength = ayValuesY.Length;
			}
			PointF[] result = (PointF[])System.Array.CreateInstance(typeof(PointF), length);
			for(int i = 0; i < length; i++)
			{
				if(i < ayValuesXLength)
				{
					result[i].X = this.ToSingle(ayValuesX[i]);
				}
				else
				{
					result[i].X = hole;
				}
				if(i < ayValuesYLength)
				{
					result[i].Y = this.ToSingle(ayValuesY[i]);
				}
				else
				{
					result[i].Y = hole;
				}
			}
			return result;
		}

		/// <summary>
		/// Rows are dimensions (ValueCount + 1) and columns are points (Count). Missing entries are
		/// filled with holes.
		/// </summary>
		public double[,] GetValueMatrix()
		{
			// the dimensions of this item - at least the dimensions of
			// non-null parts of it should be handled - get the biggest from these
			int length = this.Count;
			double hole = this.HoleValue;
			int dimensions = this.ValueCount;
			double[,] result = (double[,])System.Array.CreateInstance(typeof(double), dimensions + 1, length);
			double[] ayValuesX = this.XData;
			double[] ayValuesY = this.YData;
			double[] ayValuesY2 = this.Y1Data;
			double[] ayValuesY3 = this.Y2Data;
			double[] ayValuesY4 = this.Y3Data;
			if(ayValuesX == null && series.m_enumerated)
			{
				ayValuesX = CreateIndexArray(length);
			}
			for(int i = 0; i < length; i++)
			{
				result[0, i] = GetValueOrDefault(ayValuesX, i, hole);
				result[1, i] = GetValueOrDefault(ayValuesY, i, hole);
				if(dimensions > 1)
				{
					result[2, i] = GetValueOrDefault(ayValuesY2, i, hole);
					if(dimensions > 2)
					{
						result[3, i] = GetValueOrDefault(ayValuesY3, i, hole);
						if(dimensions > 3)
						{
							result[4, i] = GetValueOrDefault(ayValuesY4, i, hole);
						}
					}
				}

			}
			return result;
		}

		/// <summary>
		/// The column count comes from the X array length, not from Count. Columns are ordered by
		/// ascending X, with ties kept in original order. Returns null when there are no X values.
		/// </summary>
		internal double[,] GetSortedValueMatrix()
		{
			double[,] result = null;
			double[] ayValuesX = this.XData;
			if(ayValuesX == null && series.m_enumerated)
			{
				ayValuesX = CreateIndexArray(this.Count);
			}
			int yLength = ayValuesX == null ? 0 : ayValuesX.Length;
			if(yLength > 0)
			{
				int[] yPos = SeriesData.IndexedValue.GetSortedIndices(ayValuesX);
				int dimensions = this.ValueCount;
				result = (double[,])System.Array.CreateInstance(typeof(double), dimensions + 1, yLength);

				for(int i = 0; i < yLength; i++)
				{
					double[] arr;
					arr = this[yPos[i]];
					result[0, i] = arr[0];
					result[1, i] = arr[1];
					if(dimensions > 1)
					{
						result[2, i] = arr[2];
						if(dimensions > 2)
						{
							result[3, i] = arr[3];
							if(dimensions > 3)
							{
								result[4, i] = arr[4];
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Points are ordered by ascending X, with ties in original order. Returns null when there
		/// are no X values.
		/// </summary>
		internal ChartPoint[] GetSortedPoints()
		{
			ChartPoint[] result = null;
			int length = 0;
			double[] values = this.XData;
			if(values == null && series.m_enumerated)
			{
				values = CreateIndexArray(this.Count);
			}
			if(values != null)
			{
				length = values.Length;
			}
			if(length > 0)
			{
				int[] yPos = SeriesData.IndexedValue.GetSortedIndices(values);
				result = (ChartPoint[])System.Array.CreateInstance(typeof(ChartPoint), length);
				for(int i = 0; i < length; i++)
				{
					result[i] = this.GetPoint(yPos[i]);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Skips both the converted given hole and anything series.IsHole reports. Returns NaN when
		/// values is null, empty or all holes.
		/// </summary>
		internal double GetMinValue(double[] values, object holeValue)
		{
			C1ChartDataConverter C = new C1ChartDataConverter(holeValue);
			double hole = C.DoubleVal;
			double result = Double.NaN;
			if(values != null)
			{
				int length = values.Length;
				if(length > 0)
				{
					for(int i = 0; i < length; i++)
					{
						double value = values[i];
						if(value != hole && series.IsHole(value) == false)
						{
							if(series.IsHole(result))
							{
								result = value;
							}
							else if(value < result)
							{
								result = value;
							}
						}
					}
				}
			}
			return result;
		}

		internal double GetMaxValue(double[] values, object holeValue)
		{
			C1ChartDataConverter C = new C1ChartDataConverter(holeValue);
			double hole = C.DoubleVal;
			double result = Double.NaN;
			if(values != null)
			{
				int length = values.Length;
				if(length > 0)
				{
					for(int i = 0; i < length; i++)
					{
						double value = values[i];
						if(value != hole && series.IsHole(value) == false)
						{
							if(series.IsHole(result))
							{
								result = value;
							}
							else if(value > result)
							{
								result = value;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Gets the (first) dimension of the current item - for general use.
		/// </summary>
		public double[] XValues
		{
			// The getter always returns a new array padded to Count, or an index array for an
			// enumerated series without X data, so callers cannot alter the stored data through
			// it. The setter stores a clone.
			get
			{
				if(this.XData == null)
				{
					if(series.m_enumerated)
					{
						return CreateIndexArray(this.Count);
					}
					return null;
				}
				return EnsureArrayLength(XData, this.Count, HoleValue);
			}
			set
			{
				if(value == null)
				{
					this.XData = null;
					return;
				}
				this.XData = (double[])value.Clone();
			}
		}

		public double[] YValues
		{
			get
			{
				if(YData == null)
				{
					return null;
				}
				return EnsureArrayLength(YData, this.Count, HoleValue);
			}
			set
			{
				if(value == null)
				{
					this.YData = null;
					return;
				}
				YData = (double[])value.Clone();
			}
		}

		public double[] Y1Values
		{
			get
			{
				if(this.Y1Data == null)
				{
					return null;
				}
				return EnsureArrayLength(Y1Data, this.Count, HoleValue);
			}
			set
			{
				if(value == null)
				{
					this.Y1Data = null;
					return;
				}
				this.Y1Data = (double[])value.Clone();
			}
		}

		public double[] Y2Values
		{
			get
			{
				if(this.Y2Data == null)
				{
					return null;
				}
				return EnsureArrayLength(Y2Data, this.Count, HoleValue);
			}
			set
			{
				if(value == null)
				{
					this.Y2Data = null;
					return;
				}
				this.Y2Data = (double[])value.Clone();
			}
		}

		public double[] Y3Values
		{
			get
			{
				if(this.Y3Data == null)
				{
					return null;
				}
				return EnsureArrayLength(this.Y3Data, this.Count, HoleValue);
			}
			set
			{
				if(value == null)
				{
					this.Y3Data = null;
					return;
				}
				this.Y3Data = (double[])value.Clone();
			}
		}
		#endregion Common properties

		#region IndexedValue
		/// <summary>
		/// Pairs a value with its original position so that a sort can report positions. Ties are
		/// broken by index, which makes the result deterministic even though Array.Sort is not
		/// stable.
		/// </summary>
		private class IndexedValue : IComparable
		{
			private int index = 0; // the index of the point (i)
			private double value = 0; // the value of the point in the dimension given (x)

			private IndexedValue(int i, double x)
			{
				this.index = i;
				this.value = x;
			}

			public int CompareTo(object obj)
			{
				SeriesData.IndexedValue other = (SeriesData.IndexedValue)obj;
				double diff = this.value - other.value;
				int result;
				if(diff == 0)
				{
					if(this.index < other.index)
					{
						result = -1;
					}
					else if(this.index > other.index)
					{
						result = 1;
					}
					else
					{
						result = 0;
					}
				}
				else if(diff < 0)
				{
					result = -1;
				}
				else
				{
					result = 1;
				}
				return result;
			}

			/// <summary>
			/// Sorts the given items by their value, then by their index.
			/// </summary>
			/// <param name="items"></param>
			private static void Sort(SeriesData.IndexedValue[] items)
			{
				if(items != null)
				{
					System.Array.Sort(items);
				}
			}

			internal static int[] GetSortedIndices(double[] values)
			{
				if(values == null)
				{
					return null;
				}
				int length = values.Length;
				int i = 0;
				SeriesData.IndexedValue[] array = (SeriesData.IndexedValue[])System.Array.CreateInstance(typeof(SeriesData.IndexedValue), length);
				for(i = 0; i < length; i++)
				{
					array[i] = new SeriesData.IndexedValue(i, values[i]);
				}
				Sort(array);
				int[] result = (int[])System.Array.CreateInstance(typeof(int), length);
				for(i = 0; i < length; i++)
				{
					result[i] = array[i].index;
				}
				return result;
			}
		}
		#endregion IndexedValue
	}
	#endregion SeriesData
}//namespace C1.Win.C1Chart
