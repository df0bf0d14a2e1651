using System;
using System.Text;

namespace DralaLin.Code.Generation
{
	/// <summary>
	/// The base of the language renderers: it splits a model into source packs by RenderMode and
	/// leaves the rendering of each part to the language.
	/// </summary>
	public abstract class AbstractCodeRenderer : ICodeRenderer
	{
		private RenderMode rendermode = RenderMode.ByPackage;
		private string indentstring = "\t";

		/// <summary>
		/// An event that fires on progress messages.
		/// </summary>
		public event ProgressHandler Progress;

		/// <summary>
		/// Determines how the object model is split into source packs.
		/// </summary>
		public virtual RenderMode RenderMode
		{
			get { return rendermode; }
			set { rendermode = value; }
		}

		/// <summary>
		/// The string used for one level of indentation.
		/// </summary>
		public string IndentString
		{
			get { return indentstring; }
			set { indentstring = value; }
		}

		/// <summary>
		/// Renders a package: one pack for ByPackage, otherwise the packs of each namespace.
		/// </summary>
		public SourcePacks Render(Package pkg)
		{
			SourcePacks packs = new SourcePacks();
			if (RenderMode == RenderMode.ByPackage)
				packs.Add(RenderByPackage(pkg));
			else
				foreach (Namespace ns in pkg.Namespaces)
					packs.AddRange(Render(ns));
			return packs;
		}

		/// <summary>
		/// Renders a namespace: one pack, or a pack per container or per type.
		/// </summary>
		public SourcePacks Render(Namespace ns)
		{
			switch (RenderMode)
			{
				case RenderMode.ByMemberContainer:
					return RenderByContainer(ns);
				case RenderMode.ByType:
					return RenderByType(ns);
				default:
					SourcePacks packs = new SourcePacks();
					packs.Add(RenderByNamespace(ns));
					return packs;
			}
		}

		/// <summary>
		/// Renders a single type on its own, named after it.
		/// </summary>
		public SourcePack Render(IType itp)
		{
			SourcePack sp = new SourcePack(itp.Name);
			if (itp is Enumerator)
				sp.Code = RenderEnumerator((Enumerator)itp, true, 1);
			else if (itp is Delegate)
				sp.Code = RenderDelegate((Delegate)itp, true, 1);
			else if (itp is Interface)
				sp.Code = RenderInterface((Interface)itp, true, 1);
			else if (itp is Class)
				sp.Code = RenderClass((Class)itp, true, 1);
			else if (itp is Struct)
				sp.Code = RenderStruct((Struct)itp, true, 1);
			else if (itp is TypedCollection)
				sp.Code = RenderCollection((TypedCollection)itp, true);
			return sp;
		}

		/// <summary>
		/// Reports progress to the subscribers of Progress.
		/// </summary>
		protected void FireProgress(int max, int value, string message)
		{
			if (Progress != null)
				Progress(this, new ProgressArgs(max, value, message));
		}

		/// <summary>
		/// The indentation that starts a line at the given nesting.
		/// </summary>
		protected string LineStart(int nesting)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < nesting; i++)
				sb.Append(indentstring);
			return sb.ToString();
		}

		/// <summary>
		/// The parameters as a comma-separated list, each rendered by RenderParameter.
		/// </summary>
		protected string RenderParameters(Parameters parameters)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Parameter p in parameters)
			{
				if (sb.Length > 0)
					sb.Append(", ");
				sb.Append(RenderParameter(p));
			}
			return sb.ToString();
		}

		protected abstract SourcePack RenderByPackage(Package pkg);
		protected abstract SourcePack RenderByNamespace(Namespace ns);
		protected abstract SourcePacks RenderByContainer(Namespace ns);
		protected abstract SourcePacks RenderByType(Namespace ns);
		protected abstract string RenderHeading(Namespace ns);
		protected abstract string RenderEnumerator(Enumerator en, bool standalone, int nesting);
		protected abstract string RenderDelegate(Delegate del, bool standalone, int nesting);
		protected abstract string RenderInterface(Interface ntf, bool standalone, int nesting);
		protected abstract string RenderClass(Class cls, bool standalone, int nesting);
		protected abstract string RenderStruct(Struct str, bool standalone, int nesting);
		protected abstract string RenderCollection(TypedCollection col, bool standalone);
		protected abstract string RenderConstructor(Constructor ctor, int nesting);
		protected abstract string RenderEvent(Event vnt, int nesting);
		protected abstract string RenderField(Field fld, int nesting);
		protected abstract string RenderIndexer(Indexer ndr, int nesting);
		protected abstract string RenderMethod(Method mth, int nesting);
		protected abstract string RenderOperatorConverter(OperatorConverter oc, int nesting);
		protected abstract string RenderOperatorOverload(OperatorOverload oo, int nesting);
		protected abstract string RenderProperty(Property prp, int nesting);
		protected abstract string RenderParameter(Parameter p);

		public abstract string RenderMemberScopeModifier(MemberScopeModifier smod);
		public abstract string RenderOperationModifier(OperationModifier omod);
		public abstract string RenderFieldModifier(FieldModifier fmod);
		public abstract string RenderOperatorModifier(OperatorModifier omod);
		public abstract string RenderParameterModifier(ParameterModifier pmod);
		public abstract string[] RenderVisibilityModifiers(VisibilityModifiers vmods);
		public abstract string[] RenderInheritanceModifiers(InheritanceModifiers imods);
		public abstract string RenderPrimative(PrimativeType pt);
	}
}
