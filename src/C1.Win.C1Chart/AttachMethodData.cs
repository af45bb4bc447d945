namespace C1.Win.C1Chart
{
	using System.ComponentModel;
	using C1.Util.Localization;
	using C1.Win.C1ChartBase;

	/// <summary>
	/// Summary description for AttachMethodData.
	/// </summary>
	[TypeConverter(typeof(AttachMethodData.TypeConverter))]
	public class AttachMethodData
	{
		// This is so that we can hook up the chart rect to it's child attach method data and
		// force the parent container to repaint when a change is made to the attach data.
#region Hack for changeing rect
		internal void InvalidateOwner()
		{
			// An instance made with the public constructor has no owner until SetOwner is called,
			// so its setters then only store the value.
			if (_owner != null)
			{
				_owner.Invalidate();
			}
		}
#endregion
		/// <summary>
		/// All three indices and both coordinates start at -1 until set.
		/// </summary>
		private int _groupIndex = -1;
		private int _seriesIndex = -1;
		private int _pointIndex = -1;
		private double _dX = -1;
		private double _dY = -1;
		private iChartRect _owner = null;

		public AttachMethodData() : base()
		{
		}

		internal AttachMethodData(iChartRect owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Lets an instance built without an owner be attached later, after which every setter
		/// repaints that owner.
		/// </summary>
		internal void SetOwner(iChartRect owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Copies the five attach values only. The owner stays as it was and no repaint is raised
		/// here, so the caller must invalidate if one is needed. A null other throws.
		/// </summary>
		internal void CopyFrom(AttachMethodData other)
		{
			_groupIndex = other._groupIndex;
			_seriesIndex = other._seriesIndex;
			_pointIndex = other._pointIndex;
			_dX = other._dX;
			_dY = other._dY;
		}

		/// <summary>
		/// Gets or sets the group index of the data point to attach a label when the label specifies DataIndex attachment
		/// </summary>
		[LocalizedDescription("Gets or sets the group index of the data point to attach a label when the label specifies DataIndex attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int  GroupIndex
		{
			get { return _groupIndex; }
			set 
			{ 
				_groupIndex = value;
				InvalidateOwner();
			}
		}

		/// <summary>
		/// Gets or sets the series index of the data point to attach a label when the label specifies DataIndex attachment
		/// </summary>
		[LocalizedDescription("Gets or sets the series index of the data point to attach a label when the label specifies DataIndex attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int  SeriesIndex
		{
			get { return _seriesIndex; }
			set 
			{ 
				_seriesIndex = value;
				InvalidateOwner();
			}
		}
		/// <summary>
		/// Gets or sets the point index of the data point to attach a label when the label specifies DataIndex attachment
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the point index of the data point to attach a label when the label specifies DataIndex attachment")]
		public int  PointIndex
		{
			get { return _pointIndex; }
			set
			{ 
				_pointIndex = value;
				InvalidateOwner();
			}
		}

		/// <summary>
		/// Gets or sets the X coordinate (data or client) when the label species Coordinate or DataCoordinate attachment
		/// </summary>
		[LocalizedDescription("Gets or sets the X coordinate (data or client) when the label species Coordinate or DataCoordinate attachment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double  X
		{
			get { return _dX; }
			set 
			{ 
				_dX = value;
				InvalidateOwner();
			}
		}
		/// <summary>
		/// Gets or sets the Y coordinate (data or client) when the label species Coordinate or DataCoordinate attachment
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the Y coordinate (data or client) when the label species Coordinate or DataCoordinate attachment")]
		public double  Y
		{
			get { return _dY; }
			set 
			{ 
				_dY = value;
				InvalidateOwner();
			}
		}

		/// <summary>
		/// Compares the same five values but not the owner. Doubles are compared exactly, so
		/// coordinates that differ only by rounding count as different. A null amd throws.
		/// </summary>
		internal bool HasSameValues(AttachMethodData amd)
		{
			return	amd._dX		== _dX		&&
				amd._dY		== _dY		&&
				amd._pointIndex == _pointIndex	&&
				amd._seriesIndex == _seriesIndex	&&
				amd._groupIndex		== _groupIndex;
		}
		/// <summary>
		/// Class to convert an AttachMethodData into a string representation and vice-versa
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : c1ChartToStringTypeConverter
		{
			#region typeconverter
			/// <summary>
			/// Converts a string to an AttachMethodData
			/// </summary>
			/// <param name="str"></param>
			/// <param name="obj"></param>
			/// <returns></returns>
			protected override object ObjFromString(object obj, string str)
			{
				// An AttachMethodData is created from the context first and passed to the base
				// conversion along with the string.
				object ar = this.CreateContextObject(obj, typeof(AttachMethodData));
				return base.ObjFromString(ar,str);
			}
			#endregion
		}
	} // End of AttachMethodData class.
} // End of C1.Win.C1Chart namespace.
