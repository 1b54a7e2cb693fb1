// Stand-in for Telerik OpenAccess's MetadataSource: the class to table mapping the context uses.
using System;
using System.Collections.Generic;

namespace Telerik.OpenAccess.Metadata
{
	public abstract class MetadataSource
	{
		internal readonly Dictionary<Type, ClassMap> Classes = new Dictionary<Type, ClassMap>();

		internal ClassMap Map(Type type)
		{
			return Classes[type];
		}
	}
}
