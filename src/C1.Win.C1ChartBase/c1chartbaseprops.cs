/*
 * Base for chart property bags that round-trip themselves through XML text. Save serializes the
 * object with Serializer into a memory stream and returns the text. Load deserializes a string
 * into a new instance of the runtime type and passes it to initChart. Subclasses override
 * adjustSerializer to configure both directions and initChart to apply the loaded bag. The file
 * methods wrap Save(true) and Load(string).
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace C1.Win.C1ChartBase
{
	[System.ComponentModel.Browsable(false)]
	internal class baseChartPropBag
	{
		public baseChartPropBag() { }

		// don't assign to property Data directly from designer
		public string Data 
		{ 
			set
			{
				// The stored text is parsed only when the parameterless Load is called.
				m_data = value;
			} 
		}

		private string m_data = string.Empty;

		public virtual void adjustSerializer(Serializer sz)
		{
		}

		public virtual string Save(bool withFormat)
		{
			MemoryStream s = new MemoryStream();
			Serializer xser = new Serializer();
			if (withFormat)
			{
				xser.Formatting = Formatting.Indented;
				xser.Indentation = 2;
			}
			adjustSerializer(xser);
			String ret = "";
			XmlTextWriter xw;
			xser.Serialize(s, this, null, out xw);
			s.Seek(0, SeekOrigin.Begin);
			StreamReader sr = new StreamReader(s);
			ret = sr.ReadToEnd();
			sr.Close();
			xw.Close();
			return ret;
		}

		public virtual string Save()
		{
			return Save(false);
		}

		public virtual void Load(string s)
		{
			// Null or empty text leaves the object untouched, and initChart is not called.
			if (s == null || s.Length == 0) return;
			MemoryStream ms = new MemoryStream();
			StreamWriter sw = new StreamWriter(ms);
			sw.Write(s);
			sw.Flush();
			ms.Seek(0, SeekOrigin.Begin);
			Serializer xser = new Serializer();
			adjustSerializer(xser);
			// Deserializing to GetType() lets a subclass get back its own bag type.
			baseChartPropBag bag = (baseChartPropBag)xser.Deserialize(ms, this.GetType());
			sw.Close();
			ms.Close();
			initChart(bag);
		}

		public virtual void Load() 
		{
			Load(m_data);
		}

		protected virtual void initChart(baseChartPropBag bag)
		{
		}

		public virtual void LoadFromFile(string filename)
		{	
			StreamReader sr = File.OpenText(filename);
			string ss = sr.ReadToEnd();
			sr.Close();
			Load(ss);
		}

		public virtual void SaveToFile(string filename)
		{
			StreamWriter sw = File.CreateText(filename);
			sw.Write(Save(true));
			sw.Close();
		}
	}
}
