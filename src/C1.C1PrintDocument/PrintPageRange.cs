using System;
using System.Collections;
using System.Drawing.Printing;
using System.Globalization;

using C1.Util;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Used to specify the range of pages to be printed. 
	/// </summary>
	/// <remarks>
	/// If through a constructor a PrinterSettings is provided and PrintRange is set 
	/// to Selection exception is thrown.
	/// <para>Range can be specified in the following formats:
	/// "1,3-8,3-,-3" or "1,3,4,5,6,7,8,9".
	/// </para></remarks>
	public class PrintPageRange
	{
		/// <summary>
		/// Marker stored between page numbers. "from, Dash, to" is an inclusive range and "from,
		/// Dash, Dash" is open at the end. Being int.MinValue, it never raises MaxPage.
		/// </summary>
		public const int Dash = int.MinValue;

		private C1Stack _pages = null;
		private int _maxPage = 0;

		public PrintPageRange(int maxPage)
		{
			_maxPage = maxPage;
		}
		
		/// <summary>
		/// Initializes <see cref="PrintPageRange"/> to a specified range of pages.
		/// </summary>
		/// <remarks>
		/// Range can be specified in the following formats:
		/// "1,3-8,3-,-3" or "1,3,4,5,6,7,8,9".
		/// </remarks>
		public PrintPageRange(string range)
		{
			_pages = new C1Stack();
			foreach (string s in range.Split(new char[]{',', ' '}))
			{
				if (s.Length == 0)
					continue;
				string[] ss = s.Split(new char[]{'-'}, 2);
				if (ss.Length == 2)
				{
					// "-3" has no start, so it is stored as 0, Dash, 3; "3-" is stored as 3, Dash,
					// Dash.
					if (ss[0].Length != 0)
						_pages.Push(int.Parse(ss[0], CultureInfo.InvariantCulture));
					else
						_pages.Push(0);
					_pages.Push(Dash);
					if (ss[1].Length != 0)
						_pages.Push(int.Parse(ss[1], CultureInfo.InvariantCulture));
					else
						_pages.Push(Dash);
				}
				else if (ss.Length == 1)
				{
					if (s[0] == '-')
						_pages.Push(Dash);

					_pages.Push(int.Parse(ss[0], CultureInfo.InvariantCulture));

					if (s[s.Length-1] == '-')
						_pages.Push(Dash);
				}
				else
				{
					_pages.Push(int.Parse(s, CultureInfo.InvariantCulture));
				}
			}
			foreach (int p in _pages)
			{
				_maxPage = Math.Max(_maxPage, p);
			}
		}
		/// <summary>
		/// Initializes <see cref="PrintPageRange"/> to a range of continuous pages
		/// from one number to another inclusive.
		/// </summary>
		/// <param name="from">An ordinal number of a start page to print.</param>
		/// <param name="to">An ordinal number of an end page to print.</param>
		public PrintPageRange(int from, int to)
		{
			_pages = new C1Stack();
			_pages.Push(from);
			_pages.Push(Dash);
			_pages.Push(to);
			_maxPage = to;
		}
		/// <summary>
		/// Initializes <see cref="PrintPageRange"/> to a specified collection of
		/// zero-based page numbers.
		/// </summary>
		/// <param name="pages">A collection of ordinal numbers of pages to print.</param>
		public PrintPageRange(IEnumerable pages)
		{
			_pages = new C1Stack();
			foreach (int p in pages)
			{
				_pages.Push(p);
				_maxPage = Math.Max(_maxPage, p);
			}
}
		/// <summary>
		/// Initializes <see cref="PrintPageRange"/> to a print range specified in 
		/// PrinterSettings.
		/// </summary>
		/// <remarks>
		/// If a provided PrinterSettings has PrintRange equals to Selection exception 
		/// is thrown.
		/// </remarks>
		/// <param name="ps">PrinterSettings of which print range parameter is used.</param>
		public PrintPageRange(PrinterSettings ps)
		{
			if (ps != null)
			{
				_pages = new C1Stack();
				if (ps.PrintRange == System.Drawing.Printing.PrintRange.SomePages)
				{
					_pages.Push(ps.FromPage);
					_pages.Push(Dash);
					_pages.Push(ps.ToPage);
					_maxPage = ps.ToPage;
				}
				else if (ps.PrintRange == System.Drawing.Printing.PrintRange.Selection)
				{
					throw new ArgumentOutOfRangeException("rintPageRange can not be initialized from a PrinterSettings with a selection range");
				}
				else
				{
					// Any other PrintRange, such as AllPages or CurrentPage, takes the printer's
					// whole MinimumPage to MaximumPage span.
					_pages.Push(ps.MinimumPage);
					_pages.Push(Dash);
					_pages.Push(ps.MaximumPage);
					_maxPage = ps.MaximumPage;
				}
			}
		}

		/// <summary>
		/// A null list allows every page; it comes from a null PrinterSettings or from the maxPage
		/// constructor. Walking the list, a plain number either matches exactly or becomes the
		/// start of a possible range, and the number after a single Dash closes that range.
		/// Example: 3, Dash, 8 takes page 5 because 3 &lt;= 5 &lt;= 8.
		/// </summary>
		public bool IsPageInRange(int pageNo)
		{
			if (_pages == null)
			{
				return true;
			}
			
			bool inRangePage = false;
			int lastPage = 0;
			
			for (int n = 0; n < _pages.Length; n++)
			{
				int pRange1 = (int)_pages[n];
				if (pRange1 == pageNo)
				{
					return true;
				}
				if(pRange1 == Dash)
				{
					bool openEnd = n+1 == _pages.Length || (int)_pages[n+1] == Dash;
					if(openEnd && pageNo >= lastPage)
						return true;
					// Skips the second Dash of an open range so it is not read as a new marker.
					if(openEnd)
						n++;
					inRangePage = !openEnd;
					continue;
				}

				if (inRangePage)
				{
					if (pageNo >= lastPage && pageNo <= pRange1)
					{
						return true;
					}
					inRangePage = false;
				}
				else
				{
					lastPage = pRange1;
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the maximum page specified in page ranges.
		/// </summary>
		public int MaxPage
		{
			get { return _maxPage; }

			set { _maxPage = value; }
		}

		public int MinPage
		{
			get
			{ 
				if (_pages == null)
					return 0;
				// An empty list, for example from an empty collection, yields int.MaxValue.
				int res = int.MaxValue;
				foreach (int p in _pages)
				{
					if (p != Dash)
						res = Math.Min(res, p);
				}
				return res;
			}
		}
	}
}
