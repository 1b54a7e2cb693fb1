// Stand-in for Telerik OpenAccess's PersistentClassesRegistry: what the enhanced entities register in their static constructors.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Telerik.OpenAccess.SPI.dataobjects;

namespace Telerik.OpenAccess.RT
{
	public static class PersistentClassesRegistry
	{
		public delegate PersistenceCapable CreateInstance();

		/// <summary>
		/// One slot of an enhanced class: its backing field and whether it is a key field. The
		/// entities pass (true, false, false) for a key field, (false, true, false) for the others.
		/// </summary>
		public class RegistryFieldInfo
		{
			public RegistryFieldInfo(FieldInfo field, bool isKey, bool isValue, bool other, string name)
			{
				Field = field;
				IsKey = isKey;
			}

			public FieldInfo Field { get; }

			public bool IsKey { get; }
		}

		private static readonly Dictionary<Type, Registration> types = new Dictionary<Type, Registration>();

		public static void RegisterType(Type type, Type idType, RegistryFieldInfo[] fields, Type baseType, CreateInstance create)
		{
			lock (types)
			{
				types[type] = new Registration { Keys = fields.Where(f => f.IsKey).ToArray(), Create = create };
			}
		}

		/// <summary>
		/// Runs the static constructor of each type, which registers it.
		/// </summary>
		public static void RegisterAssembly(Type[] persistentTypes)
		{
			foreach (Type type in persistentTypes)
			{
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			}
		}

		/// <summary>
		/// The key fields a class registered, in slot order; empty for a class that registered none.
		/// </summary>
		internal static RegistryFieldInfo[] KeyFields(Type type)
		{
			Registration registration = Find(type);
			return registration == null ? new RegistryFieldInfo[0] : registration.Keys;
		}

		/// <summary>
		/// A new object through the class's registered factory; a plain class through its constructor.
		/// </summary>
		internal static object NewInstance(Type type)
		{
			Registration registration = Find(type);
			return registration == null ? Activator.CreateInstance(type) : registration.Create();
		}

		private static Registration Find(Type type)
		{
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			lock (types)
			{
				return types.TryGetValue(type, out Registration registration) ? registration : null;
			}
		}

		private class Registration
		{
			public RegistryFieldInfo[] Keys;
			public CreateInstance Create;
		}
	}
}
