namespace C1.Util.Styles
{
	using System;
	using System.Collections;
	using System.Drawing;
	using C1.Util.Localization;

	/// <summary>
	/// Carries the changed style, the attribute name and its old and new values.
	/// </summary>
	public class StyleEventArgs : EventArgs
	{
		public readonly Style style;
		public readonly string attName;
		public readonly object oldValue;
		public readonly object newValue;

		public StyleEventArgs(Style s, string name, object oldVal, object newVal)
		{
			style = s;
			attName = name;
			oldValue = oldVal;
			newValue = newVal;
		}

		public StyleEventArgs()
		{
			style = null;
			attName = null;
			oldValue = null;
			newValue = null;
		}
		/// <summary>
		/// The message goes into attName; style and both values stay null.
		/// </summary>
		public StyleEventArgs(string message)
		{
			style = null;
			attName = message;
			oldValue = null;
			newValue = null;
		}
	}

	public class Style
	{
		internal StyleContext styleContext;
		internal string name;
		internal Style parentStyle;
		internal Hashtable attributes;
		
		/// <summary>
		/// Rejects a null context, an empty name, a name the context already holds and a parent
		/// from another context; the checks run before any field is set.
		/// </summary>
		public Style(StyleContext context, string name, Style parent)
		{
			if (context == null)
			{
				throw new ArgumentException(LocalizationStrings.DI("Invalid context"));
			}
			else if (name == null || name.Length == 0 || context.HasStyle(name))
			{
				throw new ArgumentException(LocalizationStrings.DI("Invalid name"));
			}
			else if (parent != null && !Object.ReferenceEquals(parent.GetContext(), context))
			{
				throw new ArgumentException(LocalizationStrings.DI("Invalid parent style"));
			}
			this.styleContext = context;
			this.attributes = new Hashtable();
			this.name = name;
			this.parentStyle = parent;
		}
		
		private StyleEventHandler StyleChangedHandler;

		public event StyleEventHandler StyleChanged
		{
			// Synchronized on an instance accessor locks on this style while the handler list
			// changes.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				StyleChangedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				StyleChangedHandler -= value;
			}
		}

        /// <summary>
		/// Notifies the listeners of this style and the style context of a change.
		/// </summary>
		/// <param name="e">The StyleEvent to deliver.</param>
		public virtual void OnStyleChanged(StyleEventArgs e) 
		{
			if (StyleChangedHandler != null)
			{
				StyleChangedHandler(this, e);
			}
			// The context is notified after this style's own listeners, even when there are none.
			styleContext.OnStyleChanged(e);
		}


		public virtual void NotifyChange(string attName, object oldValue, object newValue) 
		{
			StyleEventArgs evt = new StyleEventArgs(this, attName, oldValue, newValue);
			OnStyleChanged(evt);
		}

		/// <summary>
		/// Retrieves name of this style
		/// </summary>
		/// <returns></returns>
		public string GetName()
		{
			return name;
		}

		/// <summary>
		/// Retrieves the parent of this style.
		/// </summary>
		/// <returns></returns>
		public Style GetParent()
		{
			return parentStyle;
		}

		
		/// <summary>
		/// Set a parent style.  All attributes of the parent style are valid
		/// as resolving parents for this set.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="notify"></param>
		public void SetParent(Style parent, bool notify)
		{
			// Setting the current parent again fires no event.
			if (Object.ReferenceEquals(parent, this.parentStyle))
			{
				return;
			}
			// The context's base style is stored as a null parent; GetAttribute falls back to the
			// base style when the parent is null, so lookups resolve the same way.
			if (Object.ReferenceEquals(parent,styleContext.GetBaseStyle()))
			{
				parent = null;
			}
			object oldParent = this.parentStyle;
			this.parentStyle = parent;
			if (notify)
			{
				NotifyChange("Parent", oldParent, this.parentStyle);
			}
		}

		public void SetParent(Style parent)
		{
			SetParent(parent, true);
		}

		
		/// <summary>
		/// Returns the context of this style
		/// </summary>
		/// <returns></returns>
		public StyleContext GetContext()
		{
			return styleContext;
		}

		
		/// <summary>
		/// Adds an attribute to the style.  The attribute is not copied, so
		/// that further changes to the attribute will result in the style
		/// changing.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="attVal"></param>
		public void SetAttribute(string name, object attVal)
		{
			// Only names defined on the base style are accepted, and the base style's value fixes
			// the type. A null attVal throws NullReferenceException in the type check below.
			object a = styleContext.GetBaseStyle().GetAttribute(name);
			if (a == null)
			{
                throw new ArgumentException(LocalizationStrings.DI("Invalid attribute name"));
			}
			if (!a.GetType().IsAssignableFrom(attVal.GetType()))
			{
                throw new ArgumentException(LocalizationStrings.DI("Incompatible attribute value for")+" '"+name+"'");
			}
			// This is the local value only, so it is null when the attribute was inherited rather
			// than set here.
			object oldValue = attributes[name];
			attributes[name] = attVal;
			NotifyChange(name, oldValue, attVal);
		}

		/// <summary>
		/// Adds an attribute to the style.  The attribute is not copied, so
		/// further changes to the attribute will result in the style
		/// changing.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="attVal"></param>
		public void SetAttribute(StyleAttributesEnum sa, object attVal)
		{
			SetAttribute(sa.ToString(), attVal);
		}


		/// <summary>
		/// Returns the object to use to resolve a name in an attribute set.
		/// If the set and the parent are <code>null</code>, there is no resolving
		/// parent and <code>null</code> is returned.
		/// </summary>		
		/// <param name="name"></param>
		/// <returns></returns>
		public object GetAttribute(string name)
		{
			// Lookup order is the local value, then the parent chain, then the base style; an
			// unknown name yields null.
			object a = attributes[name];
			if (a != null)
			{
				return a;
			}
			if (parentStyle != null)
			{
				return parentStyle.GetAttribute(name);
			}
			// Reads the base style's table directly rather than calling GetAttribute on it; on the
			// base style itself that call would recurse without end.
			return styleContext.GetBaseStyle().attributes[name];
		}

		/// <summary>
		/// Returns the object to use to resolve a name in an attribute set.
		/// If the set and the parent are <code>null</code>, there is no resolving
		/// parent and <code>null</code> is returned.
		/// </summary>		
		/// <param name="name"></param>
		/// <returns></returns>
		public object GetAttribute(StyleAttributesEnum sa) 
		{
			return GetAttribute(sa.ToString());
		}

		/// <summary>
		/// Checks whether the attribute is defined in this style.
		/// </summary>		
		/// <param name="name"></param>
		/// <returns></returns>
		public bool HasAttribute(string name)
		{
			// Inherited attributes are not counted.
			return attributes.Contains(name);
		}

		/// <summary>
		/// Checks whether the attribute is defined in this style.
		/// </summary>		
		/// <param name="name"></param>
		/// <returns></returns>
		public bool HasAttribute(StyleAttributesEnum sa)
		{
			return HasAttribute(sa.ToString());
		}

		/// <summary>
		/// Removes an attribute from the set.  If the given attribute isn't
		/// defined locally in the set, nothing is done.
		/// </summary>		
		/// <param name="name"></param>
		/// <returns></returns>
		public void RemoveAttribute(string name)
		{
			// Hashtable.Remove does nothing for a missing key, but the change event still fires,
			// with null old and new values.
			attributes.Remove(name);
			NotifyChange(name,null,null);
		}

		/// <summary>
		/// Removes an attribute from the set.  If the given attribute isn't
		/// defined locally in the set, nothing is done.
		/// </summary>		
		/// <param name="name"></param>
		/// <returns></returns>
		public void RemoveAttribute(StyleAttributesEnum sa)
		{
			RemoveAttribute(sa.ToString());
		}

		/// <summary>
		/// Remove all attributes
		/// </summary>
		public void Clear()
		{
			attributes.Clear();
			// Listeners see "clear" as the attribute name.
			NotifyChange("clear", null, null);
		}

		/// <summary>
		/// Remove all attributes (without firing a Change event)
		/// </summary>
		public void ClearQuietly()
		{
			attributes.Clear();
		}

		/// <summary>
		/// Retrieves the set of all attributes defined locally (does not
		/// check the parent for attributes not defined locally).
		/// </summary>
		/// <returns></returns>
		public ICollection GetAttributes()
		{
			return attributes.Values;
		}

		/// <summary>
		/// Retrieves the number of attributes defined in this style locally
		/// (does not take the parent into account for attributes not defined locally).
		/// </summary>
		/// <returns></returns>
		public int HasAttributes()
		{
			return attributes.Count;
		}

		
		/// <summary>
		/// Creates and returns a copy of a style.
		/// </summary>
		/// <returns></returns>
		public Style Clone()
		{
			// The clone gets an empty name and the same context and parent. Hashtable.Clone is
			// shallow, so attribute values are shared, and listeners are not copied.
			Style s = new Style(styleContext, parentStyle);
			s.attributes = (Hashtable)attributes.Clone();
			return s;
		}

		/// <summary>
		/// Skips the name and context checks of the public constructor so unnamed copies can be
		/// built.
		/// </summary>
		private Style(StyleContext context, Style parent)
		{
			this.styleContext = context;
			this.attributes = new Hashtable();
			this.name = "";
			this.parentStyle = parent;
		}

        /// <summary>
        /// Clones all attributes, including those inherited from the parent
        /// </summary>
        /// <returns></returns>
        public Style DeepClone()
        {
            // The copy has no parent and holds each base-style key resolved through this style's
            // chain, so later changes to the parents do not reach it. Values are shared, not
            // copied.
            Style s = new Style(styleContext, null);
            foreach (string k in styleContext.GetBaseStyle().attributes.Keys)
            {
                s.attributes[k] = GetAttribute(k);
            }
            return s;
        }
        
        /// <summary>
        /// Copies only the specialized attributes, which 
        /// overrides those, defined by parent
        /// </summary>
		/// <param name="s"></param>
        public void ApplySpecializedAttributes(Style s)
        {
            // Only this style's local values are written into s, overwriting any it has; s keeps
            // its other attributes, and no type check or change event runs.
            if (attributes.Count > 0)
            {
                foreach(object k in attributes.Keys)
                {
                    s.attributes[k] = attributes[k];
                }
            }
        }



		internal int ScaleToContext(int len)
		{
			return styleContext.DivideByTwo(len);
		}

		public void Render(Graphics g, Rectangle r, string str)
		{
			styleContext.Render(this, g, r, str);
		}

		public void Render(Graphics g, Rectangle r, Image img)
		{
			styleContext.Render(this, g, r, img);
		}

		public void Render(Graphics g, Rectangle r, string str, Image img)
		{
			styleContext.Render(this, g, r, str, img);
		}

		public void RenderContent(Graphics g, Rectangle r, string str, Image img)
		{
			styleContext.RenderContent(this, g, r, str, img);
		}

		public virtual int GetWidth(Graphics g, string str, Image img)
		{
			return styleContext.GetWidth(this, g, str, img);
		}
		public virtual int GetWidth(Graphics g, string str)
		{
			return styleContext.GetWidth(this, g, str, null);
		}

        public virtual int GetWidth(Graphics g, Image img)
        {
            return styleContext.GetWidth(this, g, null, img);
        }
		
		public virtual int GetWidth(Graphics g, int height, string str, Image img)
		{
			return styleContext.GetWidth(this, g, height, str, img);
		}
		public virtual int GetWidth(Graphics g, int height, string str)
		{
			return styleContext.GetWidth(this, g, height, str, null);
		}

        public virtual int GetWidth(Graphics g, int height, Image img)
        {
            return styleContext.GetWidth(this, g, height, null, img);
        }

 		public virtual int GetHeight(Graphics g, int wid, string str, Image img)
		{
			return styleContext.GetHeight(this, g, wid, str, img);
		}
		public virtual int GetHeight(Graphics g, int wid, string str)
		{
			return styleContext.GetHeight(this, g, wid, str, null);
		}
        public virtual int GetHeight(Graphics g, int wid, Image img)
		{
			return styleContext.GetHeight(this, g, wid, null, img);
		}

		public virtual SizeF GetSize(Graphics g, SizeF sz, string str, Image img)
		{
			return styleContext.GetSize(this, g, sz, str, img);
		}
		public virtual SizeF GetSize(Graphics g, SizeF sz, string str)
		{
			return styleContext.GetSize(this, g, sz, str, null);
		}
		public virtual SizeF GetSize(Graphics g, SizeF sz, Image img)
		{
			return styleContext.GetSize(this, g, sz, null, img);
		}
		
		public virtual int GetContentWidth(Graphics g, string str, Image img)
		{
			return styleContext.GetContentWidth(this, g, str, img);
		}
		public virtual int GetContentWidth(Graphics g, int height, string str, Image img)
		{
			return styleContext.GetContentWidth(this, g, height, str, img);
		}
		public virtual int GetContentHeight(Graphics g, int wid, string str, Image img)
		{
			return styleContext.GetContentHeight(this, g, wid, str, img);
		}
		public virtual SizeF GetContentSize(Graphics g, SizeF sz, string str, Image img)
		{
			return styleContext.GetContentSize(this, g, sz, str, img);
		}

		public virtual Rectangle GetInnermostRect(Rectangle r)
		{
			return styleContext.GetInnermostRect(this, r);
		}

		public virtual AlignHorzEnum GetGeneralAlignment(string str)
		{
			// Any alignment other than Far, Center included, maps to Near.
			StringAlignment alignType = styleContext.GetNumericAlignment(str);
			if(alignType == StringAlignment.Far)
				return AlignHorzEnum.Far;
			else
				return AlignHorzEnum.Near;
		}

        // helper
		public override string ToString()
		{
			return "{Style: "+GetName()+"}";
		}
		public void Dump()
		{
			Console.WriteLine("Style: {0}", GetName());
			Style p = GetParent();
			if (p != null)
			{
				Console.WriteLine(" (inherits from {0})", p.GetName());
			}
			ICollection c = attributes.Keys;
			foreach (string cc in c)
			{
				Console.WriteLine(" {0} {1}", cc, attributes[cc].ToString());
			}
		}

	}
}
