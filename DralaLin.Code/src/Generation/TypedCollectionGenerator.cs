using System;
using System.Xml;
using DralaLin.Code.Serialization;

namespace DralaLin.Code.Generation
{
	/// <summary>
	/// Writes the typed collections of a package through a collection template, which is applied
	/// to the package's code-model XML.
	/// </summary>
	public class TypedCollectionGenerator : TemplateCodeGenerator
	{
		private Package pkg;

		public TypedCollectionGenerator(Package pkg, string xsltPath, RenderMode mode, LanguageDescription lang)
		{
			this.pkg = pkg;
			this.xslt = xsltPath;
			this.RenderMode = mode;
			this.lang = lang;
		}

		/// <summary>
		/// One pack, named after the first collection of the package.
		/// </summary>
		public override SourcePacks Render()
		{
			SourcePacks packs = new SourcePacks();
			FireProgress(1, 0, "Rendering collections...");
			SourcePack pack = Transform(new PackageSerializer().Serialize(pkg));
			pack.Name = pkg.Name;
			foreach (Namespace ns in pkg.Namespaces)
				foreach (TypedCollection col in ns.Collections)
					if (pack.Name == null)
						pack.Name = col.Name;
			packs.Add(pack);
			FireProgress(1, 0, "Render complete.");
			return packs;
		}
	}
}
