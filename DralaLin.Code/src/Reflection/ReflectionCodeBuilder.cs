/*
 * Builds a code model Package from a compiled assembly by reflection. Build walks the assembly's
 * types and sorts each into enum, struct, interface, collection, delegate or class, testing in
 * that order. It files each result under a Namespace obtained from GetNamespace. Class, struct and
 * interface builders fill their Methods through ProcessMethod, which maps reflection flags onto
 * modifiers and copies parameters and attribute names. The pkg field is replaced by each Build
 * call and read by GetNamespace, so GetNamespace only works during Build.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Specialized;

using DralaLin.Code.Generation;

namespace DralaLin.Code.Reflection
{
	/// <summary>
	/// Summary description for ReflectionCodeBuilder.
	/// </summary>
	public class ReflectionCodeBuilder : ICodeBuilder
	{
		private Assembly asm;
		/// <summary>
		/// Full type names to include; null processes every type.
		/// </summary>
		private StringCollection bins;
		private Package pkg;

		#region ICodeBuilder Members

		public event ProgressHandler Progress;

		/// <summary>
		/// Creates and instance of a ReflectionCodeBuilder.
		/// </summary>
		/// <param name="asmfile">The assembly file to read.</param>
		public ReflectionCodeBuilder(string asmfile)
		{
			// Assembly.LoadFile throws here for a missing or invalid file, so a bad path fails at
			// construction rather than in Build.
			asm = Assembly.LoadFile(asmfile);
			bins = null;
		}

		/// <summary>
		/// Creates and instance of a ReflectionCodeBuilder.
		/// </summary>
		/// <param name="asmfile">The assembly file to read.</param>
		/// <param name="types">The full names of the types to process.</param>
		public ReflectionCodeBuilder(string asmfile, StringCollection types) : this(asmfile)
		{
			bins = types;
		}

		/// <summary>
		/// You can limit the classes you want to process by adding them to this collection,
		/// or you can leave it null to process everything.
		/// </summary>
		public StringCollection TypesToProcess
		{
			get {return bins;}
			set {bins = value;}
		}

		/// <summary>
		/// Returns the namespace whose Name equals the type's namespace, adding one only when none
		/// matches, so two types in one namespace share a single Namespace object.
		/// </summary>
		private Namespace GetNamespace(Type t)
		{
			Namespace lib = null;
			foreach(Namespace ns in pkg.Namespaces)
			{
				if(ns.Name.Equals(t.Namespace))
				{
					lib = ns;
				}
			}
			if(lib == null)
			{
				lib = new Namespace(t.Namespace);
				lib.Container = pkg;
				pkg.Namespaces.Add(lib);
			}
			return lib;
		}

		public Package Build()
		{
			pkg = new Package("Reflection Generated");

			Type[] lt = asm.GetTypes();
			foreach(Type t in lt)
			{
				// This runs before the filter test, so namespaces of excluded types are still
				// added to the package.
				Namespace ns = GetNamespace(t);
				if(bins == null || bins.Contains(t.FullName))
				{
					// Enums are value types too, so this test must precede IsValueType or enums
					// would be built as structs.
					if(t.IsEnum)
					{
						Enumerator e = ProcessEnum(t);
						if(e != null)
						{
							e.Container = ns;
							ns.Enumerators.Add(e);
						}
					}
					else if(t.IsValueType)
					{
						Struct s = ProcessStruct(t);
						if(s != null)
						{
							s.Container = ns;
							ns.Structs.Add(s);
						}
					}
					else if(t.IsInterface)
					{
						Interface i = ProcessInterface(t);
						if(i != null)
						{
							i.Container = ns;
							ns.Interfaces.Add(i);
						}
					}
					else if(t.BaseType != null && t.BaseType.ToString().Equals("System.Collections.CollectionBase"))
					{
						// Only direct subclasses of CollectionBase reach here, since the base type
						// name is compared as text; deeper descendants fall through to
						// ProcessClass.
						TypedCollection c = ProcessCollection(t);
						if(c != null)
						{
							c.Container = ns;
							ns.Collections.Add(c);
						}
					}
					else if(t.BaseType != null && t.BaseType.ToString().Equals("System.MulticastDelegate"))
					{
						Delegate d = ProcessDelegate(t);
						if(d != null)
						{
							d.Container = ns;
							ns.Delegates.Add(d);
						}
					}
					else
					{
						Class c = ProcessClass(t);
						if(c != null)
						{
							c.Container = ns;
							ns.Classes.Add(c);
						}
					}
				}
			}

			return pkg;
		}

		#endregion
		
		public Enumerator ProcessEnum(Type t)
		{
			return null;
		}

		public Struct ProcessStruct(Type t)
		{
			Struct s = new Struct(t.Name);
			MethodInfo[] li = t.GetMethods();
			foreach(MethodInfo mi in li)
			{
				Method m = ProcessMethod(mi);
				if(m != null)
				{
					m.Container = s;
					s.Methods.Add(m);
				}
			}

			return s;
		}

		public Interface ProcessInterface(Type t)
		{
			Interface i = new Interface(t.Name);
			// On an interface, GetMethods returns only its own methods, not those of the
			// interfaces it extends.
			MethodInfo[] li = t.GetMethods();
			foreach(MethodInfo mi in li)
			{
				Method m = ProcessMethod(mi);
				if(m != null)
				{
					m.Container = i;
					i.Methods.Add(m);
				}
			}

			return i;
		}

		public TypedCollection ProcessCollection(Type t)
		{
			return null;
		}
		
		public Delegate ProcessDelegate(Type t)
		{
			return null;
		}

		public Class ProcessClass(Type t)
		{
			Class c = new Class(t.Name);
			// GetMethods without binding flags yields public instance and static methods,
			// inherited ones included, so accessors like get_Name and base-class methods appear
			// too.
			MethodInfo[] li = t.GetMethods();
			foreach(MethodInfo mi in li)
			{
				Method m = ProcessMethod(mi);
				if(m != null)
				{
					m.Container = c;
					c.Methods.Add(m);
				}
			}

			return c;
		}

		private Method ProcessMethod(MethodInfo mi)
		{
			if(mi.IsConstructor)
			{
				return null;
			}
			else
			{
				Method m = new Method(mi.Name);
				// Types are kept as Type.ToString text, e.g. System.Void or System.String[].
				m.Type = mi.ReturnType.ToString();
				m.Array = mi.ReturnType.IsArray;
				ProcessAttributes(mi.GetCustomAttributes(false), m);
				m.VisibilityModifiers = VisibilityModifiers.None;
				if(mi.IsPrivate)
				{
					m.VisibilityModifiers |= VisibilityModifiers.Private;
				}
				if(mi.IsPublic)
				{
					m.VisibilityModifiers |= VisibilityModifiers.Public;
				}
				if(mi.IsFamilyAndAssembly)
				{
					// Assigned rather than OR'd: protected-and-internal is recorded as exactly
					// Protected plus Internal, dropping earlier flags.
					m.VisibilityModifiers = VisibilityModifiers.Protected | VisibilityModifiers.Internal;
				}
				else
				{
					if(mi.IsAssembly)
					{
						m.VisibilityModifiers |= VisibilityModifiers.Internal;
					}
					if(mi.IsFamily)
					{
						m.VisibilityModifiers |= VisibilityModifiers.Protected;
					}
				}
				if(mi.IsFinal)
				{
					m.InheritanceModifiers |= InheritanceModifiers.Sealed;
				}
				if(mi.IsAbstract)
				{
					m.InheritanceModifiers |= InheritanceModifiers.Abstract;
				}
				// A virtual method that takes a new slot is declared here; one that reuses its base's
				// slot overrides it.
				if((mi.Attributes & MethodAttributes.NewSlot) == 0)
				{
					if(mi.IsVirtual)
					{
						// E.g. an override of ToString reuses Object's slot and is marked
						// Override; if it is also sealed, IsFinal has already added Sealed.
						m.InheritanceModifiers |= InheritanceModifiers.Override;
					}
				}
				else
				{
					if(mi.IsVirtual)
					{
						// An interface method is virtual, abstract and new-slot, so it ends up
						// Abstract plus Virtual.
						m.InheritanceModifiers |= InheritanceModifiers.Virtual;
					}
					else
					{
						m.InheritanceModifiers |= InheritanceModifiers.New;
					}
				}
				if(mi.IsStatic)
				{
					m.MemberScopeModifier = MemberScopeModifier.Static;
				}

				ParameterInfo[] pil = mi.GetParameters();
				foreach(ParameterInfo pi in pil)
				{
					Parameter p = new Parameter(pi.Name, pi.ParameterType.ToString());
					// Out parameters are by-reference types too, so IsOut is tested first to keep
					// them from being recorded as Ref.
					if(pi.IsOut)
					{
						p.ParameterModifier = ParameterModifier.Out;
					}
					else if(pi.ParameterType.IsByRef)
					{
						p.ParameterModifier = ParameterModifier.Ref;
					}
					if(pi.ParameterType.IsArray)
					{
						p.Array = true;
						// A params argument is an array parameter carrying ParamArrayAttribute;
						// the search stops at the first match.
						object[] ol = pi.GetCustomAttributes(false);
						foreach(object o in ol)
						{
							if(o is ParamArrayAttribute)
							{
								p.Params = true;
								break;
							}
						}
					}
					m.Parameters.Add(p);
				}
				return m;
			}
		}

		private Property ProcessProperty(PropertyInfo pi)
		{
			return null;
		}

		private Field ProcessField(FieldInfo fi)
		{
			return null;
		}

		private Event ProcessEvent(EventInfo ei)
		{
			return null;
		}

		private Constructor ProcessConstructor(ConstructorInfo ci)
		{
			return null;
		}

		/// <summary>
		/// Translates the custom attributes.
		/// </summary>
		/// <param name="attributes">The object attributes</param>
		/// <param name="ac">The container that receives the attribute type names.</param>
		private void ProcessAttributes(object[] attributes, AttributeContainer ac)
		{
			// Only each attribute's type name is kept; constructor arguments are dropped and an
			// attribute applied twice is listed twice.
			foreach(object o in attributes)
			{
				Type t = o.GetType ();
				ac.Attributes.Add(t.ToString());
			}
		}
	}
}
