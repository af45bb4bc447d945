using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// Defines a C1ChartBase type converter.
	/// </summary>
	public class c1ChartTypeConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Appends this type converter's context object to the base CanConvert method.
		/// </summary>
		/// <param name="context">An TypeDescriptionContext that represents the context of a 
		///                       type descriptor.</param>
		/// <param name="sourceType">A System.Type that represents the type you want to convert.</param>
		/// <returns>True if the conversion is possible, otherwise False.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Strings are refused in both directions. The property grid therefore shows this type
			// only as an expandable node with no editable text.
			if(sourceType.Equals(typeof(string)))
				return false;
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Appends this type converter's context object to the base CanConvertTo method.
		/// </summary>
		/// <param name="context">An TypeDescriptionContext that represents the context of a 
		///                       type descriptor.</param>
		/// <param name="type">A System.Type that represents the type you want to convert to.</param>
		/// <returns>True if the conversion is possible, otherwise False.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			// The base converter reports true for string, so this explicit false is what keeps the
			// value text from being shown as editable.
			if(type.Equals(typeof(string)))
				return false;
			return base.CanConvertTo(context, type);
		}
	}

	/// <summary>
	/// Defines a C1ChartBase type converter to convert the chart data types to and from a string value.
	/// </summary>
	public abstract class c1ChartToStringTypeConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// The internal constructor keeps derivation inside this assembly even though the class is
		/// public.
		/// </summary>
		internal c1ChartToStringTypeConverter()
		{
		}

		#region Conversion helpers
		/// <summary>
		/// Converts a String value to an object using Property Descriptors.
		/// </summary>
		/// <param name="o">An Object being coverted</param>
		/// <param name="str">A string value used to convert an object.</param>
		/// <returns>An object.</returns>
		protected virtual object ObjFromString(Object o, string str)
		{
			// A null target is returned unchanged and the string is not parsed.
			if (o != null)
			{
				PropertyDescriptorCollection properties = GetProperties(o);
				// Expected format is Name=Value pairs joined by ',', as written by StringFromObj.
				// A pair comes through intact only if its name and value contain neither ',' nor
				// '='.
				String[] pairs = str.Split(new char[] { ',' });
				if (pairs != null)
				{
					foreach (String keyValuePair in pairs)
					{
						String[] pair = keyValuePair.Split(new char[] { '=' });
						// Entries without exactly one '=' are skipped, such as the empty entry
						// left by a trailing comma.
						if (pair != null && pair.Length == 2)
						{
							// The lookup is by exact, case-sensitive name, and unknown names are
							// skipped without error.
							PropertyDescriptor pd = properties[pair[0]];
							if (pd != null)
							{
								// Invariant culture matches the text written by StringFromObj. A
								// failing conversion throws out of this method, and pairs already
								// applied stay set on the object.
								object value = pd.Converter.ConvertFromString(null, CultureInfo.InvariantCulture, pair[1]);
								pd.SetValue(o, value);
							}
						}
					}
				}
			}
			// The same instance is returned, modified in place.
			return o;
		}
		/// <summary>
		/// Helper method for custom objects to order the property accessors.
		/// </summary>
		protected virtual string[] GetSortOrder() { return null; }

		/// <summary>
		/// Return a valid IComparer for use with sorting property accessors.
		/// </summary>
		protected virtual System.Collections.IComparer GetIComparer() { return null; }

		/// <summary>
		/// Converts an object value to a string.
		/// </summary>
		/// <param name="o">An Object being converted.</param>
		/// <returns>A string.</returns>
		protected virtual string StringFromObj(Object o)
		{
			PropertyDescriptorCollection properties = GetProperties(o);
			string result = "";

			// Sort the properties we are going to use
			System.Collections.IComparer comparer = GetIComparer();
			// An explicit name order wins over alphabetical order. When a comparer is also given,
			// properties missing from the order list are ranked by it.
			String[] sortOrder = GetSortOrder();
			if (sortOrder != null && comparer != null)
				properties = properties.Sort(sortOrder, comparer);
			else if (sortOrder != null)
				properties = properties.Sort(sortOrder);
			else if (comparer != null)
				properties = properties.Sort(comparer);
			else
				properties = properties.Sort();

			// Iterate through the properties
			foreach (PropertyDescriptor pd in properties)
			{
				// Only writable, browsable properties whose value differs from the default are
				// written. Parsing such a string therefore leaves every other property at whatever
				// the target already holds.
				if (!pd.IsReadOnly
					&& pd.IsBrowsable
					&& pd.ShouldSerializeValue(o))
				{
					// The separator goes only between pairs, e.g. A=1,B=2. An object with no
					// qualifying property gives an empty string.
					if (result.Length > 0)
						result += ",";
					result += pd.Name + "=" + pd.Converter.ConvertToString(null, CultureInfo.InvariantCulture, pd.GetValue(o));
				}
			}
			return result;
		}
		#endregion

		//--------------------------------------------
		/// <summary>
		/// Appends this type converter's context object to the base CanConvert method.
		/// </summary>
		/// <param name="context">An TypeDescriptionContext that represents the context of a 
		///                       type descriptor.</param>
		/// <param name="sourceType">A System.Type that represents the type you want to convert.</param>
		/// <returns>True if the conversion is possible, otherwise False.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Unlike c1ChartTypeConverter, string conversion is enabled here in both directions.
			if (sourceType.Equals(typeof(String)))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Appends this type converter's context object to the base CanConvertTo method.
		/// </summary>
		/// <param name="context">An TypeDescriptionContext that represents the context of a 
		///                       type descriptor.</param>
		/// <param name="type">A System.Type that represents the type you want to convert to.</param>
		/// <returns>True if the conversion is possible, otherwise False.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(String)))
				return true;
			return base.CanConvertTo(context, type);
		}

		/// <summary>
		/// Overrides the ConvertFrom method of type converter. 
		/// </summary>
		/// <param name="context">An Context that represents the context of a 
		///                       type descriptor.</param>
		/// <param name="culture">A System.Globalization.CultureInfo that 
		///   specifies the culture that represents the number.</param>
		/// <param name="value">An Object that represents the value to convert from.</param>
		/// <returns>An object that represents the converted value.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			if (value is String)
			{
				// The descriptor context is handed on as the target object. With the base
				// ObjFromString, a null context yields null.
				return ObjFromString(context, (string)value);
			}
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Overrides the ConvertTo method of the type converter.
		/// </summary>
		/// <param name="context">An Context that represents the context of a type descriptor.</param>
		/// <param name="culture">A System.Globalization.CultureInfo that specifies 
		///   the culture that represents the number.</param>
		/// <param name="value">An Object that represents the value to convert from.</param>
		/// <param name="type">A System.Type that specifies the type you want to convert to.</param>
		/// <returns>An object that represents the converted value.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, 
			Object value, Type type)
		{
			if (type.Equals(typeof(string)))
			{
				// The culture argument is not used; text is always produced with the invariant
				// culture.
				return StringFromObj(value);
			}	
			return base.ConvertTo(context, culture, value, type);
		}

		/// <summary>
		/// Create a context object using Reflection.
		/// </summary>
		/// <param name="obj">An object</param>
		/// <param name="type">A System.Type object.</param>
		/// <returns>An object.</returns>
		public object CreateContextObject(object obj, Type type)
		{
			object o = null;
			// Given a descriptor context, the object comes from its service of the requested type
			// and may be null. Otherwise a new instance is built.
			if (obj != null && obj is ITypeDescriptorContext)
			{
				ITypeDescriptorContext context = (ITypeDescriptorContext)obj;				
				o = context.GetService(type);
			}
			else
			{
				// NonPublic lets a non-public parameterless constructor be used. A type without a
				// parameterless constructor makes Activator throw.
				BindingFlags bindingFlags = (BindingFlags.Instance 
					| BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance);
				o = Activator.CreateInstance(type, bindingFlags, null, null, null, null);
			}
			return o;
		}
	}
	#region public abstract base classes for UI editors
	/// <summary>
	/// Provides a base editor to select enum-based items from a listbox. Used with
	/// Dropdown style UI editors.
	/// </summary>
	public abstract class BaseEnumEditor : UITypeEditor
	{
		/// <summary>
		/// Formats appearance of UI editor, use Dropdown-based style.
		/// Dropdown style calls EditValue() when user clicks in the Dropdown
		/// button or in the border of UI editor. Only uses Dropdown style
		/// if a component has been supplied to the descriptor context.
		/// </summary>
		/// <param name="context">A context that is selected from the PropertyDescriptor
		///  container drop-down list.</param>
		/// <returns>A UITypeEditorEditStyle.Dropdown enumeration value.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without an edited instance the base style is used, so no dropdown is offered.
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle (context);
		}
		/// <summary>
		/// Called when the user clicks on a UI editor style that matches this editor.
		/// This version of the method provides display for the available choices
		/// for the UI editor and enables the UI editor to return the user-selected
		/// value for this particular data.
		/// </summary>
		/// <param name="context">A context that is selected from the PropertyDescriptor
		///  container drop-down list.</param>
		/// <param name="provider">A context that is selected from the PropertyDescriptor
		///  container drop-down list.</param>
		/// <param name="value">A context that is selected from the PropertyDescriptor
		///  container drop-down list.</param>
		/// <returns>The object value selected by the user. </returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
			object value)
		{
			// sanity checks
			if (context == null || provider == null)
				return value;
			// obtain the UI editor service for this component	
			_editorService = (IWindowsFormsEditorService)provider.
				GetService(typeof(IWindowsFormsEditorService));
			// if we cant find this service, return the input data...
			if (_editorService == null)
				return value;
			// create listbox UI to be displayed in the Dropdown style UI editor
			ListBox lb = new ListBox();
			// With integral height off, the list can take the exact computed height instead of
			// snapping to whole items.
			lb.IntegralHeight = false;
			// hook event handler to our UI to handle user selection
			lb.Click += new EventHandler(Box_Click);
			// this baseclass has no UI border style
			lb.BorderStyle = 0;
			// hook method to get the correct control data - must be provided by
			// derived classes
			FillListBox(lb, context);
			// determine our ideal height, which is the total height plus half an itemheight
			int h = lb.PreferredHeight + lb.ItemHeight / 2;			
			// The height is only ever reduced. Example: ItemHeight 13 and PreferredHeight 39 give
			// h = 45; a taller default client area is shrunk to 45, and a shorter one stays as it
			// is.
			if (h < lb.ClientSize.Height)
				lb.ClientSize = new Size(lb.ClientSize.Width, h);
			int idx = -1;
			// Preselection works only if FillListBox added exactly the string that
			// stringFromObject returns for the current value.
			string s = stringFromObject(value);
			// find the current index of the selected value in the UI editor...
			if (s != null)
				idx = lb.Items.IndexOf(s);
			// .. and set it
			if (idx > -1)
				lb.SelectedIndex = idx;
			// show the UI editor (modal call)
			_editorService.DropDownControl(lb);
			// DropDownControl blocks until the dropdown closes, so the service is held only while
			// Box_Click can be raised.
			_editorService = null;
			// a selection was made, retrieve the selected item
			object retval = lb.SelectedItem;
			// No selection, e.g. the dropdown dismissed without a click, keeps the original value.
			if (retval == null)
				return value;
			// The cast requires FillListBox to add only strings.
			retval = objectFromString((string)lb.Items[lb.SelectedIndex]);
			// A string that objectFromString cannot map keeps the original value.
			if (retval == null)
				return value;        
			return retval;
		}
		/// <summary>
		/// Required to initialize the UI editor control functionality, and get
		/// any currently selected indices.
		/// </summary>
		/// <param name="box">The UI ListBox control that will be used.</param>
		/// <param name="context">The context for this UI editor.</param>
		protected abstract void FillListBox(ListBox box, ITypeDescriptorContext context);

		IWindowsFormsEditorService _editorService;

		#region Conversion helpers
		/// <summary>
		/// Converts an enumeration value to a String version of the same data.
		/// </summary>
		/// <param name="value">An Object value to be converted to a string.</param>
		protected abstract string stringFromObject(object value);
		/// <summary>
		/// Converts a string value to a enumeration value..
		/// </summary>
		protected abstract object objectFromString(string value);
		#endregion
		#region Event handlers for selection notification
		void Box_Click(object sender, EventArgs e)
		{
			// Any click closes the dropdown. The clicked item is read as SelectedItem after
			// DropDownControl returns.
			_editorService.CloseDropDown();
		}
		#endregion
	}
	/// <summary>
	/// Provides a base FormEditor to edit collections generically.
	/// </summary>
	public class c1CollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="type">A Type</param>
		public c1CollectionEditor(Type type) : base (type)
		{
		}
		/// <summary>
		/// Sets the variables protected variables for access in derived classes.
		/// </summary>
		protected object m_value = null; 
		/// <summary>
		/// A reference to the Chart.
		/// </summary>
		protected baseChart m_chart = null;	// referebce to the chart object
		/// <summary>
		/// Returns the form caption.
		/// </summary>
		protected virtual string getFormCaption()
		{
			return null;
		}

		/// <summary>
		/// Override the CollectionEditor to enable customization of the 
		/// CollectionForm that is launched to edit the collection items.
		/// </summary>
		/// <returns>A CollectionForm</returns>
		protected override CollectionForm CreateCollectionForm()
		{
			// Child controls are matched by name; controls with other names are left untouched.
			CollectionForm form = base.CreateCollectionForm();
			PropertyGrid pg = null;
			string caption =  getFormCaption();
			if (caption != null)
				form.Text = caption;
			foreach (Control control in form.Controls)
			{
				switch (control.Name)
				{
					case "cancelButton":
						// Cancel restores the snapshot taken in EditValue.
						control.Click +=new EventHandler(OnCancelButtonClick);
						break;
					case "propertyBrowser":
						pg = (PropertyGrid)control;
						pg.HelpVisible = true;
						break;
				}
			}
						
			return form;
		}
		/// <summary>
		/// Edits the collection using the base Windows Form CollectionEditor
		/// in a standard UITypeEditorEditStyle modal manner, using the UITypeEditorEditStyle edit style.
		/// </summary>
		/// <param name="context">A context that is selected from the PropertyDescriptor
		///  container drop-down list.</param>
		/// <param name="provider">A context that is selected from the PropertyDescriptor
		///  container drop-down list.</param>
		/// <param name="value">A context that is selected from the PropertyDescriptor
		///  container drop-down list.</param>
		/// <returns>The object value selected by the user. </returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, 
			System.IServiceProvider provider, object value)
		{
			// The snapshot is taken only when a derived class has set m_chart; otherwise Cancel
			// has nothing to restore.
			if (m_chart != null)
				m_savedChart = m_chart.SaveChartToString();
			m_value = value;
			object o = base.EditValue(context, provider, value);
			// This runs once the dialog has closed, whether it was accepted or cancelled.
			OnEditObjectChanged(m_value);
			return o; 
		}

		/// <summary>
		/// Destroys the edit value.
		/// </summary>
		protected override void DestroyInstance(object inst)
		{
			// An ArgumentException from the base is ignored so that the change notification below
			// still runs.
			try
			{
				base.DestroyInstance(inst);
			}
			catch (ArgumentException)
			{
				// ignore.
			}
			OnEditObjectChanged(m_value);
		}
		/// <summary>
		/// Contains the saved string if a cancel is issued.
		/// </summary>
		protected string m_savedChart = string.Empty;
		/// <summary>
		/// Cancel the changes if the propertyGrid is canceled.
		/// </summary>
		protected virtual void OnCancelButtonClick(object sender, EventArgs e)
		{
			// An empty snapshot means there is nothing to restore. Clearing it afterwards makes a
			// second Cancel do nothing.
			if (m_chart != null && m_savedChart.Length > 0)
			{
				m_chart.LoadChartFromString(m_savedChart);
				m_savedChart = string.Empty;
			}
		}
		/// <summary>
		/// Virtual method called when the form happens to update an object.
		/// </summary>
		/// <param name="value">A Value</param>
		protected virtual void OnEditObjectChanged(object value)
		{
		}
	}
	/// <summary>
	/// A re-usable base class to provide fancy Collection editing. To use it,
	/// simply declare a new class derived from this and override the 
	/// getFormCaption() method to return an appropriate name.
	/// 
	/// The provided UI consists of the following:
	/// - a propery sheet to edit the properties of the selected object
	/// - up/down buttons to reorder the collection
	/// - no modify control for the collection itself: the only way to modify it
	///   is adding/removing items into the underlying C1Database.
	///   
	///  Note: most control references must be explicitly stated public: protected m_<control>
	///  for use of the control in derived classes.
	/// </summary>
	public class c1ReadOnlyCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// The upbutton.
		/// </summary>
		protected internal Control m_upButton = null;
		/// <summary>
		/// The downbutton.
		/// </summary>
		protected internal Control m_downButton = null;
		/// <summary>
		/// The Property Grid for the Form.
		/// </summary>
		protected internal PropertyGrid m_propGrid = null;
		/// <summary>
		/// The parent form.
		/// </summary>
		protected internal Form m_form = null;
		/// <summary>
		/// A reference to the Chart object.
		/// </summary>
		protected baseChart m_chart = null;
		public c1ReadOnlyCollectionEditor(Type type) : base (type)
		{
		}
		/// <summary>
		/// Returns the form Caption.
		/// </summary>
		protected virtual string getFormCaption() { return null; }

		/// <summary>
		/// Overrides the onUpButton click to change the functionality of the 
		/// up button.
		/// </summary>
		protected virtual void OnUpButtonClick(object sender, EventArgs e) { }
		/// <summary>
		/// Overrides the onDownButton click to change the functionality of the
		/// down button.
		/// </summary>
		protected virtual void OnDownButtonClick(object sender, EventArgs e) { }

		/// <summary>
		/// This method is hooked by both the Up and the Down button controls to
		/// prevent the to from enabling if Add/Remove are not exposed.
		/// </summary>
		protected virtual void OnEnabledChanged(object sender, EventArgs e)
		{
			// Both buttons must have been found, since either button's event touches both. Setting
			// Enabled raises EnabledChanged again, and the check stops the repeat.
			if (!m_upButton.Enabled)	m_upButton.Enabled = true;
			if (!m_downButton.Enabled)	m_downButton.Enabled = true;
		}

		/// <summary>
		/// Helper function to return the current object selected in the PropertyGrid.
		/// </summary>
		protected object GetCurrentObject()
		{
			object o = null;
			if (m_propGrid != null)
			{
				o = m_propGrid.SelectedObject;
			}
			return o;
		}
		/// <summary>
		/// Override the CollectionEditor to enable customization of the 
		/// CollectionForm that is launched to edit the collection items.
		/// </summary>
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();

			string caption = getFormCaption();
			if (caption != null)
				form.Text = caption;
			// this changes the functionality of the Form: the add and remove buttons
			// are hidden, so the collection itself can't be modified.
			foreach (Control control in form.Controls)
			{
				switch (control.Name)
				{
					// Hiding Add and Remove keeps the item count fixed, while items can still be
					// edited.
					case "addButton":
					case "removeButton":
						control.Visible = false;
						break;
					case "upButton":
						// Kept for OnEnabledChanged, which forces both buttons back on whenever
						// the base form disables them.
						m_upButton = control;
						control.EnabledChanged += new EventHandler(OnEnabledChanged);
						control.Click +=new EventHandler(OnUpButtonClick);
						break;
					case "downButton":
						m_downButton = control;
						control.EnabledChanged += new EventHandler(OnEnabledChanged);
						control.Click +=new EventHandler(OnDownButtonClick);
						break;
					case "propertyBrowser":
						m_propGrid = (PropertyGrid)control;
						m_propGrid.HelpVisible = true;
						break;
					case "cancelButton":
						control.Click +=new EventHandler(OnCancelButtonClick);
						break;
				}
			}

			return form;
		}
		/// <summary>
		/// Restore the saved state of the chart if the cancel button is pressed.
		/// </summary>
		/// <param name="sender">An object</param>
		/// <param name="e">NEA</param>
		protected virtual void OnCancelButtonClick(object sender, EventArgs e)
		{
			if (m_chart != null && m_savedChart.Length > 0)
			{
				m_chart.LoadChartFromString(m_savedChart);
				m_savedChart = string.Empty;
			}
		}
		/// <summary>
		/// A saved version of the chart.
		/// </summary>
		protected string m_savedChart = string.Empty;
		/// <summary>
		/// Override the base method to save the chart prior to editing it.
		/// </summary>
		/// <param name="context">An TypeDescriptionContext that represents the context of a 
		/// type descriptor.</param>
		/// <param name="provider">An IServiceProvider that represents the service provider.</param>
		/// <param name="value">An Object that represents the value to display.</param>
		/// <returns>An object.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Takes a snapshot of the whole chart before editing, for OnCancelButtonClick.
			if (m_chart != null)
				m_savedChart = m_chart.SaveChartToString();
			return base.EditValue(context, provider, value);
		}

		/// <summary>
		/// Override the functionality and return false always. It is always
		/// read-only functionality.
		/// </summary>
		protected override bool CanRemoveInstance(object obj)
		{
			// Removal is never allowed, matching the hidden Remove button.
			return false;
		}

		/// <summary>
		/// The collection itself is not modified: its members are edited in place.
		/// </summary>
		protected override object SetItems(object editValue, object[] value)
		{
			// Returning editValue unchanged drops the dialog's item array. Only changes made to
			// the items themselves, or by the up/down handlers, reach the collection.
			return editValue;
		}
	}
	#endregion
}
