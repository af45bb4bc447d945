using System;
using System.Drawing.Drawing2D;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Gradient of a background; the public face of C1.Util.Styles.GradientStyleEnum.
	/// </summary>
	public enum GradientStyleEnum
	{
		/// <summary>
		/// Member order fixes the values, from 0 for None upward. Inserting a member renumbers
		/// every one after it.
		/// </summary>
		None,
		Horizontal,
		Vertical,
		Diagonal,
		DiagonalBack,
		FromCenter,
		Radial,
		HorizontalCenter,
		VerticalCenter,
		DiagonalCenter,
		DiagonalBackCenter
	}

	/// <summary>
	/// Hatch of a background; the public face of C1.Util.Styles.HatchStyleEnum, with the values of
	/// <see cref="System.Drawing.Drawing2D.HatchStyle"/>.
	/// </summary>
	public enum HatchStyleEnum
	{
		/// <summary>
		/// -1 lies outside HatchStyle, so None cannot collide with a real hatch. The other members
		/// carry the HatchStyle values, so a cast between the two keeps the meaning.
		/// </summary>
		None = -1,
		Horizontal = HatchStyle.Horizontal,
		Vertical = HatchStyle.Vertical,
		ForwardDiagonal = HatchStyle.ForwardDiagonal,
		BackwardDiagonal = HatchStyle.BackwardDiagonal,
		Cross = HatchStyle.Cross,
		DiagonalCross = HatchStyle.DiagonalCross,
		Percent05 = HatchStyle.Percent05,
		Percent10 = HatchStyle.Percent10,
		Percent20 = HatchStyle.Percent20,
		Percent25 = HatchStyle.Percent25,
		Percent30 = HatchStyle.Percent30,
		Percent40 = HatchStyle.Percent40,
		Percent50 = HatchStyle.Percent50,
		Percent60 = HatchStyle.Percent60,
		Percent70 = HatchStyle.Percent70,
		Percent75 = HatchStyle.Percent75,
		Percent80 = HatchStyle.Percent80,
		Percent90 = HatchStyle.Percent90,
		LightDownwardDiagonal = HatchStyle.LightDownwardDiagonal,
		LightUpwardDiagonal = HatchStyle.LightUpwardDiagonal,
		DarkDownwardDiagonal = HatchStyle.DarkDownwardDiagonal,
		DarkUpwardDiagonal = HatchStyle.DarkUpwardDiagonal,
		WideDownwardDiagonal = HatchStyle.WideDownwardDiagonal,
		WideUpwardDiagonal = HatchStyle.WideUpwardDiagonal,
		LightVertical = HatchStyle.LightVertical,
		LightHorizontal = HatchStyle.LightHorizontal,
		NarrowVertical = HatchStyle.NarrowVertical,
		NarrowHorizontal = HatchStyle.NarrowHorizontal,
		DarkVertical = HatchStyle.DarkVertical,
		DarkHorizontal = HatchStyle.DarkHorizontal,
		DashedDownwardDiagonal = HatchStyle.DashedDownwardDiagonal,
		DashedUpwardDiagonal = HatchStyle.DashedUpwardDiagonal,
		DashedHorizontal = HatchStyle.DashedHorizontal,
		DashedVertical = HatchStyle.DashedVertical,
		SmallConfetti = HatchStyle.SmallConfetti,
		LargeConfetti = HatchStyle.LargeConfetti,
		ZigZag = HatchStyle.ZigZag,
		Wave = HatchStyle.Wave,
		DiagonalBrick = HatchStyle.DiagonalBrick,
		HorizontalBrick = HatchStyle.HorizontalBrick,
		Weave = HatchStyle.Weave,
		Plaid = HatchStyle.Plaid,
		Divot = HatchStyle.Divot,
		DottedGrid = HatchStyle.DottedGrid,
		DottedDiamond = HatchStyle.DottedDiamond,
		Shingle = HatchStyle.Shingle,
		Trellis = HatchStyle.Trellis,
		Sphere = HatchStyle.Sphere,
		SmallGrid = HatchStyle.SmallGrid,
		SmallCheckerBoard = HatchStyle.SmallCheckerBoard,
		LargeCheckerBoard = HatchStyle.LargeCheckerBoard,
		OutlinedDiamond = HatchStyle.OutlinedDiamond,
		SolidDiamond = HatchStyle.SolidDiamond
	}

	/// <summary>
	/// Border styles; the public face of C1.Win.C1ChartBase.BorderStyleEnum.
	/// </summary>
	public enum BorderStyleEnum
	{
		/// <summary>
		/// NotSet is 0, the default of a field of this type, and stays distinct from an explicit
		/// None.
		/// </summary>
		NotSet,
		None,
		Empty,
		Solid,
		Raised,
		Inset,
		RaisedBevel,
		InsetBevel,
		Groove,
		Fillet,
		Double,
		Dashed
	}

	/// <summary>
	/// The type of chart a ChartGroup draws.
	/// </summary>
	public enum Chart2DTypeEnum
	{
		/// <summary>
		/// XYPlot is 0 and the default chart type of ChartTypeSettings. Those presets treat Area,
		/// Bar, XYPlot and Radar as stackable, and Bubble, Polar, Radar and XYPlot as having lines
		/// and symbols.
		/// </summary>
		XYPlot,
		Pie,
		Bar,
		Area,
		Polar,
		Radar,
		Bubble,
		HiLo,
		HiLoOpenClose,
		Candle,
		Gantt
	}

	/// <summary>
	/// Identifies an axis of the chart area.
	/// </summary>
	public enum AxisIdEnum
	{
		X,
		Y,
		Y2
	}

	/// <summary>
	/// How an axis is annotated.
	/// </summary>
	public enum AnnotationMethodEnum
	{
		Values,
		ValueLabels
	}

	/// <summary>
	/// Where the annotation text of an axis comes from.
	/// </summary>
	public enum AxisLabelsSourceEnum
	{
		None,
		XValues,
		SeriesLabels
	}

	/// <summary>
	/// Placement of the tick marks of an axis.
	/// </summary>
	public enum TickMarksEnum
	{
		None,
		Inside,
		Outside,
		Cross
	}

	/// <summary>
	/// Placement of the tick labels of an axis.
	/// </summary>
	public enum TickLabelsEnum
	{
		None,
		NextToAxis
	}

	/// <summary>
	/// A set of axes.
	/// </summary>
	[Flags]
	public enum AxisFlagEnum
	{
		/// <summary>
		/// Each axis is its own power of two so axes can be combined. AxesXY is 3.
		/// </summary>
		AxisX = 1,
		AxisY = 2,
		AxisY2 = 4,
		AxesXY = AxisX | AxisY
	}

	/// <summary>
	/// The buttons an axis scroll bar shows.
	/// </summary>
	[Flags]
	public enum AxisScrollBarButtonFlags
	{
		/// <summary>
		/// ScaleAndScrollButtons is 3, with both bits set.
		/// </summary>
		ScrollButtons = 1,
		ScaleButton = 2,
		ScaleAndScrollButtons = ScrollButtons | ScaleButton
	}

	/// <summary>
	/// The keys that scroll an axis.
	/// </summary>
	[Flags]
	public enum ScrollKeyFlags
	{
		/// <summary>
		/// None is 0 and is no bit at all, so it has to be tested for by equality, not by masking.
		/// </summary>
		None = 0,
		Arrows = 1
	}

	/// <summary>
	/// The look of an axis scroll bar.
	/// </summary>
	public enum ScrollBarAppearanceEnum
	{
		Normal,
		XP,
		Flat
	}

	/// <summary>
	/// The parts of an axis scroll bar.
	/// </summary>
	internal enum ChartOptionEnum
	{
		none,
		greater,
		less,
		scale,
		scrollbox,
		pageless,
		pagegreater
	}

	/// <summary>
	/// The interactive mode of the chart.
	/// </summary>
	public enum ChartModeEnum
	{
		None,
		Zoom,
		Scale,
		Translate,
		ObjectRotation
	}

	/// <summary>
	/// The region of the chart at a point.
	/// </summary>
	public enum ChartRegionEnum
	{
		/// <summary>
		/// The values are explicit, so reordering the members does not change them.
		/// </summary>
		None = 0,
		Chart = 1,
		Header = 2,
		Footer = 3,
		Legend = 4,
		ChartArea = 5,
		AxisX = 6,
		AxisY = 7,
		AxisY2 = 8,
		PlotArea = 9,
		ChartLabel = 10
	}

	/// <summary>
	/// Which coordinates count in a nearest-point search.
	/// </summary>
	public enum CoordinateFocusEnum
	{
		XandYCoord,
		XCoord,
		YCoord
	}

	/// <summary>
	/// A Y array of a data series.
	/// </summary>
	public enum DataArrayEnum
	{
		Y,
		Y1,
		Y2,
		Y3
	}

	/// <summary>
	/// How a data series is shown.
	/// </summary>
	public enum SeriesDisplayEnum
	{
		Show,
		Hide,
		Exclude,
		ExcludeHoles
	}

	/// <summary>
	/// The layout of the chart data.
	/// </summary>
	public enum Chart2DLayoutEnum
	{
		ArrayLayout
	}

	/// <summary>
	/// How the points of a data series are joined.
	/// </summary>
	public enum FitTypeEnum
	{
		/// <summary>
		/// ChartTypeSettings defaults to Line, and its description says smooth lines only for
		/// Spline.
		/// </summary>
		None,
		Line,
		Spline,
		Beziers
	}

	/// <summary>
	/// The pattern of a line; its values are those of
	/// <see cref="System.Drawing.Drawing2D.DashStyle"/>.
	/// </summary>
	public enum LinePatternEnum
	{
		/// <summary>
		/// -1 lies outside DashStyle, so None means no line at all. ChartTypeSettings treats None
		/// as lines off and replaces it with Solid when lines are turned on.
		/// </summary>
		None = -1,
		Solid = DashStyle.Solid,
		Dash = DashStyle.Dash,
		Dot = DashStyle.Dot,
		DashDot = DashStyle.DashDot,
		DashDotDot = DashStyle.DashDotDot
	}

	/// <summary>
	/// The face of a 3D element, which gives its shading.
	/// </summary>
	public enum BinaryChoiceEnum
	{
		First,
		Second,
		Normal
	}

	/// <summary>
	/// The shading of a 3D view.
	/// </summary>
	public enum ShadingEnum
	{
		NoShading,
		ColorDark
	}

	/// <summary>
	/// How the size of a bubble is encoded.
	/// </summary>
	public enum BubbleMethodEnum
	{
		Diameter,
		Area
	}

	/// <summary>
	/// Where a chart label stands relative to its attach point.
	/// </summary>
	public enum LabelCompassEnum
	{
		North,
		South,
		East,
		West,
		NorthEast,
		NorthWest,
		SouthEast,
		SouthWest,
		Radial,
		Orthogonal
	}

	/// <summary>
	/// How a chart label is attached.
	/// </summary>
	public enum AttachMethodEnum
	{
		Coordinate,
		DataCoordinate,
		DataIndex,
		DataIndexY
	}

	/// <summary>
	/// The orientation of the legend.
	/// </summary>
	public enum LegendOrientationEnum
	{
		Auto,
		Vertical,
		Horizontal,
		HorizontalColumns,
		VerticalColumns
	}

	/// <summary>
	/// How a point style selects its points.
	/// </summary>
	public enum PointStyleSelectionEnum
	{
		Custom,
		Index,
		SeriesMinX,
		SeriesMaxX,
		SeriesMinY,
		SeriesMaxY,
		DataMinX,
		DataMaxX,
		DataMinY,
		DataMaxY
	}

	/// <summary>
	/// The kind of a trend line.
	/// </summary>
	public enum TrendLineTypeEnum
	{
		Polynom,
		Exponent,
		Logarithmic,
		Power,
		Fourier,
		MovingAverage,
		Average,
		Minimum,
		Maximum
	}

	/// <summary>
	/// How a trend line is drawn.
	/// </summary>
	public enum PlotLinesMethodEnum
	{
		Lines,
		Splines
	}

	/// <summary>
	/// The kind of code of a function.
	/// </summary>
	public enum FunctionCodeTypeEnum
	{
		Formula,
		Method,
		Unit
	}

	/// <summary>
	/// The language of the code of a function.
	/// </summary>
	public enum FunctionCodeLanguageEnum
	{
		CSharp,
		VB
	}

	/// <summary>
	/// How the chart is scaled on the printed page.
	/// </summary>
	public enum PrintScaleEnum
	{
		/// <summary>Printed at the image size (ScaleKind.Linear).</summary>
		NoScaling,
		/// <summary>Scaled to fit the page margins (or rectangle), keeping the aspect ratio (ScaleKind.Logarithmic).</summary>
		ScaleToFit,
		/// <summary>Scaled to the height, keeping the aspect ratio (ScaleKind.DateScale).</summary>
		ScaleToHeight,
		/// <summary>Stretched to fill the rectangle (or page margins) (ScaleKind.PercentScale).</summary>
		ScaleToRectangle,
		/// <summary>Scaled to the width, keeping the aspect ratio (ScaleKind.CustomScale).</summary>
		ScaleToWidth
	}

	/// <summary>
	/// The version of the designer dialogs.
	/// </summary>
	public enum DesignerDialogEnum
	{
		V1,
		V2
	}

	/// <summary>
	/// The pages of the chart wizard and the property pages.
	/// </summary>
	[Flags]
	public enum PropertyPageFlags
	{
		/// <summary>
		/// One bit per page, 27 pages in bits 0 to 26. All is (1 &lt;&lt; 27) - 1 = 134217727 with
		/// every page bit set, so a page added after Preview needs All widened.
		/// </summary>
		GallerySimple = 1 << 0,
		GalleryComplex = 1 << 1,
		Group0Data = 1 << 2,
		Group0DataBinding = 1 << 3,
		Group0DataTable = 1 << 4,
		Group1Data = 1 << 5,
		Group1DataBinding = 1 << 6,
		Group1DataTable = 1 << 7,
		AxisX = 1 << 8,
		AxisXScale = 1 << 9,
		AxisXAnno = 1 << 10,
		AxisXGridLines = 1 << 11,
		AxisY = 1 << 12,
		AxisYScale = 1 << 13,
		AxisYAnno = 1 << 14,
		AxisYGridLines = 1 << 15,
		AxisY2 = 1 << 16,
		AxisY2Scale = 1 << 17,
		AxisY2Anno = 1 << 18,
		AxisY2GridLines = 1 << 19,
		Appearance = 1 << 20,
		AppearanceHeader = 1 << 21,
		AppearanceFooter = 1 << 22,
		AppearanceLegend = 1 << 23,
		AppearanceChartArea = 1 << 24,
		AppearancePlotArea = 1 << 25,
		Preview = 1 << 26,
		All = (1 << 27) - 1
	}

	/// <summary>
	/// Represents the method that handles a change of the chart data.
	/// </summary>
	public delegate void ChartDataEventHandler(object sender, ChartDataEventArgs e);

	/// <summary>
	/// Represents the method that handles a change of a data series.
	/// </summary>
	public delegate void ChartDataSeriesEventHandler(object sender, ChartDataSeriesEventArgs e);

	/// <summary>
	/// Represents the method that draws a data series.
	/// </summary>
	public delegate void DrawDataSeriesEventHandler(object sender, DrawDataSeriesEventArgs e);

	/// <summary>
	/// Represents the method that draws a legend entry.
	/// </summary>
	public delegate void DrawLegendEntryEventHandler(object sender, DrawLegendEntryEventArgs e);

	/// <summary>
	/// Represents the method that selects the points of a custom point style.
	/// </summary>
	public delegate void PointStyleSelectEventHandler(object sender, PointStyleSelectEventArgs e);

	/// <summary>
	/// Represents the method that handles an interactive transform of the axes.
	/// </summary>
	public delegate void TransformEventHandler(object sender, TransformEventArgs e);

	/// <summary>
	/// Represents the method that calculates the value of a function.
	/// </summary>
	public delegate void CalculateFunctionEventHandler(object sender, CalculateFunctionEventArgs e);

	/// <summary>
	/// Implemented by the objects that tell their owner of a change.
	/// </summary>
	public interface iNotifyChanges
	{
		void NotifyChanges();
	}

	/// <summary>
	/// Implemented by the objects that have an entry in the legend.
	/// </summary>
	public interface ILegendEntry
	{
		/// <summary>
		/// Gets the text of the legend entry.
		/// </summary>
		string Label { get; }
	}

	/// <summary>
	/// A function of one variable, written by the user or compiled from code.
	/// </summary>
	public interface ISimpleFunction
	{
		/// <summary>
		/// Calculates the value of the function at x.
		/// </summary>
		double Calculate(double x);
	}

	/// <summary>
	/// A trend line that the user calculates.
	/// </summary>
	public interface ICustomTrendLine
	{
		/// <summary>
		/// Calculates the trend line from the data of the series.
		/// </summary>
		void Calculate(TrendLine tl, double[] x, double[] y);
		/// <summary>
		/// Gets the X values of the trend line.
		/// </summary>
		double[] GetXValues();
		/// <summary>
		/// Gets the Y values of the trend line.
		/// </summary>
		double[] GetYValues();
		/// <summary>
		/// Gets the Y value of the trend line at x.
		/// </summary>
		double GetY(double x);
		/// <summary>
		/// Gets the text of the trend line.
		/// </summary>
		string Text { get; }
	}
	/// <summary>
	/// The pages of the chart wizard form.
	/// </summary>
	public enum DesignerStateEnum
	{
		/// <summary>
		/// Plain values 0 to 12 in this order. Unlike PropertyPageFlags they are not flags and name
		/// one page at a time.
		/// </summary>
		GallerySimple,
		GalleryComplex,
		Data,
		DataTable,
		DataBinding,
		AxisStandard,
		AxisScale,
		AxisGridLines,
		AxisAnnotation,
		AppearanceStyle,
		AppearancePlotArea,
		Options,
		Preview
	}

	/// <summary>
	/// The coordinates of the plotted points of a chart group, filled while the chart draws.
	/// </summary>
	internal interface iPlotCache
	{
		System.Drawing.Point getCoordFromDataCoord(double x, double y);
		ChartPoint getDataCoordFromCoord(int x, int y);
		System.Drawing.Point getChartDataPointPosition(int seriesIndex, int pointIndex);
		ChartPoint getUnitRadialOffsets(int seriesIndex, int pointIndex);
		ChartPoint getUnitOrthogonalOffsets(int seriesIndex, int pointIndex);
		bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus, out int seriesIndex, out int pointIndex, out int distance);
		System.Drawing.Rectangle getRectFromDataIndex(int seriesIndex, int pointIndex);
	}
}
