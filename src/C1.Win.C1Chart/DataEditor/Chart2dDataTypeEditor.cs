/*
 * A property-grid type editor that edits a ChartDataArray or ChartDataSeries in a modal
 * Chart2dDataEditor. The Initialize methods copy the series arrays into editor columns, and the
 * matching Commit methods copy the edited arrays back in the same column order. A commit marks the
 * chart wizard as changed and reports the change to the designer. For any other value type,
 * EditValue calls non-public CreateEditorForm and EditorModify methods on the value through
 * reflection.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.Reflection;
using System;
using System.ComponentModel;

namespace C1.Win.C1Chart.DataEditor
{
	/// <summary>
	/// Property grid editor that opens the chart data editor dialog.
	/// </summary>
	public class Chart2dDataTypeEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// Holds the dialog service found by the most recent EditValue call.
		/// </summary>
		private System.Windows.Forms.Design.IWindowsFormsEditorService m_editorService = null;

		public Chart2dDataTypeEditor () : base()
		{
		}

		/// <summary>
		/// Modal editing is offered only when the context has an instance; otherwise the base edit
		/// style is used.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if( context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}

			return base.GetEditStyle(context);
		}

		/// <summary>
		/// Builds a column whose data is copied out as the requested element type, or an empty
		/// array of that type when nothing is copied. The hole-test delegate captures d, so the
		/// editor tests holes with this array's own rule.
		/// </summary>
		private static DataArrayEditor getColumnData(string label, Type type, ChartDataArray d)
		{
			DataArrayEditor.HoleTest val = null;
			val = delegate(object o)
			{
				return d.IsHole(o);
			};

			DataArrayEditor col =
				new DataArrayEditor(label, type, d.Hole, val);

			object o1 = d.CopyDataOut(type);
			if (o1 == null)
				o1 = Array.CreateInstance(type, 0);

			col.DataArray = (Array)o1;
			return col;

		}
		/// <summary>
		/// Same as the typed overload, but keeps the array's own data type, using DataType for the
		/// empty fallback.
		/// </summary>
		private static DataArrayEditor getColumnData(string label, ChartDataArray d)
		{
			DataArrayEditor.HoleTest val = null;
			val = delegate(object o)
			{
				return d.IsHole(o);
			};

			object o1 = d.CopyDataOut();
			if (o1 == null)
				o1 = Array.CreateInstance(d.DataType, 0);
			return new DataArrayEditor(label, o1, d.Hole, val);
		}

		/// <summary>
		/// The title combines the array's IndexName with the parent series label. A Point array is
		/// edited as two float columns, X and Y, from the parent series; any other array is edited
		/// alone under its IndexName.
		/// </summary>
		internal static void InitializeArrayEditor(object value, Chart2dDataEditor editor)
		{
			ChartDataArray d = ((ChartDataArray)value);
			string label = d.IndexName;
			editor.Text = label + C1.Util.Localization.LocalizationStrings.DI(" data for series: ") + d.m_parent.Label;
			if (d.m_arrayIndex.Equals(SeriesData.ArrayKind.Point))
			{
				DataArrayEditor[] columnData =
					new DataArrayEditor[2] { getColumnData("X", typeof(float), d.m_parent.X),
												   getColumnData("Y", typeof(float), d.m_parent.Y)};
				editor.editorColumnData = columnData;
			}
			else
				editor.editorColumnData = getColumnData(label, d);
		
		}
		/// <summary>
		/// Mirrors InitializeArrayEditor: a Point array writes columns 0 and 1 to the parent's X
		/// and Y, and any other array writes column 0 into itself.
		/// </summary>
		internal static void CommitArrayEdit(object val, Chart2dDataEditor editor)
		{
			DataArrayEditor[] editData = (DataArrayEditor[])editor.editorColumnData;
			ChartDataArray d = ((ChartDataArray)val);

			if (d.m_arrayIndex.Equals(SeriesData.ArrayKind.Point))
			{
				d.m_parent.X.CopyDataIn(editData[0].DataArray);
				d.m_parent.Y.CopyDataIn(editData[1].DataArray);
			}
			else
			{
				d.CopyDataIn(editData[0].DataArray);
			}
			
		}

		/// <summary>
		/// Picks the columns from the group's chart type. Gantt has no X column and starts with Y
		/// (Start); HiLoOpenClose and Candle use all five arrays X through Y3. The localized
		/// suffixes change only the column titles.
		/// </summary>
		internal static void InitializeSeriesEditor(object value, Chart2dDataEditor editor)
		{
			ChartDataSeries s = ((ChartDataSeries)value);
			Chart2DTypeEnum type = s._group.ChartType;

			DataArrayEditor[] columnData = null;
			editor.Text = type.ToString() + C1.Util.Localization.LocalizationStrings.DI(" data for series: ") + s.Label;
			switch (type)
			{
				case Chart2DTypeEnum.XYPlot :
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Area:
					columnData = new DataArrayEditor[2] { getColumnData("X", s.X),
																	getColumnData("Y", s.Y) };
					break;
				case Chart2DTypeEnum.Radar:
					columnData = new DataArrayEditor[2] {
																	getColumnData("X" + "(" + C1.Util.Localization.LocalizationStrings.DI("Item") + ")", s.X),
																	getColumnData("Y" + "(" + C1.Util.Localization.LocalizationStrings.DI("Radius") + ")", s.Y) };
					break;
				case Chart2DTypeEnum.Polar :
					columnData = new DataArrayEditor[2] { 
																getColumnData("X" + "(" + C1.Util.Localization.LocalizationStrings.DI("Angle") + ")", s.X),
																getColumnData("Y" + "(" + C1.Util.Localization.LocalizationStrings.DI("Radius") + ")", s.Y) };
					break;
				case Chart2DTypeEnum.Bubble :
					columnData = new DataArrayEditor[3] { 
																getColumnData("X", s.X),
																getColumnData("Y", s.Y),
																getColumnData("Y1", s.Y1) };
					break;
				case Chart2DTypeEnum.HiLo:
					columnData = new DataArrayEditor[3] { 
																getColumnData("X", s.X),
																getColumnData("Y" + "(" + C1.Util.Localization.LocalizationStrings.DI("High") + ")", s.Y),
																getColumnData("Y1" + "(" + C1.Util.Localization.LocalizationStrings.DI("Low") + ")", s.Y1) };
					break;
				case Chart2DTypeEnum.Gantt:
					columnData = new DataArrayEditor[2] { 
																getColumnData("Y" + "(" + C1.Util.Localization.LocalizationStrings.DI("Start") + ")", s.Y),
																getColumnData("Y1" + "(" + C1.Util.Localization.LocalizationStrings.DI("Finish") + ")", s.Y1) };
					break;
				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Candle:
					columnData = new DataArrayEditor[5] { 
																getColumnData("X", s.X),
																getColumnData("Y" + "(" + C1.Util.Localization.LocalizationStrings.DI("High") + ")", s.Y),
																getColumnData("Y1" + "(" + C1.Util.Localization.LocalizationStrings.DI("Low") + ")", s.Y1),
																getColumnData("Y2" + "(" + C1.Util.Localization.LocalizationStrings.DI("Open") + ")", s.Y2),
																getColumnData("Y3" + "(" + C1.Util.Localization.LocalizationStrings.DI("Close") + ")", s.Y3) };
					break;
			}

			editor.editorColumnData = columnData;
		}
		/// <summary>
		/// Writes the columns back by position. Gantt writes columns 0 and 1 to Y and Y1. The other
		/// types write the first two columns to X and Y and any further columns to Y1, Y2 and Y3;
		/// for example, a three-column Bubble edit updates X, Y and Y1.
		/// </summary>
		internal static void CommitSeriesEdit(object val, Chart2dDataEditor editor)
		{
			DataArrayEditor[] editData = (DataArrayEditor[])editor.editorColumnData;
			ChartDataSeries s = ((ChartDataSeries)val);
			int n = editData.Length;
			if (s._group.ChartType == Chart2DTypeEnum.Gantt)
			{
				s.Y.CopyDataIn(editData[0].DataArray);
				s.Y1.CopyDataIn(editData[1].DataArray);
				return;
			}
			s.X.CopyDataIn(editData[0].DataArray);
			s.Y.CopyDataIn(editData[1].DataArray);
			if (n >= 3)
				s.Y1.CopyDataIn(editData[2].DataArray);
			if (n >= 4)
				s.Y2.CopyDataIn(editData[3].DataArray);
			if (n >= 5)
				s.Y3.CopyDataIn(editData[4].DataArray);
		}

		/// <summary>
		/// The value object is edited in place and returned unchanged, whether or not the dialog
		/// was confirmed.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if( context != null && context.Instance != null && provider != null)
			{
				// Access the Property Browser's UI display service
				m_editorService = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));

				// If it was obtained successfully, open our custom editor
				if( m_editorService != null )
				{
					if (value != null)
					{
						if ((value is ChartDataArray) || (value is ChartDataSeries))
						{
							Chart2dDataEditor editor = new Chart2dDataEditor();

							if (value is ChartDataArray)
								InitializeArrayEditor(value, editor);
							else if (value is ChartDataSeries)
								InitializeSeriesEditor(value, editor);

							DialogResult result = m_editorService.ShowDialog(editor);
							if (result == DialogResult.OK)
							{
								if (value is ChartDataArray)
								{
									CommitArrayEdit(value, editor);
									ChartDataArray d = (ChartDataArray)value;
									C1Chart c = d.m_parent._group._chart;

									// Flags the chart's wizard, when there is one, so it knows the
									// data changed.
									if (c != null && c.wizard != null)
										c.wizard.changed = true;
								}
								else if (value is ChartDataSeries)
								{
									CommitSeriesEdit(value, editor);
									ChartDataSeries d = (ChartDataSeries)value;
									C1Chart c = d._group._chart;

									if (c != null && c.wizard != null)
										c.wizard.changed = true;
								}

								// Tells the designer the component changed, which happens only
								// after an OK result.
								context.OnComponentChanged();
							}
						}
						else
						{
							// Fallback for other value types: the value supplies its own dialog
							// through a parameterless non-public CreateEditorForm, and on OK
							// receives that form back through EditorModify.
							MethodInfo mi = null;

							mi = value.GetType().GetMethod("CreateEditorForm", BindingFlags.Instance | BindingFlags.NonPublic);
							if (mi != null)
							{
								Form form = (Form)mi.Invoke(value, null);
								if (form != null)
								{
									DialogResult result = m_editorService.ShowDialog(form);
									if (result == DialogResult.OK)
									{
										mi = value.GetType().GetMethod("EditorModify", BindingFlags.Instance | BindingFlags.NonPublic);
										if (mi != null)
											mi.Invoke(value, new object[1]{form});

										context.OnComponentChanged();
									}
								}
							}
						}
					}

				}
			}

			return value;
		}
	}
}
