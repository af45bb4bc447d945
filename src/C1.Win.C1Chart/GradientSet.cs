/*
 * Temporarily darkens or lightens a chart brush for 3D faces, then puts its colors back. The
 * constructor saves the colors of a SolidBrush or LinearGradientBrush. GetShadedBrush writes
 * scaled copies of those saved colors into the same brush, and Restore must be called afterwards
 * to write the originals back.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Shades the colors of a brush and restores them afterwards.
	/// </summary>
	internal class ShadedBrush
	{
		private Brush m_brush = null; 

		#region helper functions

		private Color ShadeColor(Color clrColor, float SHadePcnt)
		{
			// Scales R, G and B by the factor, truncates, and clamps to 0..255, keeping alpha: R
			// 200 times 1.3 gives 260, clamped to 255; times 0.7 it gives 140.
			return Color.FromArgb(clrColor.A, 
				CheckRange((int) (clrColor.R * SHadePcnt), 0, 255),
				CheckRange((int) (clrColor.G * SHadePcnt), 0, 255),
				CheckRange((int) (clrColor.B * SHadePcnt), 0, 255));
		}

		private int CheckRange(int val, int lBound, int uBound)
		{
			if (val < lBound) return lBound; 
			if (val > uBound) return uBound;
			return val;
		}

		#endregion

		/// <summary>
		/// Gets the brush object.
		/// </summary>
		public Brush ResultBrush {get{return m_brush;}}

		/// <summary>
		/// Saved color to restore them.
		/// </summary>
		private Color[]			solidColors = null;

		public ShadedBrush(Brush brush)
		{
			m_brush = brush;
			if (m_brush is SolidBrush)
			{
				SolidBrush solidbrush = (SolidBrush)brush;
				solidColors = new Color[1] { solidbrush.Color };
			}
			else if (m_brush is LinearGradientBrush)
			{
				LinearGradientBrush lgBrush	= (LinearGradientBrush) m_brush;

				// clone them as we write the same color array back
				solidColors	= (Color[]) lgBrush.LinearColors.Clone();
			}
		}

        public void Restore()
		{
			// Only SolidBrush and LinearGradientBrush are altered by shading, so other brush types
			// need nothing here.
			if (m_brush is SolidBrush)
			{
				SolidBrush		solidbrush = (SolidBrush)m_brush;
				solidbrush.Color = solidColors[0];
				return;
			}

			if (m_brush is LinearGradientBrush)
			{
				LinearGradientBrush lgBrush	= (LinearGradientBrush) m_brush;
				
				lgBrush.LinearColors = solidColors;
				return;
			}
		}

		/// <summary>
		/// Shades colors about the fixed rate _shading
		/// </summary>
		/// <returns></returns>
		public Brush GetShadedBrush(float _shading) 
		{
			// A HatchBrush is left unchanged; each call returns a new brush, which the caller must
			// dispose.
			if (m_brush is HatchBrush) 
			{
				HatchBrush		sBrush = (HatchBrush)m_brush;
				Brush			tmpBrush = new HatchBrush(sBrush.HatchStyle,
					ShadeColor(sBrush.ForegroundColor, _shading),
					ShadeColor(sBrush.BackgroundColor, _shading));
				return tmpBrush;
			}

			if (m_brush is SolidBrush)
			{
				SolidBrush		sBrush = (SolidBrush)m_brush;
				// Shading starts from the saved colors, so repeated calls do not compound; brushes
				// of other types are returned unchanged.
				sBrush.Color = ShadeColor(solidColors[0], _shading);
			}
			else if (m_brush is LinearGradientBrush)
			{
				LinearGradientBrush		lgBrush = (LinearGradientBrush)m_brush;
				Color[] colors = lgBrush.LinearColors;
				for (int i = 0; i < colors.Length; ++i)
					colors[i] = ShadeColor(solidColors[i], _shading);
				lgBrush.LinearColors = colors;
			}

			return m_brush;
		}
	}
}
