namespace C1.Win.C1Chart
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Design;
	using C1.Win.C1ChartBase;
	using System.ComponentModel;
	using System.Reflection;

	/// <summary>
	/// Collection of <see cref="FunctionBase"/> objects.
	/// </summary>
	[Editor(typeof(FunctionsCollectionEditor), typeof(UITypeEditor))]
	public class FunctionsCollection : CollectionBase, C1.Win.C1ChartBase.IMemberTypeEncoder
	{
		#region IMemberTypeEncoder Members

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string TypeToString(object member)
		{
			// The two names must match StringToType exactly. Other types give an empty string, and
			// unknown names give null.
			if (member is YFunction) return "YFunction";
			else if (member is ParametricFunction) return "ParametricFunction";
			else return string.Empty;
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public Type StringToType(string memberType)
		{
			switch (memberType)
			{
				case "YFunction": return typeof(YFunction);
				case "ParametricFunction": return typeof(ParametricFunction);
			}

			return null;
		}
		#endregion

		private ChartData chartData;
		internal ChartData ChartDataSource
		{
			get 
			{
				return this.chartData;
			}
			set 
			{
				// Attaching to a ChartData recompiles every function; setting null does not.
				this.chartData = value;
				if (this.chartData!=null)
				{
					RecompileAll();
				}
			}
		}

		internal FunctionsCollection()
		{
			
		}

		/// <summary>
		/// Gets a <see cref="FunctionBase"/> object at the specified index.
		/// </summary>
		/// <param name="i">An index.</param>
		/// <returns>A <see cref="FunctionBase"/> object.</returns>
		public FunctionBase this[int i]
		{
			get 
			{
				return (FunctionBase)this.List[i];
			}
		}

		/// <summary>
		/// Adds a function to the end of the collection.
		/// </summary>
		/// <param name="f">The function object.</param>
		/// <returns>The index of the added function.</returns>
        public int Add(FunctionBase f)
		{
			// The label is set before the function is in the list, so OnInsert has not attached it
			// yet and no notification is raised. Adding to a collection of 2 gives "Function 2".
			// Insert leaves an empty label as it is.
			if (f.Label.Length == 0)
				f.Label = "Function " + this.Count.ToString();
			return this.List.Add(f);
		}

		/// <summary>
		/// Inserts a function into the collection at specified index.
		/// </summary>
		/// <param name="index">The specified index for a function to insert into.</param>
		/// <param name="f">The function object.</param>
        public void Insert(int index, FunctionBase f)
		{
			this.List.Insert(index, f);
		}

		/// <summary>
		/// Removes the specified function from the collection.
		/// </summary>
		/// <param name="f">The function to remove.</param>
		public void Remove(FunctionBase f)
		{
			this.List.Remove(f);
		}

		/// <summary>
		/// Returns a value indicating whether the specified function is in the collection.
		/// </summary>
		/// <param name="f">The function to find.</param>
		/// <returns>
		/// True if the specified function is found in the collection; otherwise, False.
		/// </returns>
		public bool Contains(FunctionBase f)
		{
			return this.List.Contains(f);
		}

		/// <summary>
		/// Copies the entire collection to a compatible one-dimensional array, starting at the
		/// specified index of the target array.
		/// </summary>
		/// <param name="array">The one-dimensional array to copy to.</param>
		/// <param name="index">The zero-based index in the array at which copying begins.</param>
		public void CopyTo(FunctionBase[] array, int index) 
		{
			((ICollection)this.List).CopyTo(array,index);
		}

		/// <summary>
		/// Gets the index of a specified function in the collection. The index is zero-based.
		/// </summary>
		/// <param name="f">The function to locate in the collection.</param>
		/// <returns>The zero-based index of the function in the collection if found; otherwise, -1.</returns>
		public int IndexOf(FunctionBase f)
		{
			return this.List.IndexOf(f);
		}		

		#region Internal methods...
		internal void Draw(Graphics g)
		{
			foreach (FunctionBase f in this)
			{
				f.Draw(g);
			}
		}

		internal void DrawByPlotMode(Graphics g, bool plot)
		{
			foreach (FunctionBase f in this)
			{
				// Only functions whose PlotOverData equals plot are drawn, so one call with false
				// and one with true draw each visible function once.
				if (f.PlotOverData == plot && f.Visible) f.Draw(g);
			}
		}

		internal void RecompileAll()
		{
			foreach (FunctionBase f in this)
			{
				f.Recompile();
			}
		}

		protected override void OnInsert(int index, object value)
		{
			FunctionBase f = value as FunctionBase;
			if (f!=null)
			{
				// Attaching the collection here lets the function's NotifyChanges reach the chart
				// once it is inserted.
				f.Collection=this;
			}
			base.OnInsert (index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			NotifyOwner();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			NotifyOwner();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			NotifyOwner();
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			NotifyOwner();
		}

		internal void NotifyOwner()
		{
			if (this.chartData != null)
			{
				this.chartData.NotifyChanges();
			}
		}

		internal YFunction AddYFunction()
		{
			YFunction f = new YFunction();
			this.Add(f);
			return f;
		}

		internal ParametricFunction AddParametricFunction()
		{
			ParametricFunction f = new ParametricFunction();
			this.Add(f);
			return f;
		}

		internal void GetAxisRanges(ref double minx, ref double miny, ref double maxx, ref double maxy) 
		{
			foreach (FunctionBase f in this)
			{
				f.GetPlotRectMinMax(ref minx, ref miny, ref maxx, ref maxy);
			}
			// NaN bounds mean no function gave that bound. Both missing gives 0..1, and one
			// missing is set one unit from the other; maxx 5 alone gives minx 4.
			if (double.IsNaN(minx) && double.IsNaN(maxx))
			{
				minx = 0; maxx = 1;
			}
			if (double.IsNaN(minx))
				minx = maxx - 1;
			if (double.IsNaN(maxx))
				maxx = minx + 1;
			// Bounds still at MaxValue and MinValue mean nothing was collected. 0.1 keeps the
			// default range positive for a logarithmic axis.
			if (minx == double.MaxValue && maxx == double.MinValue)
			{
				minx = 0.1; maxx = 1;
			}
			if (miny == double.MaxValue && maxy == double.MinValue)
			{
				miny = 0.1; maxy = 1;
			}
		}

		internal void GetAxisRangesDefault(ref double minx, ref double miny, ref double maxx, ref double maxy) 
		{
			foreach (FunctionBase f in this)
			{
				f.GetGridRectMinMax(ref minx, ref miny, ref maxx, ref maxy);
			}
			if (double.IsNaN(minx) && double.IsNaN(maxx))
			{
				minx = 0; maxx = 1;
			}
			if (double.IsNaN(minx))
				minx = maxx - 1;
			if (double.IsNaN(maxx))
				maxx = minx + 1;
			// Here an empty Y range becomes 0..1.
			if (miny == double.MaxValue && maxy == double.MinValue)
			{
				miny = 0; maxy = 1;
			}
		}

		#endregion
	}
	/// <summary>
	/// Editor dialog box for <see cref="FunctionsCollection"/> collection.
	/// </summary>
	internal class FunctionsCollectionEditor : c1CollectionEditor 
	{
		private FunctionBase[] funcs = null;

		public FunctionsCollectionEditor() 
			: base (typeof(FunctionsCollection)) 
		{
		}

		protected override Type[] CreateNewItemTypes() 
		{
			return new Type[]
				{
					typeof(YFunction),
					typeof(ParametricFunction)
				};
		}

		protected override object CreateInstance(Type type) 
		{
			// When the edited value is the collection itself, the new function is added to it at
			// once. For any other owner, the nonpublic AddNewYFunction or AddNewParametricFunction
			// is called by reflection. Without that method, the base editor creates the item.
			if (this.m_value != null)
			{
				if (this.m_value is FunctionsCollection)
				{
					FunctionsCollection fc = (FunctionsCollection)this.m_value;
					if (type.Equals(typeof(YFunction))) 
					{
						return fc.AddYFunction();
					}
					else if (type.Equals(typeof(ParametricFunction))) 
					{
						return fc.AddParametricFunction();
					}
				}
				else
				{
					string name = type.Equals(typeof(YFunction)) ? "AddNewYFunction" : "AddNewParametricFunction" ;
					MethodInfo mi = this.m_value.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
					if (mi != null)
					{
						return mi.Invoke(this.m_value, null);
					}
				}
			}
			return base.CreateInstance (type);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			funcs = null;

			if (value is FunctionsCollection) 
			{
				FunctionsCollection sc = (FunctionsCollection)value;
				// ChartDataSource must be set here. The copy is the snapshot that Cancel restores.
				this.m_chart = sc.ChartDataSource.ParentChart;
				funcs = new FunctionBase[sc.Count];
				sc.CopyTo(funcs, 0);
			}

			return base.EditValue (context, provider, value);
		}

		protected override void OnEditObjectChanged(object value)
		{
			if (value != null && value is FunctionsCollection)
			{
				FunctionsCollection fc = (FunctionsCollection)value;
				fc.NotifyOwner();
			}
		}

		protected override bool CanRemoveInstance (object inst)
		{
			if (this.m_value is FunctionsCollection && inst is FunctionBase)
			{
				FunctionsCollection fc = (FunctionsCollection)this.m_value;
				// The function leaves the collection at once; Cancel brings it back from the
				// snapshot.
				fc.Remove((FunctionBase)inst);
			}
			return true;
		}

		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			if (this.m_value is FunctionsCollection)
			{
				FunctionsCollection fc = (FunctionsCollection)this.m_value;
				if (funcs != null)
				{
					// Clearing and re-adding restores the original functions in their original
					// order and drops any added during the dialog. Add only relabels functions
					// with an empty label.
					fc.Clear();
					for (int i=0; i<funcs.Length; i++)
					{
						fc.Add(funcs[i]);
					}
					// Dropping the snapshot makes a second Cancel do nothing until EditValue runs
					// again.
					funcs = null;
				}
			}
		}
	}
}
