/*
 * Exposes a chart area's X, Y and Y2 axes as a fixed read-only collection, indexable by position
 * or by name, plus a plain CollectionBase copy used for serialization. The constructor fills and
 * trims the list once from the owning area, so its contents never change afterwards. The nested
 * designer editor takes the owning chart from the collection before handing off to its base
 * editor.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using C1.Win.C1Chart;
using C1.Util.Localization;
using System.Collections;

namespace C1.Win.C1Chart
{
    // This class is a helper for serialization only.

	internal class AxesCollectionForSerialization : CollectionBase
	{
		public AxesCollectionForSerialization()
		{
		}
		
		/// <summary>
		/// Copies the axes in collection order, so the serializable copy keeps the same index
		/// order: X, Y, Y2.
		/// </summary>
		public AxesCollectionForSerialization(AxesCollection axes)
		{
			foreach (Axis a in axes)
				this.InnerList.Add(a);
		}
		
		public Axis this[int index]
		{
			get
			{
				return (Axis)this.InnerList[index];
			}
		}
	}
#region AxesCollection

    [
    Editor(typeof(AxesCollection.ReadOnlyCollectionEditor), typeof(UITypeEditor))
    ]
    public class AxesCollection : ReadOnlyCollectionBase
    {
        private AxisChartArea owner = null;

        internal AxesCollection(AxisChartArea parent)
        {
            this.owner = parent;

            Area a = Area.FromCoreArea(owner);
            // This order fixes the mapping the name indexer relies on: 0 is X, 1 is Y, 2 is Y2.
            InnerList.AddRange(new Axis[] { a.AxisX, a.AxisY, a.AxisY2 });
            InnerList.TrimToSize();
        }

        [LocalizedDescription("Gets the specified axis by index.")]
        public Axis this[int index]
        {
            get
            {
                return (Axis)InnerList[index];
            }
        }

        [LocalizedDescription("Gets the specified axis by name.")]
        public Axis this[string AxisName]
        {
            get
            {
                // Any unmatched name, including null or "Y1", keeps index 0 and so returns the X
                // axis.
                int index = 0;

                switch (AxisName)
                {
                    case "X":
                    case "x":
                        index = 0;
                        break;

                    case "Y":
                    case "y":
                        index = 1;
                        break;

                    // Only these exact spellings match; for example "y2" gives index 2, while "Y
                    // 2" falls back to X.
                    case "Y2":
                    case "y2":
                        index = 2;
                        break;
                }

                return this[index];
            }
        }
        
        internal AxesCollectionForSerialization ToSerializable()
        {
            return new AxesCollectionForSerialization(this);
        }				

        public class ReadOnlyCollectionEditor : C1.Win.C1ChartBase.c1PreorderedReadOnlyCollectionEditor
        {
            public ReadOnlyCollectionEditor(Type type)
                : base(type)
            {
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                if (value is AxesCollection)
                {
                    AxesCollection axes = (AxesCollection)value;
                    // Sets the editor's chart from the area that owns the collection before the
                    // base editor runs.
                    m_chart = axes.owner.OwnerChart;
                }

                return base.EditValue(context, provider, value);
            }
        }
    }
#endregion
}
