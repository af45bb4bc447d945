using System;
using System.Drawing;

namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// class which describes all other border classes which could called by <see cref="Create(C1.Util.Styles.Borders.BorderStyleEnum,System.Drawing.Color,int)"/> method
	/// </summary>
	public class AnyBorder
	{
		/// <summary>
		/// static method which create border (by given style) and fill it with given color and thickness 
		/// </summary>
		/// <param name="style">border <see cref="BorderStyleEnum"/> for current border value</param>
		/// <param name="color">border <see cref="System.Drawing.Color"/> value; if style parameter is <see cref="BorderStyleEnum.Empty"/> then color value does not matter</param>
		/// <param name="thickness">border side <see cref="Thickness"/> value in pixels</param>
		/// <returns>returns filled <see cref="Border"/> type class</returns>
		public static Border Create(BorderStyleEnum style, System.Drawing.Color color, int thickness)
		{
			// NotSet and None share a branch, and Empty, Solid and unlisted styles each have their
			// own; every branch passes color and thickness straight to the border's constructor.
			switch (style)
			{
				// NotSet is not kept: it yields a border whose style is None, the same as an
				// explicit None.
				case BorderStyleEnum.NotSet:
				case BorderStyleEnum.None:
					return new Border(BorderStyleEnum.None, color, thickness);

				case BorderStyleEnum.Empty:
					return new BorderEmpty(color, thickness);

				case BorderStyleEnum.Solid:
					// Solid and the default branch build the same plain Border.
					return new Border(color, thickness);

				case BorderStyleEnum.Raised:
					return new BorderRaised(color, thickness);

				case BorderStyleEnum.Inset:
					return new BorderInset(color, thickness);

				case BorderStyleEnum.RaisedBevel:
					return new BorderRaisedBevel(color, thickness);

				case BorderStyleEnum.InsetBevel:
					return new BorderInsetBevel(color, thickness);

				case BorderStyleEnum.Groove:
					return new BorderGroove(color, thickness);

				case BorderStyleEnum.Fillet:
					return new BorderFillet(color, thickness);

				case BorderStyleEnum.Double:
					return new BorderDouble(color, thickness);

				case BorderStyleEnum.Dashed:
					return new BorderDashed(color, thickness);

				// Any enum value without its own case falls back to a solid border rather than
				// throwing.
				default:
					return new Border(color, thickness);

			}
		}

		/// <summary>
		/// static method which is called to convert old <see cref="Border"/> type style value to new <see cref="C1.Util.Styles.Borders.BorderStyleEnum"/> type value
		/// </summary>
		/// <param name="bs">new <see cref="BorderStyleEnum"/></param>
		/// <param name="oldBorder">old <see cref="BorderStyleEnum"/> type value</param>
		/// <returns>returns newly created <see cref="Border"/> type class which is filled with correct values</returns>
		/// <remarks>This method is used when old chart which contains ALREADY set border styles to load so border could work as before loading new chart</remarks>
		public static Border NewStyleFromOldStyle(BorderStyleEnum bs, Border oldBorder)
		{
			// Only color and thickness go through Create; the four corner radii are then copied by
			// hand. Other settings of oldBorder are not carried over. A null oldBorder throws
			// NullReferenceException here.
			Border ret = Create(bs, oldBorder.Color, oldBorder.Thickness);
			ret.TopLeftRadius = oldBorder.TopLeftRadius;
			ret.TopRightRadius = oldBorder.TopRightRadius;
			ret.BottomRightRadius = oldBorder.BottomRightRadius;
			ret.BottomLeftRadius = oldBorder.BottomLeftRadius;
			return ret;
		}

		/// <summary>
		/// static method which create border (by given style) and fill it with given color, thickness and border corners rounding
		/// </summary>
		/// <param name="style"><see cref="BorderStyleEnum"/> for current border value</param>
		/// <param name="color"> <see cref="System.Drawing.Color"/> value; if style parameter is <see cref="BorderStyleEnum.Empty"/> then color value does not matter</param>
		/// <param name="thickness">border side <see cref="Thickness"/> value in pixels</param>
		/// <param name="rad0">corner rounding for left top corder in pixels</param>
		/// <param name="rad1">corner rounding for right top corder in pixels</param>
		/// <param name="rad2">corner rounding for right bottom corder in pixels</param>
		/// <param name="rad3">corner rounding for left bottom corder in pixels</param>
		/// <returns>returns filled <see cref="Border"/> type class</returns>
		public static Border Create(BorderStyleEnum style, System.Drawing.Color color, int thickness, int rad0, int rad1, int rad2, int rad3)
		{
			// Radii are applied after construction because the three-argument Create takes none.
			// rad0 to rad3 run clockwise from the top-left corner.
			Border ret = Create(style, color, thickness);
			ret.TopLeftRadius = rad0;
			ret.TopRightRadius = rad1;
			ret.BottomRightRadius = rad2;
			ret.BottomLeftRadius = rad3;

			return ret;
		}


	}
}
