/*
 * Renders a caller-supplied drawing callback at a fixed size, either into a bitmap or into an
 * EMF/WMF metafile whose reference device context comes from the given control. The size and
 * metafile type are set through constructors or properties before rendering; a zero width or
 * height makes every render or save method return null or write nothing. SaveToFile and
 * SaveToBytes both go through SaveToStream, which records metafiles straight into the stream and
 * encodes other formats from a rendered bitmap.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;

namespace C1.Win.C1ChartBase
{
	internal class ImageExporter
	{
		/// <summary>
		/// Paints onto g inside r; r is always at the origin with the exporter's current size.
		/// </summary>
		public delegate void DrawCallback(Graphics g, Rectangle r);

		private System.Drawing.Imaging.EmfType m_emfType = System.Drawing.Imaging.EmfType.EmfPlusDual;
		private Size m_size = Size.Empty;
		private Control m_refControl = null;

		public ImageExporter(Control ctl)
		{
			m_refControl = ctl;
		}
		public ImageExporter(Control ctl, Size sz)
		{
			m_refControl = ctl;
			m_size = sz;
		}
		public ImageExporter(Control ctl, Size sz, System.Drawing.Imaging.EmfType emfType)
		{
			m_refControl = ctl;
			m_size = sz;
			m_emfType = emfType;
		}
		public Size ImageSize
		{
			get { return m_size; }
			set { m_size = value; }
		}
		public System.Drawing.Imaging.EmfType MetafileType
		{
			get { return m_emfType; }
			set { m_emfType = value; }
		}

		/// <summary>
		/// Builds a metafile on the control's device context, recording into strm when given and
		/// into memory when strm is null; returns null if a Graphics or HDC cannot be obtained. The
		/// HDC is released and the Graphics disposed in the finally block, whether or not
		/// construction succeeded.
		/// </summary>
		private System.Drawing.Imaging.Metafile getMeta(System.IO.Stream strm, Rectangle rr)
		{
			System.Drawing.Imaging.Metafile metaMap = null;
			Graphics g = null;
			IntPtr hdc = new IntPtr(0);
			try
			{
				g = m_refControl.CreateGraphics();
			}
			catch { return metaMap; }
			try
			{
				hdc = g.GetHdc();
			}
			catch
			{
				try
				{
					if (g != null)
						g.Dispose();
				}
				catch { }
				return metaMap;
			}
			try
			{
				if (strm != null)
					//	Create the metafile to draw on.
					metaMap = new System.Drawing.Imaging.Metafile(
										strm,
										hdc,
										rr,							//	The bounds of the metafile to draw on.
										System.Drawing.Imaging.MetafileFrameUnit.Pixel,
										m_emfType);
				else
					//	Create the metafile to draw on.
					metaMap = new System.Drawing.Imaging.Metafile(
										hdc,
										rr,							//	The bounds of the metafile to draw on.
										System.Drawing.Imaging.MetafileFrameUnit.Pixel,
										m_emfType);
			}
			finally
			{
				//	Clean up.
				try
				{
					g.ReleaseHdc(hdc);
				}
				catch { }
				try
				{
					g.Dispose();
				}
				catch { }
			}
			return metaMap;
		}
		public Image RenderToImage(DrawCallback drawObj)
		{
			// A size such as 0 x 300 yields null, since a bitmap needs both dimensions positive.
			if (m_size.Width == 0 || m_size.Height == 0)
				return null;
			Rectangle rr = new Rectangle(Point.Empty, m_size);
			Image metaMap = new Bitmap(m_size.Width, m_size.Height);
			if (metaMap != null)
			{
				Graphics g = null;
				try
				{
					g = Graphics.FromImage(metaMap);
					drawObj(g, rr);
				}
				finally
				{
					try
					{
						if (g != null)
							g.Dispose();
					}
					catch { }
				}
			}
			return metaMap;
		}

		public Image RenderToFormat(DrawCallback drawObj, System.Drawing.Imaging.ImageFormat imageFmt)
		{
			if (m_size.Width == 0 || m_size.Height == 0)
				return null;
			Rectangle rr = new Rectangle(Point.Empty, m_size);
			Image metaMap = null;
			// EMF and WMF both get a metafile using the configured EmfType; any other format gets
			// a plain bitmap that the caller encodes, and a failed getMeta returns null.
			if (imageFmt.Equals(System.Drawing.Imaging.ImageFormat.Emf) || imageFmt.Equals(System.Drawing.Imaging.ImageFormat.Wmf))
			{
				metaMap = getMeta(null, rr);
			}
			else
			{
				metaMap = new Bitmap(m_size.Width, m_size.Height);
			}
			//	The only way you can draw a metafile meta to another surface is 
			//	to create a graphics surface for the meta
			if (metaMap != null)
			{
				Graphics g = null;
				try
				{
					g = Graphics.FromImage(metaMap);
					drawObj(g, rr);
				}
				finally
				{
					try
					{
						if (g != null)
							g.Dispose();
					}
					catch { }
				}
			}
			return metaMap;
		}

		public void SaveToStream(System.IO.Stream strm, System.Drawing.Imaging.ImageFormat imageFmt, DrawCallback drawObj)
		{
			if (m_size.Width == 0 || m_size.Height == 0)
				return;
			if (imageFmt.Equals(System.Drawing.Imaging.ImageFormat.Emf) || imageFmt.Equals(System.Drawing.Imaging.ImageFormat.Wmf))
			{
				Rectangle rr = new Rectangle(Point.Empty, m_size);
				//	The only way you can draw a metafile meta to another surface is 
				//	to create a graphics surface for the meta
				System.Drawing.Imaging.Metafile metaMap = getMeta(strm, rr);
				if (metaMap != null)
				{
					Graphics g = null;
					try
					{
						g = Graphics.FromImage(metaMap);
						drawObj(g, rr);
						//	Cleanup
						g.Dispose();
						g = null;
						// Disposing the Graphics before the metafile ends the recording, and
						// disposing the metafile lets its data reach strm before the flush.
						metaMap.Dispose();
						strm.Flush();
					}
					catch (Exception ex)
					{
						// On failure both objects are released, ignoring cleanup errors, and the
						// exception goes to the caller.
						try
						{
							metaMap.Dispose();
						}
						catch { }
						try
						{
							if (g != null)
								g.Dispose();
						}
						catch { }
						throw ex;
					}
				}
			}
			else
			{
				// Non-metafile formats are drawn to a bitmap and encoded with Image.Save.
				using (Image anImage = RenderToImage(drawObj))
				{
					if (anImage != null)
						anImage.Save(strm, imageFmt);
				}
			}
		}

		public void SaveToFile(string fileName, System.Drawing.Imaging.ImageFormat imageFmt, DrawCallback drawObj)
		{
			// File.Create overwrites any existing file, and the using block closes it even if
			// SaveToStream throws.
			using (System.IO.FileStream strm = System.IO.File.Create(fileName))
				SaveToStream(strm, imageFmt, drawObj);
		}

		public void SaveToBytes(ref byte[] p, System.Drawing.Imaging.ImageFormat imageFmt, DrawCallback drawObj)
		{
			// Cleared first, so a zero size leaves p null rather than holding the caller's
			// previous array.
			p = null;
			if (m_size.Width == 0 || m_size.Height == 0)
				return;
			using (System.IO.MemoryStream strm = new System.IO.MemoryStream())
			{
				SaveToStream(strm, imageFmt, drawObj);
				// SaveToStream leaves the position at the end, so it is rewound before reading; a
				// 5000-byte result fills a 5000-byte buffer.
				strm.Seek(0L, System.IO.SeekOrigin.Begin);

				UInt32 cnt = (UInt32)strm.Length;
				byte[] buf = new byte[cnt];
				strm.Read(buf, 0, (int)cnt);
				strm.Close();
				p = buf;
			}
		}
	}
}
