/*
 * Turns a code model into XML by handing a package, namespace or single type to the matching
 * serializer and wrapping the resulting OuterXml in a source pack marked as XML. Only ByPackage
 * mode is accepted. Each Render call raises Progress with a maximum of 1: current 0 to start, 1
 * while packaging, then 0 again with the completion message. The modifier and primitive renderers
 * return the text of the enum values themselves.
 */
using System;
using System.Xml;

using DralaLin.Code;
using DralaLin.Code.Generation;
using DralaLin.Text;
using DralaLin.Code.Serialization;

namespace DralaLin.Code.Xml
{
	/// <summary>
	/// An Xml serializer.
	/// </summary>
	public class XmlCodeRenderer : DralaLin.Code.Generation.ICodeRenderer
	{
		/// <summary>
		/// Defaults to three spaces. It is only read and written through IndentString; nothing else
		/// in this class uses it.
		/// </summary>
		string indent = "   ";
	
		#region Public Events

		public event ProgressHandler Progress;

		#endregion

		#region Public Properties

		[System.ComponentModel.Category("Preference"), System.ComponentModel.Description("The string used to indent rendered output.")]
		public string IndentString 
		{
			get
			{
				return indent;
			}
			set
			{
				indent = value;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Raises Progress only when a handler is attached, passing max, now and msg straight into
		/// ProgressArgs.
		/// </summary>
		private void Fire(int max, int now, string msg)
		{
			if(Progress != null) Progress(this, new ProgressArgs(max, now, msg));
		}

		#endregion

		#region Implementation of ICodeRenderer

		[System.ComponentModel.Category("Output"), System.ComponentModel.Description("Determines how the output will be broken.  Package is all in one.  Namespace is by namespace.  Member container dumps all types in their own source pack, and groups all enums in one, and all delegates in one.  By type renders all entities to their own source pack.")]
		public RenderMode RenderMode
		{
			// Always reports ByPackage. The setter stores nothing and only rejects other modes
			// with ArgumentException.
			get { return RenderMode.ByPackage; }
			set 
			{ 
				if(value != RenderMode.ByPackage)
				{
					throw new ArgumentException("This renderer only supports ByPackage render mode");
				}
			}
		}

		/// <summary>
		/// Serializes the package to xml.
		/// </summary>
		/// <param name="pkg">The package whose source to serialize.</param>
		/// <returns>An enumeration of source packs with all the serialization.</returns>
		public SourcePacks Render(Package pkg)
		{
			// The serializer is created before the second progress event, but Serialize itself
			// runs later, inside the SourcePack constructor call, after "Packaging..." is
			// reported.
			this.Fire(1, 0, "Serializing...");
			PackageSerializer ser = new PackageSerializer();
			
			this.Fire(1, 1, "Packaging...");
			SourcePacks results = new SourcePacks();
			string name = "Xml";
			// The pack name is "Xml" for a null or empty package name; otherwise it is the name
			// plus " Xml", so Core gives "Core Xml".
			if(pkg.Name != null && !pkg.Name.Equals(string.Empty))
			{
				name = pkg.Name + " Xml";
			}

			SourcePack sp = new SourcePack(name, ser.Serialize(pkg).OuterXml);
			sp.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.XML;
			results.Add(sp);

			this.Fire(1, 0, "Serialization complete.");
			return results;
		}

		/// <summary>
		/// Serializes the namespace to xml.
		/// </summary>
		/// <param name="ns">The namespace to serialize.</param>
		/// <returns>An enumeration of source packs with all the serialization.</returns>
		public SourcePacks Render(Namespace ns)
		{
			this.Fire(1, 0, "Serializing...");
			NamespaceSerializer ser = new NamespaceSerializer();

			// Unlike the package case, the namespace name is used without a null check, and a null
			// name concatenates to " Xml".
			SourcePack sp = new SourcePack(ns.Name + " Xml"
				,ser.Serialize(ns).OuterXml);
			sp.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.XML;

			this.Fire(1, 1, "Packaging...");
			SourcePacks results = new SourcePacks();
			results.Add(sp);

			this.Fire(1, 0, "Serialization complete.");
			return results;
		}

		/// <summary>
		/// Serializes the type to xml.
		/// </summary>
		/// <param name="itp">The type to serialize.</param>
		/// <returns>A source pack with the serialization.</returns>
		public SourcePack Render(IType itp)
		{
			this.Fire(1, 0, "Serializing...");
			string name = "Xml";
			string xml = string.Empty;

			// Tests run in this order and the first match picks the serializer. A type matching
			// none keeps the name "Xml" and empty xml, and is still returned as an XML pack.
			if(itp is Class)
			{
				ClassSerializer ser = new ClassSerializer();
				xml = ser.Serialize(itp as Class).OuterXml;
				name = ((Class)itp).Name + " Xml";
			}
			else if(itp is Interface)
			{
				InterfaceSerializer ser = new InterfaceSerializer();
				xml = ser.Serialize(itp as Interface).OuterXml;
				name = ((Interface)itp).Name + " Xml";
			}
			else if(itp is Enumerator)
			{
				EnumeratorSerializer ser = new EnumeratorSerializer();
				xml = ser.Serialize(itp as Enumerator).OuterXml;
				name = ((Enumerator)itp).Name + " Xml";
			}
			else if(itp is Delegate)
			{
				DelegateSerializer ser = new DelegateSerializer();
				xml = ser.Serialize(itp as Delegate).OuterXml;
				name = ((Delegate)itp).Name + " Xml";
			}
			else if(itp is Struct)
			{
				StructSerializer ser = new StructSerializer();
				xml = ser.Serialize(itp as Struct).OuterXml;
				name = ((Struct)itp).Name + " Xml";
			}
			else if(itp is TypedCollection)
			{
				TypedCollectionSerializer ser = new TypedCollectionSerializer();
				xml = ser.Serialize(itp as TypedCollection).OuterXml;
				name = ((TypedCollection)itp).Name + " Xml";
			}

			this.Fire(1, 1, "Packaging...");

			SourcePack sp = new SourcePack(name, xml);
			sp.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.XML;

			this.Fire(1, 0, "Serialization complete.");
			return sp;
		}

		/// <summary>
		/// Modifier text is the enum value's own ToString result.
		/// </summary>
		public string RenderMemberScopeModifier(MemberScopeModifier smod)
		{
			return smod.ToString();
		}

		public string RenderOperationModifier(OperationModifier omod)
		{
			return omod.ToString();
		}

		public string RenderFieldModifier(FieldModifier fmod)
		{
			return fmod.ToString();
		}

		public string RenderOperatorModifier(OperatorModifier omod)
		{
			return omod.ToString();
		}

		public string RenderParameterModifier(ParameterModifier pmod)
		{
			return pmod.ToString();
		}

		public string[] RenderVisibilityModifiers(VisibilityModifiers vmods)
		{
			// Splits the enum's text on single spaces, giving one string per space-separated part.
			return vmods.ToString().Split(' ');
		}

		public string[] RenderInheritanceModifiers(InheritanceModifiers imods)
		{
			return imods.ToString().Split(' ');
		}

		public string RenderPrimative(PrimativeType pt)
		{
			return pt.ToString();
		}
		#endregion
	}
}
