using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Phase.NET.Base;
using Phase.NET.Modules;

///\file FxPrefabUtils.cs

namespace ObneZa.FxSystem
{
	///\brief tools for prefabs
	///\ingroup ide_fx
	public class FxPrefabUtils
	{
		///\brief Get a list of the canned fx types
		public static Type[] GetFxPrefabs()
		{
			// Only public types of the assembly holding this code are searched, so prefab classes
			// in other assemblies are never returned.
			Assembly assembly = Assembly.GetExecutingAssembly();

			List<Type> prefabs = new List<Type>();

			Type[] types = assembly.GetExportedTypes();
			foreach (Type type in types)
			{
				// just in case we're pulling in some other non-wanted type
				if (type.AssemblyQualifiedName.Contains("FxPrefabs") && type.IsClass && !string.IsNullOrEmpty(type.Namespace) && type.Namespace.EndsWith("FxSystem.FxPrefabs"))
				{
					prefabs.Add(type);
				}
			}

			return prefabs.ToArray();
		}
	}
}
