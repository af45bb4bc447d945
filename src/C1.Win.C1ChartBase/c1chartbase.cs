using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Security.Policy;
using System.Security.Permissions;
using System.Security;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using System.Reflection;
using System.CodeDom;

namespace C1.Win.C1ChartBase
{
  /// <summary>
  /// <b>c1PreorderedReadOnlyCollectionEditor</b> collection editor for Chart preset styles.
  /// </summary>
  public class c1PreorderedReadOnlyCollectionEditor : CollectionEditor
	{
		/// <include file='Doc/doc.xml' path='doc/members[@name="M:c1PreorderedReadOnlyCollectionEditor.c1PreorderedReadOnlyCollectionEditor(Type)"]/*' />
		public c1PreorderedReadOnlyCollectionEditor(Type type) : base(type) { }

		protected virtual string getFormCaption()
		{
			return null;
		}

		protected internal PropertyGrid m_propGrid = null;
		protected baseChart m_chart = null;
		protected string m_savedChart = string.Empty;

		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			CollectionEditor.CollectionForm form = base.CreateCollectionForm();
			PropertyGrid propGrid = null;

			String s = getFormCaption();
			if (s != null)
			((Control)form).Text = s;
			// hide buttons
			foreach (Control control in ((Control)form).Controls)
			{
				switch (control.Name)
				{
					// All four list-changing buttons are hidden, so both the membership and the
					// order of the items stay fixed.
					case "addButton":
					case "removeButton":
					case "upButton":
					case "downButton":
						control.Visible = false;
						break;
					case "propertyBrowser":
						propGrid = (PropertyGrid)control;
						((PropertyGrid)propGrid).HelpVisible = true;
						break;
					case "cancelButton":
						control.Click += new EventHandler(OnCancelButtonClick);
						break;
				}
			}
			return form;
		}

		protected virtual void OnCancelButtonClick(object sender, EventArgs e)
		{
			if (m_chart != null && m_savedChart.Length > 0)
			{
				m_chart.LoadChartFromString(m_savedChart);
				m_savedChart = string.Empty;
			}
		}

		// Summary:
		//     Edits the value of the specified object using the specified service provider
		//     and context.
		//
		// Parameters:
		//   context:
		//     An System.ComponentModel.ITypeDescriptorContext that can be used to gain
		//     additional context information.
		//
		//   provider:
		//     An System.IServiceProvider that this editor can use to obtain services.
		//
		//   value:
		//     The object to edit.
		//
		// Returns:
		//     The new value of the object. If the value of the object has not changed,
		//     this should return the same object it was passed.
		public override object EditValue(ITypeDescriptorContext context,
			IServiceProvider provider, object value)
		{
			// Takes a snapshot of the chart for OnCancelButtonClick; this is skipped when m_chart
			// is null.
			if (m_chart != null)
			{
				m_savedChart = m_chart.SaveChartToString();
			}
			return base.EditValue(context, provider, value);
		}

		// The collection itself is not modified: its members are edited in place.
		protected override object SetItems(object editValue, object[] value)
		{
			return editValue;
		}

		/// <summary>
		/// Collapses any object with a settable bool Expanded property. Objects without one are
		/// left alone, and any reflection failure is ignored.
		/// </summary>
		internal static void CollapseItem(Object a)
		{
			try
			{
				Type t1 = a.GetType();
				PropertyInfo pi = t1.GetProperty("Expanded");
				if (pi != null)
					pi.SetValue(a, false, null);
			}
			catch { }
		}
	}

	internal class MarkerAttribute : System.Attribute
	{ public MarkerAttribute(){} }

	//------------------------------------------------------------------------------------
	internal class baseChartCodeDomSerializer : CodeDomSerializer
	{
		public override object Deserialize(
			IDesignerSerializationManager manager,
			object codeObject)
		{
			// Deserialization is delegated unchanged to the serializer registered for Control.
			object ret = GetBaseSerializer(manager).Deserialize(manager, codeObject);
			return ret;
		}

		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager)
		{
			return (CodeDomSerializer)manager.GetSerializer(
				typeof(System.Windows.Forms.Control), typeof(CodeDomSerializer));
		}

		public override object Serialize(
			IDesignerSerializationManager manager,
			object value)
		{
			baseChart src = null;
			if (value is baseChart) src = (baseChart)value;
			// The Control serializer writes the code; for a baseChart the result is then
			// normalized below.
			object ret = GetBaseSerializer(manager).Serialize(manager, value);
			if (src != null)
			{
				CodeStatementCollection col = null;
				// For a baseChart, a lone statement or expression is wrapped in a
				// CodeStatementCollection. Any other result, including null, is returned as is.
				if (ret is CodeStatementCollection) col = (CodeStatementCollection)ret;
				if (col == null)
				{
					if ((ret is CodeExpression) || (ret is CodeStatement))
					{
						col = new CodeStatementCollection();
						CodeStatement stmt = null;
						if (ret is CodeStatement) stmt = (CodeStatement)ret;
						if (stmt == null) stmt = new CodeExpressionStatement((CodeExpression)ret);
						col.Add(stmt);
						ret = col;
					}
				}
			}
			return ret;
		}
	}
}
