using System;
using System.Collections;
using DralaLin.Code.Generation;

namespace DralaLin.Code.Xml
{
	/// <summary>
	/// Transformer that adds XML serialization attributes to generated types.
	/// </summary>
	public class XmlSerializeTransformer : CodeTransformDecorator
	{
		// Fields...
		private ProgressHandler _Progress;
		private Hashtable _TypedCollections;
		private int _Total = 0;
		private int _Done = 0;
		private bool _StrAttrib = true;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlSerializeTransformer"/> class.
		/// </summary>
		public XmlSerializeTransformer()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlSerializeTransformer"/> class, wrapping a existing transformer.
		/// </summary>		
		public XmlSerializeTransformer(ICodeTransformer transformer)
		{
			this.Transformer = transformer;
		}

		/// <summary>
		/// Event that is raised when a progress event is incurred.
		/// </summary>
		public event ProgressHandler Progress
		{
			add
			{
				_Progress += value;
			}
			remove
			{
				_Progress -= value;
			}
		}
			
		/// <summary>
		/// Gets or sets if string data members are to be serialized as attributes.
		/// </summary>	
		public bool StringsAsAttributes
		{
			get
			{
				return _StrAttrib;
			}
			set
			{
				_StrAttrib = value;
			}
		}
		
		private void Fire(string msg)
		{
			// Messages where _Done exceeds _Total are suppressed, which keeps the reported
			// progress at or below the total.
			if (_Progress != null && _Done <= _Total)
			{
				_Progress(this, new ProgressArgs(_Total, _Done, msg));
			}
		}
		
		/// <summary>
		/// Performs our type of transform.
		/// </summary>
		protected override Package TransformThis(Package pkg)
		{
			// Count all types.
			_Total = Count(pkg);
			// _Total and _Done are instance fields, so one transformer should not run two
			// transforms at the same time.
			_Done = 0;
			
			// Get all collections as our base types are translated to element containers in their respective parents.
			_TypedCollections = GetCollections(pkg);
				
			// The clone's namespaces are emptied and refilled with transformed copies, so the
			// input package's namespaces are replaced in the result rather than edited in place.
			Package ret = pkg.Clone() as Package;
			ret.Namespaces.Clear();
			foreach (Namespace ns in pkg.Namespaces)
			{
				// Our namespace needs an import of the XML serialization namespace.
				bool _Add = false;
				foreach (string i in ns.Imports)
				{
					if (i.Equals("System.Xml.Serialization"))
					{
						_Add = true;
					}
				}
				if (!_Add)
				{
					// This adds the import to the input namespace before it is cloned, so the
					// caller's namespace is also changed and the clone inherits the import.
					ns.Imports.Add("System.Xml.Serialization");
				}
				
				// Member lists are cleared on the clone and rebuilt from the originals, so each
				// entry in the result is a transformed copy.
				Namespace nns = ns.Clone() as Namespace;
				nns.Delegates.Clear();
				nns.Enumerators.Clear();
				nns.Collections.Clear();
				nns.Interfaces.Clear();
				nns.Classes.Clear();
				nns.Structs.Clear();
				
				// Delegates.
				foreach (Delegate d in ns.Delegates)
				{
					// The Transform* helpers also increment _Done, so each type advances the
					// counter by two while _Total counts it once. Once _Done passes _Total, Fire
					// stops raising events.
					_Done++;
					Fire("XMLSerializing delegate " + d.Name + "...");
					nns.Delegates.Add(this.TransformDelegate(d));
				}
				
				// Enumerators.
				foreach (Enumerator d in ns.Enumerators)
				{
					_Done++;
					Fire("XMLSerializing enumerator " + d.Name + "...");
					nns.Enumerators.Add(this.TransformEnumerator(d));
				}
				
				// Collections.
				foreach (TypedCollection col in ns.Collections)
				{
					_Done++;
					Fire("XMLSerializing collection " + col.Name + "...");
					nns.Collections.Add(this.TransformCollection(col));
				}

				// Interfaces.
				foreach (Interface iface in ns.Interfaces)
				{
					_Done++;
					Fire("XMLSerializing interface " + iface.Name + "...");
					nns.Interfaces.Add(this.TransformMemberContainer(iface) as Interface);
				}
				
				// Classes.
				foreach (Class cls in ns.Classes)
				{
					_Done++;
					Fire("XMLSerializing class " + cls.Name + "...");
					nns.Classes.Add(this.TransformMemberContainer(cls) as Class);
				}

				// Structs.
				foreach (Struct struc in ns.Structs)
				{
					_Done++;
					Fire("XMLSerializing struct " + struc.Name + "...");
					nns.Structs.Add(this.TransformMemberContainer(struc) as Struct);
				}
				
				ret.Namespaces.Add(nns);
			}
			
			// Fire off the done message.
			_Done = 0;
			Fire("Transform complete.");
		
			return ret;
		}
		
		/// <summary>
		/// Performs our type of transform.
		/// </summary>
		protected override Namespace TransformThis(Namespace ns)
		{
			// Count all types.
			_Total = this.Count(ns);
			_Done = 0;
			
			// Get all collections as our base types are translated to element containers in their respective parents.
			_TypedCollections = this.GetCollections(ns);

			// Our namespace needs an import of the XML serialization namespace.
			bool _Add = false;
			foreach (string i in ns.Imports)
			{
				if (i.Equals("System.Xml.Serialization"))
				{
					_Add = true;
				}
			}
			if (!_Add)
			{
				ns.Imports.Add("System.Xml.Serialization");
			}
				
			Namespace ret = ns.Clone() as Namespace;
			ret.Delegates.Clear();
			ret.Enumerators.Clear();
			ret.Collections.Clear();
			ret.Interfaces.Clear();
			ret.Classes.Clear();
			ret.Structs.Clear();
			
			// Delegates.
			foreach (Delegate d in ns.Delegates)
			{
				_Done++;
				Fire("XMLSerializing delegate " + d.Name + "...");
				ret.Delegates.Add(this.TransformDelegate(d));
			}
			
			// Enumerators.
			foreach (Enumerator d in ns.Enumerators)
			{
				_Done++;
				Fire("XMLSerializing enumerator " + d.Name + "...");
				ret.Enumerators.Add(this.TransformEnumerator(d));
			}
			
			// Collections.
			foreach (TypedCollection col in ns.Collections)
			{
				_Done++;
				Fire("XMLSerializing collection " + col.Name + "...");
				ret.Collections.Add(this.TransformCollection(col));
			}

			// Interfaces.
			foreach (Interface iface in ns.Interfaces)
			{
				_Done++;
				Fire("XMLSerializing interface " + iface.Name + "...");
				ret.Interfaces.Add(this.TransformMemberContainer(iface) as Interface);
			}
			
			// Classes.
			foreach (Class cls in ns.Classes)
			{
				_Done++;
				Fire("XMLSerializing class " + cls.Name + "...");
				ret.Classes.Add(this.TransformMemberContainer(cls) as Class);
			}

			// Structs.
			foreach (Struct struc in ns.Structs)
			{
				_Done++;
				Fire("XMLSerializing struct " + struc.Name + "...");
				ret.Structs.Add(this.TransformMemberContainer(struc) as Struct);
			}

			// Fire off the done message.
			_Done = 0;
			Fire("Transform complete.");

			return ret;
		}
		
		private MemberContainer TransformMemberContainer(MemberContainer cls)
		{
			// Transform property attributes based on attribute type.
			_Done++;
			// Interfaces are returned without any attributes added, since interface properties are
			// not serialized.
			MemberContainer ret = null;
			if (cls is Class)
			{
				ret = (cls as Class).Clone() as Class;
			}
			else if (cls is Struct)
			{
				ret = (cls as Struct).Clone() as Struct;
			}
			else if (cls as Interface != null)
			{
				ret = (cls as Interface).Clone() as Interface;
				Fire("Interface " + ret.Name + " XMLSerialized...");
				return ret;
			}
			
			bool isnum, isfound;
			foreach (Property p in ret.Properties)
			{
				// Only properties with a getter or setter get serialization attributes.
				if (p.Get || p.Set)
				{
					// Determine if the type is serialized as an attribute.
					isnum = false;
					switch (p.Type)
					{
						case "int": isnum = true; break;
						case "Int32": isnum = true; break;
						case "System.Int32": isnum = true; break;
						case "short": isnum = true; break;
						case "Int16": isnum = true; break;
						case "System.Int16": isnum = true; break;
						case "long": isnum = true; break;
						case "Int64": isnum = true; break;
						case "System.Int64": isnum = true; break;
						case "decimal": isnum = true; break;
						case "Decimal": isnum = true; break;
						case "System.Decimal": isnum = true; break;
						case "bool": isnum = true; break;
						case "Boolean": isnum = true; break;
						case "System.Boolean": isnum = true; break;
						case "datetime": isnum = true; break;
						case "DateTime": isnum = true; break;
						case "System.DateTime": isnum = true; break;
						// String types become attributes only when StringsAsAttributes is set.
						// Otherwise they fall through to XmlElement.
						case "string": if (!_StrAttrib) break; isnum = true; break;
						case "String": if (!_StrAttrib) break; isnum = true; break;
						case "System.String": if (this._StrAttrib) isnum = true; break;
						default: break;
					}

					// Check for any existing attribute of type attribute.
					isfound = false;
					// A property that already has an Xml* serialization attribute is left alone,
					// so attributes set by hand or by an earlier pass are kept.
					foreach (string a in p.Attributes)
					{
						if (a.StartsWith("XmlArrayItem") || a.StartsWith("XmlArray") || a.StartsWith("XmlAttribute") || a.StartsWith("XmlElement") || a.StartsWith("XmlText") || a.StartsWith("XmlIgnore"))
						{
							isfound = true;
							break;
						}
					}
					if (!isfound)
					{
						// Serialization only works on type arrays or collection objects
						if (p.Array)
						{
							p.Attributes.Add(string.Format("XmlArrayItem(\"{0}\", typeof({1}))", p.Name, p.Type));
							p.Attributes.Add(string.Format("XmlArray(\"{0}\")", p.Name));
						}
						else if (_TypedCollections.ContainsKey(p.Type))
						{
							// The item name and item type are both the collection's element type
							// name, for example "Item" gives XmlArrayItem("Item", typeof(Item)).
							p.Attributes.Add(string.Format("XmlArrayItem(\"{0}\", typeof({1}))", _TypedCollections[p.Type], _TypedCollections[p.Type]));
							p.Attributes.Add(string.Format("XmlArray(\"{0}\")", p.Name));
						}
						else if (isnum)
						{
							// Attribute names are lower-cased, for example property Count becomes
							// XmlAttribute("count"). Element and array names keep their case.
							p.Attributes.Add(string.Format("XmlAttribute(\"{0}\")", p.Name.ToLower()));
						}
						else
						{
							p.Attributes.Add(string.Format("XmlElement(\"{0}\")", p.Name));
						}
					}
				}
			}
			
			if (ret is Class)
				Fire("Class " + ret.Name + " XMLSerialized...");
			else if (ret is Struct)
				Fire("Struct " + ret.Name + " XMLSerialized...");

			return ret;
		}

		private TypedCollection TransformCollection(TypedCollection col)
		{
			_Done++;
			Fire("Collection " + col.Name + " XMLSerialized...");
			return col.Clone() as TypedCollection;
		}

		private Delegate TransformDelegate(Delegate del)
		{
			_Done++;
			Fire("Delegate " + del.Name + " XMLSerialized...");
			return del.Clone() as Delegate;
		}

		private Enumerator TransformEnumerator(Enumerator enm)
		{
			_Done++;
			Fire("Enumerator " + enm.Name + " XMLSerialized...");
			return enm.Clone() as Enumerator;
		}

		private Hashtable GetCollections(Package pkg)
		{
			Hashtable ret = new Hashtable();
			Hashtable ttbl;
			foreach (Namespace ns in pkg.Namespaces)
			{
				ttbl = GetCollections(ns);
				foreach (string key in ttbl.Keys)
				{
					// If two namespaces declare a collection with the same name, the later
					// one is kept.
					ret[key] = ttbl[key];
				}
			}
			return ret;
		}
		
		private Hashtable GetCollections(Namespace ns)
		{
			Hashtable ret = new Hashtable();
			foreach (TypedCollection tc in ns.Collections)
			{
				// Throws on a duplicate collection name within the namespace.
				ret.Add(tc.Name, tc.Type);
			}
			return ret;
		}

		private int Count(Package pkg)
		{
			int ret = 0;
			foreach (Namespace ns in pkg.Namespaces)
			{
				ret += Count(ns);
			}
			return ret;
		}
		
		/// <summary>
		/// Counts the top-level types only; properties are not counted.
		/// </summary>
		private int Count(Namespace ns)
		{
			int ret = 0;
			ret += ns.Classes.Count;
			ret += ns.Collections.Count;
			ret += ns.Delegates.Count;
			ret += ns.Enumerators.Count;
			ret += ns.Interfaces.Count;
			ret += ns.Structs.Count;
			return ret;
		}
	}
}
