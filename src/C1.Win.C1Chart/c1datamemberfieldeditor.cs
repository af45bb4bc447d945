/*
 * Supplies a property-grid dropdown that lists the bindable field names of a control's data source
 * and returns the one the user picks. EditValue finds the control either as the edited instance
 * itself or through that instance's ParentControl property. It asks GetFields for names built from
 * the control's BindingContext and shows them in a borderless ListBox through the editor service.
 * The service and the list box are kept in fields so the list's mouse-down handler can close the
 * dropdown, which ends the blocking DropDownControl call and lets EditValue read the selection.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;

namespace C1.Win.C1Chart
{
	public class C1DataMemberFieldEditor : UITypeEditor
	{
		/// <summary>
		/// Returns value unchanged unless a context, instance, provider, editor service and control
		/// are all found; otherwise the result is the list's selected item, which is null if
		/// nothing was selected when the dropdown closed.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ((context != null) && (context.Instance != null) &&
				(provider != null))
			{
				wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (wfes != null)
				{
					lb = new ListBox();
					lb.BorderStyle = BorderStyle.None;
					lb.MouseDown += new MouseEventHandler(lbMouseDownHandler);
					Control instanceControl = null;
					if (context.Instance is System.Windows.Forms.Control)
						instanceControl = (System.Windows.Forms.Control)context.Instance;
					if (instanceControl == null)
					{
						PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(context.Instance);
						PropertyDescriptor p = properties["ParentControl"];
						if (p != null)
						{
							object o = p.GetValue(context.Instance);
							if (o is Control)
								instanceControl = (Control)o;
						}
					}
					if (instanceControl != null)
					{
						string[] fields = GetFields(instanceControl);
						lb.Items.AddRange(fields);

						if (value != null)
							lb.SelectedIndex = lb.Items.IndexOf(value);
						wfes.DropDownControl(lb);

						return lb.SelectedItem;
					}
				}
			}
			return value;
		}

		private string[] GetFields(Control targetControl)
		{
			ArrayList ret = new ArrayList();
			if (targetControl != null)
			{
				PropertyDescriptorCollection dataSourceProps = TypeDescriptor.GetProperties(targetControl);
				PropertyDescriptor dataSourceP = dataSourceProps["DataSource"];
				if (dataSourceP != null)
				{
					object dataSourceVal = dataSourceP.GetValue(targetControl);
					if (dataSourceVal != null)
					{
						CurrencyManager cm = (CurrencyManager)targetControl.BindingContext[dataSourceVal];
						if (cm != null)
						{ 
							try
							{
								PropertyDescriptorCollection tableProperties = cm.GetItemProperties();
								foreach(PropertyDescriptor tableProperty in tableProperties)
								{
									try
									{
										CurrencyManager tCm = (CurrencyManager)targetControl.BindingContext[dataSourceVal, tableProperty.DisplayName];
										PropertyDescriptorCollection itemProperties = tCm.GetItemProperties();
										// A list property "Orders" whose items expose "Id" and
										// "Total" yields "Orders.Id" and "Orders.Total".
										foreach(PropertyDescriptor itemProperty in itemProperties)
											ret.Add(tableProperty.DisplayName + "." + itemProperty.DisplayName);
									}
									catch
									{
										// A property whose child binding cannot be built or cast,
										// such as one that is not itself a list, is listed by its
										// bare name.
										ret.Add(tableProperty.DisplayName);
									}
								}
							}
							catch
							{
								// A failure while reading the top-level properties drops every
								// name gathered so far, so the dropdown shows nothing.
								ret.Clear();
							}
						}
					}
				}
			}
			return (string[])ret.ToArray(typeof(string));
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Indicate that we want the dropdown editor
			return UITypeEditorEditStyle.DropDown;
		}

		private void lbMouseDownHandler(object sender, MouseEventArgs e)
		{
			if (wfes != null)
				wfes.CloseDropDown();
		}
		private IWindowsFormsEditorService wfes = null;
		private ListBox lb = null;
	}
}
