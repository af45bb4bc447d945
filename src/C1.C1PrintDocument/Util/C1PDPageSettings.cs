/*
 * Wraps a PageSettings so it can be stored as one string through a type converter. StringFromObj
 * writes color, landscape, margins and paper size as name:value pairs joined by semicolons. The
 * paper name is Base64-encoded from UTF-16 bytes, so its own punctuation cannot break the split.
 * ObjFromString reverses this into a new PageSettings, and both directions return null instead of
 * throwing when conversion fails.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace C1.C1PrintDocument.Util
{
	/// <summary>
	/// Provides serialization for .net PageSettigns class.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced), TypeConverter(typeof(C1DPageSettings.TypeConverter))]
	public sealed class C1DPageSettings
	{
		/// <summary>
		/// Stays null after the parameterless constructor, in which case StringFromObj fails inside
		/// its try and returns null.
		/// </summary>
		private PageSettings _pageSettings;
		/// <summary>
		/// Creates an instance of <see cref="C1DPageSettings"/> with default PageSettings values.
		/// </summary>
		public C1DPageSettings()
		{}
		/// <summary>
        /// Creates an instance of <see cref="C1DPageSettings"/> using a specified <see cref="PageSettings"/> object.
		/// </summary>
        /// <param name="ps">A <see cref="PageSettings"/> object based on which <see cref="C1DPageSettings"/> is created.</param>
		public C1DPageSettings(PageSettings ps)
		{
			_pageSettings = ps;
		}

		/// <summary>
		/// Gets <see cref="PageSettings"/> kept in this instance.
		/// </summary>
		public PageSettings PageSettings
		{
			get { return _pageSettings; }
		}

		#region The following code is used to provide custom serialization
		public class TypeConverter : TypeConverterBase
		{
			static char[]
				s_delims = new char[2] { ';', ':' },
				s_comma = new char[1] { ',' };
			protected override object ObjFromString(string str)
			{
				try
				{
					PageSettings ps = new PageSettings();
					// "color:True;landscape;margins;papersize"
					string[] ss = str.Split(s_delims);	// ["color", "True", "landscape", "False", "margins", "0,30,0,30", "papersize", "0,0,..."}
					string property = string.Empty;
					foreach(string s in ss)
					{
						// An empty pending name means this token is a name; otherwise it is that
						// name's value, and the name is reset so the tokens alternate. Values of
						// unknown names are skipped.
						if (property.Length == 0)
							property = s;
						else
						{
							// An empty value, as in "color:;landscape:True", makes the whole
							// conversion return null.
							if (s.Length == 0)
								return null;
							string p = property;
							property = string.Empty;
							if (p == "color")
								ps.Color = bool.Parse(s);
							else if(p == "landscape")
								ps.Landscape = bool.Parse(s);
							else if(p == "margins")
							{
								string[] mm = s.Split(s_comma);
								// Margins apply only with exactly four parts in left, top, right,
								// bottom order; other counts keep the defaults.
								if (mm.Length == 4)
								{
									try
									{
										int left = int.Parse(mm[0]);
										int top = int.Parse(mm[1]);
										int right = int.Parse(mm[2]);
										int bottom = int.Parse(mm[3]);
										// All four values are parsed before any is assigned, so a
										// bad fourth number leaves every margin unchanged.
										ps.Margins.Left = left;
										ps.Margins.Top = top;
										ps.Margins.Right = right;
										ps.Margins.Bottom = bottom;
									}catch (Exception)
									{}
								}
							} 
							else if (p == "papersize")
							{
								string[] ff = s.Split(s_comma);
								// Needs width, height and the Base64 name; the Base64 alphabet has
								// no comma, so the name never adds parts.
								if (ff.Length == 3)
								{
									try
									{
										int width = int.Parse(ff[0]);
										int height = int.Parse(ff[1]);
										System.Text.UnicodeEncoding uenc = new System.Text.UnicodeEncoding();
										string name = uenc.GetString(System.Convert.FromBase64String(ff[2]));
										ps.PaperSize = new PaperSize(name, width, height);
									}
									catch
									{}
								}
							}
						}
					}
					return new C1DPageSettings(ps);
				}
				catch
				{
					// Reached when bool.Parse rejects a color or landscape value.
					return null;
				}
			}
			protected override string StringFromObj(object o)
			{
				try
				{
					System.Text.UnicodeEncoding uenc = new System.Text.UnicodeEncoding();
					PageSettings ps = ((C1DPageSettings)o).PageSettings;
					// Produces e.g.
					// "color:True;landscape:False;margins:50,60,50,60;papersize:850,1100,"
					// followed by the encoded paper name.
					return "color:" + ps.Color +
						";landscape:" + ps.Landscape +
						";margins:" + ps.Margins.Left + "," + ps.Margins.Top + "," + ps.Margins.Right + "," + ps.Margins.Bottom +
						";papersize:" + ps.PaperSize.Width + "," + ps.PaperSize.Height + "," + System.Convert.ToBase64String(uenc.GetBytes(ps.PaperSize.PaperName));
				}
				catch
				{
					return null;
				}
			}
		}
		#endregion
	}
}
