using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1Chart;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	public class ExportTests
	{
		/// <summary>
		/// Four red points alternate between 1 and 5, so every symbol stands at the top or the
		/// bottom of the plot. The size-11 symbols leave room for rounding when their centres are
		/// probed.
		/// </summary>
		static C1Chart MakeChart()
		{
			var chart = new C1Chart();
			chart.Size = new Size(400, 300);
			chart.Style.BackColor = Color.White;
			ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
			s.X.CopyDataIn(new double[] { 1, 2, 3, 4 });
			s.Y.CopyDataIn(new double[] { 1, 5, 1, 5 });
			s.LineStyle.Color = Color.Red;
			s.SymbolStyle.Color = Color.Red;
			s.SymbolStyle.Size = 11;
			return chart;
		}

		// The series' symbols stand red where the chart's mapping puts them (near red for the lossy formats).
		// They stand at the top and the bottom of the plot, and each image is at least as big as the control,
		// so that the evaluation notice, centred on the control's Size, reaches none of them.
		static void AssertIsTheChart(C1Chart chart, Image image, Size size)
		{
			Bitmap bmp = Assert.IsType<Bitmap>(image);
			Assert.Equal(size, bmp.Size);
			using (var drawn = new Bitmap(size.Width, size.Height))
			{
				// The chart is drawn at the image's size, so that DataIndexToCoord maps the points
				// as they stand in this image.
				chart.Size = size;
				using (Graphics g = Graphics.FromImage(drawn))
					chart.Draw(g, new Rectangle(Point.Empty, size));
				for (int p = 0; p < 4; p++)
				{
					int x = 0, y = 0;
					Assert.True(chart.ChartGroups[0].DataIndexToCoord(0, p, ref x, ref y));
					Color c = bmp.GetPixel(x, y);
					// The thresholds allow for the colour drift of JPEG and GIF.
					Assert.True(c.R > 200 && c.G < 60 && c.B < 60, "point " + p + " is " + c);
				}
				// Pixel (2, 2) must show the white background.
				Color corner = bmp.GetPixel(2, 2);
				Assert.True(corner.R > 240 && corner.G > 240 && corner.B > 240, "background is " + corner);
			}
		}

		[Fact]
		public void GetImageGivesABitmapOfTheChart()
		{
			using (C1Chart chart = MakeChart())
			{
				// With no size given, the image takes the control's Size of 400 by 300.
				AssertIsTheChart(chart, chart.GetImage(), new Size(400, 300));
				AssertIsTheChart(chart, chart.GetImage(new Size(500, 400)), new Size(500, 400));
			}
		}

		[Theory]
		[InlineData("Png")]
		[InlineData("Bmp")]
		[InlineData("Jpeg")]
		[InlineData("Gif")]
		public void SavedImagesAreTheChart(string format)
		{
			// Reads the static ImageFormat property of that name, for example ImageFormat.Png.
			var fmt = (ImageFormat)typeof(ImageFormat).GetProperty(format).GetValue(null);
			var size = new Size(480, 360);
			string file = Path.GetTempFileName();
			try
			{
				using (C1Chart chart = MakeChart())
				{
					AssertIsTheChart(chart, chart.GetImage(fmt, size), size);

					// The size is set back because AssertIsTheChart resized the chart. SaveImage
					// to a file with no size uses the control's Size.
					chart.Size = new Size(400, 300);
					chart.SaveImage(file, fmt);
					using (var img = new Bitmap(file))
					{
						Assert.Equal(fmt.Guid, img.RawFormat.Guid);
						AssertIsTheChart(chart, new Bitmap(img), new Size(400, 300));
					}

					var stream = new MemoryStream();
					chart.SaveImage(stream, fmt, size);
					// The stream is rewound before it is read back.
					stream.Position = 0;
					using (var img = new Bitmap(stream))
						AssertIsTheChart(chart, new Bitmap(img), size);

					byte[] bytes = null;
					chart.SaveImage(ref bytes, fmt, size);
					using (var img = new Bitmap(new MemoryStream(bytes)))
						AssertIsTheChart(chart, new Bitmap(img), size);
				}
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Theory]
		[InlineData("Exif")]
		[InlineData("Icon")]
		[InlineData("MemoryBmp")]
		public void FormatsThatCannotBeSavedAreRefused(string format)
		{
			var fmt = (ImageFormat)typeof(ImageFormat).GetProperty(format).GetValue(null);
			using (C1Chart chart = MakeChart())
			{
				byte[] bytes = null;
				// Assert.Throws requires exactly Exception, not a derived type.
				Assert.Throws<Exception>(() => chart.SaveImage(new MemoryStream(), fmt));
				Assert.Throws<Exception>(() => chart.SaveImage(ref bytes, fmt));
				Assert.Throws<Exception>(() => chart.SaveImage(fmt));
			}
		}

		// Mono's clipboard carries text only: there the image cannot be read back, and only the
		// call is checked; where the clipboard holds images, the picture is checked too.
		[Fact]
		public void CopyToClipboard()
		{
			using (C1Chart chart = MakeChart())
			{
				var size = new Size(480, 360);
				// SaveImage with no target puts the image on the clipboard.
				chart.SaveImage(ImageFormat.Png, size);
				if (Clipboard.ContainsImage())
					AssertIsTheChart(chart, new Bitmap(Clipboard.GetImage()), size);
			}
		}
	}
}
