/*
 * Draws visual-style scroll bar parts (arrow buttons, thumb, track, half arrows and size box) on a
 * control through the native UxTheme API. Whether themes are in use is detected in the static
 * constructor and cached for ThemesEnabled. Each instance lazily opens one theme handle for the
 * SCROLLBAR class on its owner control and reuses it until FreeThemeHandles or Dispose closes it.
 * Every Draw method takes an HDC from the Graphics into the shared dc field, then passes a part
 * and state id to DrawThemeRect. DrawThemeRect clips to the control and paints through
 * DrawThemeBackgroundClipped, and the Draw method then releases the HDC.
 */
namespace C1.Win.XpThemes
{
	using System;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Security;
	
	/// <summary>
	/// Skips the runtime's unmanaged-code permission stack walk on the native calls declared below.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	internal class ThemeScrollBarPainter : IDisposable
	{
		/// <summary>A <see cref='System.Boolean'/> representing whether themes are enabled on the current operating
		/// system.</summary>
		private static bool IsAppThemedValue;

		/// <summary>
		/// Each entry point is bound by its exact name; the Draw methods below ignore the return
		/// values of the drawing calls.
		/// </summary>
		[DllImport("UxTheme.dll", EntryPoint="IsThemeActive", ExactSpelling=true, CharSet=CharSet.Unicode)]
		private static extern bool IsThemeActive();

		[DllImport("UxTheme.dll", EntryPoint="IsAppThemed", ExactSpelling=true, CharSet=CharSet.Unicode)]
		private static extern bool IsAppThemed();

		[DllImport("UxTheme.dll", EntryPoint="OpenThemeData", ExactSpelling=true, CharSet=CharSet.Unicode)]
		private static extern IntPtr OpenThemeData(IntPtr hWnd, String classes);

		[DllImport("UxTheme.dll", EntryPoint="CloseThemeData", ExactSpelling=true, CharSet=CharSet.Unicode)]
		private static extern IntPtr CloseThemeData(IntPtr hWnd);

		[DllImport("UxTheme.dll", EntryPoint="DrawThemeBackground", ExactSpelling=true, CharSet=CharSet.Unicode)]
		private static extern IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr dc, int iPartId, int iStateId, ref NativeRect pRect, ref NativeRect pClipRect);

		[DllImport("UxTheme.dll", EntryPoint="DrawThemeParentBackground", ExactSpelling=true, CharSet=CharSet.Unicode)]
		private static extern IntPtr DrawThemeParentBackground(IntPtr hWnd, IntPtr dc, ref NativeRect pRect);

		[DllImport("UxTheme.dll", EntryPoint="IsThemeBackgroundPartiallyTransparent", ExactSpelling=true, CharSet=CharSet.Unicode)]
		private static extern bool IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, int iPartId, int iStateId);

		[DllImport("UxTheme.dll", EntryPoint="GetThemeAppProperties", ExactSpelling=true, CharSet=CharSet.Unicode)]
		private static extern int GetThemeAppProperties();

		/// <summary>Returns whether themes are enabled on the current operating system.
		/// [Windows XP only.]</summary>
		/// <value><see langword="true"/> if themes are enabled; otherwise,
		/// <see langword="false"/>.</value>
		public static bool ThemesEnabled
		{
			// Returns the value cached by the last DetectThemes call without querying the system
			// again.
			get{return IsAppThemedValue;}
		}

		/// <summary>Detect thether themes are active on the operating system.</summary>
		public static void DetectThemes()
		{
			// On OS versions at or below 5.1 the result is false, and UxTheme.dll is not called at
			// all.
			if(Environment.OSVersion.Version <= new Version(5,1))
			{
				IsAppThemedValue = false;
			}
			else if(IsThemeActive() && IsAppThemed() && (GetThemeAppProperties() & 2) > 0)
			{
				// True requires an active theme, a themed application and the 2 bit set in
				// GetThemeAppProperties; the && chain stops at the first false.
				IsAppThemedValue = true;
			}
			else
			{
				IsAppThemedValue = false;
			}
		}

		static ThemeScrollBarPainter()
		{
            IsAppThemedValue = false;
			// Runs once before the type is first used, so ThemesEnabled is meaningful without an
			// explicit DetectThemes call.
			DetectThemes();
        }

		protected Control ownerControl = null;
		/// <summary>
		/// Shared between each Draw method and DrawThemeBackgroundClipped; it holds a live HDC only
		/// between GetHdc and ReleaseHdc within one Draw call.
		/// </summary>
		IntPtr dc = IntPtr.Zero;
		/// <summary>
		/// Opened by the first Draw call and kept for later ones; zero means not open or failed to
		/// open, so the next Draw call retries.
		/// </summary>
		IntPtr theme = IntPtr.Zero;
		
		internal ThemeScrollBarPainter(Control control)
		{
			this.ownerControl = control;
		}

		/// <summary>Disposes the instance.</summary>
		public void Dispose()
		{
			// Releases only the theme handle; a second call is harmless because FreeThemeHandles
			// checks for zero, and a later draw reopens the handle.
			FreeThemeHandles();
		}

		internal virtual void FreeThemeHandles()
		{
			if (theme != IntPtr.Zero)
			{
                CloseThemeData(theme);
				// Zeroing prevents a second CloseThemeData on the same handle and lets the next
				// Draw call reopen it.
				theme = IntPtr.Zero;
			}
		}

        /// <summary>
        /// Laid out as left, top, right, bottom to match the native RECT that is passed by ref, so
        /// the field order must stay.
        /// </summary>
        internal struct NativeRect
        {
            internal NativeRect(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }

            internal NativeRect(Rectangle r)
            {
                left = r.Left;
                top = r.Top;
                // Right and bottom are exclusive edges: Rectangle(10,20,30,40) becomes
                // 10,20,40,60.
                right = r.Left + r.Width;
                bottom = r.Top + r.Height;
            }
            internal int left;
            internal int top;
            internal int right;
            internal int bottom;
        }

		internal void DrawArrowButton(Graphics g, Rectangle r, Orientation orientation, ThemePart state, bool bigStyle)
		{
			// The HDC is taken before the theme check, so it is released even when OpenThemeData
			// fails; the Graphics must not draw until ReleaseHdc.
			dc = g.GetHdc();
			if (theme == IntPtr.Zero)
			{
				theme = OpenThemeData(ownerControl.Handle, "SCROLLBAR");
			}
			if (theme != IntPtr.Zero)
			{
                // Starts from the enum value, with Variant2, Variant3 and Variant4 forced to 2, 3
                // and 4. Horizontal adds 8 and bigStyle adds 4, so Variant2, horizontal and big
                // gives state 14, drawn as part 1.
                int id = (int) state;
                if (state == ThemePart.Variant4)
                {
                    id = 4;
                }
                else if (state == ThemePart.Variant3)
                {
                    id = 3;
                }
                else if (state == ThemePart.Variant2)
                {
                    id = 2;
                }
				if (orientation == Orientation.Horizontal)
				{
					id += 8;
				}
				if (bigStyle)
				{
					id += 4;
				}
				DrawThemeRect(theme, 1, id, r);
			}
			g.ReleaseHdc(dc);
		}

        internal void DrawThumbBox(Graphics g, Rectangle r, Orientation orientation, ThemePart state)
        {
            int width = r.Width;
            int height = r.Height;
            // Thumbs under 12 pixels in either dimension are skipped entirely and no HDC is taken,
            // e.g. a 10x40 thumb draws nothing.
            if (Math.Min(width, height) >= 12)
            {
                dc = g.GetHdc();
                if (theme == IntPtr.Zero)
                {
                    theme = OpenThemeData(ownerControl.Handle, "SCROLLBAR");
                }
                if (theme != IntPtr.Zero)
                {
                    // Part 8 for horizontal and 9 for vertical, with the ThemePart value passed
                    // straight through as the state.
                    int id = 8;
                    if (orientation == Orientation.Vertical)
                    {
                        id = 9;
                    }
                    DrawThemeRect(theme, id, (int) state, r);
                }
                g.ReleaseHdc(dc);
            }
        }

         internal void DrawTrackBox(Graphics g, Rectangle r, Orientation orientation, ThemePart state)
        {
            dc = g.GetHdc();
            if (theme == IntPtr.Zero)
            {
                theme = OpenThemeData(ownerControl.Handle, "SCROLLBAR");
            }
            if (theme != IntPtr.Zero)
            {
                // Part 2 for horizontal and 3 for vertical, with the ThemePart value as the state.
                int id = 2;
                if (orientation == Orientation.Vertical)
                {
                    id = 3;
                }
                DrawThemeRect(theme, id, (int) state, r);
            }
            g.ReleaseHdc(dc);
        }

        internal void DrawHalfArrow(Graphics g, Rectangle r, Orientation orientation, ThemePart state, bool upper)
        {
            dc = g.GetHdc();
            if (theme == IntPtr.Zero)
            {
                theme = OpenThemeData(ownerControl.Handle, "SCROLLBAR");
            }
            if (theme != IntPtr.Zero)
            {
                // Parts 4 and 5 for horizontal, 6 and 7 for vertical; upper selects the higher one
                // of each pair.
                int id = 4;
                if (orientation == Orientation.Vertical)
                {
                    id = 6; 
                }
                if (upper)
                {
                    id++;
                }
                DrawThemeRect(theme, id, (int) state, r);
            }
            g.ReleaseHdc(dc);
        }

        internal void DrawSizeBox(Graphics g, Rectangle r, bool leftToRight)
        {
            dc = g.GetHdc();
            if (theme == IntPtr.Zero)
            {
                theme = OpenThemeData(ownerControl.Handle, "SCROLLBAR");
            }
            if (theme != IntPtr.Zero)
            {
                // Part 10, with state 1 for left-to-right layout and 2 otherwise.
                int state = 1;
                if (!leftToRight)
                {
                    state = 2;
                }
                DrawThemeRect(theme, 10, state, r);
            }
            g.ReleaseHdc(dc);
        }

        internal void DrawThemeRect(IntPtr hTheme, int part, int state, Rectangle pRect)
        {
            // Clips to the owner control's area measured from the origin, so anything outside the
            // control is not painted.
            DrawThemeBackgroundClipped(hTheme, part, state, pRect, new Rectangle(new Point(0,0), ownerControl.Size));
        }

		/// <summary>
		/// Paints into the dc field, so it must be called only while a Draw method holds the HDC.
		/// </summary>
		internal void DrawThemeBackgroundClipped(IntPtr hTheme, int part, int state, Rectangle pRect, Rectangle pClipRect)
		{
            NativeRect rect = new NativeRect(pRect);
            NativeRect rect1 = new NativeRect(pClipRect);
            // For partially transparent parts the parent's background is painted first, so
            // see-through pixels show the parent instead of whatever was there before.
            if (IsThemeBackgroundPartiallyTransparent(hTheme, part, state))
            {
                DrawThemeParentBackground(ownerControl.Handle, dc, ref rect);
            }
			DrawThemeBackground(hTheme, dc, part, state, ref rect, ref rect1);
		}

	}
}
