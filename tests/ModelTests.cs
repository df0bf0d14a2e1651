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
			if (packs > 0)
				Assert.Equal(packs, code.Count);
			else
				Assert.True(code.Count > 1);
			foreach (SourcePack sp in code)
				new System.Xml.XmlDocument().LoadXml(sp.Code);
			Assert.Contains("Book", code[0].Code);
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
			Assert.Equal(mode == RenderMode.ByPackage, code.Count == 1);
		}
	}
}
