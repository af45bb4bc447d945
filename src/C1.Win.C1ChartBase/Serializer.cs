using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// A custom XML serializer that will serialize/deserialize any .NET type to/from XML
	/// without requiring the same amount of attributes as XmlSerializer. This serializer 
	/// uses TypeConverters to do most of the work rather than relying on XmlSerializer's
	/// rigid attribute-based formatting.
	/// </summary>
	public class Serializer
	{
		private string[] _targetTypes;
		private Formatting _formatting = Formatting.None;
		private int _indentation = 4;
		private bool _nonPublic = false;

		public IOnLongOpInProgressProvider OnLongOpInProgressProvider { get; set; }

		#region Bitmap <-> Base64String optimization
		private String BitmapToBase64String(Image image) 
		{
			if (image == null)
				return null;

			try {
				// Save image.
				MemoryStream stream = new MemoryStream();
				image.Save(stream, image.RawFormat);

				// Serialize.
				int length = (int)stream.Length;
				if (length == 0)
					return null; // no stream

				byte[] buffer = stream.GetBuffer();
				var s = Convert.ToBase64String(buffer, 0, length);
				stream.Close();
				return s; // bitmap has data
			}
			catch (Exception )
			{
				return null;
			}			
		}

		private Image Base64StringToBitmap(String text) 
		{			
			byte[] b = Convert.FromBase64String(text);
			System.IO.MemoryStream stream = new MemoryStream();
			
			stream.Write(b, 0, b.Length);
			stream.Flush();
			stream.Seek(0, System.IO.SeekOrigin.Begin);

			Image image = Image.FromStream(stream);

			return image;
		}
		#endregion

        /// <summary>
        /// Controls the formatting that is used by the XmlTextWriter when serializing.
        /// </summary>
		public Formatting Formatting
		{
			get { return _formatting; }
			set { _formatting = value; }
		}

        /// <summary>
        /// When the Formatting property is set to Formatting.Indented, this controls how many characters to indent from the
        /// parent element.
        /// </summary>
		public int Indentation
		{
			get { return _indentation; }
			set { _indentation = value; }
		}

        /// <summary>
        /// If you object to serialize contains private non-public members, you must specify this as true
        /// or your object will be missing important data. This comes with a hefty performance penalty,
        /// but there is no other way at the moment to have the BindingFlags NonPublic | Instance argument
        /// applied to GetProperties and GetFields.
        /// </summary>
		public bool NonPublic
		{
			get { return _nonPublic; }
			set { _nonPublic = value; }
		}

		/// <summary>
		/// Semicolon delimited list of member (or values) fullnames 
		/// wich are need to deserialize. For example:
		/// "System;System.Diagnostics" or MyNamespace.MyClass+SortOption.
		/// If developer deserialize MyType then need specify like:
		/// "System;MyTypeAssembly.MyNamespace"
		/// </summary>
		public string TargetTypes
		{
			get
			{
				if (_targetTypes != null)
				{
					string ret = "";
					for (int i = 0; i < _targetTypes.Length; i++)
					{
						if (i > 0)
							ret += ";";
						ret += _targetTypes[i];
					}
					return ret;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (value != null)
					_targetTypes = value.Split(';');
			}
		}

		private bool CheckForTargetTypes(Type t)
		{
			if (_targetTypes == null)
				return false;

			string typeName = t.ToString();
			for (int i = 0; i < _targetTypes.Length; i++)
			{
				if (typeName.StartsWith(_targetTypes[i]))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Serializes a member's value to XML.
		/// </summary>
		/// <param name="stream">The stream to output the serialized data to.</param>
		/// <param name="o">The object to serialize.</param>
		/// <param name="writer">A reference to an XmlTextWriter used to serialize the specified object.
		/// Since the serializer requires the external user to create the header of the XML output,
		/// the XML header ("<?xml version="1.0" encoding="UTF-8"?") is written automatically.</param>
		public void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			Serialize(stream, o, null, namespaces, out writer);			
		}

		/// <summary>
		/// Serializes data to an output stream.
		/// </summary>
		/// <param name="stream">
		/// The stream to serialize the object to.
		/// </param>
		/// <param name="o">
		/// The object you wish to serialize.
		/// </param>
		public void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces)
		{
			Serialize(stream, o, null, namespaces);			
		}

		/// <summary>
		/// Serializes the object using an XmlTextWriter.
		/// </summary>
		/// <param name="writer">
		/// The XmlTextWriter you wish to serialize the object with.
		/// </param>
		/// <param name="o">
		/// The object you wish to serialize.
		/// </param>
		public void Serialize(XmlTextWriter writer, object o, XmlSerializerNamespaces namespaces)
		{
			Serialize(writer, o, null, namespaces);
		}

		/// <summary>
		/// Serializes a member's value to XML.
		/// </summary>
		/// <param name="stream">The stream to output the serialized data to.</param>
		/// <param name="o">The object to serialize.</param>
		/// <param name="mi">The MemberInfo that stores the custom attributes.</param>
		/// <param name="writer">A reference to an XmlTextWriter used to serialize the specified object.
		/// Since the serializer requires the external user to create the header of the XML output,
		/// the XML header ("<?xml version="1.0" encoding="UTF-8"?") is written automatically.</param>
		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
		{
			writer = new XmlTextWriter(stream, null);
			writer.Formatting = this.Formatting;
			writer.Indentation = this.Indentation;

			if (o is ICollection && ((ICollection)o).Count < 1)
				return;

			writer.WriteStartDocument();

			Serialize(writer, o, mi, namespaces);

			writer.WriteEndDocument();

			writer.Flush();
		}

		/// <summary>
		/// Serializes data to an output stream.
		/// </summary>
		/// <param name="stream">
		/// The stream to serialize the object to.
		/// </param>
		/// <param name="o">
		/// The object you wish to serialize.
		/// </param>
		/// <param name="mi">
		/// The MemberInfo that stores the custom attributes for the object you wish to serialize. This
		/// can usually be set to null and does not need to be used.
		/// </param>
		public void Serialize(Stream stream, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			XmlTextWriter writer;
			Serialize(stream, o, mi, namespaces, out writer);

			writer.Close();
		}

		/// <summary>
		/// Serializes the object using an XmlTextWriter.
		/// </summary>
		/// <param name="writer">
		/// The XmlTextWriter you wish to serialize the object with.
		/// </param>
		/// <param name="o">
		/// The object you wish to serialize.
		/// </param>
		/// <param name="mi">
		/// The MemberInfo that stores the custom attributes for the object you wish to serialize. This
		/// can usually be set to null and does not need to be used.
		/// </param>
		public void Serialize(XmlTextWriter writer, object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			if(o == null)
				return;

			if(mi != null)
			{
				Type t = o.GetType();
				object[] c = mi.GetCustomAttributes(true);

				SerializeByName(writer, o, t.Name, c, null, namespaces);
			}
			else
			{
				writer.WriteStartElement(o.GetType().Name);
				WriteNamespaces(writer, namespaces);
				WriteClassElements(writer, o);
				writer.WriteEndElement();
			}
		}

		public string Serialize(object o, MemberInfo mi, XmlSerializerNamespaces namespaces)
		{
			string serializedString = "";

			MemoryStream stream = new MemoryStream();
			XmlTextWriter writer;
			Serialize(stream, o, mi, namespaces, out writer);
			if (stream.Length > 0)
			{
				stream.Position = 0;
				StreamReader reader = new StreamReader(stream);
				serializedString = reader.ReadToEnd();
				reader.Close();
			}
			writer.Close();
			stream.Close();
			return serializedString;
		}

		#region Little Helpers
		private void WriteNamespaces(XmlTextWriter writer, XmlSerializerNamespaces namespaces)
		{
			if (namespaces != null)
			{
				XmlQualifiedName[] qualifiedNames = namespaces.ToArray();
				foreach (XmlQualifiedName qualifiedName in qualifiedNames)
				{
					writer.WriteAttributeString(
						"xmlns",
						qualifiedName.Name.Remove(0, 6),
						null, 
						qualifiedName.Namespace);
				}
			}
		}

		private bool IsSerializationAllowed(object[] customAttributes)
		{
			bool retval = true;

			foreach (object attribute in customAttributes)
			{
				if (attribute.GetType().Equals(
					typeof(DesignerSerializationVisibilityAttribute)))
				{
					retval = ((DesignerSerializationVisibilityAttribute)attribute).Visibility
						!= DesignerSerializationVisibility.Hidden;
					break;
				}
			}

			return retval;
		}

		private bool ShouldSerialize(object o, PropertyInfo propertyInfo)
		{
			try
			{
				Type tp = o.GetType();
				
				Type[] ty = new Type[0];
				MethodInfo methodInfo = tp.GetMethod("ShouldSerialize" + propertyInfo.Name, ty);
				if(methodInfo == null) return true;
				return (bool)methodInfo.Invoke(o, null);	
			}
			catch
			{
				return true;
			}
		}

        /// <summary>
        /// Deserializes a data stream to an object of type specified as type.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="type"></param>
        /// <returns></returns>
		public object Deserialize(Stream stream, Type type)
		{
			XmlTextReader reader = new XmlTextReader(stream);
			reader.XmlResolver = null;
			reader.WhitespaceHandling = WhitespaceHandling.None;
			reader.MoveToContent();
			object retval = Deserialize(reader, type);
			reader.Close();
			return retval;
		}

		#endregion

		#region Serializing

		private void WriteClassElements(XmlTextWriter writer, object o)
		{
			if(o == null)
				return;

			Type type = o.GetType();
			FieldInfo[] fields = type.GetFields();
			PropertyInfo[] properties = null;

			if (!NonPublic)
			{
				properties = type.GetProperties();
			}

			if (NonPublic)
			{
				BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
				PropertyInfo[] properties1 = type.GetProperties(bindingFlags);

				bindingFlags |= BindingFlags.Public;
				properties = type.GetProperties(bindingFlags);

				if (properties1.Length > 0)
				{
					int i = 0;
					int j = 0;
					int count = 0;
					while ((i < properties.Length) && (j < properties1.Length))
					{
						if (properties[i].Equals(properties1[j]))
						{
							bool v = 
								properties1[j].GetCustomAttributes(
								typeof(DesignerSerializationVisibilityAttribute), false).Length != 0;

							if(v == false)
							{
								properties[i] = null;
								count++;
							}
							j++;
						}
						i++;
					}
					if(count > 0)
					{
						properties1 = (PropertyInfo[])properties.Clone();
						properties = (PropertyInfo[])Array.CreateInstance(typeof(PropertyInfo), properties1.Length - count);

						i = 0;
						j = 0;
						while(j < properties1.Length)
						{
							if(properties1[j] != null)
							{
								properties[i] = properties1[j];
								i++;
							}
							j++;
						}
					}
				}
			}
			
			foreach(FieldInfo fieldInfo in fields)
			{
				if (fieldInfo.IsStatic == true) continue;
				object[] fieldCustomAttributes = fieldInfo.GetCustomAttributes(typeof(XmlAttributeAttribute), true);
				if(fieldCustomAttributes.Length > 0)
				{
					object[] customAttributes = fieldInfo.GetCustomAttributes(true);
					SerializeByName(writer, fieldInfo.GetValue(o), fieldInfo.Name, customAttributes, null);
				}
			}


			foreach(PropertyInfo propertyInfo in properties)
			{
				if (!propertyInfo.CanRead || !propertyInfo.CanWrite) continue;
				object[] propertyCustomAttributes = propertyInfo.GetCustomAttributes(typeof(XmlAttributeAttribute), true);
				if(propertyCustomAttributes.Length > 0)
				{
					object[] customAttributes =	propertyInfo.GetCustomAttributes(true);
					if(IsSerializationAllowed(customAttributes) && ShouldSerialize(o, propertyInfo))
					{
						SerializeByName(writer, propertyInfo.GetValue(o, null), propertyInfo.Name, customAttributes, null);
					}
				}
			}


			IMemberTypeEncoder memberTypeEncoder = null;
			if (o is IMemberTypeEncoder)
			{
				memberTypeEncoder = (IMemberTypeEncoder)o;
			}

			foreach(FieldInfo fieldInfo in fields)
			{
				if (fieldInfo.IsStatic == true) continue;
				object[] fieldCustomAttributes = fieldInfo.GetCustomAttributes(typeof(XmlAttributeAttribute), true);
				if(fieldCustomAttributes.Length == 0)
				{
					object[] customAttributes = fieldInfo.GetCustomAttributes(true);					
					SerializeByName(writer, fieldInfo.GetValue(o), fieldInfo.Name,
						customAttributes, memberTypeEncoder);
				}
			}

			foreach(PropertyInfo propertyInfo in properties)
			{
				if (!propertyInfo.CanRead) continue;
				if (!propertyInfo.CanWrite && (propertyInfo.PropertyType.IsArray ||
					propertyInfo.PropertyType.GetInterface("ICollection") == null)) continue;

				object[] propertyCustomAttributes = propertyInfo.GetCustomAttributes(typeof(XmlAttributeAttribute), true);
				if(propertyCustomAttributes.Length == 0)
				{
					object[] customAttributes =	propertyInfo.GetCustomAttributes(true);

					if(IsSerializationAllowed(customAttributes) && ShouldSerialize(o, propertyInfo))
					{
						SerializeByName(writer, propertyInfo.GetValue(o, null), propertyInfo.Name,
							customAttributes, memberTypeEncoder);
					}
				}
			}		
		}

		/// <summary>
		/// Helper function to determine when it is time to write the type attribute if it is set to Default.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="value"></param>
		/// <param name="typeSerialization"></param>
		private void WriteTypeAttribute(
			XmlTextWriter writer, object value, 
			TypeSerialization typeSerialization,
			IMemberTypeEncoder memberTypeEncoder)
		{
			string stringType = null;
			if (memberTypeEncoder != null)
			{
				stringType = memberTypeEncoder.TypeToString(value);
			}
			if (stringType == null)
			{
				if(typeSerialization == TypeSerialization.FullName)
				{
					stringType = value.GetType().FullName;
				}
				else if(typeSerialization == TypeSerialization.AssemblyQualifiedName)
				{
					stringType = Serializer.GetTypeNameWithAssembly(value.GetType());
				}
			}
			
			if (stringType != null)
			{
				writer.WriteAttributeString("type", stringType);
			}
		}

		private void SerializeByName(XmlTextWriter writer, 
			object value, string memberName, object[] customAttributes,
			IMemberTypeEncoder memberTypeEncoder)
		{
			SerializeByName(writer, value, memberName, customAttributes, memberTypeEncoder, null);
		}

		private void SerializeByName(XmlTextWriter writer, 
			object value, string memberName, object[] customAttributes,
			IMemberTypeEncoder memberTypeEncoder, XmlSerializerNamespaces namespaces)
		{
			if(value == null)
				return;

            if (OnLongOpInProgressProvider != null)
                OnLongOpInProgressProvider.OnLongOpInProgress();

			bool isAttribute = false;
			object defaultValue = null;
			string elementNamespace = null;
			DesignerSerializationVisibility visibility = DesignerSerializationVisibility.Visible;
			TypeSerialization typeSerialization = TypeSerialization.None;

			// figure out if it's going to be a nested element
			if (value.GetType().IsArray || value.GetType().GetInterface("ICollection") != null)
			{
				visibility = DesignerSerializationVisibility.Content;
			}

			foreach(object o in customAttributes)
			{
				if(o.GetType().Equals(typeof(TypeSerializationAttribute)))
				{
					typeSerialization = 
                        ((TypeSerializationAttribute)o).TypeSerialization;
				}
				else if (o.GetType().Equals(typeof(DesignerSerializationVisibilityAttribute)))
				{
					visibility = ((DesignerSerializationVisibilityAttribute)o).Visibility;
				}
				else if(o.GetType().Equals(typeof(XmlAttributeAttribute)))
				{
					isAttribute = true;
					elementNamespace = ((XmlAttributeAttribute)o).Namespace;
				}
				else if (o.GetType().Equals(typeof(XmlElementAttribute)))
				{
					isAttribute = false;
					elementNamespace = ((XmlElementAttribute)o).Namespace;
				}
				else if(o.GetType().Equals(typeof(DefaultValueAttribute)))
				{
					defaultValue = ((DefaultValueAttribute)o).Value;
				}				
			}

			if (visibility == DesignerSerializationVisibility.Hidden)
				return;

			// dont serialize objects whose value is the same as default
			if (value.Equals(defaultValue))
				return;

			// skip enums that are of default value
			if (value.GetType().IsEnum && defaultValue != null && 
				defaultValue.GetType().Equals(typeof(int)) && (int)value == (int)defaultValue)
				return;

			// serialize if its one element
			if (visibility == DesignerSerializationVisibility.Visible)
			{

				if (typeSerialization != TypeSerialization.Custom)
				{
					memberTypeEncoder = null;
				}


				TypeConverter converter = TypeDescriptor.GetConverter(value);
				if (converter != null && 
					!converter.GetType().Equals(typeof(TypeConverter)) &&
					!converter.GetType().Equals(typeof(ComponentConverter)) &&
					!converter.GetType().Equals(typeof(ExpandableObjectConverter)) &&
					converter.CanConvertTo(null, typeof(string)))
				{
					string stringValue;
					if (value is Image)
					{
						stringValue = BitmapToBase64String((Image)value);
					}
					else
						stringValue = converter.ConvertToString(null, 
							System.Globalization.CultureInfo.InvariantCulture, value);

					if (stringValue != null)
					{
						if (isAttribute)
						{
							writer.WriteAttributeString(memberName, elementNamespace, stringValue);
							return;
						}
						else
						{
							writer.WriteStartElement(memberName, elementNamespace);
							WriteNamespaces(writer, namespaces);
							WriteTypeAttribute(writer, value, typeSerialization, memberTypeEncoder);
							writer.WriteString(stringValue);
							writer.WriteEndElement();
							return;
						}
					}
				}
				else
				{
					writer.WriteStartElement(memberName, elementNamespace);
					WriteNamespaces(writer, namespaces);
					WriteTypeAttribute(writer, value, typeSerialization, memberTypeEncoder);
					WriteClassElements(writer, value);
					writer.WriteEndElement();
					return;
				}
			}
			// if its array then serialize each element
			else if (visibility == DesignerSerializationVisibility.Content)
			{
				if (((ICollection)value).Count == 0)
					return;

				writer.WriteStartElement(memberName, elementNamespace);
				WriteNamespaces(writer, namespaces);

				IMemberTypeEncoder innerMemberTypeEncoder = null;
				if (typeSerialization == TypeSerialization.None || 
					typeSerialization == TypeSerialization.Custom)
				{
					if (value is IMemberTypeEncoder)
					{
						innerMemberTypeEncoder = (IMemberTypeEncoder)value;
					}
				}

				object[] _customAttributes =
					new object[] { new TypeSerializationAttribute(typeSerialization) };
				foreach (object o in (ICollection)value)
				{
					string serializationMemberName;
					if (innerMemberTypeEncoder != null)
					{
						serializationMemberName = innerMemberTypeEncoder.TypeToString(o);
					}
					else
					{
						serializationMemberName = o.GetType().Name;
					}
					SerializeByName(writer, o, serializationMemberName, _customAttributes, null);
				}
				writer.WriteEndElement();
			}
		}

		#endregion // end serializing

		public class C1TypeDescriptorContextCreateInstance : ITypeDescriptorContext, IServiceProvider
		{
			private Assembly _systemComponentModel;

			public C1TypeDescriptorContextCreateInstance()
			{
				_systemComponentModel = Assembly.GetExecutingAssembly();
			}

			#region ITypeDescriptorContext Members
			public IContainer Container { get { return null; } }
			public object Instance { get { return null; } }
			public void OnComponentChanged(){}
			public bool OnComponentChanging(){ return true; }
			public PropertyDescriptor PropertyDescriptor{ get{ return null; } }
			#endregion
			
			#region IServiceProvider Members
			public object GetService(Type serviceType)
			{
				BindingFlags flags = BindingFlags.CreateInstance|BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic;
				return _systemComponentModel.CreateInstance(serviceType.ToString(), true, flags, 
					null, null, null, null);
			}
			#endregion
		}

		#region Deserializing

		internal static string GetTypeNameWithAssembly(Type type)
		{
			return type.FullName + "," + type.Assembly.GetName().Name;
		}

		/// <summary>
		/// Deserializes an object stored from xmlString to him.
		/// </summary>
		/// <param name="xmlString">XML which will be deserialize to the instance of <b>Type</b>.</param>
		/// <param name="type">Type of which instance will be created by deserialization.</param>
		/// <returns>Deserialized object</returns>
		public object Deserialize(string xmlString, Type type)
		{
			object o = null;
			if (xmlString.Length > 0)
			{
				MemoryStream ms = new MemoryStream();
				StreamWriter sw = new StreamWriter(ms);
				sw.Write(xmlString);
				sw.Flush();
				ms.Position = 0;
				o = Deserialize(ms, type);
				sw.Close();
				ms.Close();
			}
			return o;
		}

		/// <summary>
		/// Converts the current text or attribute value to an object of the specified type.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public object DeserializeText(XmlTextReader reader, Type type)
		{
			object retval = null;

			if (reader.IsEmptyElement || 
				reader.NodeType == XmlNodeType.Text ||
				reader.NodeType == XmlNodeType.Attribute)
			{
				if (type.Equals(typeof(Image)))
				{
					retval = Base64StringToBitmap(reader.Value);
				}
				else
				{
					TypeConverter converter = TypeDescriptor.GetConverter(type);
					if (converter != null &&
						!converter.GetType().Equals(typeof(TypeConverter)) &&
						!converter.GetType().Equals(typeof(ComponentConverter)) &&
						!converter.GetType().Equals(typeof(ExpandableObjectConverter)) &&
						converter.CanConvertFrom(null, typeof(string)))
					{
						string s = string.Empty;
						if (!reader.IsEmptyElement)
						{
							s = (string)reader.Value;
						}

						C1TypeDescriptorContextCreateInstance ct = null;
						if (CheckForTargetTypes(type))
							ct = new C1TypeDescriptorContextCreateInstance();
						retval = converter.ConvertFromString(ct, System.Globalization.CultureInfo.InvariantCulture, s);
					}
				}
				// skip any text nodes
				if (reader.NodeType == XmlNodeType.Text)
				{
					while (reader.Read() && reader.NodeType != 
						XmlNodeType.EndElement);
				}
			}
			return retval;
		}

		/// <summary>
		/// Deserializes a data stream to an object of type specified as type.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public object Deserialize(XmlTextReader reader, Type type)
		{
			return Deserialize(reader, null, type, null);
		}
		public object Deserialize(XmlTextReader reader, object o, Type type, Type elementType)
		{
            if (type == null)
            {
                return null;
            }

            if (OnLongOpInProgressProvider != null)
                OnLongOpInProgressProvider.OnLongOpInProgress();

			BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
			if (this.NonPublic)
			{
				bindingFlags |= BindingFlags.NonPublic;
			}

            if (type.IsArray)
            {
                ArrayList arrayList = new ArrayList();
                ReadList(reader, type.GetElementType(), arrayList);
                return arrayList.ToArray(type.GetElementType());
            }

            if (type.GetInterface("IList") != null)
            {
                if (o == null) o = Activator.CreateInstance(type);
                if (elementType == null)
                {
                    IEnumerator enumerator = ((IEnumerable)o).GetEnumerator();
                    PropertyInfo currentPropInfo = enumerator.GetType().GetProperty("Current", bindingFlags);
                    if (currentPropInfo != null)
                    {
                        elementType = currentPropInfo.PropertyType;
                    }
                    else
                    {
                        elementType = typeof(object);
                    }
                }
                ReadList(reader, elementType, (IList)o);
                return o;
            }

			if (reader.NodeType == XmlNodeType.Element)
			{
				while (reader.MoveToNextAttribute())
				{
					FieldInfo fieldInfo = type.GetField(reader.LocalName);
					if (fieldInfo != null)
					{
                        if (o == null) o = Activator.CreateInstance(type);
						fieldInfo.SetValue(o, DeserializeText(reader, fieldInfo.FieldType));
					}
					else
					{
						PropertyInfo propertyInfo = type.GetProperty(reader.LocalName, bindingFlags | BindingFlags.DeclaredOnly);
						if (propertyInfo == null)
						{
							propertyInfo = type.GetProperty(reader.LocalName, bindingFlags);
						}

						if (propertyInfo != null && propertyInfo.CanWrite)
						{
							if (o == null) o = Activator.CreateInstance(type, true);
							propertyInfo.SetValue(o, DeserializeText(reader, propertyInfo.PropertyType), null);
						}
					}
				}
				reader.MoveToElement();
			}


			if (reader.IsEmptyElement)
			{
				if (o != null)
				{
					return o;
				}
				else
				{
					return DeserializeText(reader, type);
				}
			}


			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						// obtain the type
						FieldInfo fieldInfo = type.GetField(reader.LocalName);
						if (fieldInfo != null)
						{
                            if (o == null) o = Activator.CreateInstance(type);
							IMemberTypeEncoder memberTypeEncoder = null;
							object[] attributes = fieldInfo.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
							if (attributes.Length == 1 &&
								((TypeSerializationAttribute)attributes[0]).TypeSerialization == TypeSerialization.Custom &&
								o is IMemberTypeEncoder)
							{
								memberTypeEncoder = (IMemberTypeEncoder)o;
							}
							System.Type innerType = ReadTypeFromAttributes(reader, fieldInfo.FieldType, memberTypeEncoder);

							System.Type collectionElementType = null;
							object[] t = fieldInfo.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
							if (t.Length > 0)
							{
								collectionElementType = ((CollectionElementTypeAttribute)t[0]).CollectionElementType;
							}

							object fieldObject = Deserialize(reader, fieldInfo.GetValue(o), innerType, collectionElementType);
							if (fieldObject != null)
							{
								fieldInfo.SetValue(o, fieldObject);
							}
						}
						else
						{
							PropertyInfo propertyInfo = type.GetProperty(reader.LocalName, bindingFlags);
							if (propertyInfo != null)
							{
								if (o == null) o = Activator.CreateInstance(type, true);
								IMemberTypeEncoder memberTypeEncoder = null;
								object[] attributes = propertyInfo.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
								if (attributes.Length > 0 &&
									((TypeSerializationAttribute)attributes[0]).TypeSerialization == TypeSerialization.Custom &&
									o is IMemberTypeEncoder)
								{
									memberTypeEncoder = (IMemberTypeEncoder)o;
								}
								System.Type innerType = ReadTypeFromAttributes(reader, propertyInfo.PropertyType, memberTypeEncoder);

								System.Type collectionElementType = null;
								object[] t = propertyInfo.GetCustomAttributes(typeof(CollectionElementTypeAttribute), true);
								if (t.Length > 0)
								{
									collectionElementType = ((CollectionElementTypeAttribute)t[0]).CollectionElementType;
								}

								object propertyObject = Deserialize(reader, propertyInfo.GetValue(o, null), innerType, collectionElementType);
								if (propertyInfo.CanWrite && propertyObject != null)
								{
									propertyInfo.SetValue(o, propertyObject, null);
								}
							}
							else
							{
								// skip the element until we've reached its end node
								int depth = 1;
								while (reader.Read())
								{
									switch (reader.NodeType)
									{
										case XmlNodeType.Element:
											depth++;
											break;
										case XmlNodeType.EndElement:
											depth--;
											break;
									}

									if (depth == 0)
									{
										break;
									}
								}
							}
						}

						break;
					case XmlNodeType.Text:
						return DeserializeText(reader, type);
					case XmlNodeType.EndElement:
						return o;
					default:
						break;
				}
			}
			return o;
		}

		private static bool IsAssignableTo(Type type, Type baseType)
		{
			if (baseType == null)
				return false;
			Type underlying = Nullable.GetUnderlyingType(baseType);
			return baseType.IsAssignableFrom(type) ||
				(underlying != null && underlying.IsAssignableFrom(type));
		}

		private Type ReadTypeFromAttributes(XmlTextReader reader, Type thistype, IMemberTypeEncoder memberTypeEncoder)
		{
			Type type = null;
			if (reader.NodeType == XmlNodeType.Element)
			{
				reader.MoveToFirstAttribute();

				if (reader.LocalName == "type")
				{
					if (memberTypeEncoder != null)
					{
						type = memberTypeEncoder.StringToType(reader.Value);
					}
					if (type == null)
					{
						type = Type.GetType(reader.Value);
						if (type != null && (thistype == typeof(object) || !IsAssignableTo(type, thistype)))
							type = null;
					}
				}
				reader.MoveToElement();


				if (type == null && memberTypeEncoder != null)
				{
					type = memberTypeEncoder.StringToType(reader.Name);
				}
			}
			
			if (type == null)
				return thistype;
			else
				return type;
		}

		/// <summary>
		/// Deserializes all of the items from an array.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="type"></param>
		/// <param name="list"></param>
		private void ReadList(XmlTextReader reader, Type type, IList list)
		{
			if (reader.IsEmptyElement)
			{
				return;
			}

			if (reader.NodeType != XmlNodeType.Element)
			{
				return;
			}

			reader.MoveToElement();

			IMemberTypeEncoder memberTypeEncoder = null;
			if (list is IMemberTypeEncoder)
			{
				memberTypeEncoder = (IMemberTypeEncoder)list;
			}

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						Type innerType = ReadTypeFromAttributes(reader, type, memberTypeEncoder);
						object o = Deserialize(reader, null, innerType, null);
						if (o == null)
						{
							o = Activator.CreateInstance(innerType, true);
						}
						list.Add(o);
						break;
					case XmlNodeType.EndElement:
						return;
					default:
						break;
				}
			}
		}

        #endregion
    }
}
