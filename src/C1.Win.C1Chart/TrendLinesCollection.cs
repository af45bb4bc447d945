/*
 * Holds a chart's trend lines, draws them for a chart group, and marks the owning chart dirty and
 * repaints it after every insert, remove, clear or set. The insert hook points each TrendLine's
 * OwnerCollection back at this collection. The design-time editor adds new items straight into the
 * live collection and snapshots its contents when editing starts. On cancel it restores that
 * snapshot. InvalidateChart does nothing until ChartData and its ParentChart are both set.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Representes a collection of TrendLine.
	/// </summary>
	[Editor(typeof(C1.Win.C1Chart.TrendLinesCollectionEditor),typeof(System.Drawing.Design.UITypeEditor))]
	public class TrendLinesCollection : System.Collections.CollectionBase
	{
		private ChartData _chartData;
		internal ChartData ChartData
		{
			get { return _chartData; }
			set { _chartData = value; }
		}

		internal TrendLinesCollection()
		{
		}
		public TrendLine this[int i]
		{
			get { return (TrendLine)List[i]; }
		}

		/// <summary>
		/// Stacked groups get no trend lines; otherwise every visible line is drawn, ignoring
		/// SeriesIndex and PlotOverData.
		/// </summary>
		internal void DrawVisible(System.Drawing.Graphics graphics, ChartGroup cg)
		{
			if (cg.Stacked)
				return;

			foreach (TrendLine tl in this)
			{
				if(tl.Visible)
					tl.Draw(graphics, cg);
			}
		}

		/// <summary>
		/// Meant to be called once with afterdata false and once with true, so each line lands
		/// under or over the data as its PlotOverData says; lines with a negative SeriesIndex are
		/// skipped.
		/// </summary>
		internal void DrawFiltered(System.Drawing.Graphics graphics, ChartGroup cg, bool afterdata)
		{
			if (cg.Stacked)
				return; 

			foreach (TrendLine tl in this)
			{
				if (tl.SeriesIndex >= 0 && tl.PlotOverData == afterdata && tl.Visible)
				{
					tl.Draw(graphics, cg);
				}
			}
		}

		public TrendLine AddNewTrendLine()
		{
			TrendLine tl = new TrendLine();
			List.Add(tl);

			// InitStyle runs after List.Add, so OnInsert has already set OwnerCollection and the
			// chart has already been invalidated.
			tl.InitStyle();

			return tl;		
		}

		public int Add(TrendLine tl)
		{
			return List.Add(tl);
		}   

		public void Insert(int index, TrendLine tl)
		{
			List.Insert(index, tl);
		}   

		public void Remove(TrendLine tl)
		{
			List.Remove(tl);
		}   
              
		public bool Contains(TrendLine tl)
		{
			return List.Contains(tl);
		}

		public void CopyTo(TrendLine[] array, int index)
		{
			((ICollection)List).CopyTo(array, index);
		}

		public int IndexOf(TrendLine tl)
		{
			return List.IndexOf(tl);
		}

		protected override void OnInsert(int index, object value)
		{
			// Values that are not TrendLine pass through without an owner being set.
			TrendLine tl = value as TrendLine;
			if(tl != null)
				tl.OwnerCollection = this;
			base.OnInsert(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);

			InvalidateChart();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);

			InvalidateChart();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete ();

			InvalidateChart();
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);

			InvalidateChart();
		}

		internal void InvalidateChart()
		{
			if (_chartData != null && _chartData.ParentChart != null)
			{
				_chartData.ParentChart.IsDirty = true;
				_chartData.ParentChart.Invalidate();
			}
		}

		internal void SetAllDirty()
		{
			foreach (TrendLine tl in this)
			{
				tl.SetDirty();
			}
		}
	}

	internal class TrendLinesCollectionEditor : C1.Win.C1ChartBase.c1CollectionEditor
	{
		/// <summary>
		/// Snapshot of the collection taken in EditValue and replayed by OnCancelButtonClick; null
		/// if the edited value was not a TrendLinesCollection.
		/// </summary>
		TrendLine[] tls = null;
		public TrendLinesCollectionEditor(System.Type type)
			: base (type)
		{
		}

		/// <summary>
		/// New trend lines join the collection immediately rather than when the dialog is
		/// confirmed, which is why cancel must roll back through the snapshot.
		/// </summary>
		protected override object CreateInstance(System.Type type)
		{
			if (	type.Equals(typeof(TrendLine))
				&&	m_value is C1.Win.C1Chart.TrendLinesCollection	)
			{
				TrendLinesCollection tls = (TrendLinesCollection)m_value;
				TrendLine tl = tls.AddNewTrendLine();
				return tl;
			}

			return base.CreateInstance(type);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			tls = null;
			if (value is C1.Win.C1Chart.TrendLinesCollection)
			{
				TrendLinesCollection tlc = (TrendLinesCollection)value;
				// Relies on ChartData already being assigned.
				m_chart = tlc.ChartData.ParentChart;

				tls = new TrendLine[tlc.Count];
				tlc.CopyTo(tls, 0);
			}

			return base.EditValue (context, provider, value);
		}

		protected override void OnEditObjectChanged(object value)
		{
			if (value != null && value is C1.Win.C1Chart.TrendLinesCollection)
			{
				TrendLinesCollection tlc = (TrendLinesCollection)value;
				tlc.InvalidateChart();
			}
		}

		/// <summary>
		/// Removes the item from the collection right away and always allows the removal.
		/// </summary>
		protected override bool CanRemoveInstance(object inst)
		{
			if (	m_value is C1.Win.C1Chart.TrendLinesCollection
				&&	inst is C1.Win.C1Chart.TrendLine	)
			{
				TrendLinesCollection tlc = (TrendLinesCollection)m_value;
				tlc.Remove((TrendLine)inst);
			}

			return true;
		}

		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			if (m_value is C1.Win.C1Chart.TrendLinesCollection)
			{
				TrendLinesCollection tlc = (TrendLinesCollection)m_value;

				if (tls != null)
				{
					// Clearing and re-adding fires the clear and insert hooks, so OwnerCollection
					// is restored on each item and the chart repaints.
					tlc.Clear();
					for (int i=0; i<tls.Length; i++)
						tlc.Add(tls[i]);

					tls = null;
				}
			}
		}
	}
}
