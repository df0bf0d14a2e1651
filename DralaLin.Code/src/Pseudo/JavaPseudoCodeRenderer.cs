/*
 * Turns a PseudoCode model into Java source text in one pass. Render writes a package line and the
 * imports, then each enum as a class with static final instances, then each type. Collections are
 * delegated to JavaCollectionGenerator, while classes, interfaces and structs get fields,
 * constructors, getter and setter pairs, and method stubs with default return values. Modifier
 * strings are single characters: the two helper methods map them through PseudoModifier, and a few
 * reserved characters are read directly. First flags track the separators so that members are
 * spaced by one empty line.
 */
using System;
using System.Text;
using System.Collections.Specialized;

using DralaLin.Code.Pseudo;
using DralaLin.Code.Utilities;
using DralaLin.Code;

namespace DralaLin.Code.Pseudo
{
	internal class JavaPseudoCodeRenderer : AbstractPseudoCodeRenderer
	{
        public JavaPseudoCodeRenderer() { }
		public JavaPseudoCodeRenderer( PseudoCode pcode ) { pseudocode = pcode; }
		
		public override string Render( PseudoCode pcode )
		{
			pseudocode = pcode;
			return Render();
		}
		
		/// <summary>
		/// The model must be set before this overload is called, because its namespace is read at
		/// once with no null check.
		/// </summary>
		public override string Render()
		{
			StringBuilder s = new StringBuilder();
			s.Append("package ");
			s.Append(pseudocode.NameSpace);
			s.Append(";\r\n\r\n");
			foreach ( string import in pseudocode.Imports )
			{
				s.Append("import ");
				s.Append(import);
				s.Append(";\r\n");
			}
			s.Append("\r\n");
			
			bool first = true;
			foreach ( PseudoEnum pe in pseudocode.PseudoEnums )
			{
				if (!first)	
					s.Append("\r\n");				
				else
					first = false;
				
				s.Append(GetModifiers(pe.Modifiers));
				
				s.Append("class ");
				s.Append(pe.Name);
				s.Append(" {\r\n");
				
				//flag incriment, 1 if its actually, multibit
				int incriment = pe.Flagged ? 1 : 0;				
				//p is the parent type, int by default
				string p = "int";
				// An empty or missing Parent leaves the backing value as int; otherwise the parent
				// name is used verbatim as the Java field, constructor parameter and accessor
				// type.
				if ( pe.Parent != null && !pe.Parent.Equals(string.Empty) )
					p = pe.Parent;
				
				// Worked values: for a flagged enum with values A, B, C the instances get 1, 2 and
				// 4, because the counter starts at 1 and doubles; for a plain enum it starts at 0
				// and adds one, giving 0, 1 and 2.
				foreach ( string val in pe.Values )
				{
					s.Append("\tpublic static final ");
					s.Append(pe.Name);
					s.Append(" ");
					s.Append(val);
					s.Append(" = new ");
					s.Append(pe.Name);
					s.Append("(");
					s.Append(incriment);
					s.Append(");\r\n");
					
					if ( pe.Flagged )
						incriment *= 2;
					else
						incriment ++;		
				}
				// Each enum class gets a private value field, a constructor taking it, and
				// getValue/setValue; the static instances above call that constructor with their
				// counters.
				s.Append("\r\n\tprivate ");
				s.Append(p);
				s.Append(" value;\r\n\r\n");
				
				s.Append("\tpublic ");
				s.Append(pe.Name);
				s.Append("(");
				s.Append(p);
				s.Append(" value) {\r\n");
				s.Append("\t\tthis.value = value;\r\n");
				s.Append("\t}\r\n\r\n");
				
				s.Append("\tpublic ");				
				s.Append(p);
				s.Append(" getValue() {\r\n\t\treturn this.value;\r\n\t}\r\n\r\n");
				
				s.Append("\tpublic void setValue(");
				s.Append(p);
				s.Append(" value) {\r\n\t\tthis.value = value;\r\n\t}\r\n");
				s.Append("}\r\n");
			}			
			if ( pseudocode.PseudoEnums.Count > 0 )
				s.Append("\r\n");
			
			bool firsttype = true;
			foreach ( PseudoType pt in pseudocode.PseudoTypes )
			{
				if (!firsttype)	
					s.Append("\r\n");				
				else
					firsttype = false;
				
				// Collections are not rendered here. JavaCollectionGenerator produces the whole
				// class, with IncludeNamespace off because the package line was already written at
				// the top.
				if ( pt is PseudoCollection )
				{				
					PseudoCollection coll = pt as PseudoCollection;
					JavaCollectionGenerator gen = new JavaCollectionGenerator(coll.Type, pseudocode.NameSpace, string.Empty);
					gen.IncludeNamespace = false;
					s.Append(gen.GetSource());
					s.Append("\r\n");
				}
				else
				{
					s.Append(GetModifiers(pt.Modifiers));

					// Structs become plain classes; what sets them apart is the all-properties
					// constructor emitted further down.
					switch(pt.Flavor)
					{
						case PseudoTypeFlavor.Class:
							s.Append("class ");
							break;
						case PseudoTypeFlavor.Interface:
							s.Append("interface ");
							break;
						case PseudoTypeFlavor.Struct:
							s.Append("class ");
							break;
					}
					
					s.Append(pt.Name);

					bool extends = true;
					foreach ( string p in pt.Parents )
					{
						if ( extends && !p.StartsWith("I") )
						{
							s.Append(" extends ");
							s.Append(p);
						}
						else if ( extends )
						{
							s.Append(" implements ");
							s.Append(p);
							extends = false;
						}
						else
						{
							s.Append(", ");
							s.Append(p);
						}
					}
					s.Append(" {\r\n");

					bool isinterface = pt.Flavor == PseudoTypeFlavor.Interface;

					// Interfaces get no fields or constructors, and below every interface member
					// is written as a bare signature ending in a semicolon.
					if ( !isinterface )
					{
						bool anyField = false;
						foreach ( PseudoProperty pp in pt.Properties )
						{
							bool abstractp = false;
							bool sharedp = false;
							// The modifier "@" marks a property abstract and "$" marks it shared.
							// Abstract properties get no backing field, and shared ones get a
							// static field named by PrivateName.
							foreach ( string m in pp.Modifiers )
							{
								if (m.Equals("@"))
									abstractp = true;
								if (m.Equals("$"))
									sharedp = true;
							}

							//if its abstract, no private memprop is needed
							if ( !abstractp )
							{
								s.Append("\tprivate ");
								if ( sharedp )
									s.Append("static ");
								s.Append(pp.Type);
								s.Append(" ");
								s.Append(pp.PrivateName);
								s.Append(";\r\n");
						
								anyField = true;
							}
						}	
					
						if ( anyField )
							s.Append("\r\n");
					
						// A struct gets a constructor that takes every property in order. Each
						// parameter is named PrivateName or, when that is empty, the lowercased
						// Name, and is assigned to the matching this field. For a property Count
						// with no private name, the parameter and the field are both count.
						if ( pt.Flavor == PseudoTypeFlavor.Struct )
						{
							s.Append("\tpublic ");
							s.Append(pt.Name);
							s.Append("(");
							bool first3 = true;
							foreach ( PseudoProperty pp in pt.Properties )
							{
								if (!first3)
								{
									s.Append(", ");
								}
								s.Append(pp.Type);
								s.Append(" ");
								s.Append(pp.PrivateName != null && pp.PrivateName != string.Empty ? pp.PrivateName : pp.Name.ToLower());
								first3 = false;
							}
							s.Append(") {");
							foreach ( PseudoProperty pp in pt.Properties )
							{
								string nm = pp.PrivateName != null && pp.PrivateName != string.Empty ? pp.PrivateName : pp.Name.ToLower();
								s.Append("\r\n\t\tthis.");
								s.Append(nm);
								s.Append(" = ");
								s.Append(nm);
								s.Append(";");
							}
							s.Append("\r\n\t}\r\n\r\n");
						}
					}

					// Declared constructors get only their signature and an empty body; the
					// "params " prefix is stripped from parameter types.
					if ( pt.Flavor != PseudoTypeFlavor.Interface )
					{		
						first = true;		
						foreach ( PseudoMethod pm in pt.Constructors )
						{
							if ( !first )
								s.Append("\r\n\r\n");

							s.Append("\t");
							s.Append(GetMemeberModifiers(pm.Modifiers));
							s.Append(pt.Name);
							s.Append(" (");
							bool first2 = true;
							foreach ( PseudoParameter pp in pm.Parameters )
							{
								if (!first2)
								{
									s.Append(", ");
								}
								else
									first2 = false;
													
								s.Append(pp.Type.Replace("params ",string.Empty));
								s.Append(" ");
								s.Append(pp.Name);
							}
							s.Append(") {\r\n\t}");
							first = false;
						}
						// A blank line follows the constructors only if some property, event or
						// method comes after them.
						if ( pt.Properties.Count > 0 || pt.Events.Count > 0 || pt.Methods.Count > 0 )
							if ( !first )
								s.Append("\r\n\r\n");
					}
					
					first = true;
					foreach ( PseudoProperty pp in pt.Properties )
					{
						bool abstractp = isinterface;
						// A property whose name starts with this is treated as an indexer and
						// becomes getIndexed(int ndx) and setIndexed(int ndx, T val); a
						// non-abstract getIndexed just returns null.
						bool indexer = pp.Name.StartsWith("this");
						foreach ( string m in pp.Modifiers )
						{							
							if (m.Equals("@"))
								abstractp = true;
						}
						
						if ( !first )
							s.Append("\r\n\r\n");
						
						string mods = GetMemeberModifiers(pp.Modifiers);						
						
						if ( indexer )
						{
							s.Append("\t");
							s.Append(mods);
							s.Append(pp.Type);
							s.Append(" getIndexed(int ndx)");
							if ( !abstractp )
							{
								s.Append(" {\r\n\t\treturn null;\r\n\t}");
							}
							else
								s.Append(";");
							
							s.Append("\r\n\r\n");
							
							s.Append("\t");
							s.Append(mods);
							s.Append("void setIndexed(int ndx, ");
							s.Append(pp.Type);
							s.Append(" val)");

							if ( !abstractp )
							{
								s.Append(" {\r\n\t}");
							}
							else
								s.Append(";");
						}
						else
						{
							// Ordinary properties become getName and setName methods that read and
							// write the field named by PrivateName; each is left out when its
							// accessor flag is false.
							if ( pp.GetAccessor)
							{
								s.Append("\t");
								s.Append(mods);
								s.Append(pp.Type);
								s.Append(" get");
								s.Append(pp.Name);
								s.Append("()");

								if ( !abstractp )
								{
									s.Append(" {\r\n\t\treturn ");
									s.Append(pp.PrivateName);
									s.Append(";\r\n\t}");
								}
								else
									s.Append(";");
					
								if ( pp.SetAccessor )
									s.Append("\r\n\r\n");
							}
					
							if ( pp.SetAccessor )
							{
								s.Append("\t");
								s.Append(mods);
								s.Append("void set");
								s.Append(pp.Name);
								s.Append("(");
								s.Append(pp.Type);
								s.Append(" val)");
						
								if ( !abstractp )
								{
									s.Append(" {\r\n\t\tthis.");
									s.Append(pp.PrivateName);
									s.Append(" = val;\r\n\t}");
								}
								else
									s.Append(";");
							}
						}
						first = false;
					}

					// Separates methods from earlier members only when some property, event or
					// constructor was written.
					if ( pt.Methods.Count > 0 )
						if ( pt.Properties.Count > 0 || pt.Events.Count > 0 || pt.Constructors.Count > 0 )
							s.Append("\r\n\r\n");
					
					first = true;
					foreach ( PseudoMethod pm in pt.Methods )
					{
						bool abstractp = isinterface;
						foreach ( string m in pm.Modifiers )
						{							
							if (m.Equals("@"))
								abstractp = true;
						}
						if ( !first )
							s.Append("\r\n\r\n");
						
						//operators are not added to the java output
						if ( !pm.Operator )
						{						

							s.Append("\t");
							s.Append(GetMemeberModifiers(pm.Modifiers));

							// A method returns a value unless its type is null, empty or void;
							// this decides both the return type text and whether the stub body
							// needs a return statement.
							bool returns = pm.Type != null && !pm.Type.Equals(string.Empty) && !pm.Type.Equals("void");
					
							if ( returns )
							{
								s.Append(pm.Type);
								s.Append(" ");
							}
							else
								s.Append("void ");
					
							s.Append(pm.Name);
							s.Append("(");
							bool first2 = true;
							foreach ( PseudoParameter pp in pm.Parameters )
							{
								if (!first2)
								{
									s.Append(", ");
								}
								else
									first2 = false;
								
								s.Append(pp.Type.Replace("params ",string.Empty));
								s.Append(" ");
								s.Append(pp.Name);
							}
							s.Append(")");
							if ( !abstractp )
							{
								s.Append(" {\r\n");
						
								if ( returns )
								{								
									s.Append("\t\t");
									// Stub bodies return false when the type is bool, 0 for int,
									// long, float, double or decimal, and null for every other
									// type name.
									if ( pm.Type.Equals("bool") )
									{						
										s.Append("return false;\r\n");
									}
									else if ( pm.Type.Equals("int") || pm.Type.Equals("long") || pm.Type.Equals("float") || pm.Type.Equals("double") || pm.Type.Equals("decimal") )
									{
										s.Append("return 0;\r\n");
									}
									else
									{
										s.Append("return null;\r\n");
									}
								}
								
								s.Append("\t}");
							}
							else
								s.Append(";");

							first = false;
						}
					}

					// A trailing line break is added after the members only when the type has
					// events, properties or methods.
					if ( pt.Events.Count > 0 || pt.Properties.Count > 0 || pt.Methods.Count > 0 )
						s.Append("\r\n");

					s.Append("}\r\n");
				}
			}
	
			return s.ToString();
		}
		
		/// <summary>
		/// Each modifier string is converted to its single character, then to that character's byte
		/// value, and cast to PseudoModifier. Convert.ToChar throws unless the string has exactly
		/// one character, and Convert.ToByte throws for characters above 255. Sealed and Const both
		/// give final. Values with no Java counterpart, and values matching no case, add nothing,
		/// so the result is a space-terminated run of Java keywords or an empty string.
		/// </summary>
		private string GetMemeberModifiers( StringCollection mods )
		{
			StringBuilder result = new StringBuilder();
			foreach ( string s in mods )
			{
				char c = Convert.ToChar(s);
				PseudoModifier m = (PseudoModifier)Enum.ToObject(typeof(PseudoModifier), Convert.ToByte(c));
				switch( m )
				{
					case PseudoModifier.Abstract:
						result.Append("abstract ");
						break;
					case PseudoModifier.Internal:
						result.Append("");
						break;
					case PseudoModifier.New:
						result.Append("");
						break;
					case PseudoModifier.Override:
						result.Append("");
						break;
					case PseudoModifier.Private:
						result.Append("private ");
						break;
					case PseudoModifier.Protected:
						result.Append("protected ");
						break;
					case PseudoModifier.Public:
						result.Append("public ");
						break;
					case PseudoModifier.Sealed:
						result.Append("final ");
						break;
					case PseudoModifier.Static:
						result.Append("static ");
						break;
					case PseudoModifier.Const:
						result.Append("final ");
						break;
					case PseudoModifier.ReadOnly:
						result.Append("");
						break;
					case PseudoModifier.Virtual:
						result.Append("");
						break;
				}
			}
			return result.ToString();
		}
		
		/// <summary>
		/// Same mapping as the member version except that Const gives "const " at type level.
		/// </summary>
		private string GetModifiers( StringCollection mods )
		{
			StringBuilder result = new StringBuilder();
			foreach ( string s in mods )
			{
				char c = Convert.ToChar(s);
				PseudoModifier m = (PseudoModifier)Enum.ToObject(typeof(PseudoModifier), Convert.ToByte(c));
				switch( m )
				{
					case PseudoModifier.Abstract:
						result.Append("abstract ");
						break;
					case PseudoModifier.Internal:
						result.Append("");
						break;
					case PseudoModifier.New:
						result.Append(""); ;
						break;
					case PseudoModifier.Override:
						result.Append(""); ;
						break;
					case PseudoModifier.Private:
						result.Append("private ");
						break;
					case PseudoModifier.Public:
						result.Append("public ");
						break;
					case PseudoModifier.Sealed:
						result.Append("final ");
						break;
					case PseudoModifier.Protected:
						result.Append("protected ");
						break;
					case PseudoModifier.Static:
						result.Append("static ");
						break;
					case PseudoModifier.Const:
						result.Append("const ");
						break;
					case PseudoModifier.ReadOnly:
						result.Append(""); //not supported
						break;
					case PseudoModifier.Virtual:
						result.Append(""); //should not support virtual, the default in .NET
						break;
				}
			}
			return result.ToString();
		}
	}
}
