using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// The ChartGroups object encapsulates the concept of graphing multiple data sets on the same overlapping graph and 
    /// sharing axes.  The foreground ChartGroup  object allows several different data series for a given C1Chart object 
    /// to be plotted across shared axes.  The background ChartGroup  object is used mostly for purposes of shading 
    /// different regions of the graph but can also contain ChartData  series to be plotted.
    /// </summary>
    [TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
    public class ChartGroups
    {
        #region Private fields and constructors
        /// <summary>
        /// private field - reference to the owner C1Chart.
        /// </summary>
        private C1Chart m_chart = null;
        /// <summary>
        /// Created in both constructors, starting with two groups, so indexes 0 and 1 are valid
        /// from construction.
        /// </summary>
        internal ChartGroupsCollection groupsCollection = null;

        /// <summary>
        /// Initializes a new instance of the ChartGroups class.
        /// </summary>
        public ChartGroups()
        {
            groupsCollection = new ChartGroupsCollection(this);
        }

        /// <summary>
        /// Initializes a new instance of the ChartGroups class to be associated with specified C1Chart.
        /// </summary>
        /// <param name="chart">The associated C1Chart.</param>
        public ChartGroups(C1Chart chart) 
        {
            m_chart = chart;
            groupsCollection = new ChartGroupsCollection(this);
		}
        #endregion
        #region  Public properties and methods
        internal C1Chart Chart
        {
            // Lets a chart be attached after the parameterless constructor. Until then
            // InvalidateChart and each group's NotifyChanges do nothing.
            set { m_chart = value; }
            get { return m_chart; }
        }

        internal void InvalidateChart()
        {
            if (null != m_chart)
                m_chart.Invalidate();
        }

        internal void ResetDefaultData()
        {
            // Sample data goes only into the first group in the current drawing order.
            this[0]._setDefaultData();
        }
        /// <summary>
        /// Counts series only, not functions. A group without ChartData or SeriesList adds zero.
        /// For example, 3 series in one group and 2 in the other give 5.
        /// </summary>
        internal int CountSeries()
        {
            int retVal = 0;
            if (null != groupsCollection)
            {
                foreach (ChartGroup group in groupsCollection)
                {
                    if ((null != group.ChartData) && (null != group.ChartData.SeriesList))
                    {
                        retVal += group.ChartData.SeriesList.Count;
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Returns the chart-wide index of the next series: the number of series in all groups.
        /// </summary>
        internal int _NextModIndex()
        {
            return CountSeries();
        }
        /// <summary>
        /// Gets the ChartGroups collection.
        /// </summary>
        [LocalizedDescription("Gets the ChartGroupsCollection object")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ChartGroupsCollection ChartGroupsCollection
        {
            get { return groupsCollection; }
        }

        /// <summary>
        /// Gets the specified ChartGroup by numeric index.
        /// </summary>
        [LocalizedDescription("Gets the specified ChartGroup by numeric index")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ChartGroup this[int index]
        {
            get
            {
                return groupsCollection[index];
            }
        }

        /// <summary>
        /// Gets the number of ChartGroups
        /// </summary>
        [LocalizedDescription("Gets the number of ChartGroups")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int Count
        {
            get 
            { 
                return groupsCollection.Count;
            }
        }
        /// <summary>
        /// Gets the foreground ChartGroup.
        /// </summary>
        [LocalizedDescription("Gets the foreground ChartGroup")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public  ChartGroup Group0
        {
            get { return groupsCollection[0];}
        }
        
        /// <summary>
        /// Gets the background ChartGroup.
        /// </summary>
        ///<remarks>Although not recomended, it is possible to plot a second set of charted
        /// data by using the ChartData property of this background ChartGroup.</remarks>
        [LocalizedDescription("Gets the background ChartGroup")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ChartGroup Group1
        {
            // Same element as groupsCollection[1]. Both are positional, so after a MoveGroup,
            // Group0 and Group1 refer to swapped groups.
            get { return this[1]; }

        }

        #endregion 
        #region internal properties and methods

        /// <summary>
        /// Stops at the first matching group. An empty collection gives false.
        /// </summary>
        internal bool HasChartType(Chart2DTypeEnum t)
        {
            bool retVal = false;
            foreach (ChartGroup group in groupsCollection)
            {
                if (group.ChartType == t)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        internal void ClearPlotCaches()
        {
            // After this, every coordinate conversion in every group returns false until its cache
            // is assigned again.
            foreach (ChartGroup group in groupsCollection)
            { group.m_plotCache = null; }
        }

        internal bool HasAny3DPlot
        {
            get
            {
                // Looks only at the first two positions.
                return Group0.Is3DPlot || Group1.Is3DPlot;
            }
        }

        internal bool HasPieChart
        {
            get
            {
                return (Group0.ChartType == Chart2DTypeEnum.Pie || Group1.ChartType == Chart2DTypeEnum.Pie);
            }
        }
        #endregion

    }

    /// <summary>
    /// class, which serializes ChartGroupsCollection.
    /// </summary>
    internal class ChartGroupsCollectionForSerialization : System.Collections.CollectionBase
    {
        internal ChartGroupsCollectionForSerialization()
        {
        }

        /// <summary>
        /// Holds the same ChartGroup references in the current drawing order, not copies.
        /// </summary>
        internal ChartGroupsCollectionForSerialization(ChartGroupsCollection groups)
        {
            foreach (ChartGroup g in groups)
                InnerList.Add(g);
        }

        public ChartGroup this[int index]
        {
            get { return (ChartGroup)InnerList[index]; }
        }
    }

    /// <summary>
    /// Collection of ChartGroup objects.
    /// </summary>
    [EditorAttribute(typeof(ChartGroupsCollection.ReadOnlyCollectionEditor), typeof(UITypeEditor))]
    public class ChartGroupsCollection : System.Collections.ReadOnlyCollectionBase
    {
        private void InternalConstructor(ChartGroups parent)
        {
            groups = parent;
            // Every collection starts with two groups owned by parent and named "Group1" and
            // "Group2". Index 0 is therefore named "Group1", although it is exposed as Group0. The
            // distinct names satisfy the Name uniqueness rule from the start.
            InnerList.AddRange(new ChartGroup[] {
                                                    new ChartGroup(groups, "Group1"),
                                                    new ChartGroup(groups, "Group2")
                                                });
            // The list is not grown through public members, so its capacity is cut to the two
            // initial entries.
            InnerList.TrimToSize();
        }

        internal ChartGroups groups = null;
        /// <summary>
        /// Creates ChartGroupsCollection and sets its owner to <paramref name="parent" />.
        /// </summary>
        /// <param name="parent">The parent ChartGroups object.</param>
        public ChartGroupsCollection(ChartGroups parent)
        {
            InternalConstructor(parent);
        }
        #region public

        /// <summary>
        /// Create collection for serialization.
        /// </summary>
        /// <returns>A collection holding the same groups.</returns>
        internal ChartGroupsCollectionForSerialization ToSerializationCollection()
        {
            return new ChartGroupsCollectionForSerialization(this);
        }

        /// <summary>
        /// Gets the specified ChartGroup by numeric index
        /// </summary>
        [LocalizedDescription("Gets the specified ChartGroup by numeric index")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ChartGroup this[int index]
        {
            get
            {
                return (ChartGroup)InnerList[index];
            }
        }
        #endregion
        #region internal
        internal int IndexOfGroup(object o)
        {
            return InnerList.IndexOf(o); 
        }
        internal void MoveGroup(object o, int i)
        {
            // Index is clamped to [0, Count - 1] before removal. With two groups, -5 becomes 0 and
            // 7 becomes 1. The insert then works on the shortened list, where Count - 1 means
            // appending at the end.
            if (i < 0)
                i = 0;
            else if (i >= this.Count)
                i = this.Count - 1;
            object temp = o;
            InnerList.Remove(o);
            InnerList.Insert(i, temp);
            temp = null;
            // Only a repaint is requested; IsDirty is not set, unlike ChartGroup.NotifyChanges.
            groups.InvalidateChart();
        }

        /// <summary>
        /// Created UIEditor for ChartGroupsCollection.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class ReadOnlyCollectionEditor : C1.Win.C1ChartBase.c1ReadOnlyCollectionEditor
        {
            public ReadOnlyCollectionEditor(Type type) : base(type)
            {
            }

            protected override void OnUpButtonClick(object sender, EventArgs e)
            {
                ChartGroup cur = (ChartGroup)GetCurrentObject();
                if (cur != null)
                {
                    // Up lowers the index by one, and the group at index 0 stays where it is.
                    int index = cur.DrawingOrder;
                    if (index > 0)
                        cur.DrawingOrder = index - 1;
                }
            }

            protected override void OnDownButtonClick(object sender, EventArgs e)
            {
                ChartGroup cur = (ChartGroup)GetCurrentObject();
                if (cur != null)
                {
                    // Down moves a group only from index 0 to index 1.
                    int index = cur.DrawingOrder;
                    if (index < 1)
                        cur.DrawingOrder = index + 1;
                }
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                if (value is ChartGroupsCollection)
                {
                    ChartGroupsCollection coll = (ChartGroupsCollection)value;
                    // The editor needs the owning chart, so it is taken from the collection before
                    // the base editor opens. m_chart is a field of the base class.
                    m_chart = coll.groups.Chart;
                }
                return base.EditValue(context, provider, value);
            }
        }
        #endregion
    }

    #region internal types
    /// <summary>
    /// This class offers a reduced set of modifier keys.
    /// </summary>
    class ModifierTypeConverter : EnumConverter
    {
        public ModifierTypeConverter()
            : base(typeof(Keys))
        {
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Only these four keys are offered as standard values; parsing and formatting stay
            // with the EnumConverter base for Keys.
            object[] reducedModifiers = {
                                            Keys.None,
                                            Keys.Alt,
                                            Keys.Control,
                                            Keys.Shift
                                        };
            return new TypeConverter.StandardValuesCollection(reducedModifiers);
        }
    }
    #endregion
}
