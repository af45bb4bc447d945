using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Reflection;
using C1.Util.Localization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Represents a collection of ValueLabel objects.
	/// </summary>
	[Editor(typeof(C1.Win.C1Chart.ValueLabelsCollection.Editor), typeof(UITypeEditor))]
	public class ValueLabelsCollection : CollectionBase
	{
		/// <summary>
		/// Stays null when built with the parameterless constructor; NotifyChanges then does
		/// nothing and labels added here get no owner.
		/// </summary>
		private iNotifyChanges m_owner = null;
		/// <summary>
		/// Parallel to the array last returned by GetValuesInRange; null before the first call and
		/// after a call that found nothing in range.
		/// </summary>
		private string[] m_labels = null;
		/// <summary>
		/// Initializes a new instance of the ValueLabelsCollection class. 
		/// </summary>
		public ValueLabelsCollection() : base()
		{
		}
		/// <summary>
		/// Initializes a new instance of the ValueLabelsCollection class. 
		/// </summary>
		/// <param name="owner">Specifies the owner of the ValueLabelsCollection.</param>
		public ValueLabelsCollection(iNotifyChanges owner) : base()
		{
			m_owner = owner;
		}
		/// <summary>
		/// Called internally whenever a change occurs that affects the chart appearance.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if (m_owner != null)
				m_owner.NotifyChanges();
		}
		/// <summary>
		/// Copies the ValueLabels of another ValueLabelsCollection and adds them to this one.
		/// </summary>
		/// <param name="vlabels">Valuelabels collection to copy.</param>
		internal void CopyFrom(ValueLabelsCollection vlabels)
		{
			if(vlabels != null)
			{
				foreach(ValueLabel l in vlabels)
				{
					// Goes through Add(object, string), so each copy fires OnInsert and notifies
					// this collection's owner; only Value, Text and a non-empty Color are carried
					// over.
					int i = this.Add(l.RawValue,l.Text);
					if(!l.Color.IsEmpty)
					{
						this[i].Color = l.Color;
					}
				}
			}
		}
		/// <summary>
		/// Returns an array of value label values between specified axis minimum and maximum.
		/// Updates internal array of string labels corresponding to the returned doubles.
		/// If no labels are within the range, returns null.
		/// Note: Does not allow duplicate axis values.
		/// </summary>
		/// <param name="min">Axis minimum value.</param>
		/// <param name="max">Axis maximum value.</param>
		/// <returns>Array of value-label doubles.</returns>
		internal double[] GetValuesInRange(double min, double max)
		{
			// Example: values {5, 1, 3, 3, 9}, min 2, max 6 sort to {1, 3, 3, 5, 9}; the count
			// loop rejects 1, the second 3 and 9, and the result is {3, 5}. An empty collection
			// returns empty arrays, not null.
			int c = this.Count;
			double[] x = (double[])Array.CreateInstance (typeof (double), c);
			string[] l = (string[])Array.CreateInstance(typeof (string), c);

			int j=0;
			for (;j<c;j++)
			{
				ValueLabel vl = this[j];
				x[j] = vl.RawValue;
				l[j] = vl.Text;
			}
			// sort them by value
			Array.Sort (x, l);

			int n=0;
			// are any out of range?
			if(x.Length > 0)
			{
				if (x[0] < min || x[0] > max) 
				{
					n++;
				}
			}
			for (j=1; j<c; j++ )
			{
				// The rejected count must match what the copy loop keeps, or tmpx would be sized
				// wrong; both rely on the sort, so comparing with the previous value equals
				// comparing with the last kept one.
				if (x[j] == x[j-1] || x[j] < min || x[j] > max)
					n++;
			}
			// if so, flag them
			if (n>0)
			{
				// compile list of valid labels
				n = c - n;
				double[] tmpx = (double[])Array.CreateInstance (typeof (double), n);
				string[] tmpl = (string[])Array.CreateInstance(typeof (string), n);

				// skip down the list of labels not in range
				int s=0;
				// Because x is sorted, x[s] is now the first value not below min.
				for (;s < c && x[s] < min; s++);
				// get out if all labels are out of range
				if (s >= c || x[s] > max)
				{
					m_labels = null;
					return null;
				}
				// At least one value is in range here, so n was at least 1 and tmpx has a slot.
				tmpx[0] = x[s];
				tmpl[0] = l[s];
				n = 0;

				// get all valid, unique values/labels
				for (j=s+1; j<c; j++)
				{
					// Every j is past s, so x[j] >= min already holds; values above max are all at
					// the end and are skipped.
					if (x[j] <= max && x[j] != tmpx[n])
					{
						n++;
						tmpx[n] = x[j];
						tmpl[n] = l[j];
					}
				}
				// make the temp arrays the "real" ones
				x = tmpx;
				l = tmpl;

			} // only valid labels remain in x and l

			// make our label array match what might have been returned
			m_labels = l;
			return x;
		}
		/// <summary>
		/// Returns the array of string labels corresponding to the axis values returned in GetValuesInRange().
		/// </summary>
		/// <returns>String Label Array.</returns>
		internal string[] GetLabelTexts()
		{
			return m_labels;
		}
		/// <summary>
		/// Get the string at the specified position of the label array.
		/// </summary>
		/// <param name="val">Position in the label array.</param>
		/// <returns>String Label.</returns>
		internal string GetLabelText(int val)
		{
			// An index past the end, or no prior GetValuesInRange call, yields an empty string.
			if(m_labels == null || val >= m_labels.Length)
				return "";
			return m_labels[val];
		}
		#region properties code
		/// <summary>
		/// Gets the number of ValueLabels in the collection.
		/// </summary>
		[LocalizedDescription("Gets the number of ValueLabels in the collection")]
		public int Count
		{
			get
			{
				return this.List.Count;
			}
		}
		/// <summary>
		/// Creates and adds a new label to the (end of the) collection.
		/// </summary>
		/// <returns>A new ValueLabel object.</returns>
		public ValueLabel AddNewLabel()
		{
			ValueLabel newLabel = new ValueLabel(m_owner);
			this.List.Add(newLabel);
			return newLabel;
		}
		/// <summary>
		/// Gets the specified value label.
		/// </summary>
		[LocalizedDescription("Gets the specified value label by index")]
		public ValueLabel this[int index]
		{
			get
			{
				return (ValueLabel)this.List[index];
			}
		}
		/// <summary>
		/// Gets the specified value label.
		/// </summary>
		[LocalizedDescription("Gets the specified value label with the matching numeric value")]
		public ValueLabel this[double dval]
		{
			get
			{
				return this.FindByValue(dval,true);
			}
		}
		/// <summary>
		/// Retrieves a ValueLabel from the collection which has the matching axis value.
		/// </summary>
		/// <param name="dval">Double value corresponding to an axis tic.</param>
		/// <param name="indexexact">True returns the first matching label, false the last one.</param>
		/// <returns>ValueLabel object.</returns>
		internal ValueLabel FindByValue(double dval, bool indexexact)
		{
			// double.Equals treats NaN as equal to NaN, so this check and the one below stop a NaN
			// lookup matching a NaN label; infinite values never match either.
			if(double.IsInfinity(dval) || double.IsNaN(dval))
			{
				return null;
			}
			int count = this.List.Count;
			ValueLabel vlMatch = null;
			for(int i=0; i<count; i++)
			{
				ValueLabel vl = (ValueLabel)(this.List[i]);
				double tmpD = vl.RawValue;
				if(!(double.IsInfinity(tmpD) || double.IsNaN(tmpD)))
				{
					if(tmpD.Equals(dval))
					{
						// With indexexact the first match wins; otherwise the loop runs on and the
						// last match is returned.
						if(indexexact) return vl;
						vlMatch = vl;
					}
				}
			}
			return vlMatch;
		}

		/// <summary>
		/// Gets the specified value label.
		/// </summary>
		[LocalizedDescription("Gets the specified value label with the matching DateTime value")]
		public ValueLabel this[DateTime dval]
		{
			get
			{
				// convert the egregious date to desireable numbers
				C1ChartDataConverter conv = new C1ChartDataConverter(dval);
				// Uses the same conversion as Add(object, string), so a label added with a
				// DateTime is found again by that DateTime.
				return this[conv.DoubleVal];
			}
		}
		/// <summary>
		/// Gets the specified value label.
		/// </summary>
		[LocalizedDescription("Gets the specified value label with the matching text")]
		public ValueLabel this[string text]
		{
			get
			{
				int count = this.List.Count;
				for(int i=0; i<count; i++)
				{
					ValueLabel v = (ValueLabel)(this.List[i]);
					// Exact, case-sensitive comparison; the first matching label is returned.
					if(v.Text.Equals(text))
					{
						return v;
					}	
				}
				return null;
			}
		}
		#endregion
		/// <summary>
		/// Adds a ValueLabel to the collection.
		/// </summary>
		/// <param name="label">ValueLabel to add.</param>
		/// <returns>Index at which the ValueLabel has been added.</returns>
		public int Add(ValueLabel label )
		{
			return this.List.Add(label);
		}
		/// <summary>
		/// Adds a value and text to the collection.
		/// </summary>
		/// <param name="val">Axis value.</param>
		/// <param name="text">Corresponding text.</param>
		/// <returns>Index at which the ValueLabel has been added.</returns>
		public int Add(object val, string text)
		{
			ValueLabel vl = new ValueLabel(m_owner);
			// Only a boxed double takes this path; a boxed int, float or DateTime goes through the
			// converter.
			if(val is double)
			{
				vl.Value = (double)val;	// try numeric first
			}
			else
			{
				// if it's anything else, convert it to a "real" double
				C1ChartDataConverter conv = new C1ChartDataConverter(val);
				vl.Value = conv.DoubleVal;
			}

			vl.Text = text;
			return this.List.Add(vl);
		}
		/// <summary>
		/// (Form Filling) Sets the indexed value label with the specified values.
		/// Creates a new one if the index "doesn't exist", but does not alter the
		/// rest of the collection.
		/// </summary>
		/// <param name="val">Value to assign this label.</param>
		/// <param name="text">Corresponding text.</param>
		/// <returns>Index at which the ValueLabel lives.</returns>
		internal int SetLabel(int val, string text)
		{
			ValueLabel vl;

			if(val < this.Count)
			{
				vl = this[val];
			}
			else
			{
				vl = new ValueLabel(m_owner);
				// InnerList bypasses OnInsert, so no change notification fires; the owner comes
				// from the constructor instead. The label's value is its index.
				this.InnerList.Add(vl);
			}
			if(vl.Value != val)
			{
				vl.Value = val;
			}
			if(vl.Text != text)
			{
				vl.Text = text;
			}
			return val;
		}
		/// <summary>
		/// (Form Filling) Clears the inner list without firing changed events.
		/// </summary>
		internal void ClearLabels()
		{
			// Bypasses the collection hooks: no notification, and removed labels keep their Owner.
			this.InnerList.Clear();
		}
		#region collection stuff
		/// <summary>
		/// Adds a listener to the ValueLabel when it's added to the collection.
		/// </summary>
		/// <param name="index">Index inside the collection.</param>
		/// <param name="value">Object reference.</param>
		protected override void OnInsert(int index, object value)
		{
			// CollectionBase calls this before the item is stored, so NotifyChanges fires while
			// the new label is not yet in the list. Other object types skip the hooks entirely.
			if(value is ValueLabel)
			{
				ValueLabel vl = (ValueLabel)value;
				// A label that already has an owner keeps it; only an ownerless label is adopted.
				if(vl.Owner == null)
				{
					vl.Owner = m_owner;
				}
				base.OnInsert(index, value);
				this.NotifyChanges();
			}
		}
		/// <summary>
		/// Removes the listener from the old object and adds one to the new object.
		/// </summary>
		/// <param name="index">Index of object.</param>
		/// <param name="oldValue">Old object.</param>
		/// <param name="newValue">New object.</param>
		protected override void OnSet(int index, object oldValue, object newValue)
		
		{
			if(newValue is ValueLabel)
			{
				ValueLabel newVL = (ValueLabel)newValue;
				// Unlike OnInsert, replacement always takes ownership and detaches the old label;
				// the notification again fires before the list changes.
				newVL.Owner = m_owner;
			}
			if(oldValue is ValueLabel)
			{
				ValueLabel oldVL = (ValueLabel)oldValue;
				oldVL.Owner = null;
			}
			base.OnSet(index, oldValue, newValue);
			this.NotifyChanges();
		}
		#endregion

		/// <summary>
		/// UITypeEditor for valuelabels collection.
		/// </summary>
		public class Editor : C1.Win.C1ChartBase.c1CollectionEditor
		{
			/// <summary>
			/// Constructs a new editor.
			/// </summary>
			/// <param name="type">Type to create.</param>
			public Editor(Type type) : base(type)
			{
			}
			/// <summary>
			/// Notifies chart of new datafield after dialog is closed.
			/// </summary>
			/// <param name="inst">Instance being destroyed.</param>
			protected override void DestroyInstance(object inst)
			{
				base.DestroyInstance(inst);
				// Casts without a check, so the editor must only hold ValueLabel instances.
				ValueLabel vl = (ValueLabel)inst;
				vl.NotifyChanges();
			}
			/// <summary>
			/// Edits the value, taking the chart from the owning axis when there is one.
			/// </summary>
			/// <param name="context">Type descriptor context.</param>
			/// <param name="provider">Service provider.</param>
			/// <param name="value">Value being edited.</param>
			/// <returns>The edited value.</returns>
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				if(value is ValueLabelsCollection)
				{
					ValueLabelsCollection v = (ValueLabelsCollection)(value);
					// For any other owner, m_chart keeps whatever value it already had.
					if(v.m_owner is ChartAxis)
					{
						ChartAxis axis = (ChartAxis)(v.m_owner);
						m_chart = axis.ChartControl;
					}
				}
				return base.EditValue(context, provider, value);
			}
		}
	}

	/// <summary>
	/// Editor for Axis compass with filters for Axis type.
	/// </summary>
	public class AxisCompassEditor : C1.Win.C1ChartBase.BaseEnumEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AxisCompassEditor"/> class.
		/// </summary>
		public AxisCompassEditor()
		{
		}

		private Type m_type = null;
		/// <summary>
		/// Gets the string from object.
		/// </summary>
		/// <param name="o">The object.</param>
		/// <returns>The name of the compass value.</returns>
		protected override string stringFromObject(object o)
		{
			return Enum.GetName(typeof(CompassEnum), o);
		}
		

		/// <summary>
		/// Gets the object from string.
		/// </summary>
		/// <param name="s">The name of the compass value.</param>
		/// <returns>The compass value.</returns>
		protected override object objectFromString(string s)
		{
			// m_type stays null until FillListBox has seen an Axis; parsing ignores case.
			return Enum.Parse (((m_type == null) ?  typeof(CompassEnum) : m_type), s, true);
		}

		/// <summary>
		/// Fills the list box.
		/// </summary>
		/// <param name="box">The box.</param>
		/// <param name="context">The context.</param>
		protected override void FillListBox(ListBox box, ITypeDescriptorContext context)
		{
			Type axiType = context.Instance.GetType();
			// Compares the exact type name, so a subclass of Axis gets an empty list.
			if (axiType.ToString().Equals("C1.Win.C1Chart.Axis"))
			{
				// Creating an enum instance yields its default value; only its type is kept.
				m_type = axiType.Assembly.CreateInstance ("C1.Win.C1ChartBase.CompassEnum").GetType();

				object axis = context.Instance;
				// Reflection writes the method's ref/out results back into args, which is why both
				// flags are read from args after Invoke.
				MethodInfo mi = axiType.GetMethod ("getAxisCompassEditorInfo");
				object[] args = {false, false};
				mi.Invoke(axis, args);
				bool isX = (bool)args[0];
				bool isHorz = (bool)args[1];
				string[] strval = null;
				// An X axis may only take the two positions along its own orientation; other axes
				// may take all four.
				if (isX)
				{
					strval = (isHorz) ? 
						new string[]{"East", "West"} : new string[]{"North", "South"};
				}
				else
				{
					strval = new string[]{"North", "South", "East", "West"};
				}
				box.Items.AddRange(strval);
			}
		}
	}
}
