using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace C1.C1PrintDocument.DocEngine.Src
{
	/// <summary>
	/// OutlineInfo is used by <see cref="IOutlineProvider"/> to define entries in the Outline.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class OutlineInfo
	{
		/// <summary>
		/// Level and LevelSerialized share _level, just as Text and TextSerialized share _text.
		/// Only the Serialized pair reaches XML, as attributes "l" and "t".
		/// </summary>
		private int _level = 0;
		private string _text = null;

		/// <summary>
		/// Initializes <see cref="OutlineInfo"/> for default values.
		/// </summary>
		public OutlineInfo()
		{
		}

		/// <summary>
		/// Initializes <see cref="OutlineInfo"/> for a specified hierarchy level and text.
		/// </summary>
		public OutlineInfo(int level, string text)
		{
			// Values are stored without checks, so a negative level and null text are accepted.
			_level = level;
			_text = text;
		}

		/// <summary>
		/// Level.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Level
		{
			get { return _level; }
			set { _level = value; }
		}
		/// <summary>
		/// Level.
		/// </summary>
		[XmlAttribute("l"), DefaultValue(0), EditorBrowsable(EditorBrowsableState.Never)]
		public int LevelSerialized
		{
			// XmlSerializer leaves out the attribute when the level equals the DefaultValue of 0.
			get { return _level; }
			set { _level = value; }
		}
		/// <summary>
		/// Text.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
		/// <summary>
		/// Text.
		/// </summary>
		[XmlAttribute("t"), DefaultValue(""), EditorBrowsable(EditorBrowsableState.Never)]
		public string TextSerialized
		{
			get { return _text; }
			set { _text = value; }
		}
	}
}
