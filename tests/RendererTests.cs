/*
 * Exercises the renderers, template generators, formatters and tools of the code library on a
 * model built from a small order document. Several tests compile the generated C# and load it to
 * run the result. Model returns a fresh, adjusted package on each call. Make picks a renderer by a
 * short kind name. Join concatenates the packs, and Compile writes sources to a new temporary
 * folder and compiles them. Templates are read from a Templates folder under the base directory,
 * so those files must be deployed beside the test binaries.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using DralaLin.Code;
using DralaLin.Code.CSharp;
using DralaLin.Code.Generation;
using DralaLin.Code.Java;
using DralaLin.Code.Pseudo.Net;
using DralaLin.Code.Reflection;
using DralaLin.Code.Serialization;
using DralaLin.Code.Utilities;
using DralaLin.Code.VBNet;
using DralaLin.Code.Xml;
using DralaLin.Code.Xslt;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The library's renderers, template generators and tools on a model built from XML.
	/// </summary>
	public class RendererTests
	{
		/// <summary>
		/// The root carries an id attribute, a nested customer element and an items list of two
		/// item elements, giving the builder three kinds of element.
		/// </summary>
		const string Sample = "<order id=\"7\"><customer name=\"Ann\"/><items><item sku=\"a\" qty=\"1\"/><item sku=\"b\" qty=\"2\"/></items></order>";
		static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

		static string Template(string name)
		{
			return Path.Combine(Path.Combine(Bin, "Templates"), name);
		}

		/// <summary>
		/// The classes XmlNsCodeBuilder makes from the sample, with the item array turned into the
		/// typed collection Items, and a StringCollection on Customer.
		/// </summary>
		static Package Model()
		{
			Package pkg = new XmlNsCodeBuilder("Demo", Sample).Build();
			Namespace ns = pkg.Namespaces[0];
			ns.Imports.Add("System.Collections.Specialized");
			Property tags = new Property("Tags", "StringCollection", true, true);
			tags.VisibilityModifiers = VisibilityModifiers.Public;
			tags.PrivateField = new Field("tags", "StringCollection");
			tags.PrivateField.VisibilityModifiers = VisibilityModifiers.Private;
			// Classes[1] is taken to be Customer, so this relies on the builder's class order. The
			// field is added along with the property so the property has its backing member.
			ns.Classes[1].Fields.Add(tags.PrivateField);
			ns.Classes[1].Properties.Add(tags);
			ns.Collections.Add(new TypedCollection("Item", "Items", VisibilityModifiers.Public));
			// Every array-typed property and field of every class is retyped to the Items
			// collection, so renderers see a typed collection instead of an array.
			foreach (Class c in ns.Classes)
			{
				foreach (Property p in c.Properties)
					if (p.Array) { p.Type = "Items"; p.Array = false; }
				foreach (Field f in c.Fields)
					if (f.Array) { f.Type = "Items"; f.Array = false; }
			}
			return pkg;
		}

		/// <summary>
		/// A CRLF after each pack keeps text from adjacent packs apart when assertions search the
		/// joined result.
		/// </summary>
		static string Join(SourcePacks packs)
		{
			StringBuilder sb = new StringBuilder();
			foreach (SourcePack sp in packs)
				sb.Append(sp.Code).Append("\r\n");
			return sb.ToString();
		}

		static CSharpCodeRenderer CSharp(RenderMode mode)
		{
			CSharpCodeRenderer r = new CSharpCodeRenderer();
			// The XSLT file is registered under the key collection, the same key the VB, Java and
			// J# renderers use in Make.
			r.Templates.Add("collection", Template("TypedCollection.cs.xslt"));
			r.RenderMode = mode;
			return r;
		}

		/// <summary>
		/// Compiles C# sources with CompilerTool; returns the errors and, through asm, the assembly.
		/// </summary>
		static string Compile(out Assembly asm, params string[] sources)
		{
			// A new GUID-named folder per call keeps each compilation's sources and Generated.dll
			// apart from earlier ones that may already be loaded.
			string dir = Path.Combine(Path.GetTempPath(), "renderers-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			StringCollection files = new StringCollection();
			for (int i = 0; i < sources.Length; i++)
			{
				files.Add(Path.Combine(dir, "Source" + i + ".cs"));
				File.WriteAllText(files[i], sources[i]);
			}
			CompilerTool tool = new CompilerTool(files, Path.Combine(dir, "Generated.dll"));
			tool.References.AddRange(new string[] { "System.dll", "System.Xml.dll", "System.Drawing.dll", "System.Windows.Forms.dll" });
			CompilerResults results = tool.Compile();
			StringBuilder sb = new StringBuilder();
			foreach (CompilerError e in results.Errors)
				if (!e.IsWarning)
					sb.Append(e.ToString()).Append("\n");
			// Warnings are ignored. The output is loaded only when no error line was collected, so
			// asm is null whenever the returned text is not empty. Callers assert that text is
			// empty before using asm.
			asm = sb.Length == 0 ? Assembly.LoadFile(tool.OutputFile) : null;
			return sb.ToString();
		}

		public static IEnumerable<object[]> Renderers()
		{
			// Each of these eight kinds is paired with every RenderMode value; Dialog and
			// SampleXml get one case each, in a single mode.
			string[] all = { "CS", "CS2", "VB", "VB2", "Java", "JSharp", "PSC", "XSLT" };
			foreach (string kind in all)
				foreach (RenderMode mode in Enum.GetValues(typeof(RenderMode)))
					yield return new object[] { kind, mode };
			yield return new object[] { "Dialog", RenderMode.ByType };
			yield return new object[] { "SampleXml", RenderMode.ByPackage };
		}

		static ICodeRenderer Make(string kind, RenderMode mode)
		{
			switch (kind)
			{
				case "CS": return CSharp(mode);
				case "CS2": return new CSharp2CodeRenderer();
				case "VB": VBCodeRenderer vb = new VBCodeRenderer(); vb.Templates.Add("collection", Template("TypedCollection.vb.xslt")); return vb;
				case "VB2": return new VB2CodeRenderer();
				case "Java": JavaCodeRenderer java = new JavaCodeRenderer(); java.Templates.Add("collection", Template("TypedCollection.java.xslt")); return java;
				case "JSharp": JSharpCodeRenderer js = new JSharpCodeRenderer(); js.Templates.Add("collection", Template("TypedCollection.java.xslt")); return js;
				case "PSC": return new PseudoCodeRenderer();
				case "Dialog": return new DialogCodeRenderer();
				case "SampleXml": return new SampleXmlCodeRenderer();
				// Any other kind, here XSLT, writes a stylesheet that lists the name of every
				// Class and TypedCollection element followed by a semicolon. The Customer and Item
				// checks then only show that the model reaches the stylesheet. The file path is
				// fixed, so each run overwrites it.
				default:
					string xsl = Path.Combine(Path.GetTempPath(), "renderers-names.xslt");
					File.WriteAllText(xsl, "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:output method='text'/>"
						+ "<xsl:template match='/'><xsl:for-each select='//Class|//TypedCollection'><xsl:value-of select='@name'/>;</xsl:for-each></xsl:template></xsl:stylesheet>");
					XsltCodeRenderer xslt = new XsltCodeRenderer();
					xslt.XSLTFile = xsl;
					return xslt;
			}
		}

		[Theory]
		[MemberData(nameof(Renderers))]
		public void EachRendererRendersTheModelInItsModes(string kind, RenderMode mode)
		{
			ICodeRenderer r = Make(kind, mode);
			// The mode is set again here because only the CS kind receives it inside Make.
			r.RenderMode = mode;
			string code = Join(r.Render(Model()));
			Assert.Contains("Customer", code);
			Assert.Contains("Item", code);
			// The template renderers write the typed collection as a class of its own.
			if (kind == "CS" || kind == "VB" || kind == "Java" || kind == "JSharp" || kind == "Dialog")
				Assert.Contains("lass Items", code);
			if (kind == "CS2")
				Assert.Contains("List<Item>", code);
			if (kind == "Dialog")
				Assert.Contains("class OrderDialog", code);
		}

		[Theory]
		[InlineData("CS", RenderMode.ByPackage)]
		[InlineData("CS", RenderMode.ByType)]
		[InlineData("Dialog", RenderMode.ByType)]
		public void GeneratedCSharpCompiles(string kind, RenderMode mode)
		{
			SourcePacks packs = Make(kind, mode).Render(Model());
			string[] sources = new string[packs.Count];
			for (int i = 0; i < packs.Count; i++)
				sources[i] = packs[i].Code;
			Assembly asm;
			Assert.Equal("", Compile(out asm, sources));
			// The strings of Customer.Tags get a dialog that edits a plain value.
			if (kind == "Dialog")
				Assert.True(typeof(System.Windows.Forms.Form).IsAssignableFrom(asm.GetType("Demo.StringDialog")));
		}

		[Fact]
		public void XmlSerializerGeneratorWritesAWorkingSerializer()
		{
			XmlSerializerGenerator gen = new XmlSerializerGenerator("Order", "Demo", Template("XmlSerializer.cs.xslt"), LanguageDescription.CSharp);
			SourcePack serializer = gen.Render()[0];
			Assert.Equal("OrderSerializer", serializer.Name);
			Assembly asm;
			// The serializer is compiled together with the C# render of the model, since the
			// generated serializer works on the Order class.
			Assert.Equal("", Compile(out asm, serializer.Code, CSharp(RenderMode.ByPackage).Render(Model())[0].Code));
			// The generated classes read and write the sample through the generated serializer.
			object s = Activator.CreateInstance(asm.GetType("Demo.OrderSerializer"));
			object order = s.GetType().GetMethod("Deserialize", new Type[] { typeof(string) }).Invoke(s, new object[] { Sample });
			string xml = ((System.Xml.XmlDocument)s.GetType().GetMethod("Serialize").Invoke(s, new object[] { order })).OuterXml;
			// Start and end are checked separately, so whatever the customer element holds between
			// them is not compared.
			Assert.StartsWith("<order id=\"7\"><customer name=\"Ann\">", xml);
			Assert.EndsWith("<items><item sku=\"a\" qty=\"1\" /><item sku=\"b\" qty=\"2\" /></items></order>", xml);
			gen = new XmlSerializerGenerator("Order", "Demo", Template("XmlSerializer.vb.xslt"), LanguageDescription.VBNet);
			Assert.Contains("Public Class OrderSerializer", gen.Render()[0].Code);
			gen = new XmlSerializerGenerator("Order", "Demo", Template("XmlSerializer.java.xslt"), LanguageDescription.Java);
			Assert.Contains("public class OrderSerializer {", gen.Render()[0].Code);
		}

		[Fact]
		public void CodeGenManagerJoinsBuilderTransformerAndRenderer()
		{
			Package pkg = new Package("P");
			Namespace ns = new Namespace("Shapes");
			pkg.Namespaces.Add(ns);
			Class point = new Class("Point", VisibilityModifiers.Public, ns);
			Property x = new Property("X", "int", true, true);
			x.VisibilityModifiers = VisibilityModifiers.Public;
			point.Properties.Add(x);
			ns.Classes.Add(point);
			// The hand-built package goes to XML and back through the manager, built from the XML
			// builder, the serialize transformer and the C# renderer. The assertions show that the
			// transformer added the using line and a lowercase XmlAttribute name.
			string xml = new PackageSerializer().Serialize(pkg).OuterXml;
			CodeGenManager manager = new CodeGenManager(CSharp(RenderMode.ByPackage), new XmlDeserializeCodeBuilder(xml), new XmlSerializeTransformer());
			manager.Build(xml);
			string code = manager.SourcePacks[0].Code;
			Assert.Contains("using System.Xml.Serialization;", code);
			Assert.Contains("[XmlAttribute(\"x\")]\r\n\t\tpublic int X", code);
		}

		[Fact]
		public void ReflectionCodeBuilderReadsASmallAssembly()
		{
			Assembly asm;
			// The class covers a plain method, a virtual one, an override, and ref and out
			// parameters, so each modifier can be checked in the rendered C#.
			Assert.Equal("", Compile(out asm, "namespace Small { public class Calc { public int Add(int a, int b) { return a + b; }"
				+ " public virtual int Twice(int a) { return a + a; } public override string ToString() { return \"\"; } public void Swap(ref int a, out int b) { b = a; } } }"));
			Package pkg = new ReflectionCodeBuilder(asm.Location).Build();
			string code = Join(CSharp(RenderMode.ByPackage).Render(pkg));
			Assert.Contains("class Calc", code);
			// The patterns accept any dotted type name, plus & for by-reference types, so the
			// checks do not depend on how reflected type names are written.
			Assert.Matches("\n\\s*public [\\w.]+ Add\\(", code);
			Assert.Matches("public virtual [\\w.]+ Twice\\(", code);
			Assert.Matches("public override [\\w.]+ ToString\\(", code);
			Assert.Matches("Swap\\(ref [\\w.&]+ a, out [\\w.&]+ b\\)", code);
		}

		[Fact]
		public void CompilerSolutionIsSavedAndLoaded()
		{
			StringCollection files = new StringCollection();
			files.AddRange(new string[] { "A.cs", "B.cs" });
			CompilerTool tool = new CompilerTool(files, "Out.dll");
			tool.References.Add("System.Xml.dll");
			tool.Debug = true;
			// The solution goes through XmlSerializer and back. Comparing ToString of both tools
			// covers the settings that string shows; the other asserts cover files, references and
			// output.
			XmlSerializer xs = new XmlSerializer(typeof(CompilerSolution));
			StringWriter w = new StringWriter();
			xs.Serialize(w, new CompilerSolution(tool));
			CompilerTool loaded = ((CompilerSolution)xs.Deserialize(new StringReader(w.ToString()))).CompilerTool;
			Assert.Equal(tool.ToString(), loaded.ToString());
			Assert.Equal(2, loaded.SourceFiles.Count);
			Assert.Equal("B.cs", loaded.SourceFiles[1]);
			Assert.Equal("System.Xml.dll", loaded.References[0]);
			Assert.Equal("Out.dll", loaded.OutputFile);
		}

		[Fact]
		public void CollectionGeneratorsWriteTheirLanguages()
		{
			Assembly asm;
			// The generated Crates source compiles only together with a Crate class, which the
			// second source supplies.
			Assert.Equal("", Compile(out asm, new CollectionGenerator("Crate", "Store", null).GetSource(), "namespace Store { public class Crate {} }"));
			Assert.NotNull(asm.GetType("Store.Crates").GetMethod("Add"));
			JavaCollectionGenerator java = new JavaCollectionGenerator("Crate", "store", null);
			Assert.StartsWith("package store;", java.GetSource());
			Assert.Contains("public class Crates {", java.GetSource());
			// With IncludeNamespace off the Java source starts at its doc comment, not a package
			// line.
			java.IncludeNamespace = false;
			Assert.StartsWith("/**", java.GetSource());
			VBCollectionGenerator vb = new VBCollectionGenerator("Crate", "Store", null);
			Assert.StartsWith("Namespace Store", vb.GetSource());
			Assert.EndsWith("End Namespace", vb.GetSource());
			vb.IncludeNamespace = false;
			Assert.Contains("Public Class Crates\r\n\t\tInherits System.Collections.CollectionBase", vb.GetSource());
			Assert.EndsWith("End Class", vb.GetSource());
		}

		[Fact]
		public void StringBuilderGeneratorWritesTheSnippet()
		{
			string source = new StringBuilderGenerator("", "", "", "say \"hi\"\r\n\tC:\\x").GetSource();
			// Trace: the text splits after its CRLF. The first Append keeps the escaped quotes and
			// \r\n; the second turns the tab into \t and doubles the backslash.
			Assert.Equal("StringBuilder sb = new StringBuilder();\r\nsb.Append(\"say \\\"hi\\\"\\r\\n\");\r\nsb.Append(\"\\tC:\\\\x\");\r\n", source);
		}

		[Fact]
		public void XmlTokenFormaterIndentsXml()
		{
			string xml = new XmlTokenFormater().FormatCode("<?xml version=\"1.0\"?><a x=\"1\"><b>text</b>\n  <c/><d><!-- note --></d></a>");
			// Each element or comment gets its own line, indented one tab per nesting level. The
			// newline and spaces before <c/> are dropped, the text-only <b> stays on one line, and
			// every line ends in CRLF.
			Assert.Equal("<?xml version=\"1.0\"?>\r\n<a x=\"1\">\r\n\t<b>text</b>\r\n\t<c/>\r\n\t<d>\r\n\t\t<!-- note -->\r\n\t</d>\r\n</a>\r\n", xml);
		}

		[Fact]
		public void CSharpCodeFormaterReflowsBraces()
		{
			string code = new CSharpCodeFormater().FormatCode("class A\r\n{\r\nvoid M()\r\n{\r\ntry { }\r\ncatch { }\r\n}\r\n}");
			// Opening braces move up onto their owning line and catch joins the closing brace of
			// try, with tab indentation and no trailing CRLF.
			Assert.Equal("class A {\r\n\tvoid M() {\r\n\t\ttry { } catch { }\r\n\t}\r\n}", code);
			// A continuation line that starts with || must keep the operator with its operand.
			Assert.Contains("|| b;", new CSharpCodeFormater().FormatCode("return a\r\n    || b;"));
		}

		[Fact]
		public void DependancySorterPutsUsedTypesFirst()
		{
			Namespace ns = Model().Namespaces[0];
			MemberContainers sorted = new DependancySorter().SortTypes(ns.Classes, ns.Structs);
			Assert.Equal(3, sorted.Count);
			// Of the three classes, Customer is expected first and Order second, before the
			// remaining class.
			Assert.Equal("Customer", sorted[0].Name);
			Assert.Equal("Order", sorted[1].Name);
		}

		[Fact]
		public void UnitTestGeneratorWritesAFixture()
		{
			UnitTestGenerator gen = new UnitTestGenerator("OrderTests", "Demo.Tests", null);
			Assert.Equal("OrderTests", gen.GetSourceName());
			Assert.Contains("namespace Demo.Tests {", gen.GetSource());
			// The expected text includes the space written after the attribute, before the CRLF.
			Assert.Contains("[TestFixture] \r\n\tpublic class OrderTests {", gen.GetSource());
		}

		static Class Box(out Package pkg)
		{
			pkg = new Package("P");
			Namespace ns = new Namespace("Shapes");
			pkg.Namespaces.Add(ns);
			Class box = new Class("Box", VisibilityModifiers.Public, ns);
			ns.Classes.Add(box);
			return box;
		}

		[Theory]
		[InlineData("Java")]
		[InlineData("JSharp")]
		public void JavaEnumWithValuesEndsItsConstantsAndHidesItsConstructor(string kind)
		{
			Package pkg;
			// Box's container is the Shapes namespace, so the enum is added beside Box.
			Namespace ns = Box(out pkg).Container as Namespace;
			Enumerator en = new Enumerator("Color", VisibilityModifiers.Public, ns);
			en.Values.Add(new EnumeratorValue("Red", 1));
			en.Values.Add(new EnumeratorValue("Green", 2));
			ns.Enumerators.Add(en);
			string code = Join(Make(kind, RenderMode.ByPackage).Render(pkg));
			// The last constant must end with a semicolon, and the constructor must be private,
			// since Java does not allow a public enum constructor.
			Assert.Contains("Green(2);\r\n", code);
			Assert.Contains("private Color(int value)", code);
		}

		[Theory]
		[InlineData("VB")]
		[InlineData("VB2")]
		public void VBAttributesUnderscoreFieldsArraySettersAndOutParameters(string kind)
		{
			Package pkg;
			Class box = Box(out pkg);
			box.Attributes.Add("Serializable()");
			box.Fields.Add(new Field("_size", "int"));
			Parameters ps = new Parameters();
			ps.Add(new Parameter("size", "int"));
			box.Constructors.Add(new Constructor(ps));
			Property vals = new Property("Vals", "int", true, true);
			vals.Array = true;
			box.Properties.Add(vals);
			Parameters mp = new Parameters();
			mp.Add(new Parameter("result", "int", DralaLin.Code.ParameterModifier.Out));
			box.Methods.Add(new Method("TryGet", "bool", mp));
			ICodeRenderer r = Make(kind, RenderMode.ByNamespace);
			r.RenderMode = RenderMode.ByNamespace;
			string code = Join(r.Render(pkg));
			Assert.Contains("<Serializable()> _\r\n\tPublic Class Box", code);
			// The field _size is expected as p__size, assigned from the constructor's size
			// parameter.
			Assert.Contains("Me.p__size = size\r\n", code);
			// An array property's setter takes Integer(), and the out parameter becomes ByRef,
			// since VB has no out.
			Assert.Contains("Set(ByVal Value As Integer())", code);
			Assert.Contains("TryGet(ByRef result As Integer) As Boolean", code);
		}

		[Fact]
		public void VBCollectionTemplateThatWritesNothingLeavesTheNamespaceWhole()
		{
			Package pkg;
			Namespace ns = Box(out pkg).Container as Namespace;
			ns.Collections.Add(new TypedCollection("Box", "Boxes", VisibilityModifiers.Public));
			string xsl = Path.Combine(Path.GetTempPath(), "renderers-nothing.xslt");
			// The template matches the root and writes nothing. An empty collection source must
			// still leave End Class followed by End Namespace at the end.
			File.WriteAllText(xsl, "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:output method='text'/><xsl:template match='/'/></xsl:stylesheet>");
			VBCodeRenderer vb = new VBCodeRenderer();
			vb.Templates.Add("collection", xsl);
			vb.RenderMode = RenderMode.ByNamespace;
			Assert.EndsWith("End Class\r\nEnd Namespace\r\n", vb.Render(pkg)[0].Code);
		}

		[Fact]
		public void DialogRendererTakesCollectionTypesAndStartsAfreshAfterAPackage()
		{
			DialogCodeRenderer r = new DialogCodeRenderer();
			// This first render over Model runs before the namespace render; rendering the bare
			// namespace afterwards must not carry over CustomerDialog from it.
			r.Render(Model());
			Namespace ns = new Namespace("Shop");
			ns.Collections.Add(new TypedCollection("Item", "Items", VisibilityModifiers.Public));
			Class order = new Class("Order", VisibilityModifiers.Public, ns);
			order.Properties.Add(new Property("Lines", "Items", true, true));
			ns.Classes.Add(order);
			SourcePacks packs = r.Render(ns);
			// Lines has the collection type Items, so its elements are iterated as Item.
			Assert.Contains("foreach (Item s in obj.Lines)", Join(packs));
			Assert.DoesNotContain("CustomerDialog", Join(packs));
		}

		[Fact]
		public void DialogSavesTheListItemsOnce()
		{
			SourcePacks packs = new DialogCodeRenderer().Render(Model());
			string[] sources = new string[packs.Count];
			for (int i = 0; i < packs.Count; i++)
				sources[i] = packs[i].Code;
			Assembly asm;
			Assert.Equal("", Compile(out asm, sources));
			object order = Activator.CreateInstance(asm.GetType("Demo.Order"));
			System.Collections.IList items = (System.Collections.IList)Activator.CreateInstance(asm.GetType("Demo.Items"));
			items.Add(Activator.CreateInstance(asm.GetType("Demo.Item")));
			asm.GetType("Demo.Order").GetProperty("Items").SetValue(order, items, null);
			Type dialog = asm.GetType("Demo.OrderDialog");
			// UpdateObject is not public, so it is called through reflection with NonPublic and
			// Instance. The one item must still be the only one afterwards, not added again.
			dialog.GetMethod("UpdateObject", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Activator.CreateInstance(dialog, order), null);
			Assert.Equal(1, items.Count);
			// A new Customer, whose Tags are null, still saves.
			dialog = asm.GetType("Demo.CustomerDialog");
			// The parameterless constructor is used here; the test passes as long as no exception
			// escapes.
			dialog.GetMethod("UpdateObject", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Activator.CreateInstance(dialog), null);
		}

		[Fact]
		public void CompilerToolAddsModulesWithDebugOn()
		{
			// The folder name contains a space, so the module and output paths passed to the
			// compiler contain one too.
			string dir = Path.Combine(Path.GetTempPath(), "modules " + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			StringCollection files = new StringCollection();
			files.Add(Path.Combine(dir, "A.cs"));
			File.WriteAllText(files[0], "public class A { }");
			CompilerTool tool = new CompilerTool(files, Path.Combine(dir, "A.netmodule"));
			tool.Target = CompilerTarget.Module;
			// A is compiled first as a module. Errors.Count counts warnings as well, so both
			// compiles must be completely clean.
			Assert.Equal(0, tool.Compile().Errors.Count);
			files[0] = Path.Combine(dir, "B.cs");
			File.WriteAllText(files[0], "public class B : A { }");
			tool = new CompilerTool(files, Path.Combine(dir, "B.dll"));
			// B derives from A, so B.dll builds only with the A module added; Debug is also on for
			// this compile.
			tool.Modules.Add(Path.Combine(dir, "A.netmodule"));
			tool.Debug = true;
			Assert.Equal(0, tool.Compile().Errors.Count);
		}

		[Fact]
		public void XmlSerializeTransformerTakesSameNamedCollectionsInTwoNamespaces()
		{
			Package pkg = new Package("P");
			foreach (string n in new string[] { "A", "B" })
			{
				Namespace ns = new Namespace(n);
				pkg.Namespaces.Add(ns);
				ns.Collections.Add(new TypedCollection("Item", "Items", VisibilityModifiers.Public));
			}
			// Same-named Items collections in A and B must not clash; the transformed package
			// keeps both namespaces.
			Assert.Equal(2, new XmlSerializeTransformer().Transform(pkg).Namespaces.Count);
		}
	}
}
