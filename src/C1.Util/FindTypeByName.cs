using System;
using System.Collections;
using System.Runtime.Serialization.Formatters;
using System.Reflection;
using System.Threading;

namespace C1.Util
{
	/// <summary>
	/// Allows to find a type instance by its name.
	/// </summary>
	public class FindTypeByName
	{
		/// <summary>
		/// Finds a type instance by its name.
		/// </summary>
		/// <param name="typeName">A type name.</param>
		/// <returns>
		/// A type object with specified name or null if no such a type.
		/// </returns>
		public static Type Find(string typeName)
		{
			// Without assembly qualification this searches only the calling assembly and mscorlib,
			// which is why the wider searches follow.
			Type type = Type.GetType(typeName, false);
			if (type != null)
				return type;

			foreach (Assembly assembly in Thread.GetDomain().GetAssemblies())
			{
				type = assembly.GetType(typeName, false);
				if (type != null)
					return type;
			}

			// References are followed from the assembly containing this class, not from the
			// caller's assembly.
			Assembly executedAssembly = Assembly.GetExecutingAssembly(); 
			if (executedAssembly == null)
				return null;

			return FindInReferencedAssemblies(typeName, executedAssembly);
		}

		private static Type FindInReferencedAssemblies(string typeName, Assembly parent)
		{
			AssemblyName[] refAssemblies = parent.GetReferencedAssemblies();
			Assembly[] loadedAssemblies = Thread.GetDomain().GetAssemblies();
			ArrayList checkedAssemblies = new ArrayList();
			Assembly assembly = null;
			Type type = null;

			for (int i = 0; i < refAssemblies.Length; i++)
			{
				string refFullName = refAssemblies[i].FullName;
				bool isLoaded = false;

				// Matching is by full name. Assemblies that are already loaded were searched above
				// and are skipped here.
				for (int j = 0; j < loadedAssemblies.Length; j++)
				{
					if (refFullName == loadedAssemblies[j].FullName)
					{
						isLoaded = true;
						break;
					}
				}

				if (!isLoaded)
				{
					// Loading throws if a reference cannot be found, and the exception propagates
					// to the caller.
					assembly = Assembly.Load(refAssemblies[i]);
					checkedAssemblies.Add(assembly);

					type = assembly.GetType(typeName, false);
					if (type != null)
					{
						return type;
					}
				}
			}

			// All direct references are tried before recursing into their own references. The
			// loaded set is read again on every call, so each assembly is loaded once and
			// reference cycles end.
			for (int i = 0; i < checkedAssemblies.Count; i++)
			{
				type = FindInReferencedAssemblies(typeName, (Assembly)checkedAssemblies[i]);
				if (type != null)
				{
					return type;
				}
			}

			return null;
		}
	}
}
