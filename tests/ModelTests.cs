/*
 * Checks the code model built from a small XML sample, and the XML, XSD and SQL renderers run over
 * it. Further models are assembled by hand to cover cross-namespace collections, numeric precision
 * and schema typing. BuildSample gives each test a fresh package. Table adds a class with one
 * property to a namespace and returns it, so a caller can append more properties.
 */
using System;
using DralaLin.Code;
using DralaLin.Code.Generation;
using DralaLin.Code.Sql;
using DralaLin.Code.Xml;
using DralaLin.Code.Xsd;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The code model: built from an XML document, rendered as code-model XML, XSD and SQL, and
	/// read back from its XML.
	/// </summary>
	public class ModelTests
	{
		/// <summary>
		/// Library has repeated Book elements and a text-only Owner element; the tests expect at
		/// least Library and Book classes from it.
		/// </summary>
		internal const string SampleXml =
			"<Library name=\"City\"><Book isbn=\"1\" pages=\"100\"><Title>One</Title></Book>" +
			"<Book isbn=\"2\" pages=\"120\"><Title>Two</Title></Book><Owner>Ann</Owner></Library>";

		internal static Package BuildSample()
		{
			return new XmlNsCodeBuilder("XmlEntities", SampleXml).Build();
		}

		[Fact]
		public void XmlModelRendersAsCodeModelXmlAndReadsBackEqual()
		{
			Package pkg = BuildSample();
			Namespace ns = pkg.Namespaces[0];
			string names = string.Empty;
			foreach (Class c in ns.Classes)
				names += c.Name + ";";
			Assert.Contains("Library;", names);
			Assert.Contains("Book;", names);

			string xml = new XmlCodeRenderer().Render(pkg)[0].Code;
			Assert.StartsWith("<Package", xml);

			Package back = new XmlDeserializeCodeBuilder(xml).Build();
			Assert.NotNull(back);
			// Round trip: rendering the read-back package must give exactly the same XML text, so
			// any member the reader drops or reorders fails here.
			Assert.Equal(xml, new XmlCodeRenderer().Render(back)[0].Code);
		}

		[Theory]
		[InlineData(RenderMode.ByPackage, 1)]
		[InlineData(RenderMode.ByNamespace, 1)]
		[InlineData(RenderMode.ByType, 0)]
		public void XsdRendererSplitsByMode(RenderMode mode, int packs)
		{
			XsdCodeRenderer xsd = new XsdCodeRenderer();
			xsd.RenderMode = mode;
			SourcePacks code = xsd.Render(BuildSample());
			// A packs value of 0 marks ByType, where only more than one pack is required rather
			// than a fixed count.
			if (packs > 0)
				Assert.Equal(packs, code.Count);
			else
				Assert.True(code.Count > 1);
			// Each pack must load as an XmlDocument, so every split schema has to be well-formed
			// on its own.
			foreach (SourcePack sp in code)
				new System.Xml.XmlDocument().LoadXml(sp.Code);
			Assert.Contains("Book", code[0].Code);
			// XSD rendering rejects the member-container mode with ArgumentException at the setter
			// itself.
			Assert.Throws<ArgumentException>(() => xsd.RenderMode = RenderMode.ByMemberContainer);
		}

		[Theory]
		[InlineData(RenderMode.ByPackage)]
		[InlineData(RenderMode.ByMemberContainer)]
		[InlineData(RenderMode.ByType)]
		public void SqlRendererWritesTables(RenderMode mode)
		{
			SqlCodeRenderer sql = new SqlCodeRenderer();
			sql.RenderMode = mode;
			SourcePacks code = sql.Render(BuildSample());
			string all = string.Empty;
			foreach (SourcePack sp in code)
				all += sp.Code;
			Assert.Contains("create table", all.ToLower());
			Assert.Contains("Book", all);
			// Only ByPackage gives a single pack; ByMemberContainer and ByType must split into
			// more than one.
			Assert.Equal(mode == RenderMode.ByPackage, code.Count == 1);
		}

		static Class Table(Namespace ns, string name, string prop, string type)
		{
			Class c = new Class(name, VisibilityModifiers.Public, ns);
			c.Properties.Add(new Property(prop, type, true, true));
			ns.Classes.Add(c);
			return c;
		}

		[Fact]
		public void SqlRendererLinksCollectionsAcrossNamespacesAndKeepsNamesAndPrecision()
		{
			Package pkg = new Package("P");
			Namespace a = new Namespace("A"), b = new Namespace("Shop");
			pkg.Namespaces.Add(a);
			pkg.Namespaces.Add(b);
			a.Collections.Add(new TypedCollection("Item", "Items", VisibilityModifiers.Public));
			Table(a, "Item", "Sku", "string");
			// Order lives in Shop but its Lines property has type Items, declared in namespace A.
			// A link table OrderLines is expected instead of a lines_id column.
			Table(b, "Order", "Lines", "Items").Properties.Add(new Property("Id", "int", true, true));
			b.Collections.Add(new TypedCollection("Shop.Part", "Shop.Parts", VisibilityModifiers.Public));
			// Kit uses the qualified collection Shop.Parts. Its foreign key is expected as
			// shop_part_id referring to table Shop_Part, with the dot turned into an underscore.
			Table(b, "Kit", "Parts", "Shop.Parts").Properties.Add(new Property("Ratio", "float", true, true));
			Table(b, "Reading", "Value", "double").Properties.Add(new Property("Price", "decimal", true, true));
			Table(b, "Basket", "Contents", "Items");
			string sql = new SqlCodeRenderer().Render(pkg)[0].Code;
			Assert.Contains("create table OrderLines (", sql);
			Assert.DoesNotContain("lines_id", sql);
			Assert.Contains("foreign key (shop_part_id) references Shop_Part (shop_part_id)", sql);
			// Expected type mapping: float becomes real, double becomes float, and decimal keeps
			// precision 38 with scale 10.
			Assert.Contains("\tRatio real null", sql);
			Assert.Contains("\tValue float null", sql);
			Assert.Contains("\tPrice decimal(38, 10) null", sql);
			// Basket has only a collection property, so its table is expected to hold just the
			// identity key.
			Assert.Contains("create table Basket (\r\n\tbasket_id int Identity not null\r\n)", sql);
		}

		[Fact]
		public void XsdOfTwoNamespacesIsOneSchemaWithItsTypesAndNames()
		{
			Package pkg = new XmlNsCodeBuilder("Demo", "<order id=\"7\"/>").Build();
			Namespace ns = new Namespace("More");
			pkg.Namespaces.Add(ns);
			ns.Classes.Add(new Class("Time", VisibilityModifiers.Public, ns));
			Class shelf = new Class("Shelf", VisibilityModifiers.Public, ns);
			shelf.Properties.Add(new Property("At", "Time"));
			foreach (string name in new string[] { "Old", "New" })
			{
				Property p = new Property(name, "string");
				p.Attributes.Add("XmlArray(\"" + name + "\")");
				shelf.Properties.Add(p);
			}
			Property id = new Property("Id", "int");
			id.Attributes.Add("XmlAttribute");
			shelf.Properties.Add(id);
			ns.Classes.Add(shelf);
			string xsd = new XsdCodeRenderer().Render(pkg)[0].Code;
			new System.Xml.XmlDocument().LoadXml(xsd);
			// The first namespace comes from the XML builder and the second is added by hand, yet
			// one schema must hold the root element order, of type Order, and the More types. Each
			// XmlArray string property yields an inner element named string; the XmlAttribute int
			// Id becomes an xs:integer attribute.
			Assert.Contains("<xs:element name=\"order\" type=\"Order\" />", xsd);
			Assert.Contains("<xs:element name=\"At\" type=\"Time\"", xsd);
			Assert.Contains("<xs:element name=\"string\" type=\"xs:string\"", xsd);
			Assert.Contains("<xs:attribute name=\"Id\" type=\"xs:integer\"", xsd);
		}
	}
}
