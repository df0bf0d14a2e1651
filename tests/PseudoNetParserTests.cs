/*
 * PseudoCodeParser builds a Package model from Pseudo.Net text and reports through its Progress
 * event, where messages starting with "--" mark errors. CSharp2CodeRenderer and PseudoCodeRenderer
 * turn the model back into text. The round-trip test needs the renderer's output to parse into a
 * model that renders identically.
 */
using System.Collections.Generic;
using DralaLin.Code;
using DralaLin.Code.CSharp;
using DralaLin.Code.Generation;
using DralaLin.Code.Pseudo.Net;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Pseudo.Net Modeler's parser: text to model, model to text and back, mistakes.
	/// </summary>
	public class PseudoNetParserTests
	{
		const string Sample =
			"u System;\r\nu System.Collections;\r\n\r\nns Demo.Shapes;\r\n\r\n" +
			"// flags\r\n+ ef Sides : byte { None = 0, Left = 1, Right = 2 }\r\n" +
			"+ d void Changed(object sender, params string[] names);\r\n" +
			"+ i IShape : IComparable {\r\n\tv Changed Moved;\r\n\tstring this[int index] {g};\r\n\tdouble Area {g};\r\n\tvoid Scale(ref double factor, out bool done);\r\n}\r\n" +
			"+@ c Shape : Base, IShape {\r\n\t+(string name) : base(name);\r\n\t#();\r\n\tdestruct;\r\n\t+v Changed Moved;\r\n" +
			"\t+string this[int index] [names];\r\n\t+%double Area {g} [area];\r\n\t+string Name; //{gs} [name]\r\n\t-~int count;\r\n" +
			"\t+@void Scale(ref double factor, out bool done);\r\n\t+$int[] Sizes(params int[] values);\r\n\t+$>o int(Shape s);\r\n}\r\n" +
			"+ si Point : IEquatable {\r\n\t+(int x, int y);\r\n\t+int X;\r\n\t+$o Point +(Point a, Point b);\r\n}\r\n" +
			"+ col Shape Shapes;\r\n";

		/// <summary>
		/// Progress is subscribed before Build so every message of the parse is caught.
		/// </summary>
		static Package Parse(string text, List<string> messages)
		{
			PseudoCodeParser parser = new PseudoCodeParser(text);
			parser.Progress += (s, a) => messages.Add(a.Message);
			return parser.Build();
		}

		static string Pseudo(Package pkg)
		{
			return new PseudoCodeRenderer().Render(pkg)[0].Code;
		}

		[Fact]
		public void ParsesEveryKindAndRendersCSharp()
		{
			List<string> messages = new List<string>();
			Package pkg = Parse(Sample, messages);
			Assert.DoesNotContain(messages, m => m.StartsWith("--"));
			// "+ col Shape Shapes" gives a collection named Shapes in the first namespace.
			Assert.Equal("Shapes", pkg.Namespaces[0].Collections[0].Name);
			string cs = new CSharp2CodeRenderer().Render(pkg)[0].Code;
			foreach (string line in new string[] { "namespace Demo.Shapes {", "[Flags]", "public enum Sides : byte {", "Left = 1,",
				"public delegate void Changed(object sender, params string[] names);", "public interface IShape : IComparable {",
				"event Changed Moved;", "string this[int index] { get; }", "void Scale(ref double factor, out bool done);",
				"public abstract class Shape : Base, IShape {", "private readonly int count;", "public Shape(string name) : base(name) {",
				"protected Shape() {", "~Shape() {", "get { return names; }", "public virtual double Area {", "set { name = value; }",
				"public abstract void Scale(ref double factor, out bool done);", "public static int[] Sizes(params int[] values) {",
				"public static explicit operator int(Shape s) {", "public struct Point : IEquatable {", "public static Point operator +(Point a, Point b) {" })
				Assert.Contains(line, cs);
		}

		[Fact]
		public void RenderedModelParsesBackEqual()
		{
			// Both the parsed sample and a model built in code go through the render, parse,
			// render cycle.
			foreach (Package pkg in new Package[] { Parse(Sample, new List<string>()), ModelTests.BuildSample() })
			{
				string text = Pseudo(pkg);
				List<string> messages = new List<string>();
				// The check compares rendered text, not models: rendering the re-parsed model must
				// give the same text.
				Assert.Equal(text, Pseudo(Parse(text, messages)));
				Assert.DoesNotContain(messages, m => m.StartsWith("--"));
			}
		}

		[Fact]
		public void MistakeGivesLineAndColumn()
		{
			List<string> messages = new List<string>();
			PseudoCodeParser parser = new PseudoCodeParser("ns A;\r\nc Foo {\r\n\tint Bar\r\n\tvoid Baz();\r\n}\r\n");
			parser.Progress += (s, a) => messages.Add(a.Message);
			parser.Build();
			// The cast to IEnumerable uses the non-generic Assert.Single, which requires exactly
			// one error.
			ParserError pe = Assert.Single(parser.ParserErrors as System.Collections.IEnumerable) as ParserError;
			Assert.Equal(3, pe.Line);
			Assert.Equal(9, pe.Column);
			Assert.Contains("--(3,9) \";\" expected", messages);
		}
	}
}
