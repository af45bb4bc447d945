using System;
using System.Drawing;

namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// baseChartAnnotation class, which describes basic chartAnnotation class for C1Chart( and other C1.* type ) controls
	/// </summary>
	public class baseChartAnnotation
	{
		private int iRot = 0;
		private AnnotationFormatEnum eAnnoFormat = AnnotationFormatEnum.NumericGeneral;
		private string sAnnoFormat = "";
		private string sAnnoDefaultFormatString = "";

		/// <summary>
		/// annotation rotation description method, used to set or to get rotation direction, etc
		/// </summary>
		public int AnnotationRotation
		{
			get { return this.iRot; }
			// C# remainder keeps the sign, so the stored value lies in -359..359. For example,
			// -450 becomes -90, and getAnnoExtents picks its offsets by that sign.
			set { this.iRot = value % 360; }
		}

		/// <summary>
		/// <see cref="AnnotationFormatEnum"/> which describes current annotation format value (date, numeric formats, etc)
		/// </summary>
		public virtual AnnotationFormatEnum AnnoFormat
		{
			get
			{
				return this.eAnnoFormat;
			}
			set
			{
				this.eAnnoFormat = value;
			}
		}

		/// <summary>
		/// <see cref="string"/> which describes custom annotation format string (for example "MM/dd/yy H:mm:ss")
		/// </summary>
		public virtual string AnnoFormatString
		{
			get
			{
				return this.sAnnoFormat;
			}
			set
			{
				this.sAnnoFormat = value;
			}
		}

		/// <summary>
		/// <see cref="string"/> which describes default annotation format string value
		/// </summary>
		public virtual string DefaultAnnoFormatString
		{
			get
			{
				return this.sAnnoDefaultFormatString;
			}
			set
			{
				this.sAnnoDefaultFormatString = value;
			}
		}

		/// <summary>
		/// method which is called to get annotation format value
		/// </summary>
		/// <param name="av">numeric <see cref="double"/> type value which is used in format calculations in order to determine value string</param>
		/// <param name="logbase">simple logarithm value which is used to format result string</param>
		/// <returns>returns formatted string</returns>
		public virtual string getAnnoFormatString(double av, double logbase)
		{
			// A negative logbase skips the logarithmic labels and goes straight to plain
			// formatting of av. A null ret at the end also means plain formatting.
			string ret = null;

			if (logbase >= 0)
			{
				string defaultBase = "e**{0}";
				// Bases of 1 or less are treated as natural logarithms, the same as Math.E.
				bool isE = logbase<=1 || logbase == Math.E;
				bool isAnnoSet = this.eAnnoFormat == AnnotationFormatEnum.NumericManual;
				bool isAnnoStringSet = isAnnoSet && this.sAnnoFormat!=null && this.sAnnoFormat.Length>0;

				// AnnotationFormat.NumericManual
				if (isAnnoSet)
				{
					// Manual mode with AnnoFormatString
					if (isAnnoStringSet)
					{
						// check wether {0} is set for correct 
						if (sAnnoFormat.IndexOf("{0}") >= 0)
						{
							// av must be positive for a usable logarithm. Math.Round rounds halves
							// to even, so a logarithm of 2.5 gives exponent 2.
							int exp = (int)Math.Round(isE ? Math.Log(av) : Math.Log(av, logbase));

							try
							{
								// Format input parameter into resulting string
								ret = string.Format(sAnnoFormat, exp);
							}
							catch
							{
								// try parsing default string
								if (isE)
								{
									// Only natural-log bases get this fallback: the logbase text,
									// then "**" and the exponent. For other bases ret stays null
									// and av is formatted plainly.
									ret = string.Format(logbase.ToString() + defaultBase.Substring(1), exp);
								}
							}
						}
						else
						{
							// A manual string without {0} turns off the "e**" label, so av is
							// later formatted with that string as an ordinary .NET format.
							defaultBase = null;
						}
					}
				}

				// calculate result string
				if (isE && ret == null && defaultBase != null)
				{
					int exp = (int)System.Math.Round(System.Math.Log(av));

					ret = string.Format(defaultBase, exp);
				}
				else
					if (!isAnnoStringSet && logbase != System.Math.Round(logbase) && ret == null)
					{
						int exp = (int)System.Math.Round(System.Math.Log(av, logbase));

						ret = string.Format("{0}**{1}", logbase, exp);
					}

			}

			if (ret == null)
			{
				ret = getAnnoFormatString(av);
			}

			return ret;

		}

		/// <summary>
		/// method which is called to get annotation format value in string format
		/// </summary>
		/// <param name="av">numeric <see cref="float"/> type value which is used in format calculations in order to determine value string</param>
		/// <returns>returns formatted string</returns>
		public virtual string getAnnoFormatString(float av)
		{
			return getAnnoFormatString((double)av);
		}


		/// <summary>
		/// method which is called to get annotation format value in string format
		/// </summary>
		/// <param name="av">numeric <see cref="double"/> type value which is used in format calculations in order to determine value string</param>
		/// <returns>returns formatted string</returns>
		public virtual string getAnnoFormatString(double av)
		{
			// This is a local copy, so the hexadecimal reroute below never changes the stored
			// AnnoFormat.
			AnnotationFormatEnum format = this.eAnnoFormat;
			string f = "g";
			switch (format)
			{
				case AnnotationFormatEnum.NumericManual:
				case AnnotationFormatEnum.DateManual:
					// DateManual shares the manual string. When both strings are empty, the
					// general "g" format stays.
					if (this.sAnnoFormat != null && this.sAnnoFormat.Length > 0)
					{
						f = this.sAnnoFormat;
					}
					else if (this.sAnnoDefaultFormatString.Length > 0)
					{
						f = this.sAnnoDefaultFormatString;
					}
					break;
				case AnnotationFormatEnum.NumericCurrency:
					f = "c";
					break;
				case AnnotationFormatEnum.NumericGeneral:
					f = "g";
					break;
				case AnnotationFormatEnum.NumericExponential:
					f = "e";
					break;
				case AnnotationFormatEnum.NumericPercentage:
					f = "p";
					break;
				// "r" and "g" also appear for dates; the second switch decides whether f formats a
				// number or a DateTime.
				case AnnotationFormatEnum.NumericRoundtrip:
					f = "r";
					break;
				case AnnotationFormatEnum.NumericHexadecimal:
					f = "x";
					break;
				case AnnotationFormatEnum.DateShort:
					f = "d";
					break;
				case AnnotationFormatEnum.DateLong:
					f = "D";
					break;
				case AnnotationFormatEnum.DateFullShortTime:
					f = "f";
					break;
				case AnnotationFormatEnum.DateFull:
					f = "F";
					break;
				case AnnotationFormatEnum.DateGeneralShortTime:
					f = "g";
					break;
				case AnnotationFormatEnum.DateGeneral:
					f = "G";
					break;
				case AnnotationFormatEnum.DateMonth:
					f = "m";
					break;
				case AnnotationFormatEnum.DateRFC1123:
					f = "r";
					break;
				case AnnotationFormatEnum.DateSortable:
					f = "s";
					break;
				case AnnotationFormatEnum.DateShortTime:
					f = "t";
					break;
				case AnnotationFormatEnum.DateLongTime:
					f = "T";
					break;
				case AnnotationFormatEnum.DateUniversalSortable:
					f = "u";
					break;
				case AnnotationFormatEnum.DateUniversal:
					f = "U";
					break;
				case AnnotationFormatEnum.DateYear:
					f = "y";
					break;
			}

			// A manual format starting with x or X is hexadecimal, which a double cannot format,
			// so it takes the long path below.
			if (format == AnnotationFormatEnum.NumericManual && "xX".IndexOf(f.Substring(0, 1)) >= 0)
				format = AnnotationFormatEnum.NumericHexadecimal;

			switch (format)
			{
				case AnnotationFormatEnum.NumericManual:
				case AnnotationFormatEnum.NumericCurrency:
				case AnnotationFormatEnum.NumericGeneral:
				case AnnotationFormatEnum.NumericExponential:
				case AnnotationFormatEnum.NumericPercentage:
				case AnnotationFormatEnum.NumericRoundtrip:
					try
					{
						// An invalid custom format throws FormatException, and the label falls
						// back to the default ToString.
						f = av.ToString(f);
					}
					catch (System.Exception)
					{
						f = av.ToString();
					}
					break;

				case AnnotationFormatEnum.NumericHexadecimal:
					// The cast truncates toward zero, so 255.9 with format "x" prints "ff".
					long iav = (long)av;
					try
					{
						f = iav.ToString(f);
					}
					catch (System.Exception)
					{
						f = av.ToString();
					}
					break;

				case AnnotationFormatEnum.DateManual:
				case AnnotationFormatEnum.DateShort:
				case AnnotationFormatEnum.DateLong:
				case AnnotationFormatEnum.DateFullShortTime:
				case AnnotationFormatEnum.DateFull:
				case AnnotationFormatEnum.DateGeneralShortTime:
				case AnnotationFormatEnum.DateGeneral:
				case AnnotationFormatEnum.DateMonth:
				case AnnotationFormatEnum.DateRFC1123:
				case AnnotationFormatEnum.DateSortable:
				case AnnotationFormatEnum.DateShortTime:
				case AnnotationFormatEnum.DateLongTime:
				case AnnotationFormatEnum.DateUniversalSortable:
				case AnnotationFormatEnum.DateUniversal:
				case AnnotationFormatEnum.DateYear:
					try
					{
						// av is an OLE Automation date: whole days, with the time of day as the
						// fraction. Values FromOADate rejects show the localized InvalidDate text.
						f = DateTime.FromOADate(av).ToString(f);
					}
					catch (System.Exception)
					{
						f = C1.Util.Localization.LocalizationStrings.DI("InvalidDate");
					}
					break;
			} // switch

			return f;
		}

		/// <summary>
		/// structure used to describe rotated rectangle
		/// </summary>
		public struct baseAnnoTextRectData
		{
			/// <summary>
			/// defines if current annotation belongs to axis start or to axis end
			/// </summary>
			public bool atStart;
			/// <summary>
			/// defines current rotated point
			/// </summary>
			public PointF pfRot;
			/// <summary>
			/// defines current not rotated value rectangle
			/// </summary>
			public System.Drawing.RectangleF TextRect;
			/// <summary>
			/// defines transform matrix
			/// </summary>
			public System.Drawing.Drawing2D.Matrix Transform;
			/// <summary>
			/// simple <see cref="baseAnnoTextRectData"/> class constructor
			/// </summary>
			/// <param name="atStart">defines if current annotation belongs to axis start or to axis end</param>
			/// <param name="pfRot">defines current rotated point</param>
			/// <param name="rf">defines current not rotated value rectangle</param>
			public baseAnnoTextRectData(bool atStart, PointF pfRot, RectangleF rf)
			{
				this.atStart = atStart;
				this.pfRot = pfRot;
				this.TextRect = rf;
				// Matrix is a reference type, so copies of this struct share one Transform, and
				// Dispose on any copy disposes it for all. A default-constructed value has a null
				// Transform.
				Transform = new System.Drawing.Drawing2D.Matrix();
			}

			/// <summary>
			/// dispose method of the official dispose pattern for .Net application
			/// </summary>
			/// <exception cref="Exception"></exception>
			public void Dispose()
			{
				// dispose current class clean resources
				if (this.Transform != null)
				{
					this.Transform.Dispose();
				}
			}

		}

		/// <summary>
		/// method which is called to determine and describe rotated rectangle (with rotation set to AnnotationRotation)
		/// </summary>
		/// <param name="atd">defined base <see cref="baseAnnoTextRectData"/> type structure</param>
		/// <returns>return rotated <see cref="System.Drawing.RectangleF"/></returns>
		public System.Drawing.RectangleF getAnnoExtents(baseAnnoTextRectData atd)
		{
			// Only elements 0 and 1 are read, which for a pure rotation are the cosine and sine of
			// the angle; translation is ignored.
			float[] m = atd.Transform.Elements;
			SizeF sz = atd.TextRect.Size;
			float dx0 = sz.Width * m[0];
			float dx1 = sz.Width * m[1];
			float dy0 = sz.Height * m[0];
			float dy1 = sz.Height * m[1];

			// This is the bounding box of the rotated text. A 100x20 rectangle at 90 degrees (cos
			// 0, sin 1) gives 20 wide by 100 high; at 0 degrees it stays 100x20.
			System.Drawing.RectangleF rc = new System.Drawing.RectangleF(atd.pfRot.X, atd.pfRot.Y,
				System.Math.Abs(dx0) + System.Math.Abs(dy1),
				System.Math.Abs(dx1) + System.Math.Abs(dy0));
			// The shift from pfRot depends on which axis end the label belongs to and on the sign
			// of the rotation.
			if (atd.atStart)
			{
				if (iRot >= 0)
				{
					rc.X -= dy1 / 2.0f; rc.Y -= dy0 / 2.0f;
				}
				else
				{
					rc.X += dy1 / 2.0f; rc.Y += dx1 - dy0 / 2.0f;
				}
			}
			else
			{
				if (iRot >= 0)
				{
					rc.X -= dx0 + dy1 / 2.0f; rc.Y -= dx1 + dy0 / 2.0f;
				}
				else
				{
					rc.X -= dx0 - dy1 / 2.0f; rc.Y += dy0 / 2.0f;
				}
			}

			return rc;
		}
	}
}
