/*
 * Turns a PseudoCode model into Visual Basic source text, emitting Imports lines and then one
 * Namespace block holding enums, delegates and types in that order, closed by End Namespace.
 * Render(PseudoCode) stores the model in the pseudocode field and then calls Render(), which reads
 * only that field. Modifier lists hold one-character codes that GetModifiers turns into keywords
 * for type-level declarations and GetMemeberModifiers turns into keywords for members. Lines end
 * with CRLF and indentation is done with tabs.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using DralaLin.Code.Utilities;

namespace DralaLin.Code.Pseudo
{
	internal class VBPseudoCodeRenderer : AbstractPseudoCodeRenderer
	{

		/// <summary>
		/// Sets no model, so Render() works on whatever the pseudocode field already holds;
		/// Render(PseudoCode) supplies one.
		/// </summary>
		public VBPseudoCodeRenderer()
		{
		}

		public VBPseudoCodeRenderer(PseudoCode pcode)
		{
			this.pseudocode = pcode;
		}

		/// <summary>
		/// Replaces the held model, so any later call to Render() renders this same model again.
		/// </summary>
		public override string Render(PseudoCode pcode) {

			this.pseudocode = pcode;

			return this.Render();

		}

		public override string Render() {

			StringBuilder buffer = new StringBuilder();

			foreach (string ns in pseudocode.Imports) {

				buffer.Append("Imports " + ns);
				buffer.Append("\r\n");

			}
			buffer.Append("\r\n");

			buffer.Append("Namespace " + pseudocode.NameSpace);
			buffer.Append("\r\n");

			// Holds the running enum member value; it is reset at the start of each enum.
			int value;

			bool firstEnum = true;
			foreach (PseudoEnum e in pseudocode.PseudoEnums) {

				if (!firstEnum) {
					buffer.Append("\r\n");
				}
				else {
					firstEnum = false;
				}

				if (e.Flagged) {
					buffer.Append("\t<Flags()> _\r\n");
				}

				buffer.Append("\t");
				buffer.Append(GetModifiers(e.Modifiers));

				buffer.Append("Enum " + e.Name);
				buffer.Append("\r\n");

				// Flags enums start at 1 and double, so members A, B and C become 1, 2 and 4.
				// Other enums start at 0 and add one per member.
				value = e.Flagged ? 1 : 0;

				foreach (string v in e.Values) {

					buffer.Append("\t\t");
					buffer.Append(v);
					// Flagged enums always get explicit values. A plain enum gets "= n" only when
					// Valued; otherwise VB numbers its members implicitly.
					if (e.Valued) {
						buffer.Append(" = " + value);
					}
					else if (e.Flagged) {
						buffer.Append(" = " + value);
					}
					if (e.Flagged) {
						value *= 2;
					}
					else {
						value++;
					}
					buffer.Append("\r\n");

				}

				buffer.Append("\t" + "End Enum");
				buffer.Append("\r\n");

			}

			// Adds one blank line after the enum section, but only when at least one enum was
			// written.
			if (pseudocode.PseudoEnums.Count > 0) {
				buffer.Append("\r\n");
			}

			bool firstDelegate = true;
			foreach (PseudoMethod m in pseudocode.PseudoDelegates) {

				// Operator delegates produce no output, and firstDelegate is cleared only by
				// delegates that are written, so no stray separator appears.
				if (!m.Operator) {
					if (!firstDelegate) {
						buffer.Append("\r\n");
					}
					else {
						firstDelegate = false;
					}
					buffer.Append("\t");
					buffer.Append(GetModifiers(m.Modifiers));
					buffer.Append("Delegate ");
					// A null, "void" or "Nothing" return type makes a Sub. Any other type makes a
					// Function, and its " As type" is added after the parameter list.
					if (m.Type == null || m.Type.Equals("void") || m.Type.Equals("Nothing")) {
						buffer.Append("Sub ");
					}
					else {
						buffer.Append("Function ");
					}
					buffer.Append(m.Name);
					buffer.Append("(");

					bool first = true;
					foreach (PseudoParameter p in m.Parameters) {

						if (!first) {
							buffer.Append(", ");
						}
						else {
							first = false;
						}
						buffer.Append("ByVal ");
						// For example, "params int[]" named args becomes "ByVal ParamArray args As
						// int()". Only "[]" and the params prefix are rewritten; type names pass
						// through unchanged.
						if (p.Type.StartsWith("params ")) {
							buffer.Append("ParamArray ");
						}
						buffer.Append(p.Name);
						buffer.Append(" As ");
						buffer.Append(p.Type.Replace("[]", "()").Replace("params ", string.Empty));

					}

					buffer.Append(")");
					if (m.Type != null && !m.Type.Equals("void") && !m.Type.Equals("Nothing")) {
						buffer.Append(" As ");
						buffer.Append(m.Type.Replace("[]", "()"));
					}
					buffer.Append("\r\n");
				}

			}

			if (pseudocode.PseudoDelegates.Count > 0) {
				buffer.Append("\r\n");
			}

			bool firstType = true;
			foreach (PseudoType type in pseudocode.PseudoTypes) {

				if (!firstType) {
					buffer.Append("\r\n");
				}
				else {
					firstType = false;
				}

				// Collection types are not built by hand here. VBCollectionGenerator is given the
				// element type and the namespace, its IncludeNamespace flag is turned off, and its
				// source is appended in place of a declaration.
				if (type is PseudoCollection) {

					PseudoCollection c = type as PseudoCollection;

					VBCollectionGenerator cg = new VBCollectionGenerator(c.Type, pseudocode.NameSpace, string.Empty);
					cg.IncludeNamespace = false;
					buffer.Append(cg.GetSource());
					buffer.Append("\r\n");

				}
				else {

					buffer.Append("\t");
					buffer.Append(GetModifiers(type.Modifiers));

					// A flavor other than these three adds no keyword before the name.
					switch (type.Flavor) {

						case PseudoTypeFlavor.Class:
							buffer.Append("Class ");
							break;

						case PseudoTypeFlavor.Interface:
							buffer.Append("Interface ");
							break;

						case PseudoTypeFlavor.Struct:
							buffer.Append("Structure ");
							break;

					}

					buffer.Append(type.Name);
					buffer.Append("\r\n");

					bool ifirst = true;
					// Only a parent in the first position can become Inherits, and only if it does
					// not start with "I". Every other parent becomes Implements. For example,
					// {"Base", "IDisposable"} gives Inherits Base and then Implements IDisposable,
					// while {"IFoo", "Base"} gives two Implements lines.
					foreach (string parent in type.Parents) {

						if (ifirst && !parent.StartsWith("I")) {
							buffer.Append("\t\tInherits ");
							buffer.Append(parent);
							buffer.Append("\r\n");
							ifirst = false;
						}
						else {
							if (ifirst) {
								ifirst = false;
							}
							buffer.Append("\t\tImplements ");
							buffer.Append(parent);
							buffer.Append("\r\n");
						}

					}

					// Interfaces skip the backing fields and the generated structure constructor
					// below.
					bool isI = (type.Flavor == PseudoTypeFlavor.Interface);

					if (!isI) {
						bool hasP = false;
						// Writes one private backing field "_" + PrivateName for each property not
						// marked "@". A "$" modifier makes the field Shared. The modifiers are
						// compared here as literal strings.
						foreach (PseudoProperty p in type.Properties) {

							bool isAbstract = false;
							bool isShared = false;
							foreach (string mod in p.Modifiers) {
								if (mod.Equals("@")) {
									isAbstract = true;
								}
								if (mod.Equals("$")) {
									isShared = true;
								}
							}

							if (!isAbstract) {
								buffer.Append("\t\t");
								buffer.Append("Private ");
								if (isShared) {
									buffer.Append("Shared ");
								}
								buffer.Append("_" + p.PrivateName);
								buffer.Append(" As ");
								buffer.Append(p.Type.Replace("[]", "()"));
								buffer.Append("\r\n");
								hasP = true;
							}

						}
						if (hasP) {
							buffer.Append("\r\n");
						}

						// Structures get a Public Sub New with one parameter per property. The
						// parameter is named PrivateName, or the lowercased Name when PrivateName
						// is null or empty, and the body assigns it to the matching underscore
						// field. For example, Count with no PrivateName gives "ByVal count" and
						// "_count = count".
						if (type.Flavor == PseudoTypeFlavor.Struct) {

							buffer.Append("\t\t");
							buffer.Append("Public ");
							buffer.Append("Sub New( ");

							bool firstArg = true;
							foreach (PseudoProperty p in type.Properties) {
								if (!firstArg) {
									buffer.Append(", ");
								}
								buffer.Append("ByVal ");
								buffer.Append((p.PrivateName != null && p.PrivateName != string.Empty) ? p.PrivateName : p.Name.ToLower());
								buffer.Append(" As ");
								buffer.Append(p.Type.Replace("[]", "()"));
								firstArg = false;
							}
							buffer.Append(")");

							foreach (PseudoProperty p in type.Properties) {
								string name3 = (p.PrivateName != null && p.PrivateName != string.Empty) ? p.PrivateName : p.Name.ToLower();
								buffer.Append("\r\n\t\t\t_" + name3 + " = " + name3);
							}

							buffer.Append("\r\n");
							buffer.Append("\t\t" + "End Sub");
							buffer.Append("\r\n");

						}

					}

					// Interfaces get no constructors. Each constructor is emitted with an empty
					// body and separated from the next by a blank line.
					if (type.Flavor != PseudoTypeFlavor.Interface) {

						bool first = true;
						foreach (PseudoMethod cons in type.Constructors) {

							if (!first) {
								buffer.Append("\r\n\r\n");
							}

							buffer.Append("\t\t");
							buffer.Append(GetMemeberModifiers(cons.Modifiers));
							buffer.Append("Sub New(");

							bool f = true;
							foreach (PseudoParameter p in cons.Parameters) {

								if (!f) {
									buffer.Append(", ");
								}
								else {
									f = false;
								}
								buffer.Append("ByVal ");
								if (p.Type.StartsWith("params ")) {
									buffer.Append("ParamArray ");
								}
								buffer.Append(p.Name);
								buffer.Append(" As ");
								buffer.Append(p.Type.Replace("[]", "()").Replace("params ", string.Empty));

							}

							buffer.Append(")");
							buffer.Append("\r\n\t\t" + "End Sub");

							first = false;

						}

						// Adds the separating line break only when at least one constructor was
						// written and some member follows.
						if (type.Properties.Count > 0 || type.Events.Count > 0 || type.Methods.Count > 0) {
							if (!first) {
								buffer.Append("\r\n");
							}
						}

					}

					bool first1 = true;
					// Each event is a single "Event Name As Type" line. The line break comes
					// before the next member rather than after this one.
					foreach (PseudoEvent ev in type.Events) {

						if (!first1) {
							buffer.Append("\r\n\r\n");
						}

						buffer.Append("\t\t");
						buffer.Append(GetMemeberModifiers(ev.Modifiers));
						buffer.Append("Event ");
						buffer.Append(ev.Name);
						buffer.Append(" As ");
						buffer.Append(ev.Type.Replace("[]", "()"));
						first1 = false;

					}

					if (type.Properties.Count > 0 || type.Methods.Count > 0) {
						if (!first1) {
							buffer.Append("\r\n");
						}
					}

					bool first2 = true;
					foreach (PseudoProperty p in type.Properties) {

						// A property is abstract when it sits in an interface or carries "@". An
						// abstract property gets only its signature, without Get or Set bodies.
						bool pIsAbstract = isI;
						// An indexer is recognised by a name starting with "this". For "this[int
						// index]", the text between the brackets, "int index", splits into two
						// tokens and becomes "Default ... Property TypeName(index As int)". With
						// any other token count the bracket text is copied as is.
						bool pIsIndexer = p.Name.StartsWith("this");
						foreach (string mod in p.Modifiers) {
							if (mod.Equals("@")) {
								pIsAbstract = true;
							}
						}

						if (!first2) {
							buffer.Append("\r\n\r\n");
						}

						buffer.Append("\t\t");
						if (pIsIndexer) {
							buffer.Append("Default ");
						}
						buffer.Append(GetMemeberModifiers(p.Modifiers));
						// Only a getter gives ReadOnly and only a setter gives WriteOnly. Both or
						// neither add no keyword.
						if (p.GetAccessor && !p.SetAccessor) {
							buffer.Append("ReadOnly ");
						}
						else if (p.SetAccessor && !p.GetAccessor) {
							buffer.Append("WriteOnly ");
						}
						buffer.Append("Property ");
						if (!pIsIndexer) {
							buffer.Append(p.Name);
							buffer.Append("() As ");
						}
						else {
							buffer.Append(type.Name);
							buffer.Append("(");
							int iTypeStart = p.Name.IndexOf("[") + 1;
							int iLength = p.Name.IndexOf("]") - iTypeStart;
							string sParam = p.Name.Substring(iTypeStart, iLength);
							string[] tokens = sParam.Split(' ');
							if (tokens.Length == 2) {
								buffer.Append(tokens[1]);
								buffer.Append(" As ");
								buffer.Append(tokens[0]);
							}
							else {
								buffer.Append(sParam);
							}
							buffer.Append(") As ");
						}
						buffer.Append(p.Type.Replace("[]", "()"));

						// The accessor bodies read and write the "_" + PrivateName backing field
						// that was declared earlier for non-abstract properties.
						if (!pIsAbstract) {
							buffer.Append("\r\n");

							if (p.GetAccessor) {
								buffer.Append("\t\t\t" + "Get" + "\r\n");
								buffer.Append("\t\t\t\t" + "Return _" + p.PrivateName + "\r\n");
								buffer.Append("\t\t\t" + "End Get" + "\r\n");
							}

							if (p.SetAccessor) {
								buffer.Append("\t\t\t" + "Set" + "\r\n");
								buffer.Append("\t\t\t\t" + "_" + p.PrivateName + " = " + "Value" + "\r\n");
								buffer.Append("\t\t\t" + "End Set" + "\r\n");
							}

							buffer.Append("\t\t" + "End Property");
						}
						first2 = false;

					}

					// Methods are set off by a blank line whenever a property, event or
					// constructor list is non-empty.
					if (type.Methods.Count > 0) {
						if (type.Properties.Count > 0 || type.Events.Count > 0 || type.Constructors.Count > 0) {
							buffer.Append("\r\n\r\n");
						}
					}

					bool first3 = true;
					foreach (PseudoMethod method in type.Methods) {

						// As with properties, interface membership or an "@" modifier makes a
						// method body-less.
						bool isAbstract = isI;
						foreach (string mod in method.Modifiers) {
							if (mod.Equals("@")) {
								isAbstract = true;
							}
						}

						if (!first3) {
							buffer.Append("\r\n\r\n");
						}

						// Operator methods are skipped entirely and do not clear first3, so they
						// leave no separator behind.
						if (!method.Operator) {
							buffer.Append("\t\t");
							buffer.Append(GetMemeberModifiers(method.Modifiers));

							// A method is a Sub only when its type is null, empty or "void".
							// Unlike delegates, "Nothing" counts as a function type here.
							bool isFunc = (method.Type != null && !method.Type.Equals(string.Empty) && !method.Type.Equals("void"));

							if (isFunc) {
								buffer.Append("Function ");
							}
							else {
								buffer.Append("Sub ");
							}
							buffer.Append(method.Name);
							buffer.Append("(");
							bool f2 = true;
							foreach (PseudoParameter p in method.Parameters) {

								if (!f2) {
									buffer.Append(", ");
								}
								else {
									f2 = false;
								}
								buffer.Append("ByVal ");
								if (p.Type.StartsWith("params ")) {
									buffer.Append("ParamArray ");
								}
								buffer.Append(p.Name);
								buffer.Append(" As ");
								buffer.Append(p.Type.Replace("[]", "()").Replace("params ", string.Empty));

							}
							buffer.Append(")");

							if (isFunc) {
								buffer.Append(" As ");
								buffer.Append(method.Type.Replace("[]", "()"));
							}

							// Non-abstract functions get a placeholder body. A type of "bool" or
							// one ending in "Boolean" gets Return False; every other type gets
							// Return Nothing.
							if (isFunc && !isAbstract && type.Flavor != PseudoTypeFlavor.Interface) {
								buffer.Append("\r\n\t\t\t");
								if (method.Type.Equals("bool") || method.Type.EndsWith("Boolean")) {
									buffer.Append("Return False");
								}
								else {
									buffer.Append("Return Nothing");
								}
							}

							// Abstract and interface methods stop at the signature line with no
							// End statement.
							if (!isAbstract && type.Flavor != PseudoTypeFlavor.Interface) {
								buffer.Append("\r\n\t\t");
								buffer.Append("End ");
								buffer.Append(isFunc ? "Function" : "Sub");
							}

							first3 = false;
						}

					}
					// The member loops leave their last line unterminated, so the line break
					// before End is added only when some member was written.
					if (type.Events.Count > 0 || type.Properties.Count > 0 || type.Methods.Count > 0 || (type.Flavor != PseudoTypeFlavor.Interface && type.Constructors.Count > 0)) {
						buffer.Append("\r\n");
					}
					buffer.Append("\t" + "End ");
					switch (type.Flavor) {

						case PseudoTypeFlavor.Class:
							buffer.Append("Class");
							break;

						case PseudoTypeFlavor.Interface:
							buffer.Append("Interface");
							break;

						case PseudoTypeFlavor.Struct:
							buffer.Append("Structure");
							break;

					}
					buffer.Append("\r\n");

				}

			}

			buffer.Append("End Namespace");

			return buffer.ToString();

		}

		/// <summary>
		/// Turns each one-character modifier string into its character code, converts that code to
		/// a byte and casts it to PseudoModifier. Convert.ToChar throws unless the string has
		/// exactly one character, and Convert.ToByte throws for codes above 255. Values with no
		/// case add nothing, and the order of the keywords follows the list.
		/// </summary>
		private string GetMemeberModifiers(StringCollection mods) {

			StringBuilder buffer = new StringBuilder();

			foreach (string s in mods) {

				char c = Convert.ToChar(s);

				PseudoModifier modifier = (PseudoModifier)Enum.ToObject(typeof(PseudoModifier), Convert.ToByte(c));

				switch (modifier) {

					case PseudoModifier.Public:
						buffer.Append("Public ");
						break;

					case PseudoModifier.Private:
						buffer.Append("Private ");
						break;

					case PseudoModifier.Protected:
						buffer.Append("Protected ");
						break;

					case PseudoModifier.Internal:
						buffer.Append("Friend ");
						break;

					case PseudoModifier.Abstract:
						buffer.Append("MustOverride ");
						break;

					case PseudoModifier.New:
						buffer.Append("Shadows ");
						break;

					case PseudoModifier.Override:
						buffer.Append("Overrides ");
						break;

					case PseudoModifier.Static:
						buffer.Append("Shared ");
						break;

					case PseudoModifier.Virtual:
						buffer.Append("Overridable ");
						break;

					case PseudoModifier.Const:
						buffer.Append("Const ");
						break;

					case PseudoModifier.ReadOnly:
						buffer.Append("ReadOnly ");
						break;

					case PseudoModifier.Sealed:
						buffer.Append("NotOverridable ");
						break;

				}

			}

			return buffer.ToString();

		}

		/// <summary>
		/// Works like GetMemeberModifiers, but Abstract maps to MustInherit and Sealed to
		/// NotInheritable. It is used for enum, delegate and type declarations.
		/// </summary>
		private string GetModifiers(StringCollection mods) {

			StringBuilder buffer = new StringBuilder();

			foreach (string s in mods) {

				char c = Convert.ToChar(s);

				PseudoModifier modifier = (PseudoModifier)Enum.ToObject(typeof(PseudoModifier), Convert.ToByte(c));

				switch (modifier) {

					case PseudoModifier.Public:
						buffer.Append("Public ");
						break;

					case PseudoModifier.Protected:
						buffer.Append("Protected ");
						break;

					case PseudoModifier.Internal:
						buffer.Append("Friend ");
						break;

					case PseudoModifier.Private:
						buffer.Append("Private ");
						break;

					case PseudoModifier.Abstract:
						buffer.Append("MustInherit ");
						break;

					case PseudoModifier.New:
						buffer.Append("Shadows ");
						break;

					case PseudoModifier.Override:
						buffer.Append("Overrides ");
						break;

					case PseudoModifier.Static:
						buffer.Append("Shared ");
						break;

					case PseudoModifier.Virtual:
						buffer.Append("Overridable ");
						break;

					case PseudoModifier.Const:
						buffer.Append("Const ");
						break;

					case PseudoModifier.ReadOnly:
						buffer.Append("ReadOnly ");
						break;

					case PseudoModifier.Sealed:
						buffer.Append("NotInheritable ");
						break;

				}

			}

			return buffer.ToString();

		}

	}
}
