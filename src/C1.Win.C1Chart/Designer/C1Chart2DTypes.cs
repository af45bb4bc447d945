/*
 * Defines a fixed catalog of chart presets for a designer, grouped into nine static arrays by
 * chart family, where each preset is a chart type plus style flags. ApplyTo writes a preset onto
 * the first chart group, its series and the shared 3D view. MatchesChart does the reverse test,
 * and SelectPresetForChart uses it to pick the first matching preset in a group list box and a
 * preset list box. The arrays are built once in the static constructor. Array order and the group
 * numbers 0 to 8 are used directly as list box indexes, so the lists must be filled in the same
 * order. GetDescription builds a localized label from the same flags.
 */
using C1.Util.Localization;
using C1.Win.C1Chart;
using C1.Win.C1ChartBase;
using System.Windows.Forms;
namespace C1.Win.C1Chart.Designer
{
    /// <summary>
    /// Fields are private and are set only inside constructors and factory methods, so a preset's
    /// settings do not change after it is created.
    /// </summary>
    internal class ChartPreset
    {

        /// <summary>
        /// Group 0 in SelectPresetForChart: lines, lines with symbols, and 3D, first unstacked and
        /// then stacked, in that array order.
        /// </summary>
        public static ChartPreset[] XYPlotPresets;
        /// <summary>
        /// Group 1. Two entries repeat entries of XYPlotPresets, but because group 0 is searched
        /// first, a matching chart is always reported under group 0 for those.
        /// </summary>
        public static ChartPreset[] XYLineAndBubblePresets;
        /// <summary>
        /// Groups 2 to 8 follow in field order: bars, inverted bars, areas, pies, stock charts,
        /// radar and polar, and Gantt.
        /// </summary>
        public static ChartPreset[] BarPresets;
        public static ChartPreset[] InvertedBarPresets;
        public static ChartPreset[] AreaPresets;
        public static ChartPreset[] PiePresets;
        public static ChartPreset[] StockPresets;
        public static ChartPreset[] RadarAndPolarPresets;
        public static ChartPreset[] GanttPresets;

        /// <summary>
        /// Runs once before first use of the class, so the arrays are already filled when
        /// SelectPresetForChart reads them. The position of each element is the preset's index in
        /// its list box.
        /// </summary>
        static ChartPreset()
        {
            ChartPreset[] t = new ChartPreset[6];
            t[0] = new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, false);
            t[1] = new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, true);
            // CreateXYPlot3D turns symbols off but keeps the default lines = true, so this is a 3D
            // line chart.
            t[2] = ChartPreset.CreateXYPlot3D(false);
            t[3] = new ChartPreset(Chart2DTypeEnum.XYPlot, true, true, false);
            t[4] = new ChartPreset(Chart2DTypeEnum.XYPlot, true, true, true);
            t[5] = ChartPreset.CreateXYPlot3D(true);
            ChartPreset.XYPlotPresets = t;
            ChartPreset[] t2 = new ChartPreset[7];
            t2[0] = new ChartPreset(Chart2DTypeEnum.XYPlot, false, false, true);
            t2[1] = new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, false);
            t2[2] = new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, true);
            // Identical to the entry above except that the fit is Spline. GetDescription then says
            // "smooth lines" instead of "lines".
            t2[3] = new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, false, FitTypeEnum.Spline);
            t2[4] = new ChartPreset(Chart2DTypeEnum.XYPlot, false, true, true, FitTypeEnum.Spline);
            t2[5] = new ChartPreset(Chart2DTypeEnum.Bubble, false, false, true);
            t2[6] = new ChartPreset(Chart2DTypeEnum.Bubble, false, true, true);
            ChartPreset.XYLineAndBubblePresets = t2;
            ChartPreset[] t3 = new ChartPreset[6];
            t3[0] = new ChartPreset(Chart2DTypeEnum.Bar, false);
            t3[1] = ChartPreset.CreateBar3D(false, false);
            t3[2] = new ChartPreset(Chart2DTypeEnum.Bar, true);
            t3[3] = ChartPreset.CreateBar3D(true, false);
            // 100 percent presets are built with stacked = true, so they only match charts whose
            // group 0 is stacked.
            t3[4] = ChartPreset.CreateBar100Percent(false, false);
            t3[5] = ChartPreset.CreateBar100Percent(true, false);
            ChartPreset.BarPresets = t3;
            ChartPreset[] t4 = new ChartPreset[6];
            // Same as the plain bar preset except that ChartArea.Inverted is set to true.
            t4[0] = ChartPreset.CreateInverted(Chart2DTypeEnum.Bar, false);
            t4[1] = ChartPreset.CreateBar3D(false, true);
            t4[2] = ChartPreset.CreateInverted(Chart2DTypeEnum.Bar, true);
            t4[3] = ChartPreset.CreateBar3D(true, true);
            t4[4] = ChartPreset.CreateBar100Percent(false, true);
            t4[5] = ChartPreset.CreateBar100Percent(true, true);
            ChartPreset.InvertedBarPresets = t4;
            ChartPreset[] t5 = new ChartPreset[6];
            t5[0] = new ChartPreset(Chart2DTypeEnum.Area, false);
            t5[1] = ChartPreset.CreateArea3D(false);
            t5[2] = new ChartPreset(Chart2DTypeEnum.Area, true);
            t5[3] = ChartPreset.CreateArea3D(true);
            t5[4] = ChartPreset.CreateArea100Percent(false);
            t5[5] = ChartPreset.CreateArea100Percent(true);
            ChartPreset.AreaPresets = t5;
            ChartPreset[] t6 = new ChartPreset[4];
            t6[0] = ChartPreset.CreatePie(false, false);
            t6[1] = ChartPreset.CreatePie(false, true);
            t6[2] = ChartPreset.CreatePie(true, false);
            t6[3] = ChartPreset.CreatePie(true, true);
            ChartPreset.PiePresets = t6;
            ChartPreset[] t7 = new ChartPreset[3];
            // Only the type is set. MatchesChart checks no stacking, inversion or series style for
            // these types, so in practice only the type and the 2D/3D state decide a match.
            t7[0] = new ChartPreset(Chart2DTypeEnum.HiLo);
            t7[1] = new ChartPreset(Chart2DTypeEnum.HiLoOpenClose);
            t7[2] = new ChartPreset(Chart2DTypeEnum.Candle);
            ChartPreset.StockPresets = t7;
            ChartPreset[] t8 = new ChartPreset[6];
            t8[0] = new ChartPreset(Chart2DTypeEnum.Polar, false, false, true);
            t8[1] = new ChartPreset(Chart2DTypeEnum.Polar, false, true, false);
            t8[2] = new ChartPreset(Chart2DTypeEnum.Polar, false, true, true);
            // Radar presets always have lines on and differ only in symbols and fill.
            t8[3] = ChartPreset.CreateRadar(true, false, false);
            t8[4] = ChartPreset.CreateRadar(true, true, false);
            t8[5] = ChartPreset.CreateRadar(true, false, true);
            ChartPreset.RadarAndPolarPresets = t8;
            ChartPreset[] t9 = new ChartPreset[2];
            // Gantt presets are always inverted, though MatchesChart does not compare inversion
            // for Gantt.
            t9[0] = ChartPreset.CreateGantt(false);
            t9[1] = ChartPreset.CreateGantt(true);
            ChartPreset.GanttPresets = t9;
        }

        /// <summary>
        /// Scans one group's presets in array order and stops at the first match. On a match it
        /// sets the group list and then the preset list to that position. With no match it changes
        /// neither list and returns false.
        /// </summary>
        private static bool TrySelectPreset(ChartPreset[] presets, int groupIndex, C1Chart chart, ListBox groupList, ListBox presetList)
        {
            for (int i = 0; i < presets.Length; i++)
            {
                if (presets[i].MatchesChart(chart))
                {
                    groupList.SelectedIndex = groupIndex;
                    presetList.SelectedIndex = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tries the groups in a fixed order, and the first match wins. For example, an unstacked
        /// 2D XYPlot with lines and symbols equals both XYPlotPresets[1] and
        /// XYLineAndBubblePresets[2], so group 0, item 1 is selected.
        /// </summary>
        public static void SelectPresetForChart(C1Chart chart, ListBox groupList, ListBox presetList)
        {
            // A null chart leaves both list selections as they were.
            if (chart == null)
            {
                return;
            }
            if (ChartPreset.TrySelectPreset(ChartPreset.XYPlotPresets, 0, chart, groupList, presetList))
            {
                return;
            }
            if (ChartPreset.TrySelectPreset(ChartPreset.XYLineAndBubblePresets, 1, chart, groupList, presetList))
            {
                return;
            }
            if (ChartPreset.TrySelectPreset(ChartPreset.BarPresets, 2, chart, groupList, presetList))
            {
                return;
            }
            if (ChartPreset.TrySelectPreset(ChartPreset.InvertedBarPresets, 3, chart, groupList, presetList))
            {
                return;
            }
            if (ChartPreset.TrySelectPreset(ChartPreset.AreaPresets, 4, chart, groupList, presetList))
            {
                return;
            }
            if (ChartPreset.TrySelectPreset(ChartPreset.PiePresets, 5, chart, groupList, presetList))
            {
                return;
            }
            if (ChartPreset.TrySelectPreset(ChartPreset.StockPresets, 6, chart, groupList, presetList))
            {
                return;
            }
            if (ChartPreset.TrySelectPreset(ChartPreset.RadarAndPolarPresets, 7, chart, groupList, presetList))
            {
                return;
            }
            if (ChartPreset.TrySelectPreset(ChartPreset.GanttPresets, 8, chart, groupList, presetList))
            {
                return;
            }
            // No preset matched: group 0 is selected and the preset list is left untouched.
            groupList.SelectedIndex = 0;
        }

        /// <summary>
        /// Defaults for whatever a constructor or factory does not set. For example, new
        /// ChartPreset(HiLo) still has lines and symbols true, fit Line, and every other flag
        /// false.
        /// </summary>
        private Chart2DTypeEnum chartType = Chart2DTypeEnum.XYPlot;
        private bool stacked = false;
        private bool lines = true;
        private bool symbols = true;
        private FitTypeEnum fitType = FitTypeEnum.Line;
        private bool sliced = false;
        private bool filled = false;
        private bool inverted = false;
        private bool use3D = false;
        private bool is100Percent = false;
        public Chart2DTypeEnum ChartType
        {
            get
            {
                return this.chartType;
            }
        }
        public ChartPreset(Chart2DTypeEnum type)
        {
            this.chartType = type;
        }
        public ChartPreset(Chart2DTypeEnum type, bool stacked)
        {
            this.chartType = type;
            this.stacked = stacked;
        }
        public ChartPreset(Chart2DTypeEnum type, bool stacked, bool lines, bool symbols)
        {
            this.chartType = type;
            this.stacked = stacked;
            this.lines = lines;
            this.symbols = symbols;
        }
        public ChartPreset(Chart2DTypeEnum type, bool stacked, bool lines, bool symbols, FitTypeEnum fit)
        {
            this.chartType = type;
            this.stacked = stacked;
            this.lines = lines;
            this.symbols = symbols;
            this.fitType = fit;
        }
        /// <summary>
        /// Pie presets vary only in slicing (series offset) and 3D.
        /// </summary>
        public static ChartPreset CreatePie(bool sliced, bool use3D)
        {
            ChartPreset preset = new ChartPreset(Chart2DTypeEnum.Pie);
            preset.sliced = sliced;
            preset.use3D = use3D;
            return preset;
        }
        public static ChartPreset CreateRadar(bool lines, bool symbols, bool filled)
        {
            ChartPreset preset = new ChartPreset(Chart2DTypeEnum.Radar);
            preset.lines = lines;
            preset.symbols = symbols;
            preset.filled = filled;
            return preset;
        }
        public static ChartPreset CreateInverted(Chart2DTypeEnum type, bool stacked)
        {
            ChartPreset preset = new ChartPreset(type, stacked);
            preset.inverted = true;
            return preset;
        }
        public static ChartPreset CreateBar3D(bool stacked, bool inverted)
        {
            ChartPreset preset = new ChartPreset(Chart2DTypeEnum.Bar, stacked);
            preset.inverted = inverted;
            preset.use3D = true;
            return preset;
        }
        public static ChartPreset CreateArea3D(bool stacked)
        {
            ChartPreset preset = new ChartPreset(Chart2DTypeEnum.Area, stacked);
            preset.use3D = true;
            return preset;
        }
        /// <summary>
        /// Always stacked. The use3D and inverted flags cover the 2D/3D and normal/inverted
        /// variants.
        /// </summary>
        public static ChartPreset CreateBar100Percent(bool use3D, bool inverted)
        {
            ChartPreset preset = new ChartPreset(Chart2DTypeEnum.Bar, true);
            preset.is100Percent = true;
            preset.use3D = use3D;
            preset.inverted = inverted;
            return preset;
        }
        public static ChartPreset CreateArea100Percent(bool use3D)
        {
            ChartPreset preset = new ChartPreset(Chart2DTypeEnum.Area, true);
            preset.is100Percent = true;
            preset.use3D = use3D;
            return preset;
        }
        public static ChartPreset CreateXYPlot3D(bool stacked)
        {
            ChartPreset preset = new ChartPreset(Chart2DTypeEnum.XYPlot, stacked);
            preset.symbols = false;
            preset.use3D = true;
            return preset;
        }
        /// <summary>
        /// Always inverted. use3D chooses between the flat and the 3D variant.
        /// </summary>
        public static ChartPreset CreateGantt(bool use3D)
        {
            ChartPreset preset = new ChartPreset(Chart2DTypeEnum.Gantt);
            preset.use3D = use3D;
            preset.inverted = true;
            return preset;
        }
        /// <summary>
        /// Only ChartGroups[0] and its series are changed, while Inverted and the 3D view live on
        /// the chart area and so affect the whole chart. Every series is touched. With an empty
        /// series list, only the group-level and area-level settings change.
        /// </summary>
        public void ApplyTo(C1Chart chart)
        {
            chart.ChartGroups[0].ChartType = this.chartType;
            chart.ChartGroups[0].Stacked = this.stacked;
            chart.ChartArea.Inverted = this.inverted;
            chart.ChartGroups[0].Is100Percent = this.is100Percent;
            foreach (ChartDataSeries csr in chart.ChartGroups[0].ChartData.SeriesList)
            {
                // Turning lines on keeps an existing pattern such as Dash and only replaces None
                // with Solid. Turning them off always forces None.
                if (this.lines)
                {
                    if (csr.LineStyle.Pattern == LinePatternEnum.None)
                    {
                        csr.LineStyle.Pattern = LinePatternEnum.Solid;
                    }
                }
                else
                {
                    csr.LineStyle.Pattern = LinePatternEnum.None;
                }
                // Same rule for symbols: an existing shape is kept, and only None becomes Dot.
                if (this.symbols)
                {
                    if (csr.SymbolStyle.Shape == SymbolShapeEnum.None)
                    {
                        csr.SymbolStyle.Shape = SymbolShapeEnum.Dot;
                    }
                }
                else
                {
                    csr.SymbolStyle.Shape = SymbolShapeEnum.None;
                }
                // Fit type is overwritten on every series, even for types whose matching ignores
                // it.
                csr.FitType = this.fitType;
                // A sliced pie pulls every series out by 20, and an unsliced one resets the offset
                // to 0. This runs for every chart type, not just Pie.
                if (this.sliced)
                {
                    csr.Offset = 20;
                }
                else
                {
                    csr.Offset = 0;
                }
            }
            // Written for every preset, so applying a non-radar preset clears Radar.Filled.
            chart.ChartGroups[0].Radar.Filled = this.filled;
            ChartPreset.SetGroup3D(this.use3D, chart, 0);
        }
        /// <summary>
        /// When enabling 3D, this ensures the view is not flat so MatchesChart's 3D test can pass.
        /// If rotation and elevation are both 0, both become 45. A zero depth becomes 20. Non-zero
        /// view values are kept, for example rotation 0 with elevation 30 stays as is. Disabling
        /// only clears the group's Use3D and leaves the View3D values alone.
        /// </summary>
        public static void SetGroup3D(bool use3D, C1Chart chart, int groupIndex)
        {
            if (use3D)
            {
                if (chart.ChartArea.PlotArea.View3D.Rotation == 0 && chart.ChartArea.PlotArea.View3D.Elevation == 0)
                {
                    chart.ChartArea.PlotArea.View3D.Elevation = 45;
                    chart.ChartArea.PlotArea.View3D.Rotation = 45;
                }
                if (chart.ChartArea.PlotArea.View3D.Depth == 0)
                {
                    chart.ChartArea.PlotArea.View3D.Depth = 20;
                }
                chart.ChartGroups[groupIndex].Use3D = true;
            }
            else
            {
                chart.ChartGroups[groupIndex].Use3D = false;
            }
        }
        /// <summary>
        /// Compares only the properties that matter for this preset's type, rejecting on the first
        /// mismatch. With no series, all per-series checks are skipped and the result depends on
        /// group settings and the 3D view alone.
        /// </summary>
        public bool MatchesChart(C1Chart chart)
        {
            if (chart.ChartGroups[0].ChartType != this.chartType)
            {
                return false;
            }
            // Stacking is compared for Area, Bar, XYPlot and Radar only. Pie, Bubble, Polar, stock
            // and Gantt presets match regardless of Stacked.
            if (this.chartType == Chart2DTypeEnum.Area || this.chartType == Chart2DTypeEnum.Bar || this.chartType == Chart2DTypeEnum.XYPlot || this.chartType == Chart2DTypeEnum.Radar)
            {
                if (chart.ChartGroups[0].Stacked != this.stacked)
                {
                    return false;
                }
            }
            // Inversion is compared only for these three types. This is what separates BarPresets
            // from InvertedBarPresets.
            if (this.chartType == Chart2DTypeEnum.Area || this.chartType == Chart2DTypeEnum.Bar || this.chartType == Chart2DTypeEnum.XYPlot)
            {
                if (chart.ChartArea.Inverted != this.inverted)
                {
                    return false;
                }
            }
            if (this.chartType == Chart2DTypeEnum.Area || this.chartType == Chart2DTypeEnum.Bar)
            {
                if (chart.ChartGroups[0].Is100Percent != this.is100Percent)
                {
                    return false;
                }
            }
            foreach (ChartDataSeries csr in chart.ChartGroups[0].ChartData.SeriesList)
            {
                // Area presets all keep the default Line fit, so an area chart whose series use
                // another fit matches none of them.
                if (this.chartType == Chart2DTypeEnum.Area && csr.FitType != this.fitType)
                {
                    return false;
                }
                if (this.chartType == Chart2DTypeEnum.Bubble || this.chartType == Chart2DTypeEnum.Polar || this.chartType == Chart2DTypeEnum.Radar || this.chartType == Chart2DTypeEnum.XYPlot)
                {
                    // Fit type is compared only when the preset has lines. Without lines, any fit
                    // is accepted as long as the pattern is None.
                    if (this.lines)
                    {
                        if (csr.FitType != this.fitType)
                        {
                            return false;
                        }
                        if (csr.LineStyle.Pattern == LinePatternEnum.None)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (csr.LineStyle.Pattern != LinePatternEnum.None)
                        {
                            return false;
                        }
                    }
                }
                if (this.chartType == Chart2DTypeEnum.Bubble || this.chartType == Chart2DTypeEnum.Polar || this.chartType == Chart2DTypeEnum.Radar || this.chartType == Chart2DTypeEnum.XYPlot)
                {
                    if (this.symbols && csr.SymbolStyle.Shape == SymbolShapeEnum.None)
                    {
                        return false;
                    }
                    if (!this.symbols && csr.SymbolStyle.Shape != SymbolShapeEnum.None)
                    {
                        return false;
                    }
                }
                // Any non-zero offset counts as sliced, not only the 20 that ApplyTo writes.
                if (this.chartType == Chart2DTypeEnum.Pie)
                {
                    if (this.sliced && csr.Offset == 0)
                    {
                        return false;
                    }
                    if (!this.sliced && csr.Offset != 0)
                    {
                        return false;
                    }
                }
            }
            if (this.chartType == Chart2DTypeEnum.Radar && chart.ChartGroups[0].Radar.Filled != this.filled)
            {
                return false;
            }
            // A 3D preset needs all three conditions: Use3D on group 0, a non-zero depth, and a
            // view that is not both rotation 0 and elevation 0.
            if (this.use3D)
            {
                if (!chart.ChartGroups.Group0.Use3D)
                {
                    return false;
                }
                if (chart.ChartArea.PlotArea.View3D.Depth == 0)
                {
                    return false;
                }
                if (chart.ChartArea.PlotArea.View3D.Rotation == 0 && chart.ChartArea.PlotArea.View3D.Elevation == 0)
                {
                    return false;
                }
            }
            else
            {
                // A 2D preset is rejected only when all three 3D conditions hold. For example,
                // Use3D on with depth 0 still matches a 2D preset, since such a chart does not
                // pass the 3D test either.
                if (chart.ChartArea.PlotArea.View3D.Depth != 0)
                {
                    if (chart.ChartArea.PlotArea.View3D.Rotation != 0 || chart.ChartArea.PlotArea.View3D.Elevation != 0)
                    {
                        if (chart.ChartGroups.Group0.Use3D)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Builds the label by joining localized pieces in a fixed order, for example
        /// XYLineAndBubblePresets[3] gives "X-Y chart" + ", smooth lines", with no symbols or
        /// stacking suffix.
        /// </summary>
        public string GetDescription()
        {
            // Types without a case below, and any other value, return this empty string.
            string text = "";
            switch (this.chartType)
            {
                case Chart2DTypeEnum.XYPlot:
                    text = LocalizationStrings.DI("X-Y chart");
                    if (this.lines)
                    {
                        if (this.fitType == FitTypeEnum.Spline)
                        {
                            text += LocalizationStrings.DI(", smooth lines");
                        }
                        else
                        {
                            text += LocalizationStrings.DI(", lines");
                        }
                    }
                    if (this.symbols)
                    {
                        text += LocalizationStrings.DI(", symbols");
                    }
                    if (this.stacked)
                    {
                        text += LocalizationStrings.DI(", stacked");
                    }
                    if (this.use3D)
                    {
                        text += LocalizationStrings.DI(", 3D");
                    }
                    break;
                // Inversion is never described, so normal and inverted bar presets with the same
                // flags get the same label.
                case Chart2DTypeEnum.Area:
                    text = LocalizationStrings.DI("Area chart");
                    if (this.stacked)
                    {
                        text += LocalizationStrings.DI(", stacked");
                    }
                    if (this.use3D)
                    {
                        text += LocalizationStrings.DI(", 3D");
                    }
                    if (this.is100Percent)
                    {
                        text += LocalizationStrings.DI(", 100 %");
                    }
                    break;
                case Chart2DTypeEnum.Bar:
                    text = LocalizationStrings.DI("Bar chart");
                    if (this.stacked)
                    {
                        text += LocalizationStrings.DI(", stacked");
                    }
                    if (this.use3D)
                    {
                        text += LocalizationStrings.DI(", 3D");
                    }
                    if (this.is100Percent)
                    {
                        text += LocalizationStrings.DI(", 100 %");
                    }
                    break;
                // Only lines are mentioned for bubbles. The symbols flag is not used here.
                case Chart2DTypeEnum.Bubble:
                    text = LocalizationStrings.DI("Bubble chart");
                    if (this.lines)
                    {
                        text += LocalizationStrings.DI(", lines");
                    }
                    break;
                case Chart2DTypeEnum.Candle:
                    text = LocalizationStrings.DI("Candle chart");
                    break;
                case Chart2DTypeEnum.HiLo:
                    text = LocalizationStrings.DI("Hi-low chart");
                    break;
                case Chart2DTypeEnum.HiLoOpenClose:
                    text = LocalizationStrings.DI("Hi-low-open-close chart");
                    break;
                case Chart2DTypeEnum.Pie:
                    text = LocalizationStrings.DI("Pie chart");
                    if (this.sliced)
                    {
                        text += LocalizationStrings.DI(", sliced");
                    }
                    if (use3D)
                    {
                        text += LocalizationStrings.DI(", 3D");
                    }
                    break;
                case Chart2DTypeEnum.Polar:
                    text = LocalizationStrings.DI("Polar chart");
                    if (this.lines)
                    {
                        text += LocalizationStrings.DI(", lines");
                    }
                    if (this.symbols)
                    {
                        text += LocalizationStrings.DI(", symbols");
                    }
                    break;
                // A filled radar is labelled only as filled, even though its lines flag is true.
                case Chart2DTypeEnum.Radar:
                    text = LocalizationStrings.DI("Radar chart");
                    if (this.filled)
                    {
                        text += LocalizationStrings.DI(", filled");
                    }
                    else
                    {
                        if (this.lines)
                        {
                            text += LocalizationStrings.DI(", lines");
                        }
                        if (this.symbols)
                        {
                            text += LocalizationStrings.DI(", symbols");
                        }
                    }
                    break;
                case Chart2DTypeEnum.Gantt:
                    text = LocalizationStrings.DI("Gantt chart");
                    if (this.use3D)
                    {
                        text += LocalizationStrings.DI(", 3D");
                    }
                    break;
            }
            return text;
        }
    }

}
