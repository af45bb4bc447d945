/*
 * Declares Win32 clipboard entry points from User32 and the enhanced-metafile clipboard format
 * number. Under the Win32 contract, OpenClipboard must succeed before EmptyClipboard and
 * SetClipboardData, and CloseClipboard follows. After a successful SetClipboardData the system
 * owns the handle.
 */
using System;
using System.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using System.Reflection;
using System.CodeDom;
using System.Security.Permissions;
using System.Security.Cryptography;

using System.Xml.XPath;
using TypeAttributes = System.Reflection.TypeAttributes;

using Encoding = System.Text.Encoding;

namespace C1.Win.C1ChartBase
{
	//------------------------------------------------------------------------------------
	internal class ClipboardNative
	{
		/// <summary>
		/// 14 is the standard Win32 CF_ENHMETAFILE format identifier.
		/// </summary>
		public const int EnhMetafileFormat = 14;

		[System.Runtime.InteropServices.DllImport("User32.dll")]
		public static extern IntPtr SetClipboardData(int ID, IntPtr hMem);
		[System.Runtime.InteropServices.DllImport("User32.dll")]
		public static extern bool OpenClipboard(IntPtr hWndNewOwner);
		[System.Runtime.InteropServices.DllImport("User32.dll")]
		public static extern bool CloseClipboard();
		[System.Runtime.InteropServices.DllImport("User32.dll")]
		public static extern bool EmptyClipboard();
	}
}
