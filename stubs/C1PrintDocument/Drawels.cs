// Plain stand-in for the maker's print-document engine (C1PrintDocument), a separate
// product: the source drawels the chart printer builds (C1PrintChart) and the
// small helpers it uses. Drawels only keep what is set on them; nothing is laid out.
namespace C1.C1PrintDocument.DocEngine.Src
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;

	/// <summary>
	/// Source drawel: an element of a document source tree.
	/// </summary>
	public interface IDrawel
	{
	}

	/// <summary>
	/// Root drawel of a document source tree.
	/// </summary>
	public interface IDrawelRoot : IDrawel
	{
	}

	/// <summary>
	/// Area drawel holding child drawels.
	/// </summary>
	public interface IDrawelArea : IDrawel
	{
		/// <summary>Width, as a length string (e.g. "100%parent").</summary>
		object Width { get; set; }
		/// <summary>Font of the area.</summary>
		Font Font { get; set; }
		/// <summary>How children are stacked.</summary>
		Stacking Stack { get; set; }
		/// <summary>Appends a child drawel.</summary>
		void AppendChild(IDrawel d);
	}

	/// <summary>
	/// Image drawel.
	/// </summary>
	public interface IDrawelImage : IDrawel
	{
		/// <summary>Image shown.</summary>
		Image Image { get; set; }
		/// <summary>Height, as a length string (e.g. "120Px").</summary>
		object Height { get; set; }
		/// <summary>Width, as a length string (e.g. "200Px").</summary>
		object Width { get; set; }
		/// <summary>Alignment of the image in its box.</summary>
		C1DImageAlign ImageAlign { get; set; }
	}

	/// <summary>
	/// Alignment of an image in its box.
	/// </summary>
	public class C1DImageAlign
	{
		/// <summary>Whether the image is fitted into its box.</summary>
		public bool Fit;
		/// <summary>Horizontal alignment.</summary>
		public Names.ImageAlignment AlignHorz = Names.ImageAlignment.left;
		/// <summary>Vertical alignment.</summary>
		public Names.ImageAlignment AlignVert = Names.ImageAlignment.top;
	}

	/// <summary>
	/// Stacking of child drawels, given as a string such as "block,ttb".
	/// </summary>
	public class Stacking
	{
		private readonly string _spec;

		private Stacking(string spec)
		{
			_spec = spec;
		}

		/// <summary>Makes a stacking from its string form.</summary>
		public static explicit operator Stacking(string s)
		{
			return new Stacking(s);
		}
	}

	/// <summary>
	/// Length units and conversion between them.
	/// </summary>
	public class LengthUnit
	{
		/// <summary>Length units.</summary>
		public enum Units
		{
			/// <summary>Millimetres.</summary>
			Mm,
			/// <summary>Screen pixels (96 per inch).</summary>
			Px
		}

		/// <summary>
		/// Converts a length from one unit to another.
		/// </summary>
		public static double Convert(double v, Units from, Units to)
		{
			return v / PerInch(from) * PerInch(to);
		}

		static double PerInch(Units u)
		{
			return u == Units.Mm ? 25.4 : 96.0;
		}
	}

	/// <summary>
	/// Error about a source drawel.
	/// </summary>
	public class SrcDrawelException : Exception
	{
		private readonly IDrawel _drawel;

		/// <summary>Creates the exception.</summary>
		public SrcDrawelException()
		{
		}

		/// <summary>Creates the exception for a drawel.</summary>
		public SrcDrawelException(IDrawel d)
		{
			_drawel = d;
		}
	}

	/// <summary>
	/// Arguments of DrawelOwnerDrawHandler.
	/// </summary>
	public class DrawelOwnerDrawArgs : EventArgs
	{
	}

	/// <summary>Area drawel made by PrintAsmbProxy.</summary>
	internal class DrawelArea : IDrawelArea
	{
		private readonly List<IDrawel> _children = new List<IDrawel>();

		public object Width { get; set; }
		public Font Font { get; set; }
		public Stacking Stack { get; set; }

		public void AppendChild(IDrawel d)
		{
			_children.Add(d);
		}

		/// <summary>Children appended, in order (read by the engine that lays the area out).</summary>
		public IList<IDrawel> Children
		{
			get { return _children; }
		}
	}

	/// <summary>Image drawel made by PrintAsmbProxy.</summary>
	internal class DrawelImage : IDrawelImage
	{
		public Image Image { get; set; }
		public object Height { get; set; }
		public object Width { get; set; }
		public C1DImageAlign ImageAlign { get; set; }
	}
}

namespace C1.C1PrintDocument.DocEngine.Layout
{
}

namespace C1.C1PrintDocument
{
	using System;
	using C1.C1PrintDocument.DocEngine.Src;

	/// <summary>
	/// Makes source drawels by their interface type.
	/// </summary>
	public class PrintAsmbProxy
	{
		/// <summary>
		/// Makes a new drawel of the interface type asked for (IDrawelArea or IDrawelImage).
		/// </summary>
		public static object NewDrawel(Type t)
		{
			if (t == typeof(IDrawelArea))
				return new DrawelArea();
			if (t == typeof(IDrawelImage))
				return new DrawelImage();
			throw new ArgumentException("Unknown drawel type: " + t);
		}
	}
}
