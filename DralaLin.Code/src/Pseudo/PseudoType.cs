/*
 * Models a class, struct or interface in shorthand: modifiers, name, flavor, base list, and
 * collections of properties, methods, events and constructors. ToString renders it as compact
 * shorthand text and ToCode as a C# declaration, each by calling every member's own renderer in a
 * fixed section order. PseudoCollection derives from it to describe a strongly typed
 * CollectionBase subclass for one element type. It overrides both renderings with a fixed template
 * that ignores the inherited member collections.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text;

using DralaLin.Text;
using DralaLin.Data;
using DralaLin.Code;
using DralaLin.Code.Utilities;

namespace DralaLin.Code.Pseudo
{
	/// <summary>
	/// Represents a pseudo type structured as of a tabbed streamlined shortcut version of a
	/// class, structure or interface.
	/// </summary>
	public class PseudoType : ICloneable
	{
		/// <summary>
		/// One-character modifier codes. ToCode maps each character's code onto a PseudoModifier
		/// value and writes its lower-cased name.
		/// </summary>
		StringCollection mods = new StringCollection();
		/// <summary>
		/// Base class and interface names, written in order after " : " in both renderings.
		/// </summary>
		StringCollection faces = new StringCollection();
		PseudoProperties props = new PseudoProperties();
		PseudoMethods meths = new PseudoMethods();
		PseudoEvents evts = new PseudoEvents();
		/// <summary>
		/// Stored as PseudoMethods. ToCode overwrites each one's Name with this type's name before
		/// rendering it as a constructor.
		/// </summary>
		PseudoMethods constructors = new PseudoMethods();
		
		private string name;
		private PseudoTypeFlavor flavor;

		/// <summary>
		/// Rebuilds every collection by cloning each element through its own Clone, so the copy's
		/// lists are independent of this one. Name must be non-null. Parsing the flavor's own name
		/// gives back the same flavor.
		/// </summary>
		public virtual object Clone()
		{
			PseudoType o = new PseudoType();
			foreach(string e in mods)
			{
				o.Modifiers.Add(e.Clone() as string);
			}
			o.Name = name.Clone() as string;
			foreach(string e in faces)
			{
				o.Parents.Add(e.Clone() as string);
			}
			o.Flavor = (PseudoTypeFlavor)
				Enum.Parse(typeof(PseudoTypeFlavor),
					flavor.ToString(), true);
			foreach(PseudoProperty e in props)
			{
				o.Properties.Add(e.Clone() as PseudoProperty);
			}
			foreach(PseudoMethod e in meths)
			{
				o.Methods.Add(e.Clone() as PseudoMethod);
			}
			foreach(PseudoEvent e in evts)
			{
				o.Events.Add(e.Clone() as PseudoEvent);
			}
			foreach(PseudoMethod e in constructors)
			{
				o.Constructors.Add(e.Clone() as PseudoMethod);
			}
			return o;
		}
		public StringCollection Modifiers
		{
			get
			{
				return mods;
			}
			set
			{
				mods = value;
			}
		}
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		public PseudoTypeFlavor Flavor
		{
			get
			{
				return flavor;
			}
			set
			{
				flavor = value;
			}
		}
		public StringCollection Parents
		{
			get
			{
				return faces;
			}
			set
			{
				faces = value;
			}
		}
		public PseudoProperties Properties
		{
			get
			{
				return props;
			}
			set
			{
				props = value;
			}
		}
		public PseudoMethods Methods
		{
			get
			{
				return meths;
			}
			set
			{
				meths = value;
			}
		}
		public PseudoMethods Constructors
		{
			get
			{
				return constructors;
			}
			set
			{
				constructors = value;
			}
		}
		public PseudoEvents Events
		{
			get
			{
				return evts;
			}
			set
			{
				evts = value;
			}
		}
		/// <summary>
		/// Shorthand header first, e.g. "c Widget : Base, IFoo", followed by one line per member.
		/// Events come first, then constructors via ToConstructorString, then properties, then
		/// methods. A flavor other than the three handled gets no letter.
		/// </summary>
		public override string ToString()
		{
			string result = string.Empty;
			if(mods != null &&
			    mods.Count > 0)
			{
				foreach(string e in mods)
				{
					result += e;
				}
				result += " ";
			}
			switch(flavor)
			{
				case PseudoTypeFlavor.Class:
					result += "c ";
					break;
				case PseudoTypeFlavor.Interface:
					result += "i ";
					break;
				case PseudoTypeFlavor.Struct:
					result += "s ";
					break;
			}
			result += name;
			bool first = true;
			if(faces != null && faces.Count > 0)
			{
				result += " : ";
				foreach(string e in faces)
				{
					// first is only cleared inside this loop, so the comma goes between names and
					// never before the first.
					if(!first)
					{
						result += ", ";
					}
					result += e;
					first = false;
				}
			}
			foreach(PseudoEvent e in evts)
			{
				result += "\r\n";
				result += e.ToString();
			}
			foreach(PseudoMethod e in constructors)
			{
				result += "\r\n";
				result += e.ToConstructorString();
			}
			foreach(PseudoProperty e in props)
			{
				result += "\r\n";
				result += e.ToString();
			}
			foreach(PseudoMethod e in meths)
			{
				result += "\r\n";
				result += e.ToString();
			}
			return result;
		}
		public virtual string ToCode()
		{
			StringBuilder sb = new StringBuilder();
			// A summary is written when there are no modifiers, since the declaration then
			// defaults to public. It is also written when any modifier maps to Public, Protected
			// or Internal. A type marked only private, for instance, gets none.
			bool isPublic = true;
			if(mods != null && mods.Count > 0)
			{
				isPublic = false;
				foreach(string s in mods)
				{
					// Convert.ToChar throws for a string that is not exactly one character long.
					// Convert.ToByte throws for a character code above 255.
					char c = Convert.ToChar(s);
					PseudoModifier m = (PseudoModifier)Enum
						.ToObject(typeof(PseudoModifier),
							Convert.ToByte(c));
					if(m==PseudoModifier.Public
					   || m == PseudoModifier.Protected
					   || m == PseudoModifier.Internal)
					{
						isPublic = true;
					}
				}
			}
			if(isPublic)
			{
				sb.Append("\t/// <summary></summary>\r\n");
			}
			sb.Append("\t");
			foreach(string s in mods)
			{
				char c = Convert.ToChar(s);
				string m = Enum
					.ToObject(typeof(PseudoModifier),
						Convert.ToByte(c)).ToString().ToLower();
				sb.Append(m);
				sb.Append(" ");
			}
			// With no modifiers the declaration is written as public.
			if(mods.Count == 0)
			{
				sb.Append(PseudoModifier.Public.ToString().ToLower());
				sb.Append(" ");
			}
			// The flavor's name in lower case becomes the keyword, so Class gives "class", Struct
			// gives "struct" and Interface gives "interface".
			sb.Append(flavor.ToString().ToLower());
			sb.Append(" ");
			sb.Append(name);
			bool first = true;
			// The first base name is preceded by " : " and later ones by ", ", e.g. " : Base,
			// IFoo".
			foreach(string n in faces)
			{
				if(!first)
				{
					sb.Append(", ");
				}
				else
				{
					sb.Append(" : ");
				}
				sb.Append(n);
				first = false;
			}
			sb.Append(" {\r\n");
			// output private fields and, for structures, the initializing constructor
			bool isStructure = flavor == PseudoTypeFlavor.Interface ? true : false;
			if(!isStructure)
			{
				bool anyPrivates = false;
				foreach(PseudoProperty p in props)
				{
					bool isConst = false;
					bool isStatic = false;
					// "@" marks a constant, which gets no backing field. "$" marks a static, whose
					// field is declared static.
					foreach(string smod in p.Modifiers)
					{
						if(smod.Equals("@"))
						{
							isConst = true;
						}
						if(smod.Equals("$"))
						{
							isStatic = true;
						}
					}
					if(!isConst)
					{
						sb.Append("\t\tprivate ");
						// add static modifier
						if(isStatic)
						{
							sb.Append("static ");
						}
						sb.Append(p.Type);
						sb.Append(" ");
						sb.Append(p.PrivateName);
						sb.Append(";\r\n");
						anyPrivates = true;
					}
				}
				// The blank line after the fields is added only when at least one field was
				// written.
				if(anyPrivates)
				{
					sb.Append("\r\n");
				}
				// Structs get a constructor taking every property in declaration order, constants
				// included. For properties X and Y, both int with private names x and y, this
				// yields "public Point(int x, int y) {" with "this.x = x;" and "this.y = y;".
				if(flavor == PseudoTypeFlavor.Struct)
				{
					sb.Append("\t\t/// <summary></summary>\r\n");
					foreach(PseudoProperty p in props)
					{
						sb.Append("\t\t/// <param name=\"");
						// The parameter name is PrivateName, or Name in lower case when
						// PrivateName is null or empty. The same choice is repeated for the
						// parameter list and the assignments so that the names match.
						sb.Append(p.PrivateName!=null&&p.PrivateName!=string.Empty ? p.PrivateName : p.Name.ToLower());
						sb.Append("\"></param>\r\n");
					}
					sb.Append("\t\tpublic ");
					sb.Append(name);
					sb.Append("(");
					bool innerFirst = true;
					foreach(PseudoProperty p in props)
					{
						if(!innerFirst)
						{
							sb.Append(", ");
						}
						sb.Append(p.Type);
						sb.Append(" ");
						sb.Append(p.PrivateName!=null&&p.PrivateName!=string.Empty ? p.PrivateName : p.Name.ToLower());
						innerFirst = false;
					}
					sb.Append(") {");
					foreach(PseudoProperty p in props)
					{
						string pName = p.PrivateName!=null
									   &&p.PrivateName!=string.Empty ?
											p.PrivateName : p.Name.ToLower();
						sb.Append("\r\n");
						sb.Append("\t\t\t");
						sb.Append("this.");
						sb.Append(pName);
						sb.Append(" = ");
						sb.Append(pName);
						sb.Append(";");
					}
					sb.Append("\r\n\t\t}\r\n\r\n");
				}
			}
			// output constructors
			if(flavor != PseudoTypeFlavor.Interface)
			{
				first = true;
				foreach(PseudoMethod c in constructors)
				{
					if(!first)
					{
						sb.Append("\r\n\r\n");
					}
					// This changes the stored PseudoMethod itself, so its Name stays equal to the
					// type name after rendering.
					c.Name = name;
					sb.Append(c.ToConstructorCode());
					first = false;
				}
				// A blank line follows the constructors only if at least one was written and some
				// event, property or method comes after.
				if(props.Count > 0 || evts.Count > 0 || meths.Count > 0)
				{
					if(!first)
					{
						sb.Append("\r\n\r\n");
					}
				}
			}
			// output events
			first = true;
			// first is reset per section. Events are separated by a single line break, not the
			// blank line used elsewhere.
			foreach(PseudoEvent e in evts)
			{
				if(!first)
				{
					sb.Append("\r\n");
				}
				sb.Append(e.ToCode());
				first = false;
			}
			// A blank line follows the events only when at least one event was written and
			// properties or methods follow.
			if(props.Count > 0 || meths.Count > 0)
			{
				if(!first)
				{
					sb.Append("\r\n\r\n");
				}
			}
			// output properties
			first = true;
			foreach(PseudoProperty p in props)
			{
				// A member is rendered in the interface style when the type is an interface or
				// when the member carries "@".
				bool localStructure = isStructure;
				foreach(string smod in p.Modifiers)
				{
					if(smod.Equals("@"))
					{
						localStructure = true;
					}
				}
				// The first property needs no separator because the earlier section already added
				// one.
				if(!first)
				{
					sb.Append("\r\n\r\n");
				}
				sb.Append(p.ToCode(localStructure));
				first = false;
			}
			// output methods
			foreach(PseudoMethod m in meths)
			{
				// first is not reset here, so the last property and the first method are separated
				// by a blank line. The first method gets no separator of its own when there are no
				// properties; any blank line before it comes from an earlier section.
				bool localStructure = isStructure;
				foreach(string smod in m.Modifiers)
				{
					if(smod.Equals("@"))
					{
						localStructure = true;
					}
				}
				if(!first)
				{
					sb.Append("\r\n\r\n");
				}
				sb.Append(m.ToCode(localStructure));
				first = false;
			}
			// terminate definition
			sb.Append("\r\n\t}");
			return sb.ToString();
		}
	}

	/// <summary>
	/// Represents a pseudo collection definition structured as of a tabbed streamlined
	/// shortcut version of a collectionbase class defintion.
	/// </summary>
	public class PseudoCollection : PseudoType
	{
		/// <summary>
		/// Element type name. It is written into every generated signature, cast and documentation
		/// reference.
		/// </summary>
		private string type = default(string);

		/// <summary>
		/// The collection's Name is derived from the element type by
		/// CollectionGenerator.CollectionName.
		/// </summary>
		public PseudoCollection(string type)
		{
			this.type = type;
			this.Name = CollectionGenerator
				.CollectionName(type, false);
		}
		public PseudoCollection(string type, string name)
		{
			this.type = type;
			this.Name = name;
		}
		public string Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
		/// <summary>
		/// Carries over only the element type and Name. The clone's Modifiers and member
		/// collections start as a fresh instance's do.
		/// </summary>
		public override object Clone()
		{
			return new PseudoCollection(type, Name);
		}
		/// <summary>
		/// Shorthand like "col Widget WidgetCollection", with a leading modifier string when there
		/// is one. A null Name is omitted.
		/// </summary>
		public override string ToString()
		{
			string result = string.Empty;
			if(Modifiers != null && Modifiers.Count > 0)
			{
				foreach(string e in Modifiers)
				{
					result += e;
				}
				result += " ";
			}
			result += "col " + type + (Name!=null? " " + Name : "");
			return result;
		}
		/// <summary>
		/// Emits a fixed [Serializable()] class deriving from System.Collections.CollectionBase. It
		/// has three constructors, a typed indexer, Add, two AddRange overloads, Contains, CopyTo,
		/// IndexOf, Insert and Remove. Flavor, Parents and the inherited member collections are not
		/// used.
		/// </summary>
		public override string ToCode()
		{
			// Name is read once into cName. It serves as the class name, the constructor names,
			// the copy constructor's parameter type and the seealso targets.
			string cName = Name;
			StringBuilder sb = new StringBuilder();
			sb.Append("\t/// <summary><para>A collection that stores <see cref='");
			sb.Append(type);
			sb.Append("'/> objects.</para></summary>\r\n");
			sb.Append("\t/// <seealso cref='");
			sb.Append(type);
			sb.Append("'/>\r\n");
			sb.Append("\t[Serializable()]\r\n\t");
			foreach(string s in Modifiers)
			{
				char c = Convert.ToChar(s);
				string m = Enum
					.ToObject(typeof(PseudoModifier),
					Convert.ToByte(c))
					.ToString().ToLower();
				sb.Append(m);
				sb.Append(" ");
			}
			// As in the base type, no modifiers means public.
			if(Modifiers.Count == 0)
			{
				sb.Append(PseudoModifier.Public.ToString().ToLower());
				sb.Append(" ");
			}
			sb.Append("class ");
			sb.Append(cName);
			sb.Append(" : System.Collections.CollectionBase {\r\n");
			sb.Append("\t\t/// <summary><para>Initializes a new instance of <see cref='");
			sb.Append(type);
			sb.Append("'/>.</para></summary>\r\n");
			sb.Append("\t\tpublic ");
			sb.Append(cName);
			sb.Append("() {\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\t/// <summary><para>Initializes a new instance of <see cref='");
			sb.Append(type);
			sb.Append("'/> based on another <see cref='");
			sb.Append(type);
			sb.Append("'/>.</para></summary>\r\n");
			sb.Append("\t\t/// <param name='value'>A <see cref='");
			sb.Append(type);
			sb.Append("'/> from which the contents are copied</param>\r\n");
			sb.Append("\t\tpublic ");
			sb.Append(cName);
			sb.Append("(");
			sb.Append(cName);
			sb.Append(" value) {\r\n");
			// The generated copy constructor fills itself through the AddRange overload that takes
			// the same collection type.
			sb.Append("\t\t\tthis.AddRange(value);\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\t/// <summary><para>Initializes a new instance of <see cref='");
			sb.Append(type);
			sb.Append("'/> containing any array of <see cref='");
			sb.Append(type);
			sb.Append("'/> objects.</para></summary>\r\n");
			sb.Append("\t\t/// <param name='value'>A array of <see cref='");
			sb.Append(type);
			sb.Append("'/> objects with which to intialize the collection</param>\r\n");
			sb.Append("\t\tpublic ");
			sb.Append(cName);
			sb.Append("(");
			sb.Append(type);
			sb.Append("[] value) {\r\n");
			sb.Append("\t\t\tthis.AddRange(value);\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\t/// <summary><para>Represents the entry at the specified index of the <see cref='");
			sb.Append(type);
			sb.Append("'/>.</para></summary>\r\n");
			sb.Append("\t\t/// <param name='index'><para>The zero-based index of the entry to locate in the collection.</para></param>\r\n");
			sb.Append("\t\t/// <value><para> The entry at the specified index of the collection.</para></value>\r\n");
			sb.Append("\t\t/// <exception cref='System.ArgumentOutOfRangeException'><paramref name='index'/> is outside the valid range of indexes for the collection.</exception>\r\n");
			sb.Append("\t\tpublic ");
			sb.Append(type);
			sb.Append(" this[int index] {\r\n");
			// The generated getter casts the stored object back to the element type. The setter
			// writes straight to List.
			sb.Append("\t\t\tget { return ((");
			sb.Append(type);
			sb.Append(")(List[index])); }\r\n");
			sb.Append("\t\t\tset { List[index] = value; }\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\t/// <summary><para>Adds a <see cref='");
			sb.Append(type);
			sb.Append("'/> with the specified value to the <see cref='");
			sb.Append(type);
			sb.Append("'/> .</para></summary>\r\n");
			sb.Append("\t\t/// <param name='value'>The <see cref='");
			sb.Append(type);
			sb.Append("'/> to add.</param>\r\n");
			sb.Append("\t\t/// <returns><para>The index at which the new element was inserted.</para></returns>\r\n");
			sb.Append("\t\t/// <seealso cref='");
			sb.Append(cName);
			sb.Append(".AddRange'/>\r\n");
			sb.Append("\t\tpublic int Add(");
			sb.Append(type);
			sb.Append(" value) {\r\n");
			// The generated Add returns the index that List.Add reports.
			sb.Append("\t\t\treturn List.Add(value);\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\t/// <summary><para>Copies the elements of an array to the end of the <see cref='");
			sb.Append(type);
			sb.Append("'/>.</para></summary>\r\n");
			sb.Append("\t\t/// <param name='value'>An array of type <see cref='");
			sb.Append(type);
			sb.Append("'/> containing the objects to add to the collection.</param>\r\n");
			sb.Append("\t\t/// <returns><para>None.</para></returns>\r\n");
			sb.Append("\t\t/// <seealso cref='");
			sb.Append(cName);
			sb.Append(".Add'/>\r\n");
			sb.Append("\t\tpublic void AddRange(");
			sb.Append(type);
			sb.Append("[] value) {\r\n");
			// The generated array overload loops over the elements and calls the typed Add for
			// each one.
			sb.Append("\t\t\tfor (int i = 0; (i < value.Length); i = (i + 1)) {\r\n");
			sb.Append("\t\t\t\tthis.Add(value[i]);\r\n");
			sb.Append("\t\t\t}\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\t/// <summary><para>Adds the contents of another <see cref='");
			sb.Append(type);
			sb.Append("'/> to the end of the collection.</para></summary>\r\n");
			sb.Append("\t\t/// <param name='value'>A <see cref='");
			sb.Append(type);
			sb.Append("'/> containing the objects to add to the collection.</param>\r\n");
			sb.Append("\t\t/// <returns><para>None.</para></returns>\r\n");
			sb.Append("\t\t/// <seealso cref='");
			sb.Append(cName);
			sb.Append(".Add'/>\r\n");
			sb.Append("\t\tpublic void AddRange(");
			sb.Append(cName);
			sb.Append(" value) {\r\n");
			// The generated collection overload walks value by Count and its typed indexer.
			sb.Append("\t\t\tfor (int i = 0; (i < value.Count); i = (i + 1)) {\r\n");
			sb.Append("\t\t\t\tthis.Add(value[i]);\r\n");
			sb.Append("\t\t\t}\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\t/// <summary><para>Gets a value indicating whether the <see cref='");
			sb.Append(type);
			sb.Append("'/> contains the specified <see cref='");
			sb.Append(type);
			sb.Append("'/>.</para></summary>\r\n");
			sb.Append("\t\t/// <param name='value'>The <see cref='");
			sb.Append(type);
			sb.Append("'/> to locate.</param>\r\n");
			sb.Append("\t\t/// <returns><para><see langword='true'/> if the <see cref='");
			sb.Append(type);
			sb.Append("'/> is contained in the collection; otherwise, <see langword='false'/>.</para></returns>\r\n");
			sb.Append("\t\t/// <seealso cref='");
			sb.Append(cName);
			sb.Append(".IndexOf'/>\r\n");
			sb.Append("\t\tpublic bool Contains(");
			sb.Append(type);
			sb.Append(" value) {\r\n");
			sb.Append("\t\t\treturn List.Contains(value);\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\t/// <summary><para>Copies the <see cref='");
			sb.Append(type);
			sb.Append("'/> values to a one-dimensional <see cref='System.Array'/> instance at the specified index.</para></summary>\r\n");
			sb.Append("\t\t/// <param name='array'><para>The one-dimensional <see cref='System.Array'/> that is the destination of the values copied from <see cref='");
			sb.Append(type);
			sb.Append("'/> .</para></param>\r\n");
			sb.Append("\t\t/// <param name='index'>The index in <paramref name='array'/> where copying begins.</param>\r\n");
			sb.Append("\t\t/// <returns><para>None.</para></returns>\r\n");
			sb.Append("\t\t/// <exception cref='System.ArgumentException'><para><paramref name='array'/> is multidimensional.</para> <para>-or-</para> <para>The number of elements in the <see cref='");
			sb.Append(type);
			sb.Append("'/> is greater than the available space between <paramref name='arrayIndex'/> and the end of <paramref name='array'/>.</para></exception>\r\n");
			sb.Append("\t\t/// <exception cref='System.ArgumentNullException'><paramref name='array'/> is <see langword='null'/>. </exception>\r\n");
			sb.Append("\t\t/// <exception cref='System.ArgumentOutOfRangeException'><paramref name='arrayIndex'/> is less than <paramref name='array'/>'s lowbound. </exception>\r\n");
			sb.Append("\t\t/// <seealso cref='System.Array'/>\r\n");
			sb.Append("\t\tpublic void CopyTo(");
			sb.Append(type);
			sb.Append("[] array, int index) {\r\n");
			// Contains, CopyTo, IndexOf, Insert and Remove in the generated class all forward
			// directly to the matching List member.
			sb.Append("\t\t\tList.CopyTo(array, index);\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\t/// <summary><para>Returns the index of a <see cref='");
			sb.Append(type);
			sb.Append("'/> in the <see cref='");
			sb.Append(type);
			sb.Append("'/> .</para></summary>\r\n");
			sb.Append("\t\t/// <param name='value'>The <see cref='");
			sb.Append(type);
			sb.Append("'/> to locate.</param>\r\n");
			sb.Append("\t\t/// <returns><para>The index of the <see cref='");
			sb.Append(type);
			sb.Append("'/> of <paramref name='value'/> in the <see cref='");
			sb.Append(type);
			sb.Append("'/>, if found; otherwise, -1.</para></returns>\r\n");
			sb.Append("\t\t/// <seealso cref='");
			sb.Append(cName);
			sb.Append(".Contains'/>\r\n");
			sb.Append("\t\tpublic int IndexOf(");
			sb.Append(type);
			sb.Append(" value) {\r\n");
			sb.Append("\t\t\treturn List.IndexOf(value);\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\t/// <summary><para>Inserts a <see cref='");
			sb.Append(type);
			sb.Append("'/> into the <see cref='");
			sb.Append(cName);
			sb.Append("'/> at the specified index.</para></summary>\r\n");
			sb.Append("\t\t/// <param name='index'>The zero-based index where <paramref name='value'/> should be inserted.</param>\r\n");
			sb.Append("\t\t/// <param name=' value'>The <see cref='");
			sb.Append(type);
			sb.Append("'/> to insert.</param>\r\n");
			sb.Append("\t\t/// <returns><para>None.</para></returns>\r\n");
			sb.Append("\t\t/// <seealso cref='");
			sb.Append(cName);
			sb.Append(".Add'/>\r\n");
			sb.Append("\t\tpublic void Insert(int index, ");
			sb.Append(type);
			sb.Append(" value) {\r\n");
			sb.Append("\t\t\tList.Insert(index, value);\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\t/// <summary><para> Removes a specific <see cref='");
			sb.Append(type);
			sb.Append("'/> from the <see cref='");
			sb.Append(cName);
			sb.Append("'/> .</para></summary>\r\n");
			sb.Append("\t\t/// <param name='value'>The <see cref='");
			sb.Append(type);
			sb.Append("'/> to remove from the <see cref='");
			sb.Append(cName);
			sb.Append("'/> .</param>\r\n");
			sb.Append("\t\t/// <returns><para>None.</para></returns>\r\n");
			sb.Append("\t\t/// <exception cref='System.ArgumentException'><paramref name='value'/> is not found in the Collection. </exception>\r\n");
			sb.Append("\t\tpublic void Remove(");
			sb.Append(type);
			sb.Append(" value) {\r\n");
			sb.Append("\t\t\tList.Remove(value);\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\t}");
			return sb.ToString();
		}
	}
}
