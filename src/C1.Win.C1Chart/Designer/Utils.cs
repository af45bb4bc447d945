/*
 * Design-time helpers for the chart designer: they list a control's data-source fields and values,
 * paint gray images, gradient brushes and legend icons, classify chart types, place drop-down
 * forms, and move image lists to and from PNG files or embedded resources. All helpers are static
 * and hold no state apart from one cached gray-drawing attribute set. GetDataSourceFields and
 * GetDataSourceValues read the "DataSource" property through TypeDescriptor. CreateLegendIcon
 * draws through DrawLegendSymbol, which uses IsFilledSeries to choose a box or a line with
 * symbols. EditorServiceContext and DesignerContext give type editors and converters the context
 * objects they need outside, or inside, a designer host.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart.Designer
{
	internal class DesignerHelpers
	{
		public DesignerHelpers()
		{
		}

		/// <summary>
		/// Lists bindable field names as "parent.child" pairs, found through the control's
		/// BindingContext. Each top-level item property is tried as a navigation path on the same
		/// data source. If it yields child properties, each child adds "parent.child". If asking
		/// for it throws, only the parent name is added. A failure while reading the top-level list
		/// clears everything found, and an empty result returns null rather than an empty array.
		/// </summary>
		public static string[] GetDataSourceFields(Control ctl)
		{
			ArrayList	al = new ArrayList();

			if (ctl != null)
			{
				PropertyDescriptorCollection 	 pdc;
			
				pdc = TypeDescriptor.GetProperties(ctl);
				PropertyDescriptor pd = pdc["DataSource"];

				if (pd != null)
				{
					object ds = pd.GetValue(ctl);
					if (ds != null) 
					{
						CurrencyManager cm1 = (CurrencyManager)ctl.BindingContext[ds, ""];
						if (cm1 != null) 
						{
							try 
							{
								PropertyDescriptorCollection pdc1 = cm1.GetItemProperties();
								foreach (PropertyDescriptor pd1 in pdc1) 
								{
									try
									{
										CurrencyManager cm2 = (CurrencyManager)ctl.BindingContext[ds, pd1.DisplayName];
										PropertyDescriptorCollection pdc2 = cm2.GetItemProperties();
										foreach (PropertyDescriptor pd2 in pdc2) 
										{
											al.Add(pd1.DisplayName + "." + pd2.DisplayName);
										}
									}
									catch
									{
										al.Add(pd1.DisplayName);
									}
								}
							}
							catch
							{
								al.Clear();
							}
						}
					}
				}
			}

			if (al.Count > 0)
			{
				return (string[])al.ToArray(typeof(string));
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Takes the standard values that the DataSource property's type converter offers for the
		/// given context. It returns null when the control has no such property, the converter
		/// offers nothing, or the list is empty.
		/// </summary>
		public static object[] GetDataSourceValues(Control ctl, ITypeDescriptorContext context)
		{
			ArrayList	al = new ArrayList();

			if (ctl != null)
			{
				PropertyDescriptorCollection 	 pdc;
			
				pdc = TypeDescriptor.GetProperties(ctl);
				PropertyDescriptor pd = pdc["DataSource"];

				if (pd != null)
				{
					ICollection ic = pd.Converter.GetStandardValues(context);
					if (ic != null)
					{
						al.AddRange(ic);
					}
				}
			}

			if (al.Count > 0)
			{
				return (object[])al.ToArray(typeof(object));
			}
			else
			{
				return null;
			}
		}


		/// <summary>
		/// Built on the first call to DrawGrayImage and reused by every later call, so the matrix
		/// and colour key are set up only once.
		/// </summary>
		static ImageAttributes	_gmain = null;
		public static void DrawGrayImage(
			Graphics g, Image img, int x, int y)
		{
			// Each of the first three matrix rows adds one input channel, with the same weight, to
			// all three output channels, so red, green and blue come out equal and the image is
			// gray. The colour key then makes pure white pixels transparent.
			if (_gmain == null)
			{
				_gmain = new ImageAttributes();

				// define color mapping matrix
				float[][] colorMatrixElements = { 
					new float[] {0.3f,  0.3f,  0.3f,  0.0f, 0.0f},
					new float[] {0.59f,  0.59f,  0.59f,  0.0f, 0.0f},
					new float[] {0.11f,  0.11f,  0.11f,  0.0f, 0.0f},
					new float[] {0.00f,  0.00f,  0.00f,  1.0f, 0.0f, 0.0f},
					new float[] {0.00f,  0.00f,  0.00f,  0.0f, 1.0f, 0.0f},
					new float[] {0.00f,  0.00f,  0.00f,  0.0f, 0.0f, 1.0f},
				};

				ColorMatrix cm = new ColorMatrix(colorMatrixElements);
				_gmain.SetColorMatrix(cm);

				_gmain.SetColorKey(Color.White, Color.White);
			}

			g.DrawImage(img, new Rectangle(x, y, img.Width, img.Height), 
				0, 0, img.Width, img.Height, GraphicsUnit.Pixel,
				_gmain);
		}

		/// <summary>
		/// Returns a linear brush for the four straight styles and a path gradient brush for the
		/// centred ones. It returns null when either colour is empty, the rectangle is 1 pixel or
		/// less in width or height, or the style is unknown. The caller owns the brush and must
		/// dispose it.
		/// </summary>
		public static Brush CreateGradientBrush(Color startColor, Color EndColor, Rectangle rc, GradientStyleEnum gradStyle)
		{
			Point p1 = Point.Empty;
			Point p2 = Point.Empty;
			PathGradientBrush	pgb = null;
			if (startColor.IsEmpty ||
				EndColor.IsEmpty || 
				rc.Width <= 1 || rc.Height <= 1)
			{
				return null;
			}
			switch (gradStyle)
			{
				case GradientStyleEnum.Horizontal:
					p1.X = rc.Left; p1.Y = rc.Top;
					p2.X = rc.Right; p2.Y = rc.Top;
					break;
				case GradientStyleEnum.Vertical:
					p1.X = rc.Left; p1.Y = rc.Top;
					p2.X = rc.Left; p2.Y = rc.Bottom;
					break;
				case GradientStyleEnum.Diagonal:
					// Diagonal runs from bottom-left to top-right, while DiagonalBack runs from
					// top-left to bottom-right.
					p1.X = rc.Left; p1.Y = rc.Bottom;
					p2.X = rc.Right; p2.Y = rc.Top;
					break;
				case GradientStyleEnum.DiagonalBack:
					p1.X = rc.Left; p1.Y = rc.Top;
					p2.X = rc.Right; p2.Y = rc.Bottom;
					break;
				case GradientStyleEnum.Radial:
				{
					int mx = (rc.Left + rc.Right) / 2;
					int my = (rc.Top + rc.Bottom) / 2;
					GraphicsPath path = new GraphicsPath();
					// Builds an ellipse with the rectangle's aspect ratio that is big enough to
					// hold all four corners, so no corner falls outside the path gradient. Example
					// for a 100x50 rectangle: A=4, a=2500, b=625, so semiA=(int)sqrt(5000)+1=71
					// and semiB=(int)sqrt(1250)+1=36. The corner (50,25) then gives 0.496+0.482 <
					// 1, which is inside.
					double A = (double)rc.Width / rc.Height;
					A *= A;
					double a = rc.Width / 2;
					a *= a;
					double b = rc.Height / 2;
					b *= b;
					int semiA = (int)Math.Sqrt(A*b+a) + 1;
					int semiB = (int)Math.Sqrt(a/A+b) + 1;

					path.AddEllipse(mx - semiA, my - semiB, semiA * 2, semiB * 2);

					pgb = new PathGradientBrush(path);
					pgb.CenterPoint = new PointF(mx, my);
					pgb.CenterColor = startColor;
					pgb.SurroundColors = new Color[]{EndColor};
					return pgb;
				}
				case GradientStyleEnum.FromCenter:
				{
					Point[] points = new Point[]
						{
							new Point(rc.Left, rc.Top),
							new Point(rc.Left, rc.Bottom),
							new Point(rc.Right, rc.Bottom),
							new Point(rc.Right, rc.Top)
						};
					pgb = new PathGradientBrush(points);
					pgb.CenterPoint = new
						PointF((rc.Left + rc.Right) / 2,
						(rc.Top + rc.Bottom) / 2);
					pgb.CenterColor = startColor;
					// SurroundColors pair up, in order, with the boundary points, so all four
					// corners get the end colour and the blend runs inward to the centre.
					pgb.SurroundColors = new Color[]{EndColor, EndColor, EndColor, EndColor};
					return pgb;
				}
				case GradientStyleEnum.VerticalCenter:
				{
					int my = (rc.Top + rc.Bottom) / 2;
					Point[] points = new Point[]
						{
							new Point(rc.Left, rc.Top),
							new Point(rc.Left, my),
							new Point(rc.Left, rc.Bottom),
							new Point(rc.Right, rc.Bottom),
							new Point(rc.Right, my),
							new Point(rc.Right, rc.Top)
						};
					pgb = new PathGradientBrush(points);
					pgb.CenterColor = startColor;
					// The left and right midpoints get the start colour, so the start colour forms
					// a horizontal band across the middle and fades to the end colour at the top
					// and bottom edges.
					pgb.SurroundColors = new Color[]{EndColor, startColor,  EndColor, EndColor, startColor, EndColor};
					return pgb;
				}
				case GradientStyleEnum.HorizontalCenter:
				{
					int mx = (rc.Left + rc.Right) / 2;
					Point[] points = new Point[]
						{
							new Point(rc.Left, rc.Top),
							new Point(rc.Left, rc.Bottom),
							new Point(mx, rc.Bottom),
							new Point(rc.Right, rc.Bottom),
							new Point(rc.Right, rc.Top),
							new Point(mx, rc.Top)
						};
					pgb = new PathGradientBrush(points);
					pgb.CenterColor = startColor;
					// The top and bottom midpoints get the start colour, so the start colour forms
					// a vertical band down the middle that fades toward the left and right edges.
					pgb.SurroundColors = new Color[]{EndColor, EndColor, startColor, EndColor, EndColor, startColor};
					return pgb;
				}
				case GradientStyleEnum.DiagonalCenter:
				{
					Point[] points = new Point[]
						{
							new Point(rc.Left, rc.Top),
							new Point(rc.Left, rc.Bottom),
							new Point(rc.Right, rc.Bottom),
							new Point(rc.Right, rc.Top)
						};
					pgb = new PathGradientBrush(points);
					pgb.CenterColor = startColor;
					// The top-left and bottom-right corners are painted with the start colour, so
					// the start colour forms a band along that diagonal.
					pgb.SurroundColors = new Color[]{startColor, EndColor, startColor, EndColor};
					return pgb;
				}
				case GradientStyleEnum.DiagonalBackCenter:
				{
					Point[] points = new Point[]
						{
							new Point(rc.Left, rc.Top),
							new Point(rc.Left, rc.Bottom),
							new Point(rc.Right, rc.Bottom),
							new Point(rc.Right, rc.Top)
						};
					pgb = new PathGradientBrush(points);
					pgb.CenterColor = startColor;
					pgb.SurroundColors = new Color[]{EndColor, startColor, EndColor, startColor};
					return pgb;
				}
				default:
					return null;
			}

			LinearGradientBrush	lgb =
				new LinearGradientBrush(p1, p2, startColor, EndColor);

			return lgb;
		}

		/// <summary>
		/// Returns true for chart types drawn as solid areas, and only then does DrawLegendSymbol
		/// draw a filled box instead of a line. Radar counts only when it is filled, and XYPlot
		/// counts only when it is drawn in 3D with a depth effect.
		/// </summary>
		public static bool IsFilledSeries(ChartGroup chartGroup)
		{
			bool rc = false;
			switch (chartGroup.ChartType)
			{
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Area:
				case Chart2DTypeEnum.HiLo:
				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Candle:
					rc = true;
					break;
				case Chart2DTypeEnum.Radar:
					if (chartGroup.Radar.Filled)
					{
						rc = true;
					}
					break;
				case Chart2DTypeEnum.XYPlot:
					if (chartGroup.Use3D && chartGroup._chart.ChartArea.PlotArea.View3D.HasDepthEffect)
					{
						rc = true;
					}
					break;
			}
			return rc;
		}

		public static void DrawLegendSymbol(Graphics g, Rectangle rc, ChartDataSeries chartSeries, ChartGroup chartGroup,
			Color borderColor, Color backgroundColor)
		{
			if (IsFilledSeries(chartGroup))
			{
				SolidBrush			sb = 
					new SolidBrush(chartSeries.LineStyle.Color);

				// Inflate with negative values shrinks each side by a fifth, so a 30x15 cell
				// becomes an 18x9 box drawn at offset (6,3).
				rc.Inflate(-rc.Width / 5, -rc.Height / 5);
				g.FillRectangle(sb, rc);
				sb.Dispose();

				Pen			p = new Pen(borderColor);

				g.DrawRectangle(p, rc);
				p.Dispose();
				return;
			}

			// line pattern and color
			if (chartSeries.LineStyle.Pattern != LinePatternEnum.None)
			{
				Pen p = new Pen(chartSeries.LineStyle.Color, chartSeries.LineStyle.Thickness);
				// The pattern value is cast straight to DashStyle, so the two enums must keep
				// matching numeric values.
				p.DashStyle = (DashStyle)chartSeries.LineStyle.Pattern;

				g.DrawLine(p, 
					(float)rc.X, 
					(float)rc.Y + (float)rc.Height / 2,
					(float)rc.X + (float)rc.Width,
					(float)rc.Y + (float)rc.Height / 2);
				p.Dispose();
			}

			// Only shape values 1 to 7 are drawn. Zero and any other value draw no symbol.
			if ((int)chartSeries.SymbolStyle.Shape > 0 && (int)chartSeries.SymbolStyle.Shape <= 7)
			{
				SymbolRenderer			symbol = new SymbolRenderer(
					(SymbolShapeEnum)chartSeries.SymbolStyle.Shape, 
					chartSeries.SymbolStyle.Color,
					chartSeries.SymbolStyle.Size);
				if (!chartSeries.SymbolStyle.OutlineColor.IsEmpty)
				{
					symbol.OutlineColor = chartSeries.SymbolStyle.OutlineColor;
					symbol.OutlineWidth = chartSeries.SymbolStyle.OutlineWidth;
				}
				// The size and outline width are capped so that the symbols fit a small legend
				// cell whatever the series settings are.
				if (symbol.Size > 12)
				{
					symbol.Size = 12;
				}
				if (symbol.OutlineWidth > 2)
				{
					symbol.OutlineWidth = 2;
				}

				// Two symbols are drawn on the centre line, at one third and two thirds of the
				// width.
				symbol.Draw(g, new PointF((float)rc.X + (float)rc.Width / 3, (float)rc.Y + (float)rc.Height / 2));
				symbol.Draw(g, new PointF((float)rc.X + (float)rc.Width * 2 / 3, (float)rc.Y + (float)rc.Height / 2));

				symbol.ReleaseResources();
			}
		}

		/// <summary>
		/// Returns a new bitmap that the caller owns and must dispose. The background colour is
		/// used only to clear it before the symbol is drawn.
		/// </summary>
		public static Bitmap CreateLegendIcon(Size sz, ChartDataSeries chartSeries, ChartGroup chartGroup,
			Color borderColor, Color backgroundColor)
		{
			Bitmap			bmp = 
				new Bitmap(sz.Width, sz.Height);
			Graphics		g = Graphics.FromImage(bmp);

			g.Clear(backgroundColor);

			DrawLegendSymbol(g, new Rectangle(Point.Empty, sz), chartSeries, 
				chartGroup, borderColor, backgroundColor);

			g.Dispose();
			return bmp;
		}

		/// <summary>
		/// Pie, Bubble, HiLo, HiLoOpenClose and Candle return false. Every other type, including
		/// any new enum value, returns true.
		/// </summary>
		public static bool HasCartesianAxes(Chart2DTypeEnum type)
		{
			switch (type)
			{
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.Bubble:
				case Chart2DTypeEnum.HiLo:
				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Candle:
					return false;
				default:
					return true;
			}
		}

		public static bool CanRender3D(Chart2DTypeEnum type3D)
		{
			switch (type3D)
			{
				case Chart2DTypeEnum.XYPlot:
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Area:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// A group is drawn in 3D only when it asks for 3D and its type is one of the four that
		/// CanRender3D allows.
		/// </summary>
		public static bool Uses3DRendering(ChartGroup chartGroup)
		{
			return chartGroup.Use3D && DesignerHelpers.CanRender3D(chartGroup.ChartType);
		}

		/// <summary>
		/// These arrays are shared static instances that GetAxisLabels returns directly, so a
		/// caller that changes an element changes it for every later caller.
		/// </summary>
		static string[] _tipTitleBubble = new string[3]{"X", "Y", "Y1 (Size)"};
		static string[] _tipTitleHiLow = new string[3]{"X", "Y (High)", "Y1 (Low)"};
		static string[] _tipTitleHiLowClose = new string[5]{"X", "Y (High)", "Y1 (Low)", "Y2 (Open)", "Y3 (Close)"};

		static string[] _tipTitlePolar = new string[2]{"X (Angle)", "Y (Radius)"};
		static string[] _tipTitleRadar = new string[2]{"X (Item)", "Y (Radius)"};
		static string[] _tipTitleGantt = new string[3]{"X", "Y (Start)", "Y1 (Finish)"};
		static string[] _tipTitlleOthers = new string[2]{"X", "Y"};

		/// <summary>
		/// The number of labels matches the number of values each chart type uses: five for
		/// open/close types, three for Bubble, HiLo and Gantt, and two for the rest.
		/// </summary>
		public static string[] GetAxisLabels(Chart2DTypeEnum type)
		{
			switch (type)
			{
				case Chart2DTypeEnum.Bubble:
					return _tipTitleBubble;

				case Chart2DTypeEnum.HiLo:
					return _tipTitleHiLow;

				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Candle:
					return _tipTitleHiLowClose;

				case Chart2DTypeEnum.Radar:
					return _tipTitleRadar;

				case Chart2DTypeEnum.Polar:
					return _tipTitlePolar;

				case Chart2DTypeEnum.Gantt:
					return _tipTitleGantt;

				default:
					return _tipTitlleOthers;
			}
		}
	
		/// <summary>
		/// Places the form just below the control in screen coordinates, then moves it back inside
		/// the working area horizontally. If it would run off the bottom, it is moved to sit above
		/// the control instead. The result is not checked against the top of the screen.
		/// </summary>
		public static void PositionDropDown(Control fromCtl, Form toForm)
		{
			if (fromCtl == null)
			{
				return;
			}

			toForm.Location = (Point)fromCtl.PointToScreen(new Point(0, fromCtl.Height));

			//set to a more reasonable location
			Rectangle 	rt = Screen.GetWorkingArea(fromCtl);
			if (toForm.Location.X < rt.Left) 
			{
				toForm.Location = 
					new Point(rt.Left, toForm.Location.Y);
			}
			if (toForm.Location.X + toForm.Size.Width > rt.Right)
			{
				toForm.Location = 
					new Point(rt.Right - toForm.Size.Width, toForm.Location.Y);
			}
			if (toForm.Location.Y + toForm.Size.Height > rt.Bottom)
			{
				Point	pt = (Point)fromCtl.PointToScreen(new Point(0, 0));
				toForm.Location = 
					new Point(toForm.Location.X, pt.Y - toForm.Size.Height);
			}
		}

		public static int Clamp(int val, int minval, int maxval)
		{
			if (val < minval)
			{
				return minval;
			}
			else if (val > maxval)
			{
				return maxval;
			}
			return val;
		}

		/// <summary>
		/// Writes files named "&lt;baseName&gt;-&lt;index&gt;.png", the same suffix pattern that
		/// LoadImagesFromResources reads back from embedded resources.
		/// </summary>
		public static void SaveImagesToPng(ImageList imgList, string baseName)
		{
			for (int i = 0; i < imgList.Images.Count; i++)
			{
				string fileName = string.Format("{0}-{1}.png", baseName, i);
				imgList.Images[i].Save(fileName, ImageFormat.Png);
			}
		}

		/// <summary>
		/// Reads count embedded PNG resources named
		/// "C1.Win.C1Chart.Designer2.Images.&lt;baseName&gt;-&lt;i&gt;.png". Any failure, such as a
		/// missing resource, makes the whole call return null instead of a partial array.
		/// </summary>
		public static Image[] LoadImagesFromResources(Assembly asm, string baseName, int count)
		{
			try
			{
				Image[]		images = new Image[count];
				string		ns = "C1.Win.C1Chart";
				string		prefix = ns + ".Designer2.Images." + baseName + "-";

				for (int i = 0; i < count; i++)
				{
					Stream	s = asm.GetManifestResourceStream(prefix + i.ToString() + ".png");
					images[i] = new Bitmap(s);
					s.Close();
				}
				return images;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// A null array leaves the list untouched, so a failed LoadImagesFromResources is simply
		/// ignored. Otherwise the list is emptied and switched to 24-bit colour before the images
		/// are added.
		/// </summary>
		public static void FillImageList(ImageList imgList, Image[] images)
		{
			if (images == null)
			{
				return;
			}

			imgList.Images.Clear();
			imgList.ColorDepth = ColorDepth.Depth24Bit;
			for (int i = 0; i < images.Length; i++)
			{
				imgList.Images.Add(images[i]);
			}
		}
	}

	/// <summary>
	/// Serves as both service provider and editor service, so a type editor can be run from a plain
	/// form. Dialogs open with the given form as their owner, the drop-down calls do nothing, and
	/// the descriptor members return null or allow the change.
	/// </summary>
	internal class EditorServiceContext : IWindowsFormsEditorService, ITypeDescriptorContext, IServiceProvider
	{
		Form			_form;
		public EditorServiceContext(Form frm)
		{
			_form = frm;
		}

		#region IServiceProvider Members

		/// <summary>
		/// Only IWindowsFormsEditorService is answered, and it is answered with this same object.
		/// Any other service type returns null.
		/// </summary>
		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}
			return null;
		}

		#endregion

		#region IWindowsFormsEditorService Members

		public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.Form dlg)
		{
			return dlg.ShowDialog(_form);
		}

		public void CloseDropDown()
		{
		}

		public void DropDownControl(System.Windows.Forms.Control control)
		{
		}

		#endregion


		#region ITypeDescriptorContext Members

		public IContainer Container
		{
			get { return null; }
		}

		public object Instance
		{
			get { return null; }
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get { return null; }
		}

		public void OnComponentChanged()
		{
		}

		public bool OnComponentChanging()
		{
			return true;
		}

		#endregion
	}

	/// <summary>
	/// Each constructor sets only one of the two fields. A context built from a designer can supply
	/// services but no container, and one built from a component can supply a container but no
	/// services.
	/// </summary>
	internal class DesignerContext : ITypeDescriptorContext, IServiceProvider
	{
		ChartDesigner				_designer = null;
		IComponent					_comp = null;
		public DesignerContext(ChartDesigner designer)
		{
			_designer = designer;
		}

		public DesignerContext(IComponent comp)
		{
			_comp = comp;
		}

		#region ITypeDescriptorContext Members

		public IContainer Container
		{
			get 
			{
				if (_comp != null)
				{
					// Reads the container through the component's Site.
					return _comp.Site.Container;
				}
				return null;
			}
		}

		public object Instance
		{
			get { return null; }
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get { return null; }
		}

		public void OnComponentChanged()
		{
		}

		public bool OnComponentChanging()
		{
			return true;
		}

		#endregion

		#region IServiceProvider Members

		public object GetService(Type serviceType)
		{
			if (_designer != null)
			{
				// Service requests are passed on to the chart designer. Without a designer, every
				// request returns null.
				return _designer.GetServiceInternal(serviceType);
			}
			return null;
		}

		#endregion
	}
}
