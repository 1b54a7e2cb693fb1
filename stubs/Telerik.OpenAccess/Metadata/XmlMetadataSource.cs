// Stand-in for Telerik OpenAccess's XmlMetadataSource: reads the mapping from an embedded .rlinq file.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace Telerik.OpenAccess.Metadata
{
	/// <summary>
	/// The .rlinq file this stand-in reads:
	/// &lt;mapping&gt;
	///   &lt;class name="Namespace.Class" table="table"&gt;
	///     &lt;property name="Property" column="column" key="true" identity="true" /&gt;
	/// key marks the primary key columns, identity a key the database numbers; both default to false.
	/// </summary>
	public class XmlMetadataSource : MetadataSource
	{
		/// <summary>
		/// Takes the resource from the calling, the entry or any loaded assembly, in that order; the
		/// classes are in the assembly that holds it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static MetadataSource FromAssemblyResource(string resourceName)
		{
			Assembly assembly = new[] { Assembly.GetCallingAssembly(), Assembly.GetEntryAssembly() }
				.Concat(AppDomain.CurrentDomain.GetAssemblies())
				.FirstOrDefault(a => a != null && !a.IsDynamic && a.GetManifestResourceNames().Contains(resourceName));
			if (assembly == null)
			{
				throw new FileNotFoundException("No loaded assembly embeds " + resourceName);
			}
			var source = new XmlMetadataSource();
			using (Stream stream = assembly.GetManifestResourceStream(resourceName))
			{
				foreach (XElement c in XDocument.Load(stream).Root.Elements("class"))
				{
					Type type = assembly.GetType((string)c.Attribute("name"), true);
					source.Classes[type] = new ClassMap((string)c.Attribute("table"), c.Elements("property").Select(p => new MemberMap(
						type.GetProperty((string)p.Attribute("name")), (string)p.Attribute("column"),
						(bool?)p.Attribute("key") == true, (bool?)p.Attribute("identity") == true)));
				}
			}
			return source;
		}
	}
}
