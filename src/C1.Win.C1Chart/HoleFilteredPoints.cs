/*
 * Splits an array of chart points into runs free of hole values and keeps each run as a
 * ChartPoint[] entry of the list itself. A value counts as a hole when it is NaN, infinite or
 * equal to the configured hole value. Split either compacts the whole array into one run or cuts
 * it at each hole, with AddSegment copying each run; either way, Y holes can instead be kept with
 * Y set to 0. Optional side lists, filled alongside each stored run, hold each kept point's
 * original index and a flag marking zeroed points.
 */
using System;
using System.Collections;

using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	internal class HoleFilteredPoints : System.Collections.ArrayList
	{
		// outlet of holes. done to set user defined missing values.
		internal bool IsHole(double v)
		{
			// NaN never equals itself, so the IsNaN test is needed even when the hole value is
			// NaN.
			return 
				double.IsNaN(v) || 
				double.IsInfinity(v) || 
				v == _hole;
		}
		
		// save indices implementation
		internal bool HasIndexLists
		{
			get
			{
				return _lhPtsInd != null;
			}
			// Setting false drops any indices already saved; setting true starts an empty list
			// that only later Split or AddSegment calls fill.
			set
			{
				if (value == true && _lhPtsInd == null)
				{
					_lhPtsInd = new System.Collections.ArrayList();
				}
				else if (value == false && _lhPtsInd != null)
				{
					_lhPtsInd = null;
				}
			}
		}

		// save symbol/line(false)/objects indeces implementation
		internal bool HasFlagLists
		{
			get
			{
				return _lhSymb != null;
			}
			// Flags are kept only when this is set before Split runs; the constructors that split
			// do so at once, so their runs get no flags.
			set
			{
				if (value == true && _lhSymb == null)
				{
					_lhSymb = new System.Collections.ArrayList();
				}
				else if (value == false && _lhSymb != null)
				{
					_lhSymb = null;
				}
			}
		}

		/// <summary>
		/// Typed, read-only access to stored run k; the IndexerName attribute renames the compiled
		/// indexer from the default Item.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("TrueIndexer")]
		public ChartPoint[] this[int vectorListIndex] 
		{
			get 
			{
				return (ChartPoint[])base[vectorListIndex];
			}
		}

		private double _hole = double.NaN;
		private ChartPoint[] _pts = null;

		private bool _excludeHoles = false;
		private bool _excludeCoincidingPoints = false;
		private bool _convertHolesToCoinciding = false;

		private System.Collections.ArrayList _lhPtsInd = null;
		private System.Collections.ArrayList _lhSymb = null;

		/// <summary>
		/// Does not split; the caller sets options such as ReplaceHoles or HasFlagLists and then
		/// calls Split.
		/// </summary>
		internal HoleFilteredPoints(double hole, ChartPoint[] points)
		{
			_hole = hole;
			_pts = points;
		}

		internal HoleFilteredPoints(double hole, ChartPoint[] points, bool excludeHoles)
		{
			_hole = hole;
			_pts = points;
			_excludeHoles = excludeHoles;
			Split();
		}

		internal HoleFilteredPoints(double hole, ChartPoint[] points, bool excludeHoles, bool saveIndices)
		{
			_hole = hole;
			_pts = points;
			_excludeHoles = excludeHoles;
			if (saveIndices)
			{
				_lhPtsInd = new System.Collections.ArrayList();
			}
			else
			{
				_lhPtsInd = null;
			}
			Split();
		}

		internal int[] GetIndices(ChartPoint[] p)
		{
			// ArrayList.IndexOf compares arrays by reference, so p must be a run taken from this
			// list, and index lists must be on.
			int vectorListIndex = IndexOf(p);

			int[] lInd = (int[])this._lhPtsInd[vectorListIndex];
			return lInd;
		}

		internal int GetIndex(ChartPoint[] p, int i)
		{
			int[] lInd = GetIndices(p);
			return lInd[i];
		}
	
		internal void AddSegment(int start, int end, ChartPoint[] pv)
		{
			// Copies pv[start] up to, but not including, pv[end] into a new run. With
			// ReplaceHoles, Y holes become 0 and are flagged true when flags are kept.
			int vl = end - start;
			ChartPoint[] pvn = (ChartPoint[])System.Array.CreateInstance(typeof(ChartPoint), vl);
			bool[] pvb = null;

			if (this._lhSymb != null)
			{
				pvb = (bool[])System.Array.CreateInstance(typeof(bool), vl);
				pvb.Initialize();
			}


			if (HasIndexLists)
			{
				// pvi records each copied point's position in the source array.
				int[] pvi = (int[])System.Array.CreateInstance(typeof(int), vl);
				for (int j=0; j<vl; j++)
				{
					pvi[j] = start + j;
					pvn[j] = (ChartPoint)pv[start+j];

					if (_convertHolesToCoinciding && IsHole(pvn[j].Y))
					{
						pvn[j].Y = (double)0;
						if (pvb != null)
						{
							pvb[j] = true;
						}
					}
				}

				this._lhPtsInd.Add(pvi);
			}
			else
			{
				for (int j=0; j<vl; j++)
				{
					pvn[j] = (ChartPoint)pv[start+j];
					if (_convertHolesToCoinciding && IsHole(pvn[j].Y))
					{
						pvn[j].Y = (double)0;
						if (pvb != null)
						{
							pvb[j] = true;
						}
					}
				}
			}

			// The run, its index array and its flag array are appended together, so position k in
			// each list describes the same run.
			base.Add(pvn);

			if (pvb != null) 
				this._lhSymb.Add(pvb);
		}

		/// <summary>
		/// Returns null when flags are not kept.
		/// </summary>
		internal bool[] GetFlags(int vectorListIndex)
		{
			if (_lhSymb != null)
			{
				return (bool[])this._lhSymb[vectorListIndex];
			}
			else
				return null;
		}

		/// <summary>
		/// When set, Split compacts into one run and keeps points whose Y is a hole, with their Y
		/// set to 0.
		/// </summary>
		internal bool IgnoreYHoles
		{
			get
			{
				return _excludeCoincidingPoints;
			}
			set
			{
				_excludeCoincidingPoints = value;
			}
		}

		/// <summary>
		/// Only the segmenting path of Split and AddSegment read this.
		/// </summary>
		internal bool ReplaceHoles
		{
			get
			{
				return _convertHolesToCoinciding;
			}
			set
			{
				_convertHolesToCoinciding = value;
			}
		}

		internal bool ExcludeHoles
		{
			get
			{
				return _excludeHoles;
			}
			set
			{
				_excludeHoles = value;
			}
		}

		internal double HoleValue
		{
			get
			{
				return _hole;
			}
			set
			{
				_hole = value;
			}
		}

		/// <summary>
		/// Appends to whatever the list already holds; nothing is cleared first. An empty source
		/// array adds nothing.
		/// </summary>
		internal void Split()
		{
			ChartPoint[] pvv = _pts;
			int l = pvv.Length;
			int start = 0;

			if (l==0)
			{
				return;
			}
			
			// Compacting path: one run with every point whose X is a hole removed. Y holes are
			// removed too unless IgnoreYHoles is set, in which case those points stay with Y set
			// to 0. The first loop only sizes the result.
			if (_excludeHoles || _excludeCoincidingPoints)
			{
				int newSize = l;
				for (int i=0; i<l; i++)
				{
					if (IsHole(pvv[i].X) || (!_excludeCoincidingPoints && IsHole(pvv[i].Y)))
					{
						newSize--;
					}
				}

				int ic = 0;
				ChartPoint[] pvNew = (ChartPoint[])System.Array.CreateInstance(typeof(ChartPoint), newSize);

				bool[] pvb = null;

				if (this._lhSymb != null)
				{
					pvb = (bool[])System.Array.CreateInstance(typeof(bool), newSize);
					pvb.Initialize();
				}

				if (HasIndexLists)
				{
					int[] id = (int[])System.Array.CreateInstance(typeof(int), newSize);
					for (int i=0; i<l; i++)
					{
						if (!IsHole(pvv[i].X))
						{
							if (_excludeCoincidingPoints || !IsHole(pvv[i].Y))
							{
								id[ic] = i;
								pvNew[ic] = (ChartPoint)pvv[i];
								if (_excludeCoincidingPoints && IsHole(pvNew[ic].Y))
								{
									pvNew[ic].Y = (double)0;
									if (pvb != null)
									{
										pvb[ic] = true;
									}
								}

								ic++;
							}
						}
					}
					
					this._lhPtsInd.Add(id);
				}
				else
				{
					for (int i=0; i<l; i++)
					{
						if (!IsHole(pvv[i].X))
						{
							if (_excludeCoincidingPoints || !IsHole(pvv[i].Y))
							{
								pvNew[ic] = (ChartPoint)pvv[i];
								if (_excludeCoincidingPoints && IsHole(pvNew[ic].Y))
								{
									pvNew[ic].Y = (double)0;
									if (pvb != null)
									{
										pvb[ic] = true;
									}
								}

								ic++;
							}
						}
					}
				}

				base.Add(pvNew);
				if (this._lhSymb != null) 
					this._lhSymb.Add(pvb);
			}
			else
			{
				// Segmenting path: each hole closes the current run, and the next run starts after
				// it. Example without ReplaceHoles, Y = 1, NaN, 3, 4, NaN: runs [0] and [2,3] are
				// added, and the trailing hole adds nothing. Leading or repeated holes just move
				// start forward.
				int i;
				for (i=0; i<l; i++)
				{
					if (IsHole(pvv[i].X) || (IsHole(pvv[i].Y) && !_convertHolesToCoinciding))
					{
						if (i <= start)
						{
							start++;
						}
						else
						{
							AddSegment(start, i, pvv);
							start = i+1;
						}
					}
				}

				// Adds the run after the last hole if any points remain.
				if (i > start && start < l)
				{
					AddSegment(start, i, pvv);
				}
			}
		}
	}
}
