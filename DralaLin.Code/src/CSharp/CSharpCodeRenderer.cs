using System;
using System.Text;
using System.ComponentModel;
using DralaLin.Code;
using DralaLin.Code.Generation;

namespace DralaLin.Code.CSharp
{
	/// <summary>
	/// Generates the CSharp source code without the 2.0 additions: no generic lists, arrays stay
	/// arrays, and typed collections are rendered as their own collection classes through the
	/// "collection" template.
	/// </summary>
	public class CSharpCodeRenderer : CSharp2CodeRenderer
	{
		/// <summary>
		/// Arrays always stay arrays in C# 1.x.
		/// </summary>
		[Browsable(false)]
		public new bool ArrayToGenericList
		{
			get { return false; }
			set { }
		}
		/// <summary>
		/// Renders the heading without the System.Collections.Generic import, unless the model asks for it.
		/// </summary>
		/// <param name="ns">The namespace to render.</param>
		/// <returns>Returns the rendered heading as text.</returns>
		protected override string RenderHeading(Namespace ns)
		{
			string s = base.RenderHeading(ns);
			if(!ns.Imports.Contains("System.Collections.Generic"))
				s = s.Replace("using System.Collections.Generic;\r\n", string.Empty);
			return s;
		}
		/// <summary>
		/// Renders the namespace with its typed collections inside the namespace block.
		/// </summary>
		/// <param name="ns">The namespace to render.</param>
		/// <returns>Returns a SourcePack.</returns>
		protected override SourcePack RenderByNamespace(Namespace ns)
		{
			SourcePack p = base.RenderByNamespace(ns);
			// The base closes the namespace with its last character; the collections go before it.
			StringBuilder sb = new StringBuilder(p.Code.Substring(0, p.Code.Length - 1));
			foreach(TypedCollection col in ns.Collections)
			{
				sb.Append(RenderCollection(col, false).TrimStart('\n'));
				sb.Append("\r\n");
			}
			sb.Append("}");
			p.Code = sb.ToString();
			return p;
		}
		/// <summary>
		/// Renders the containers, then a source pack for each typed collection.
		/// </summary>
		/// <param name="ns">The namespace to render.</param>
		/// <returns>Returns a SourcePacks.</returns>
		protected override SourcePacks RenderByContainer(Namespace ns)
		{
			return AddCollections(base.RenderByContainer(ns), ns);
		}
		/// <summary>
		/// Renders the types, then a source pack for each typed collection.
		/// </summary>
		/// <param name="ns">The namespace to render.</param>
		/// <returns>Returns a SourcePacks.</returns>
		protected override SourcePacks RenderByType(Namespace ns)
		{
			return AddCollections(base.RenderByType(ns), ns);
		}
		private SourcePacks AddCollections(SourcePacks packs, Namespace ns)
		{
			foreach(TypedCollection col in ns.Collections)
			{
				SourcePack p = new SourcePack(col.Name, RenderCollection(col, true));
				p.LanguageDescription = LanguageDescription.CSharp;
				packs.Add(p);
			}
			return packs;
		}
		/// <summary>
		/// Typed collection names stay as they are: each is a class of its own.
		/// </summary>
		/// <param name="type">The type name.</param>
		/// <returns>Returns the type name unchanged.</returns>
		protected override string RenderTypeName(string type)
		{
			return type;
		}
	}
}
