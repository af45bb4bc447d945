/*
 * Keeps a serializable list of NamedStyle objects for a chart's style context. RefreshFromStyles
 * fills it from the live styles, and ApplyStyles rebuilds styles in two passes, creating and
 * filling every named style before linking any parent, so a parent listed after its child already
 * exists. The context is the owning chart's when one is set, otherwise a private one.
 */
using System.Collections;
using C1.Util.Styles;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	internal class NamedStyleCollection : System.Collections.CollectionBase
	{
		private C1Chart ctrl = null;
		private C1.Win.C1ChartBase.baseStyleContext m_ssc;

		internal void ResetStyleContext() 
		{
			ctrl = null;
			m_ssc = new C1.Win.C1ChartBase.baseStyleContext();
		}

		public C1.Win.C1ChartBase.baseStyleContext StyleContext
		{
			get
			{
				return ctrl != null ? ctrl.StyleContext : m_ssc;
			}
		}

		private string m_name = string.Empty;
		
		// this constructor is for XML Serialization
		public NamedStyleCollection() : base() 
		{ 
			m_ssc = new C1.Win.C1ChartBase.baseStyleContext();
		}

		public NamedStyleCollection(C1Chart owner) 
		{
			ctrl = owner;
		}

		public void RefreshFromStyles() 
		{
			base.Clear();
			foreach( C1.Util.Styles.Style s in StyleContext.GetStyles() ) 
			{
				base.List.Add(new NamedStyle(s.GetName(), s));
			}
		}

		/// <summary>
		/// Linear search by name that returns the first match, or null when none matches.
		/// </summary>
		public NamedStyle this[string s] 
		{
			get
			{
				foreach( NamedStyle ns in base.List ) 
				{
					if(ns.Name == s) 
						return ns;
				}

				return null;
			}
		}

		public C1.Win.C1ChartBase.baseStyleContext ApplyStyles() 
		{
			foreach(NamedStyle ns in this) 
			{
				if(ns != null && ns.Name != null && ns.Name.Length > 0)
				{
					C1.Util.Styles.Style s = StyleContext.AddStyle(ns.Name);
					ns.populateStyle(ns.StyleData, s);
				}
			}

			foreach(NamedStyle ns in this) 
			{
				if(ns != null && ns.ParentName != null && ns.ParentName.Length > 0)
				{
					C1.Util.Styles.Style s = StyleContext.GetStyle(ns.Name);
					C1.Util.Styles.Style ps = StyleContext.GetStyle(ns.ParentName);
					s.SetParent(ps,false);
				}
			}
			return m_ssc;
		}
	}
}
