/*
 * Exposes one data array of a chart series (X, Y, Y1, Y2, Y3, or X and Y paired as points) as an
 * IList. Values are kept as doubles in the parent series' m_cpdata and converted to and from the
 * array's DataType with C1ChartDataConverter on every read and write. Writes through Length, the
 * indexer and CopyDataIn end with m_parent.NotifyChanges so the chart redraws. For data binding,
 * setting DataField calls UpdateCurrencyManager to subscribe to the chart's CurrencyManager and
 * IBindingList events, and ReadDBField then loads the bound column; string columns become axis
 * value labels with index values. ChartDataSeriesTypeConverter separately hides ChartDataSeries
 * properties in the property grid according to the group's chart type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.Security.Permissions;
using C1.Util.Localization;

using C1.Win.C1Chart.DataEditor;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// An array of typed values used in <see cref="ChartDataSeries"/>.
    /// </summary>
    [
        System.ComponentModel.TypeConverterAttribute(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter)),
        EditorAttribute(typeof(Chart2dDataTypeEditor), typeof(UITypeEditor))
    ]
    public class ChartDataArray : IList
    {
        /// <summary>
        /// Owning series; almost every member dereferences it and its m_cpdata, so instances from
        /// the parameterless constructor cannot be read or written while it is null.
        /// </summary>
        internal ChartDataSeries m_parent = null;
        /// <summary>
        /// While false, the indexer setter and CopyDataIn adopt the runtime type of incoming values
        /// as DataType; the DataType setter, ReadDBField(IList, PropertyDescriptor) and
        /// construction of a Point array set it true, which stops that inference.
        /// </summary>
        internal bool m_explicitDataType = false;
        /// <summary>
        /// Selects which array of the series this object wraps; Point means the X and Y arrays read
        /// and written together as PointF values.
        /// </summary>
        internal SeriesData.ArrayKind m_arrayIndex = SeriesData.ArrayKind.X;
        /// <summary>
        /// Kept after subscription so UpdateCurrencyManager can detach ItemChanged and
        /// PositionChanged before switching to another manager.
        /// </summary>
        internal CurrencyManager m_currencyManager = null;
        /// <summary>
        /// The manager's list, kept only to detach ListChanged when the binding changes.
        /// </summary>
        internal IBindingList m_bindingList = null;
        /// <summary>
        /// Bound field; it may be dotted, but only its last segment is looked up among the item
        /// properties.
        /// </summary>
        internal string m_dataField = "";

        internal ChartDataArray() 
        {
            m_parent = null;
        }

        internal ChartDataArray(ChartDataSeries parent, SeriesData.ArrayKind arrayIndex)
        {
            m_parent = parent;
            m_arrayIndex = arrayIndex;
            // Point arrays always report PointF, so inference from written values is turned off
            // from the start.
            if (_isPointData)
                m_explicitDataType = true;
        }

        private float dtof(double d)
        {
            // Used by Hole for Point arrays, whose elements are floats rather than doubles.
            return C1ChartDataConverter.ConvertToSingle(d, true, false);
        }

        private double ftod(float f)
        {
            return C1ChartDataConverter.ConvertFromSingle(f, true, false);
        }

        private string _captionString()
        {
            return m_arrayIndex + " data elements";
        }

        private bool _isPointData
        {
            get
            {
                return (m_arrayIndex == SeriesData.ArrayKind.Point);
            }
        }

        private Type _type
        {
            // The element type lives in the parent's SeriesData per array kind, not in this
            // object; reading it needs m_parent set.
            get
            {
                return m_parent.m_cpdata.GetValueType(m_arrayIndex);
            }
            set
            {
                m_parent.m_cpdata.SetValueType(m_arrayIndex, value);
            }
        }

        /// <summary>
        /// Gets or sets the external datatype
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [EditorAttribute(typeof(DataTypeEditor), typeof(UITypeEditor))]
        [LocalizedDescription("Gets or sets the external datatype")]
        public Type DataType
        {
            get
            {
                // Point arrays always report PointF regardless of what the store holds.
                if (_isPointData)
                    return typeof(PointF);
                else
                {
                    return _type;
                }
            }
            set
            {
                // Setting a type on a Point array is silently ignored; for other kinds it also
                // marks the type explicit so later writes do not replace it.
                if (!_isPointData)
                {
                    _type = value;
                    m_explicitDataType = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of elements of the ChartDataArray
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the number of elements of the ChartDataArray")]
        public int Length
        {
            get
            {
                // Point data has no length of its own, so it reports the X array's length.
                SeriesData.ArrayKind idx = m_arrayIndex;
                if (_isPointData) idx = SeriesData.ArrayKind.X;
                return m_parent.m_cpdata.GetArrayLength(idx);
            }
            set
            {
                // Both X and Y are resized so every point keeps an X and a Y value.
                if (_isPointData)
                {
                    m_parent.m_cpdata.SetArrayLength(SeriesData.ArrayKind.X, value);
                    m_parent.m_cpdata.SetArrayLength(SeriesData.ArrayKind.Y, value);
                }
                else
                    m_parent.m_cpdata.SetArrayLength(m_arrayIndex, value);

                m_parent.NotifyChanges();
            }
        }


        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="P:Hole"]/*' />
        public object Hole
        {
            get
            {               
                // Without a parent series object the hole marker defaults to float.MaxValue;
                // otherwise the parent's Hole value is used.
                double hole = float.MaxValue;
				if (m_parent._parent!=null)
                    hole = m_parent._parent.Hole;
                if (_isPointData)
                    return dtof(hole);
                else
                {
                    // A double array returns the marker unchanged; any other type gets it
                    // converted, so the result compares directly with elements read from the
                    // indexer.
                    if (_type.Equals(typeof(double)))
                        return hole;
                    else
                    {
                        C1ChartDataConverter c_db = new C1ChartDataConverter(hole);
                        return c_db.GetValueForType(_type);
                    }
                }
            }
        }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="M:IsHole(System.Object)"]/*' />
        public bool IsHole(object value)
        {
            // Converts the hole marker to the runtime type of value, so value must not be null;
            // value.GetType() is called on it.
            C1ChartDataConverter converter = new C1ChartDataConverter(value);
            double hole = float.MaxValue;
			if (m_parent._parent!=null)
                hole = m_parent._parent.Hole;
            C1ChartDataConverter converter2 = new C1ChartDataConverter(hole);
            object hole2 = converter2.GetValueForType(value.GetType());
            // DateTime values are compared through their OLE Automation dates, i.e. as doubles,
            // rather than with DateTime.Equals.
            if (hole2 is DateTime && value is DateTime)
                return ((DateTime)hole2).ToOADate() == ((DateTime)value).ToOADate();
            else if (hole2.Equals(value)) return true;
            // If the typed comparison fails, the decision falls to the parent series using the
            // value converted to double.
            return m_parent.IsHole(converter.DoubleVal);
        }

        internal double GetElementAsDouble(int index)
        {
            // The bound is the series length, not this array's Length; for Point data the two are
            // the same X length.
            if(index < 0 || index >= m_parent.Length)
                throw new ArgumentOutOfRangeException();
            if (_isPointData)
                throw new ArgumentException(LocalizationStrings.DI("Point data does not return double"));
            // o starts at 0 and is returned unchanged if TryGetValue does not write it.
            double o = 0;
            m_parent.m_cpdata.TryGetValue(m_arrayIndex, index, ref o);
            return o;
        }

        /// <summary>
        /// Get or sets the specified element of the ChartDataArray
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Get or sets the specified element of the ChartDataArray")]
        public object this[int index]
        {
            get 
            {               
                // Indexes are checked against the series length before any store access.
                if(index < 0 || index >= m_parent.Length)
                    throw new ArgumentOutOfRangeException();
                if (_isPointData)
                {
                    // Point reads build a PointF from the stored ChartPoint.
                    ChartPoint o = m_parent.m_cpdata.GetPoint(index);
                    PointF pf = o.ToPointF();
                    return pf;
                }
                else
                {
                    double o = 0;
                    // Other kinds read the stored double and convert it to DataType; e.g. with
                    // DataType Int32 a stored 3.0 comes back as a boxed int 3.
                    m_parent.m_cpdata.TryGetValue(m_arrayIndex, index, ref o);
                    C1ChartDataConverter converter = new C1ChartDataConverter(o);
                    object t = converter.GetValueForType(_type);
                    return t;
                }
            }
            set
            {
                if (index < 0 || index >= m_parent.Length)
                    throw new ArgumentOutOfRangeException();
                // Arrays are rejected here; whole arrays go through CopyDataIn.
                if (value is Array)
                    throw new ArgumentException(LocalizationStrings.DI("Array types are not valid in this case"));
                if (_isPointData)
                {
                    if (!(value is PointF))
                        throw new ArgumentException(LocalizationStrings.DI("PointF required"));
                    else
                    {
                        ChartPoint pd = new ChartPoint((PointF)value);
                        m_parent.m_cpdata.SetPoint(pd, index);
                    }
                }
                else
                {
                    // The value is reduced to a double for storage, whatever its type.
                    C1ChartDataConverter converter = new C1ChartDataConverter(0.0);
                    converter.SetValueFromObject(value);
                    double o = converter.DoubleVal;
                    // Type inference: in an array whose type was never set, writing an int changes
                    // DataType to Int32, and every later read converts to int.
                    if (!m_explicitDataType)
                        _type = value.GetType();
                    m_parent.m_cpdata.TrySetValue(m_arrayIndex, index, o);
                }
                m_parent.NotifyChanges();
            }
        }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="M:CopyDataIn(System.Object)"]/*' />
        public bool CopyDataIn(object o)
        {
            // Null is allowed and clears the array; any other non-array argument throws.
            if (!(o is Array) && o != null)
                throw new ArgumentException(LocalizationStrings.DI("An array is required"));
            if (_isPointData)
            {
                PointF[] p = null;
                if (o != null)
                {
                    if (!(o is PointF[]))
                        throw new ArgumentException(LocalizationStrings.DI("PointF array required"));
                    else p = (PointF[])o;
                }
                // A null p is passed through, which clears the point data.
                m_parent.m_cpdata.SetFromPointFs(p);
            }
            else
            {
                if (o != null)
                {
                    // A string array is replaced by an index array of the same length, and the
                    // strings become value labels on the X axis for X data or on the Y axis for
                    // every other kind.
                    if (o is string[])
                    {
                        string[] sa = (string[])o;
                        int len = sa.Length;
                        if (len > 0)
                        {
                            o = SeriesData.CreateIndexArray(sa.Length);
                            ChartAxis axis = null;
                            if (m_arrayIndex == SeriesData.ArrayKind.X)
                                axis = m_parent._group._chart.InternalChartArea.AxisX;
                            else
                                axis = m_parent._group._chart.InternalChartArea.AxisY;
                            axis.ValueLabels.Clear();
                            // Label i gets string i; e.g. {"Q1","Q2"} gives labels 0 → "Q1" and 1
                            // → "Q2" and switches the axis to value-label annotation.
                            for (int i=0; i<len; i++)
                                axis.ValueLabels.Add(i, sa[i]);
                            axis.AnnotationMethod = AnnotationMethodEnum.ValueLabels;
                        }
                    }
                    C1ChartDataConverter converter = new C1ChartDataConverter(o);
                    // Values are converted element by element to doubles before storing.
                    m_parent.m_cpdata.SetArray(m_arrayIndex, converter.DoubleValArray);
                    // o may by now be the index array, so a string input sets DataType to that
                    // array's element type, not to string.
                    if (!m_explicitDataType)
                        _type = o.GetType().GetElementType();
                }
                else
                    m_parent.m_cpdata.SetArray(m_arrayIndex, null);
            }
            m_parent.NotifyChanges();
            // Every path that does not throw returns true.
            return true;
        }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="M:CopyDataOut"]/*' />
        public object CopyDataOut()
        {
            if (_isPointData)
            {
                // Point data returns the X/Y pairs as a PointF array.
                PointF[] p = m_parent.m_cpdata.GetPointFs();
                return p;
            }
            else
            {
                double[] ra = m_parent.m_cpdata.GetArray(m_arrayIndex);
                object o = null;
                // When the store holds no array for this kind, null is returned rather than an
                // empty array.
                if (ra != null)
                {
                    C1ChartDataConverter converter = new C1ChartDataConverter(ra);
                    // The stored doubles are converted to an array of DataType's element type.
                    o = converter.GetValueForType(_type);
                }
                return o;
            }
        }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="M:CopyDataOut(System.Type)"]/*' />
        public object CopyDataOut(Type t)
        {
            if (_isPointData)
            {
                // Point data accepts PointF or PointF[] as the requested type but returns a
                // PointF[] in both cases.
                if (!t.Equals(typeof(PointF)) && !t.Equals(typeof(PointF[])))
                    throw new ArgumentException(LocalizationStrings.DI("PointF or PointF array type required"));
                PointF[] p = m_parent.m_cpdata.GetPointFs();
                return p;
            }
            else
            {
                double[] ra = m_parent.m_cpdata.GetArray(m_arrayIndex);
                object o = null;
                if (ra != null)
                {
                    C1ChartDataConverter converter = new C1ChartDataConverter(ra);
                    // Unlike CopyDataOut(), the requested type t is used instead of DataType, and
                    // DataType is left unchanged.
                    o = converter.GetValueForType(t);
                }
                return o;
            }
        }

        internal bool CopyDataInPD(ChartPoint[] pd)
        {
            // Writes ChartPoints straight to the store; unlike CopyDataIn, it does not call
            // NotifyChanges.
            m_parent.m_cpdata.SetPoints(pd);
            return true;
        }

        internal ChartPoint[] CopyDataOutPD()
        {
            ChartPoint[] pda = m_parent.m_cpdata.GetChartPoints();
            return pda;
        }

        internal string IndexName
        {
            get
            {
                // Point data and any kind not listed yield an empty string.
                string s = string.Empty;
                switch (m_arrayIndex)
                {
                    case SeriesData.ArrayKind.X: s = "X"; break;
                    case SeriesData.ArrayKind.Y: s = "Y"; break;
                    case SeriesData.ArrayKind.Y1: s = "Y1"; break;
                    case SeriesData.ArrayKind.Y2: s = "Y2"; break;
                    case SeriesData.ArrayKind.Y3: s = "Y3"; break;
                }
                return s;
            }
        }

        /// <summary>
        /// Returns a string representation of the instance.
        /// </summary>
        /// <returns>A string with length and type information.</returns>
        public override string ToString()
        {
            // Drops the namespace from the type name, giving e.g. "Length=5;Type=Double".
            string t = DataType.ToString();
            int i = t.LastIndexOf('.');
            if (i >= 0) t = t.Substring(i + 1);
            return "Length=" + Length.ToString() + ";Type=" + t;
        }

        /// <summary>
        /// The data field that is bound to.
        /// </summary>
        [DefaultValue("")]
        [EditorAttribute(typeof(C1DataMemberFieldEditor), typeof(UITypeEditor))]
        [LocalizedDescription("The data field that is bound to.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedCategory("Data")]
        public string DataField
        {
            get { return m_dataField; }
            set
            {
                if (value != m_dataField)
                {
                    // Null and empty are treated as the same value, so switching between them does
                    // nothing.
                    if (value == null && m_dataField == string.Empty) return;
                    if (value == string.Empty && m_dataField == null) return;
                    // An empty or null field means unbinding, which later clears the array.
                    bool reset = (value == null || value.Length == 0);
                    m_dataField = value;
                    // Point arrays never get a currency manager of their own.
                    if (m_arrayIndex != SeriesData.ArrayKind.Point)
                        UpdateCurrencyManager();
                    // For customized or web charts only the binding is updated; no data is read or
                    // cleared here.
                    if (m_parent._group._chart.isCustomized || m_parent._group._chart.m_isWeb) return;
                    if (reset)
                        CopyDataIn(null);
                    else
                        ReadDBField();
                }
            }
        }

        internal void ReadDBField()
        {
            // Reloads the whole bound column; needs a field, a parent control and a currency
            // manager, and does nothing at design time.
            if (m_dataField == null || m_dataField == "") return;
            if ((ParentControl != null) && (m_currencyManager != null))
            {
                if ((ParentControl.Site != null) && ParentControl.Site.DesignMode)
                    return;
                PropertyDescriptorCollection dpdc = m_currencyManager.GetItemProperties();
                // Only the last segment of a dotted field names the property; e.g. "Orders.Amount"
                // looks up "Amount".
                string[] parts = m_dataField.Split('.');
                if (parts.GetLength(0) > 0)
                {
                    PropertyDescriptor pdesc = ((PropertyDescriptor)dpdc[parts[parts.GetLength(0) - 1]]);
                    // An unknown property gives a null descriptor, which ReadDBField(IList,
                    // PropertyDescriptor) turns into null, and the array is cleared.
                    double[] stuff = ReadDBField(m_currencyManager.List, pdesc);
                    // An empty list is also turned into null, so the array is cleared rather than
                    // set to zero length.
                    if (stuff != null && stuff.Length == 0)
                        stuff = null;
                    CopyDataIn(stuff);
                }
            }
        }

        internal void ReadDBField(int row)
        {
            // -1 reloads the whole column; execution then continues, but the row >= 0 check below
            // skips the single-row update.
            if (row == -1)
            {
                ReadDBField();
            }
            if (m_dataField == null || m_dataField == "") return;
            if ((ParentControl != null) && (m_currencyManager != null))
            {
                if ((ParentControl.Site != null) && ParentControl.Site.DesignMode)
                    return;
                IList list = m_currencyManager.List;
                if (list != null)
                {
                    // Rows outside the list are ignored rather than throwing.
                    if (row < list.Count && row >= 0)
                    {
                        PropertyDescriptorCollection dpdc = m_currencyManager.GetItemProperties();
                        string[] parts = m_dataField.Split('.');
                        if (parts.GetLength(0) > 0)
                        {
                            PropertyDescriptor pdesc = ((PropertyDescriptor)dpdc[parts[parts.GetLength(0) - 1]]);
                            if (pdesc != null)
                            {
                                System.Object obj = pdesc.GetValue(list[row]);
                                double v = C1ChartDataConverter.ConvertObjectToDouble(obj, true, false);
                                // Updates only the changed row; the value is converted to double
                                // the same way as in a full reload.
                                m_parent.m_cpdata.TrySetValue(m_arrayIndex, row, v);
                                m_parent.NotifyChanges();
                            }
                        }
                    }
                }
            }
        }

        private double[] ReadDBField(IList list, PropertyDescriptor pdesc)
        {
            // Returns null when either input is missing, which callers treat as clearing the data.
            if (list == null || pdesc == null)
                return null;
            Type t = pdesc.PropertyType;
            int len = list.Count;
            // One double per list item, so the result's length equals list.Count.
            double[] stuff = (double[])Array.CreateInstance(typeof(double), len);
            // String columns become categories: e.g. rows "A","B" give values 0 and 1, axis labels
            // 0 → "A" and 1 → "B", and DataType Int32.
            if (t == typeof(System.String) && !_isPointData)
            {
                ChartAxis axis = null;
                if (m_arrayIndex == SeriesData.ArrayKind.X)
                    axis = m_parent._group._chart.InternalChartArea.AxisX;
                else
                    axis = m_parent._group._chart.InternalChartArea.AxisY;
                axis.ValueLabels.Clear();
                for (int i = 0; i < len; i++)
                {
                    string o = pdesc.GetValue(list[i]) as string;
                    axis.ValueLabels.Add(i, o);
                    stuff.SetValue(i, i);
                }
                axis.AnnotationMethod = AnnotationMethodEnum.ValueLabels;
                // Setting DataType here also marks it explicit, so the CopyDataIn call that
                // follows keeps Int32 instead of inferring double.
                DataType = typeof(int);
            }
            else
            {
                for (int i = 0; i < len; i++)
                {
                    object o = pdesc.GetValue(list[i]);
                    double v = C1ChartDataConverter.ConvertObjectToDouble(o, true, false);
                    stuff.SetValue(v, i);
                }
                // Other columns keep the property's type as DataType, while every value is stored
                // as a double.
                DataType = t;
            }
            return stuff;
        }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="P:ParentControl"]/*' />
        [BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public Control ParentControl
        {
            get
            {
                // Needs m_parent and its _parent to be non-null; the control is the chart of that
                // parent's group.
                return m_parent._parent.ChartGroup._chart;
            }
        }

        internal void UpdateCurrencyManager()
        {
            C1Chart c1chart = null;
            // Binding works only when the parent control is a C1Chart; otherwise nothing changes.
            if (ParentControl is C1Chart)
                c1chart = (C1.Win.C1Chart.C1Chart)ParentControl;
            if (c1chart == null) return;
            CurrencyManager newCurrencyManager = null;
            IBindingList newBindingList = null;
            if ((c1chart.DataSource != null) && (c1chart.BindingContext != null) && 
                (DataField != null) && (DataField != string.Empty))
            {
                // BindingMemberInfo splits the field into a path and a property; e.g.
                // "Orders.Amount" gives the path "Orders", which selects the currency manager.
                BindingMemberInfo bindingMemberInfo = new BindingMemberInfo(DataField);
                string path = bindingMemberInfo.BindingPath;
                try
                {
                    newCurrencyManager = ((CurrencyManager)c1chart.BindingContext[c1chart.DataSource, path]);
                }
                catch
                {
                    // If the binding context cannot resolve the path, the method returns and keeps
                    // the existing subscription.
                    return;
                }
                newBindingList = newCurrencyManager.List as IBindingList;
            }
            // At design time and for customized or web charts no events are wired; only DataType
            // is derived from the bound property.
            if (((c1chart.Site != null) && c1chart.Site.DesignMode) || c1chart.isCustomized || c1chart.m_isWeb)
            {
                if (newCurrencyManager != null)
                {
                    PropertyDescriptorCollection dpdc = newCurrencyManager.GetItemProperties();
                    if (dpdc != null)
                    {
                        string[] parts = DataField.Split('.');
                        string last = parts[parts.Length - 1];
                        PropertyDescriptor pdesc = dpdc.Find(last, true);
                        if (pdesc != null)
                        {
                            Type t = pdesc.PropertyType;
                            // String columns are typed as int because their data is loaded as
                            // label indexes.
                            if (t == typeof(System.String))
                                t = typeof(int);
                            DataType = t;
                        }
                    }
                }
                return;
            }
            // Handlers are rewired only when the manager actually changes, so repeated calls do
            // not stack subscriptions.
            if (m_currencyManager == null || !m_currencyManager.Equals(newCurrencyManager))
            {
                // Old handlers are removed before the fields are overwritten; otherwise they could
                // not be detached later.
                if (m_bindingList != null && m_bindingList.SupportsChangeNotification)
                {
                    m_bindingList.ListChanged -= new ListChangedEventHandler(BindingListChanged);
                }
                if (m_currencyManager != null) //will not be currency manager the first time its called
                {
                    m_currencyManager.PositionChanged -= new EventHandler(CurrentPositionChanged);
                    m_currencyManager.ItemChanged -= new ItemChangedEventHandler(CurrencyItemChanged);
                }

                m_currencyManager = newCurrencyManager;
                m_bindingList = newBindingList;

                // ListChanged is only hooked when the list reports change notification.
                if (m_bindingList != null && m_bindingList.SupportsChangeNotification)
                {
                    m_bindingList.ListChanged += new ListChangedEventHandler(BindingListChanged);
                }
                if (m_currencyManager != null) //won't be currency manager for first case
                {
                    m_currencyManager.ItemChanged += new ItemChangedEventHandler(CurrencyItemChanged);
                    m_currencyManager.PositionChanged += new EventHandler(CurrentPositionChanged);
                }
            }
        }

        private void CurrencyItemChanged(object sender, ItemChangedEventArgs e)
        {
            // Negative indexes are ignored here; whole-list changes reach BindingListChanged
            // instead.
            if (e.Index >= 0)
            {
                ReadDBField(e.Index);
            }
        }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="M:BindingListChanged(System.Object,System.ComponentModel.ListChangedEventArgs)"]/*' />
        public void BindingListChanged(object sender, ListChangedEventArgs e)
        {
            // Every kind of list change reloads the entire column.
            ReadDBField();
        }

        private void CurrentPositionChanged(object sender, EventArgs e)
        {
        }

        #region IList interface implementation
        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="P:IsFixedSize"]/*' />
        [BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsFixedSize { get { return false; } }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="P:IsReadOnly"]/*' />
        [BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsReadOnly { get { return false; } }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="P:Count"]/*' />
        [BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int Count { get { return Length; } }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="P:IsSynchronized"]/*' />
        [BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsSynchronized {get { return false; }}

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="P:SyncRoot"]/*' />
        [BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public object SyncRoot { get { return this; } }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="M:Add(System.Object)"]/*' />
        public int Add(object value)
        {
            // Grows the array, then writes the new last slot; the indexer's bound check passes
            // because the length was raised first. Both steps call NotifyChanges.
            Length += 1;
            this[Length-1] = value;
            return Length -1;
        }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="M:Clear"]/*' />
        public void Clear()
        {
            Length = 0;
        }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="M:Contains(System.Object)"]/*' />
        public bool Contains(object value)
        {
            // Elements come back converted to DataType, so Equals needs value in that type; an int
            // 1 does not match a boxed double 1.0.
            int len = Length;
            for (int i = 0; i < len; i++)
                if (this[i].Equals(value)) return true;
            return false;
        }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="M:IndexOf(System.Object)"]/*' />
        public int IndexOf(object value)
        {
            int len = Length;
            for (int i = 0; i < len; i++)
                if (this[i].Equals(value)) return i;
            return -1;
        }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="M:Insert(System.Int32,System.Object)"]/*' />
        public void Insert(int index, object value)
        {
            // index equal to Length is allowed and appends.
            int len = Length;
            if (index < 0 || index > len)
                throw new ArgumentOutOfRangeException();
            Length = len + 1;
            // Shifts right from the end; e.g. length 3 with insert at 1 copies [2]→[3], then
            // [1]→[2], stops at i=1, and writes the value at 1.
            for (int i = len; i > 0; i--)
            {
                if (i <= index) break;
                this[i] = this[i-1];
            }
            this[index] = value;
        }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="M:Remove(System.Object)"]/*' />
        public void Remove(object value)
        {
            // Only the first match is removed; object.Equals is used, so a null value does not
            // throw while comparing.
            int len = Length;
            bool found = false;
            for (int i = 0; i < len; i++)
            {
                if (!found && object.Equals(this[i], value))
                    found = true;
                // After the match each slot takes its right neighbour; e.g. [5,7,9] removing 7
                // becomes [5,9,9], then the length drops to 2, giving [5,9].
                if (found && i != len - 1)
                    this[i] = this[i+1];
            }
            if (found) Length = len -1;
        }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="M:RemoveAt(System.Int32)"]/*' />
        public void RemoveAt(int index)
        {
            int len = Length;
            if (index < 0 || index > len-1)
                throw new ArgumentOutOfRangeException();
            // Shifts the tail left by one, then drops the now-duplicated last slot.
            for (int i = index; i < len-1; i++)
                this[i] = this[i+1];
            Length = len-1;
        }

        /// <summary>
        /// Reads elements live through the indexer and rechecks Length on each MoveNext, so changes
        /// made while enumerating are visible and nothing is snapshotted.
        /// </summary>
        internal class ChartDataArrayEnumerator : IEnumerator
        {
            int curIndex = -1;
            ChartDataArray m_cda = null;
            public ChartDataArrayEnumerator(ChartDataArray cda)
            {
                m_cda = cda;
            }
            public bool MoveNext()
            {
                if (curIndex < m_cda.Length - 1)
                {
                    curIndex++;
                    return true;
                }
                else
                    return false;
            }
            public void Reset()
            {
                curIndex = -1;
            }
            public object Current
            {
                get
                {
                    return m_cda[curIndex];
                }
            }
        }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="M:GetEnumerator"]/*' />
        public System.Collections.IEnumerator GetEnumerator()
        {
            return new ChartDataArrayEnumerator(this);
        }

        /// <include file="include/ChartDataArray.doc.xml" path='//Member[@name="M:CopyTo(System.Array,System.Int32)"]/*' />
        public void CopyTo(Array arr, int index)
        {
            if (arr==null)
                throw new NullReferenceException();
            if (index < 0)
                throw new ArgumentOutOfRangeException();
            int len = Length;
            // The target must be one-dimensional and hold Length elements starting at index.
            if ( (index + len) > arr.Length || arr.Rank > 1 )
                throw new ArgumentException();
            for (int i = 0; i < len; i++)
                arr.SetValue(this[i], index + i);
        }

        #endregion

        internal Form CreateEditorForm()
        {
            // Builds the data editor form and fills it from this array.
            Chart2dDataEditor editor = new Chart2dDataEditor();
            Chart2dDataTypeEditor.InitializeArrayEditor(this, editor);
            return editor;
        }

        internal void EditorModify(Form frm)
        {
            Chart2dDataEditor editor = frm as Chart2dDataEditor;
            // Edits are committed only when the form is a Chart2dDataEditor; the wizard is flagged
            // as changed in either case when present.
            if (editor != null) Chart2dDataTypeEditor.CommitArrayEdit(this, editor);
            C1.Win.C1Chart.C1Chart c1chart = m_parent._group._chart;
            if (c1chart != null && c1chart.wizard != null)
                c1chart.wizard.changed = true;
        }
    }

    /// <summary>
    /// Filters the properties shown for a ChartDataSeries so that those irrelevant to the group's
    /// chart type are hidden.
    /// </summary>
    internal class ChartDataSeriesTypeConverter : C1.Win.C1ChartBase.c1ChartTypeConverter
    {
        /// <summary>
        /// Names are matched case-sensitively against property names; e.g. Bar hides FitType,
        /// SymbolStyle, Offset and Y1–Y3, and chart types not listed hide Offset and Y1–Y3.
        /// </summary>
        private string[] GetHiddenProperties(Chart2DTypeEnum ct)
        {
            switch(ct)
            {
                case Chart2DTypeEnum.Area:
                    return new string[] { 
                                            "SymbolStyle", 
                                            "Offset", 
                                            "Y1", "Y2", "Y3" 
                                        };

                case Chart2DTypeEnum.Bar:
                    return new string[] { 
                                            "FitType", 
                                            "SymbolStyle",
                                            "Offset", 
                                            "Y1", "Y2", "Y3" 
                                        };
                
                case Chart2DTypeEnum.Bubble:
                    return new string[] { 
                                            "Offset", 
                                            "Y2", "Y3" 
                                        };

                case Chart2DTypeEnum.HiLo:
                    return new string[] { 
                                            "FitType", 
                                            "Offset", 
                                            "SymbolStyle", 
                                            "Y2", "Y3" 
                                        };

                case Chart2DTypeEnum.Candle:
                    return new string[] { 
                                            "FitType", 
                                            "Offset", 
                                        };

                case Chart2DTypeEnum.HiLoOpenClose:
                    return new string[] { 
                                            "FitType", 
                                            "Offset",
                                            "SymbolStyle"
                                        };

                case Chart2DTypeEnum.Pie:
                    return new string[] { 
                                            "FitType", 
                                            "SymbolStyle",
                                            "Y1", "Y2", "Y3" 
                                        };

                case Chart2DTypeEnum.Polar:
                case Chart2DTypeEnum.Radar:
                    return new string[] { 
                                            "Offset", 
                                            "Y1", "Y2", "Y3" 
                                        };

                case Chart2DTypeEnum.Gantt:
                    return new string[] { 
                                            "FitType", 
                                            "Offset",
                                            "X",
                                            "Y2", "Y3" 
                                        };
                
                default:
                    return new string[] { 
                                            "Offset", 
                                            "Y1",
                                            "Y2",
                                            "Y3" 
                                        };
            }
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attrs)
        {
            // Filtering applies only with a context and an attribute set that contains
            // Browsable(true); any other request gets the base properties.
            if (context != null && attrs != null)
            {            
                bool foundBrowsableAttribute = false;
                foreach(Attribute a in attrs)
                {
                    if (a is BrowsableAttribute)
                    {
                        BrowsableAttribute ba = (BrowsableAttribute)a;
                        if (ba.Browsable)
                        {
                            foundBrowsableAttribute = true;
                            break;
                        }
                    }
                }
                if (foundBrowsableAttribute)
                {
                    ChartDataSeries dds = null;
                    if (value is ChartDataSeries)
                    {
                        dds = (ChartDataSeries)value;
                        // A series without a group falls through to the base properties
                        // unfiltered.
                        if (dds != null && dds._group != null)
                        {
                            string[] props = GetHiddenProperties(dds._group.ChartType);
                            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
                            PropertyDescriptorCollection current = TypeDescriptor.GetProperties(value, attrs);
                            // Every property that is not in the hidden list is copied into the new
                            // collection.
                            foreach(PropertyDescriptor pd in current)
                            {
                                bool mustHide = false;
                                if (props != null)
                                {
                                    foreach(string p in props)
                                        if (p.Equals(pd.Name))
                                        {
                                            mustHide = true;
                                            break;
                                        }
                                }
                                if (!mustHide) pdc.Add(pd);
                            }
                            return pdc;
                        }
                    }
                }
            }
            return base.GetProperties (context, value, attrs);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Always reports property support so that GetProperties is consulted.
            return true;
        }

    }
}
