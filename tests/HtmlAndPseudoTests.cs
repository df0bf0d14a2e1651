/*
 * HtmlCodeGenerator turns a SourcePack into HTML in each of its three layouts, and the tests find
 * keyword and comment spans by class names built from the language's file extension.
 * PseudoCodeGenerator's C#, VB, Java and HTML generators turn one Pseudo v1 text into code, and
 * the tests check that expected fragments appear. A generator is built fresh for each render, and
 * its language is set on both the generator and the pack.
 */
using System;
using System.Text.RegularExpressions;
using DralaLin.Code.Generation;
using DralaLin.Code.Html;
using DralaLin.Code.Pseudo;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Source made into coloured HTML in each layout, and Pseudo v1 text made into code.
	/// </summary>
	public class HtmlAndPseudoTests
	{
		[Theory]
		[InlineData(HtmlGeneratorType.Simple)]
		[InlineData(HtmlGeneratorType.FitToPage)]
		[InlineData(HtmlGeneratorType.SplitPanel)]
		public void SourceOfEachLanguageBecomesColouredHtml(HtmlGeneratorType type)
		{
			// language, source, a keyword it must colour, a comment it must colour
			object[][] samples = {
				new object[] {LanguageDescription.CSharp, "// note\r\npublic class A { int x = 1; }\r\n", "class", "// note"},
				new object[] {LanguageDescription.VBNet, "Public Class A\r\nEnd Class\r\n", "Class", null},
				new object[] {LanguageDescription.Java, "/* note */\r\npublic class A {}", "class", "/* note */"},
				new object[] {LanguageDescription.PseudoCode, "c Person\r\n\t+ string Name\r\n", "c", null},
				new object[] {LanguageDescription.SQL, "SELECT a FROM t", "SELECT", null},
				new object[] {LanguageDescription.XML, "<a><!-- note --><b x=\"1\">t</b></a>", null, "&lt;!-- note --&gt;"}
			};
			foreach (object[] sample in samples)
			{
				LanguageDescription lang = (LanguageDescription)sample[0];
				HtmlCodeGenerator hg = new HtmlCodeGenerator();
				hg.HtmlGeneratorType = type;
				hg.LanguageDescription = lang;
				// With ByPackage, the result is read as one pack that keeps the name "Sample".
				hg.RenderMode = RenderMode.ByPackage;
				hg.Code = new SourcePack("Sample", (string)sample[1]);
				hg.Code.LanguageDescription = lang;
				SourcePacks packs = hg.Render();

				string html = packs[0].Code;
				string ext = lang.FileExtension;
				Assert.Equal("Sample", packs[0].Name);
				Assert.StartsWith("<html>", html);
				if (sample[2] != null)
					Assert.Contains("<span class=\"" + ext + "KeyWord\">" + sample[2] + "</span>", html);
				if (sample[3] != null)
					Assert.Matches("<span class=\"" + ext + "Comment\">(<span class=\"Number\">1:</span> )?" + Regex.Escape((string)sample[3]) + "</span>", html);
			}
		}

		/// <summary>
		/// Holds a using line, an enum, a comment line, a class with a property and a method, and a
		/// collection of Person; the comment line must reach no output.
		/// </summary>
		private const string PseudoV1 =
			"u System.Collections\r\n\r\ne Color { Red, Green }\r\n// left out\r\nc Person\r\n" +
			"\t+ string Name\r\n\t+ void Greet(string msg)\r\ncol Person\r\n";

		[Theory]
		[InlineData("C#", CodeType.Code, "namespace Demo {|enum Color {|public class Person {|public string Name {|public void Greet(string msg) {|class Persons : System.Collections.CollectionBase")]
		[InlineData("C#", CodeType.Spec, "public interface IPerson {|string Name { get; set; }|void Greet(string msg);")]
		[InlineData("VB", CodeType.Code, "Namespace Demo|Enum Color|Class Person|Public Property Name() As string|Public Sub Greet(ByVal msg As string)|Class Persons")]
		[InlineData("Java", CodeType.Code, "package Demo|class Color {|class Person {|public string getName() {|public void Greet(string msg) {|class Persons")]
		[InlineData("HTML", CodeType.Code, "<span class=PseudoKeyWord>c</span> Person|<span class=PseudoSpecial>string</span> Name {gs}|<span class=PseudoKeyWord>col</span> Person Persons")]
		public void PseudoV1TextBecomesCode(string language, CodeType type, string expected)
		{
			IPseudoCodeGenerator generator = language == "C#" ? PseudoCodeGenerator.CSharpGenerator
				: language == "VB" ? PseudoCodeGenerator.VBGenerator
				: language == "Java" ? PseudoCodeGenerator.JavaGenerator
				: PseudoCodeGenerator.PseudoCodeHtmlGenerator;
			string code = generator.Code(PseudoV1, "Demo", type);
			// Fragments are split on '|', and each must appear somewhere in the code, in any
			// order.
			foreach (string part in expected.Split('|'))
				Assert.Contains(part, code);
			Assert.DoesNotContain("left out", code);
		}

		[Theory]
		[InlineData(HtmlGeneratorType.Simple)]
		[InlineData(HtmlGeneratorType.FitToPage)]
		[InlineData(HtmlGeneratorType.SplitPanel)]
		public void AmpersandsAreEscapedAndCompactSpansClose(HtmlGeneratorType type)
		{
			HtmlCodeGenerator hg = new HtmlCodeGenerator();
			hg.HtmlGeneratorType = type;
			hg.LanguageDescription = LanguageDescription.CSharp;
			hg.CompactHTML = true;
			hg.Code = new SourcePack("Sample", "// a &lt; b\r\nint x;\r\n");
			hg.Code.LanguageDescription = LanguageDescription.CSharp;
			string html = hg.Render()[0].Code;
			// The source already holds "&lt;", and its ampersand is escaped again, so the entity
			// shows literally on the page.
			Assert.Contains("// a &amp;lt; b", html);
			// Opening and closing span tags are counted and must match in compact mode.
			Assert.Equal(Regex.Matches(html, "<span").Count, Regex.Matches(html, "</span>").Count);
			Assert.DoesNotContain("&nbsp;", html.Substring(0, html.IndexOf("</head>")));
			// A generator built from a bare SourcePack, with no layout or language set, still
			// renders a page.
			Assert.StartsWith("<html>", new HtmlCodeGenerator(new SourcePack("Sample", "int x;")).Render()[0].Code);
		}

		[Fact]
		public void PseudoV1SpecVBAndJavaKeepTheirLanguagesRules()
		{
			// Spec output for class Person also yields an IPerson interface, so one match means
			// the explicit interface is not emitted twice.
			string spec = PseudoCodeGenerator.CSharpGenerator.Code("c Person\r\n\t+ string Name\r\ni IPerson\r\n\t+ string Name\r\n", "Demo", CodeType.Spec);
			Assert.Equal(1, Regex.Matches(spec, "interface IPerson").Count);
			// The VB constructor's Sub must be closed with End Sub directly before End Class.
			Assert.Contains("End Sub\r\n\tEnd Class", PseudoCodeGenerator.VBGenerator.Code("c Box\r\n\t+ (int x)\r\n", "Demo"));
			// The asserts tie "^c" to a final Java class, the indexer to setIndexed, and "+|" to a
			// final getter.
			string java = PseudoCodeGenerator.JavaGenerator.Code("^c Leaf\r\n\t+ int this[int i]\r\n\t+| int Size\r\n", "demo");
			Assert.StartsWith("package demo;", java);
			Assert.Contains("final class Leaf {", java);
			Assert.Contains("public void setIndexed(int ndx, int val) {", java);
			Assert.Contains("public final int getSize()", java);
		}
	}
}
