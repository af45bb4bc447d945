/*
 * Describes a chart-type preset and lets the designer apply it to a chart, test a chart against
 * it, or turn it into localized text. ChartTypeSettings touches only the first chart group, its
 * series and the chart area, and ApplyTo writes the same properties that Matches later checks.
 * ChartDesigner adds design-time verbs to a C1Chart. Each verb checks that the control is a
 * C1Chart, runs a dialog, file operation or reset, and then tells the designer host that the whole
 * component changed. The update flag mutes the ChartChanged forwarding during load and reset, so
 * those actions send one explicit notification. RunWizard2 and RunPropPages2 choose between the
 * older ChartWizard and ChartWizard2Form from a per-user registry value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.C1ChartBase;


namespace C1.Win.C1Chart
{
	/// <summary>
	/// Immutable after construction: the factory methods and constructors are the only places that
	/// set the fields, and a constructor that is not given a value keeps that field's default.
	/// </summary>
	internal class ChartTypeSettings
	{
		/// <summary>
		/// Only the chart type is exposed; the other settings are reachable only through ApplyTo,
		/// Matches and GetDescription.
		/// </summary>
		public Chart2DTypeEnum ChartType
		{ get { return chartType; } }

		/// <summary>
		/// Pie preset. Lines, symbols and a Line fit keep their defaults, but for a pie Matches and
		/// GetDescription look only at slice explosion and 3D.
		/// </summary>
		public static ChartTypeSettings CreatePie(bool explode, bool use3D)
		{
			ChartTypeSettings settings = new ChartTypeSettings(Chart2DTypeEnum.Pie);
			settings.explodeSlices = explode;
			settings.use3D = use3D;
			return settings;
		}

		public static ChartTypeSettings CreateRadar(bool lines, bool symbols, bool filled)
		{
			ChartTypeSettings settings = new ChartTypeSettings(Chart2DTypeEnum.Radar);
			settings.showLines = lines;
			settings.showSymbols = symbols;
			settings.radarFilled = filled;
			return settings;
		}

		/// <summary>
		/// Marks any type as drawn with swapped axes; Matches compares the inverted flag only for
		/// Area, Bar and XYPlot.
		/// </summary>
		public static ChartTypeSettings CreateInverted(Chart2DTypeEnum type, bool stacked)
		{
			ChartTypeSettings settings = new ChartTypeSettings(type, stacked);
			settings.inverted = true;
			return settings;
		}

		public static ChartTypeSettings CreateBar3D(bool stacked, bool inverted)
		{
			ChartTypeSettings settings = new ChartTypeSettings(Chart2DTypeEnum.Bar, stacked);
			settings.inverted = inverted;
			settings.use3D = true;
			return settings;
		}

		public static ChartTypeSettings CreateArea3D(bool stacked)
		{
			ChartTypeSettings settings = new ChartTypeSettings(Chart2DTypeEnum.Area, stacked);
			settings.use3D = true;
			return settings;
		}
		/// <summary>
		/// 3D lines are an XYPlot with symbols turned off and lines left on by default.
		/// </summary>
		public static ChartTypeSettings CreateLines3D(bool stacked)
		{
			ChartTypeSettings settings = new ChartTypeSettings(Chart2DTypeEnum.XYPlot, stacked);
			settings.showSymbols = false;
			settings.use3D = true;
			return settings;
		}

		/// <summary>
		/// With these defaults a bare instance is a flat, unstacked X-Y chart with solid lines,
		/// symbols and a Line fit.
		/// </summary>
		private Chart2DTypeEnum chartType = Chart2DTypeEnum.XYPlot;
		private bool stacked = false;
		private bool showLines = true;
		private bool showSymbols = true;
		/// <summary>
		/// Only the five-argument constructor changes this; ApplyTo writes it to every series
		/// whatever the chart type.
		/// </summary>
		private FitTypeEnum fitType = FitTypeEnum.Line;
		private bool explodeSlices = false;
		private bool radarFilled = false;
		private bool inverted = false;
		private bool use3D = false;

		public ChartTypeSettings(Chart2DTypeEnum type)
		{
			chartType = type;
		}

		public ChartTypeSettings(Chart2DTypeEnum type, bool stacked)
		{
			chartType = type;
			this.stacked = stacked;
		}

		public ChartTypeSettings(Chart2DTypeEnum type, bool stacked, bool lines, bool symbols)
		{
			chartType = type;
			this.stacked = stacked;
			showLines = lines;
			showSymbols = symbols;
		}

		public ChartTypeSettings(Chart2DTypeEnum type, bool stacked, bool lines, bool symbols, FitTypeEnum fit)
		{
			chartType = type;
			this.stacked = stacked;
			showLines = lines;
			showSymbols = symbols;
			fitType = fit;
		}

		/// <summary>
		/// Writes the preset into group 0 and its series. Where the chart already has a line
		/// pattern, symbol shape, slice offset or 3D view, ApplyTo keeps it rather than overwrite
		/// it, so the user's styling survives a type change.
		/// </summary>
		public void ApplyTo(C1Chart chart)
		{
			chart.BeginSuspend();

			chart.ChartGroups[0].ChartType = chartType;
			chart.ChartGroups[0].Stacked = stacked;
			chart.ChartArea.Inverted = inverted;

			// symbolCount is -1 while undecided, 0 when some series already has a symbol (no
			// shapes are then handed out), and otherwise the number of SymbolShapeEnum values,
			// which sets the range of shapes handed out.
			int symbolIndex = 1;
			int symbolCount = -1;
			if(showSymbols)
			{
				foreach(ChartDataSeries series in chart.ChartGroups[0].ChartData.SeriesList)
				{
					// The shape is boxed as an Enum so Equals compares the enum value itself; one
					// series with any shape is enough to stop the scan.
					if(!((System.Enum)series.SymbolStyle.Shape).Equals(SymbolShapeEnum.None))
					{
						symbolCount = 0; break;
					}
				}
				// Reached when no series has a symbol, including when the series list is empty.
				if(symbolCount == -1)
				{
					symbolCount = System.Enum.GetValues(typeof(SymbolShapeEnum)).Length;					
				}
			}
			{
				// If any series already has a nonzero offset, the existing offsets are left as
				// they are instead of all being set to 20.
				bool canExplode = true;
				if (explodeSlices) 
				{
					foreach (ChartDataSeries offsetSeries in chart.ChartGroups[0].ChartData.SeriesList) 
					{
						if (offsetSeries.Offset != 0) 
						{
							canExplode = false; break;
						}
					}
				}
				foreach(ChartDataSeries series in chart.ChartGroups[0].ChartData.SeriesList)
				{
					if(showLines)
					{
						// A series that already has a pattern keeps it; only None is raised to
						// Solid.
						if(series.LineStyle.Pattern == LinePatternEnum.None)
						{
							series.LineStyle.Pattern = LinePatternEnum.Solid;
						}
					}
					else
					{
						series.LineStyle.Pattern = LinePatternEnum.None;
					}
					if(showSymbols)
					{
						// Only series without a shape (value 0) get one, in turn. With symbolCount
						// 5, symbolIndex runs 1, 2, 3, 4, then 4 % 4 + 1 = 1 again, so value 0 is
						// never assigned.
						if((int)series.SymbolStyle.Shape == 0 && symbolCount > 0)
						{
							series.SymbolStyle.Shape = (SymbolShapeEnum)symbolIndex;
							symbolIndex = symbolIndex % (symbolCount-1) + 1;
						}
					}
					else
					{
						series.SymbolStyle.Shape = SymbolShapeEnum.None;
					}
					series.FitType = fitType;

					// Turning explosion off clears every offset, but turning it on changes nothing
					// when canExplode is false.
					if (explodeSlices) 
					{
						if (canExplode) 
						{
							series.Offset=20;
						}
					}
					else
					{
						series.Offset = 0;
					}
				}
				// Written for every chart type, so a non-radar preset still resets the radar fill
				// flag.
				chart.ChartGroups[0].Radar.Filled = radarFilled;

				if(use3D)
				{
					// The 45/45 view is applied only when both angles are zero, which is the same
					// test Matches uses to spot a flat view.
					if(chart.ChartArea.PlotArea.View3D.Rotation == 0 && chart.ChartArea.PlotArea.View3D.Elevation == 0)
					{
						chart.ChartArea.PlotArea.View3D.Elevation = 45;
						chart.ChartArea.PlotArea.View3D.Rotation = 45;
					}
					// A depth of 0 would fail the use3D check in Matches, so it is given a default
					// of 20.
					if (chart.ChartArea.PlotArea.View3D.Depth == 0)
					{
						chart.ChartArea.PlotArea.View3D.Depth = 20;
					}
					chart.ChartGroups.Group0.Use3D = true;
				}
				else
				{
					chart.ChartGroups.Group0.Use3D = false;
				}
				chart.ResumeLayout();
			}
		}
		
		/// <summary>
		/// Checks only the attributes that matter for this chart type, so several presets can match
		/// one chart. With an empty series list only the group-level and 3D checks decide the
		/// result.
		/// </summary>
		public bool Matches(C1Chart chart)
		{
			if(chart.ChartGroups[0].ChartType != chartType)
			{
				return false;
			}
			// Stacking is ignored for the other types, such as Pie and the financial types.
			if(chartType == Chart2DTypeEnum.Area || chartType == Chart2DTypeEnum.Bar || chartType == Chart2DTypeEnum.XYPlot || chartType == Chart2DTypeEnum.Radar)
			{
				if(chart.ChartGroups[0].Stacked != stacked)
				{
					return false;
				}
			}
			if(chartType == Chart2DTypeEnum.Area || chartType == Chart2DTypeEnum.Bar || chartType == Chart2DTypeEnum.XYPlot)
			{
				if(chart.ChartArea.Inverted != inverted)
				{
					return false;
				}
			}
			foreach(ChartDataSeries series in chart.ChartGroups[0].ChartData.SeriesList)
			{
				// Area checks the fit type on every series; the line-capable types below check it
				// only when lines are shown.
				if(chartType == Chart2DTypeEnum.Area)
				{
					if(series.FitType != fitType)
					{
						return false;
					}
				}
				if(chartType == Chart2DTypeEnum.Bubble || chartType == Chart2DTypeEnum.Polar || chartType == Chart2DTypeEnum.Radar || chartType == Chart2DTypeEnum.XYPlot)
				{
					if(showLines)
					{
						if(series.FitType != fitType)
						{
							return false;
						}
						if(series.LineStyle.Pattern == LinePatternEnum.None)
						{
							return false;
						}
					}
					else
					{
						if(series.LineStyle.Pattern != LinePatternEnum.None)
						{
							return false;
						}
					}
					
				}
				if(chartType == Chart2DTypeEnum.Bubble || chartType == Chart2DTypeEnum.Polar || chartType == Chart2DTypeEnum.Radar || chartType == Chart2DTypeEnum.XYPlot)
				{
					
					// Shape value 0 counts as no symbol, matching the test ApplyTo uses before it
					// assigns shapes.
					if(showSymbols && ((int)series.SymbolStyle.Shape == 0))
					{
						return false;
					}
					if(!showSymbols && ((int)series.SymbolStyle.Shape != 0))
					{
						return false;
					}
				}

				if(chartType == Chart2DTypeEnum.Pie)
				{
					// Any nonzero offset counts as exploded, not just the 20 that ApplyTo sets.
					if(explodeSlices && series.Offset==0)
					{
						return false;
					}
					if(!explodeSlices && series.Offset!=0)
					{
						return false;
					}
				}
			}
			if(chartType == Chart2DTypeEnum.Radar)
			{
				if((chart.ChartGroups[0].Radar.Filled != radarFilled))
				{
					return false;
				}
			}

			// A 3D preset needs all three things ApplyTo sets up: Use3D on, a nonzero depth and a
			// view that is not flat.
			if(use3D)
			{
				if(chart.ChartGroups.Group0.Use3D == false)
				{
					return false;
				}
				if(chart.ChartArea.PlotArea.View3D.Depth == 0)
				{
					return false;
				}
				if(chart.ChartArea.PlotArea.View3D.Rotation == 0 && chart.ChartArea.PlotArea.View3D.Elevation == 0)
				{
					return false;
				}
			}
			else
			{
				// A flat preset fails only when all three 3D signs are present. For example, depth
				// 20 and rotation 45 with Use3D false still match.
				if(chart.ChartArea.PlotArea.View3D.Depth != 0)
				{
					if(chart.ChartArea.PlotArea.View3D.Rotation != 0 || chart.ChartArea.PlotArea.View3D.Elevation != 0)
					{
						if(chart.ChartGroups.Group0.Use3D)
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Each fragment is localized separately and appended in a fixed order. A spline X-Y preset
		/// with lines, symbols and stacking reads "X-Y chart, smooth lines, symbols, stacked"
		/// before translation. Types without a case return an empty string, and inversion is never
		/// described.
		/// </summary>
		public string GetDescription()
		{
			string a = "";
			switch(chartType)
			{
				case Chart2DTypeEnum.XYPlot:
					a = C1.Util.Localization.LocalizationStrings.DI("X-Y chart");
					if(showLines)
					{
						if(fitType == FitTypeEnum.Spline)
						{
							a += C1.Util.Localization.LocalizationStrings.DI(", smooth lines");
						}
						else
						{
							a += C1.Util.Localization.LocalizationStrings.DI(", lines");
						}
					}
					if(showSymbols)
					{
						a += C1.Util.Localization.LocalizationStrings.DI(", symbols");
					}
					if(stacked)
					{
						a += C1.Util.Localization.LocalizationStrings.DI(", stacked");
					}
					if(use3D)
					{
						a += C1.Util.Localization.LocalizationStrings.DI(", 3D");
					}
					break;
				case Chart2DTypeEnum.Area:
					a = C1.Util.Localization.LocalizationStrings.DI("Area chart");
					if(stacked)
					{
						a += C1.Util.Localization.LocalizationStrings.DI(", stacked");
					}
					if(use3D)
					{
						a += C1.Util.Localization.LocalizationStrings.DI(", 3D");
					}
					break;
				case Chart2DTypeEnum.Bar:
					a = C1.Util.Localization.LocalizationStrings.DI("Bar chart");
					if(stacked)
					{
						a += C1.Util.Localization.LocalizationStrings.DI(", stacked");
					}
					if(use3D)
					{
						a += C1.Util.Localization.LocalizationStrings.DI(", 3D");
					}
					break;
				case Chart2DTypeEnum.Bubble:
					a = C1.Util.Localization.LocalizationStrings.DI("Bubble chart");
					if(showLines)
					{
						a += C1.Util.Localization.LocalizationStrings.DI(", lines");
					}
					break;
				case Chart2DTypeEnum.Candle:
					a = C1.Util.Localization.LocalizationStrings.DI("Candle chart");
					break;
				case Chart2DTypeEnum.HiLo:
					a = C1.Util.Localization.LocalizationStrings.DI("Hi-low chart");
					break;
				case Chart2DTypeEnum.HiLoOpenClose:
					a = C1.Util.Localization.LocalizationStrings.DI("Hi-low-open-close chart");
					break;
				case Chart2DTypeEnum.Pie:
					a = C1.Util.Localization.LocalizationStrings.DI("Pie chart");
					break;
				case Chart2DTypeEnum.Polar:
					a = C1.Util.Localization.LocalizationStrings.DI("Polar chart");
					if(showLines)
					{
						a += C1.Util.Localization.LocalizationStrings.DI(", lines");
					}
					if(showSymbols)
					{
						a += C1.Util.Localization.LocalizationStrings.DI(", symbols");
					}
					break;
				case Chart2DTypeEnum.Radar:
					a = C1.Util.Localization.LocalizationStrings.DI("Radar chart");
					// When a radar chart is filled, its lines and symbols are left out of the
					// text.
					if(radarFilled)
					{
						a += C1.Util.Localization.LocalizationStrings.DI(", filled");
					}
					else
					{
						if(showLines)
						{
							a += C1.Util.Localization.LocalizationStrings.DI(", lines");
						}
						if(showSymbols)
						{
							a += C1.Util.Localization.LocalizationStrings.DI(", symbols");
						}
					}
					break;
			}
			return a;
		}
	}
	#region ** ChartDesigner
	
	/// <summary>
	/// Custom designer for C1Chart.
	/// </summary>
	internal class ChartDesigner : System.Windows.Forms.Design.ControlDesigner
	{
		#region ** Designer

		/// <summary>
		/// Initializes the designer.
		/// </summary>
		/// <param name="component">The component to associate with this designer.</param>
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			// The base designer must be set up before Verbs and Component are used.
			base.Initialize ( component );

			// create verbs
			string p = ((System.Reflection.AssemblyProductAttribute)System.Attribute.GetCustomAttribute(System.Reflection.Assembly.GetAssembly(typeof(ProviderInfo)), typeof(System.Reflection.AssemblyProductAttribute))).Product;
			// The About label uses the Product value from the assembly attribute of the assembly
			// that holds ProviderInfo.
			Verbs.Add( new System.ComponentModel.Design.DesignerVerb(string.Format(C1.Util.Localization.LocalizationStrings.DI("About {0}..."), p), new System.EventHandler(doAbout)) );
			Verbs.Add( new System.ComponentModel.Design.DesignerVerb(C1.Util.Localization.LocalizationStrings.DI("Chart Wizard... "), new System.EventHandler(doWizard)) );
			Verbs.Add( new System.ComponentModel.Design.DesignerVerb(C1.Util.Localization.LocalizationStrings.DI("Load Chart... "), new System.EventHandler(doLoad)) );
			Verbs.Add( new System.ComponentModel.Design.DesignerVerb(C1.Util.Localization.LocalizationStrings.DI("Save Chart... "), new EventHandler(doSave)) );
			Verbs.Add( new System.ComponentModel.Design.DesignerVerb(C1.Util.Localization.LocalizationStrings.DI("Chart Properties... "), new System.EventHandler(doPropPages)) );
			Verbs.Add( new System.ComponentModel.Design.DesignerVerb(C1.Util.Localization.LocalizationStrings.DI("Reset Chart..."), new EventHandler(doReset)) );
			Verbs.Add( new System.ComponentModel.Design.DesignerVerb(C1.Util.Localization.LocalizationStrings.DI("Reset To Default Chart..."), new EventHandler(doResetToDefault)) );

			// Subscribes only when the runtime's major version is 2 or higher. Dispose uses the
			// same test, so every handler added here is removed there.
			if (System.Environment.Version.Major >= 2)
			{
				C1Chart chart = component as C1Chart;
				if (chart != null)
					chart.ChartChanged += new System.EventHandler(OnChartChanged);
			}
		}

		/// <summary>
		/// Releases the resources used by the designer.
		/// </summary>
		/// <param name="disposing">True when called from Dispose.</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing && System.Environment.Version.Major >= 2)
			{
				C1Chart chart = this.Component as C1Chart;
				if (chart != null)
					chart.ChartChanged -= new System.EventHandler(OnChartChanged);
			}
		}
	
		/// <summary>
		/// While false, ChartChanged events from the chart are not passed to the designer host, so
		/// a load or reset sends one notification instead of one for every internal change.
		/// </summary>
		private bool update = true;

		/// <summary>
		/// Raising Changing and then Changed with null member and values reports that the whole
		/// component changed, which marks the designer dirty. Exceptions are swallowed because the
		/// chart has already been modified by then.
		/// </summary>
		private void TryRaiseComponentChanged()
		{
			try
			{
				RaiseComponentChanging(null);
				RaiseComponentChanged(null, null, null);
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Processes commands forwarded from the actual designer verbs.
		/// </summary>
		/// <param name="sender">Object that fired the event.</param>
		/// <param name="e">Event generated by the object.</param>
		void doWizard(object sender, System.EventArgs e)
		{
			C1Chart chart = null;
			if ( Control is C1Chart)
			{
				chart = (C1Chart)Control;
			}
			else
				return;

			// Data sources are read through a designer context wrapping this designer and passed
			// on, with design set to true, so the registry may select the older wizard.
			object[] datasources = C1.Win.C1Chart.Designer.DesignerHelpers.GetDataSourceValues(chart, new C1.Win.C1Chart.Designer.DesignerContext(this));
			if (RunWizard2(chart, datasources, true) == System.Windows.Forms.DialogResult.OK)
			{
				// Change is reported only when the dialog ends with OK; a cancel leaves the host
				// unaware.
				TryRaiseComponentChanged();
			}
		}
		
		void doPropPages(object sender, System.EventArgs e)
		{
			C1Chart chart = null;
			if ( Control is C1Chart)
					chart = (C1Chart)Control;
			else
				return;

			object[] datasources = C1.Win.C1Chart.Designer.DesignerHelpers.GetDataSourceValues(chart, new C1.Win.C1Chart.Designer.DesignerContext(this));
			if (RunPropPages2(chart, datasources, true) == System.Windows.Forms.DialogResult.OK)
			{
				TryRaiseComponentChanged();
			}
		}

		void doLoad(object sender, System.EventArgs e)
		{
			C1Chart chart = null;
			if (Control is C1Chart)
				chart = (C1Chart)Control;
			else
				return;

			System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();

			dialog.Filter = C1.Util.Localization.LocalizationStrings.DI("Chart xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*");
			dialog.FilterIndex = 1;
			dialog.RestoreDirectory = true;
			dialog.Title = C1.Util.Localization.LocalizationStrings.DI("Load chart description from file");
			if(dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
                // The try/finally turns the ChartChanged forwarding back on even if loading the
                // file throws.
                update = false;
				try
				{
					chart.LoadChartFromFile(dialog.FileName);
					TryRaiseComponentChanged();
				}
				finally
				{
					update = true;
				}
			}

		}

		void doSave(object sender, System.EventArgs e)
		{
			C1Chart chart = null;
			if (Control is C1Chart)
				chart = (C1Chart)Control;
			else
				return;

			System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();

			dialog.Filter = C1.Util.Localization.LocalizationStrings.DI("Chart xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*");
			dialog.FilterIndex = 1;
			dialog.RestoreDirectory = true;
			dialog.Title = C1.Util.Localization.LocalizationStrings.DI("Save chart description to file");
			if(dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// Saving does not modify the chart, so no change notification is raised.
				chart.SaveChartToFile(dialog.FileName);
			}

		}

		private bool CheckWithUser()
		{
			// True only when the user answers Yes; closing the box counts as No.
			bool res = (System.Windows.Forms.MessageBox.Show(C1.Util.Localization.LocalizationStrings.DI("Current data will be lost. Continue?"), C1.Util.Localization.LocalizationStrings.DI("Warning"),System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes);
			return res;
		}

		void doReset(object sender, System.EventArgs e)
		{
			C1Chart chart = Control as C1Chart;
			if (chart == null)
				return;

			if (CheckWithUser())
			{
                // Same muting pattern as doLoad, but update is set back only after the calls
                // return normally.
                update = false;
                chart.Reset();
				TryRaiseComponentChanged();
                update = true;
			}
		}

		void doResetToDefault(object sender, System.EventArgs e)
		{
			C1Chart chart = Control as C1Chart;
			if (chart == null)
				return;

			if (CheckWithUser())
			{
                update = false;
                chart.Reset();
                // After the reset, group 0 is filled with default data; the warning asked before
                // does not tell the two reset verbs apart.
                chart.ChartGroups.Group0._setDefaultData();
				TryRaiseComponentChanged();
                update = true;
			}
		}

		void doAbout(object sender, System.EventArgs e)
		{
			ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// Older dialog path, chosen by RunWizard2 only in design mode when the registry value is
		/// 1.
		/// </summary>
		public static System.Windows.Forms.DialogResult RunWizard(C1Chart chart)
		{
			ChartWizard wizard = new ChartWizard();
			System.Windows.Forms.DialogResult d = wizard.RunWizard(chart);
			return d;
		}

		public static System.Windows.Forms.DialogResult RunPropPages(C1Chart chart)
		{
			ChartWizard wizard = new ChartWizard();
			System.Windows.Forms.DialogResult d = wizard.RunPropPages(chart);
			return d;
		}
		#endregion
	
		#region ** Chart events

		/// <summary>
		/// Forwards runtime chart changes to the designer host unless a verb has set update to
		/// false.
		/// </summary>
		protected void OnChartChanged(object sender, System.EventArgs e)
		{
            if (update)
            {
                TryRaiseComponentChanged();
            }
		}
		#endregion

		#region ** Dialogs
		/// <summary>
		/// Makes the protected GetService available to other types in the assembly.
		/// </summary>
		internal object GetServiceInternal(System.Type serviceType)
		{
			return GetService(serviceType);
		}

		/// <summary>
		/// These overloads pass design as false, so the older dialog can be picked only when the
		/// chart's m_webChart is set.
		/// </summary>
		public static System.Windows.Forms.DialogResult RunPropPages2(C1Chart chart, PropertyPageFlags tn)
		{ 
			return RunPropPages2(chart, null, false, tn); 
		}
		public static System.Windows.Forms.DialogResult RunPropPages2(C1Chart chart, object[] datasources)
		{ 
			return RunPropPages2(chart, datasources, false, PropertyPageFlags.All); 
		}
		public static System.Windows.Forms.DialogResult RunPropPages2(C1Chart chart, object[] datasources, bool design)
		{
			return RunPropPages2(chart, datasources, design, PropertyPageFlags.All); 
		}
		/// <summary>
		/// A non-null m_webChart counts as design mode. In design mode a registry value of 1 picks
		/// the older dialog; otherwise ChartWizard2Form opens in property-page mode (false) showing
		/// the pages chosen by tn.
		/// </summary>
		public static System.Windows.Forms.DialogResult RunPropPages2(C1Chart chart, object[] datasources, bool design, PropertyPageFlags tn)
		{
			if (design)
				design = true;
			else
				if (chart.m_webChart != null)
					design = true;
			
			if (design)
				if (GetDialogVersion() == 1)
					return RunPropPages(chart);
			
			C1.Win.C1Chart.Designer.ChartWizard2Form f = new C1.Win.C1Chart.Designer.ChartWizard2Form(chart, datasources, false);
			f.TreeNodes = tn;
			return f.ShowDialog();
		}

		public static System.Windows.Forms.DialogResult RunWizard2(C1Chart chart, object[] datasources)
		{
			return RunWizard2(chart, datasources, false);
		}
		/// <summary>
		/// Same dialog choice as RunPropPages2, but the form opens in wizard mode (true) and no
		/// TreeNodes filter is set.
		/// </summary>
		public static System.Windows.Forms.DialogResult RunWizard2(C1Chart chart, object[] datasources, bool design)
		{
			if (design)
				design = true;
			else
				if (chart.m_webChart != null)
					design = true;

			if (design)
				if (GetDialogVersion() == 1)
					return RunWizard(chart);

			C1.Win.C1Chart.Designer.ChartWizard2Form f = new C1.Win.C1Chart.Designer.ChartWizard2Form(chart, datasources, true);
			return f.ShowDialog();
		}

		/// <summary>
		/// Reads a per-user registry value. A missing key, a missing value or a value that is not
		/// an int returns 0, which selects the newer dialog.
		/// </summary>
		private static int GetDialogVersion()
		{
			Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\VelteNor\C1Chart");
			if (k != null)
			{
				object o = k.GetValue("DesignerDialogVersion");
				if (o is int)
					return (int)o;
			}
			return 0; //default
		}
		#endregion
	}
	#endregion
}
