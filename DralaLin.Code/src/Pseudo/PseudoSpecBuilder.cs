/*
 * Turns a PseudoCode model into an interface specification and matching implementations. BuildSpec
 * works on a clone. Each non-abstract, non-collection class whose "I"-prefixed name is not already
 * an interface becomes that interface, keeping only parents that start with "I" and members
 * without a "$" modifier, with those members' modifiers cleared. A final pass then drops every
 * remaining non-abstract, non-collection class. ImplementSpec makes one class per interface and
 * appends a modifier to each member. BuildAndImplementSpec pairs BuildSpec's result with clones of
 * the original concrete classes that list their "I"-prefixed name as a parent.
 */
using System;
using System.Collections.Specialized;

namespace DralaLin.Code.Pseudo
{
	/// <summary>
	/// Builds a specification assembly blueprint.
	/// </summary>
	public class PseudoSpecBuilder
	{
		public PseudoCode BuildSpec(PseudoCode pc)
		{
			// All renaming and pruning below acts on this clone and its types.
			PseudoCode PC = pc.Clone() as PseudoCode;

			// Names of interfaces that exist before conversion. A class is converted only if its
			// prefixed name is missing from this list.
			StringCollection inames = new StringCollection();
			foreach(PseudoType it in PC.PseudoTypes)
			{
				if(it.Flavor == PseudoTypeFlavor.Interface)
				{
					inames.Add(it.Name);
				}
			}
			foreach(PseudoType pt in PC.PseudoTypes)
			{
				if(pt.Flavor == PseudoTypeFlavor.Class)
				{
					bool haveModA = false;

					foreach(string s in pt.Modifiers)
					{
						// ToObject throws if a modifier string is not one character long or does
						// not name a PseudoModifier.
						PseudoModifier mod = ModifierEvaluator.ToObject(s);
						if(mod == PseudoModifier.Abstract)
						{
							haveModA = true;
						}
					}
					if(!haveModA)
					{
						if(!(pt is PseudoCollection))
						{
							// The check sees every interface in the list, so a class with a
							// matching interface is not converted to an interface.
							if(!InList("I" + pt.Name, inames))
							{
								// Example: class "Shape" with parents "Base" and "IDrawable"
								// becomes interface "IShape" with only "IDrawable" as parent.
								pt.Flavor = PseudoTypeFlavor.Interface;
								pt.Name = "I" + pt.Name;
								StringCollection pNs = new StringCollection();
								foreach(string s in pt.Parents)
								{
									if(s.StartsWith("I"))
									{
										pNs.Add(s);
									}
								}
								pt.Parents = pNs;
								pt.Events = ClearStatics(pt.Events);
								pt.Methods = ClearStatics(pt.Methods);
								pt.Properties = ClearStatics(pt.Properties);
								// The surviving members keep their names, types and parameters,
								// but lose every modifier.
								foreach(PseudoEvent ev in pt.Events)
								{
									ev.Modifiers.Clear();
								}
								foreach(PseudoMethod me in pt.Methods)
								{
									me.Modifiers.Clear();
								}
								foreach(PseudoProperty pr in pt.Properties)
								{
									pr.Modifiers.Clear();
								}
							}
						}
					}
				}
				else if(pt.Flavor == PseudoTypeFlavor.Interface)
				{
					// Converted classes are already Interface when the loop reaches them, so their
					// new names are added here as well.
					inames.Add(pt.Name);
				}
			}
			// The rebuilt list keeps interfaces, including converted ones, plus abstract classes,
			// collections and any other non-class flavor. A concrete class left unconverted
			// because its interface already existed is dropped here.
			PseudoTypes PTS = new PseudoTypes();
			foreach(PseudoType pt in PC.PseudoTypes)
			{
				if(pt.Flavor == PseudoTypeFlavor.Class)
				{
					bool haveModA = false;
					foreach(string s in pt.Modifiers)
					{
						PseudoModifier mod = ModifierEvaluator.ToObject(s);
						if(mod == PseudoModifier.Abstract)
						{
							haveModA = true;
						}
					}
					if(haveModA)
					{
						PTS.Add(pt);
					}
					else if(pt is PseudoCollection)
					{
						PTS.Add(pt);
					}
				}
				else
				{
					PTS.Add(pt);
				}
			}
			PC.PseudoTypes = PTS;
			return PC;
		}

		/// <summary>
		/// Exact, case-sensitive match against each collected name. An empty list always gives
		/// false.
		/// </summary>
		private bool InList(string name, StringCollection inames)
		{
			foreach(string s in inames)
			{
				if(s.Equals(name))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Each ClearStatics overload returns a new collection holding the same member objects,
		/// minus any member that has a "$" modifier. The input collection is not changed.
		/// </summary>
		private PseudoEvents ClearStatics(PseudoEvents pes)
		{
			PseudoEvents npes = new PseudoEvents();
			bool bad;
			foreach(PseudoEvent p in pes)
			{
				bad = false;
				foreach(string s in p.Modifiers)
				{
					if(s.Equals("$"))
					{
						bad = true;
						break;
					}
				}
				if(!bad)
				{
					npes.Add(p);
				}
			}
			return npes;
		}

		private PseudoMethods ClearStatics(PseudoMethods pms)
		{
			PseudoMethods npms = new PseudoMethods();
			bool bad;
			foreach(PseudoMethod p in pms)
			{
				bad = false;
				foreach(string s in p.Modifiers)
				{
					if(s.Equals("$"))
					{
						bad = true;
						break;
					}
				}
				if(!bad)
				{
					npms.Add(p);
				}
			}
			return npms;
		}

		private PseudoProperties ClearStatics(PseudoProperties pps)
		{
			PseudoProperties npps = new PseudoProperties();
			bool bad;
			foreach(PseudoProperty p in pps)
			{
				bad = false;
				foreach(string s in p.Modifiers)
				{
					if(s.Equals("$"))
					{
						bad = true;
						break;
					}
				}
				if(!bad)
				{
					npps.Add(p);
				}
			}
			return npps;
		}


		/// <summary>
		/// Only interfaces produce output; every other type is left out, and only the namespace is
		/// carried over. Each interface is cloned, renamed and given the interface as a parent. Its
		/// members each get a modifier built from character code 43.
		/// </summary>
		public PseudoCode ImplementSpec(PseudoCode pc)
		{
			PseudoCode PC = new PseudoCode();
			PC.NameSpace = pc.NameSpace;
			foreach(PseudoType pt in pc.PseudoTypes)
			{
				if(pt.Flavor == PseudoTypeFlavor.Interface)
				{
					PseudoType npt = pt.Clone() as PseudoType;
					string impl = String.Empty;
					// Example: "IShape" becomes "Shape", with the first remaining letter
					// upper-cased, and "Widget" becomes "WidgetImpl".
					if(pt.Name.StartsWith("I"))
					{
						impl = pt.Name.Substring(1);
						impl = impl.Substring(0,1).ToUpper() + impl.Substring(1);
					}
					else
					{
						impl = pt.Name + "Impl";
					}
					npt.Name = impl;
					npt.Parents.Add(pt.Name);
					npt.Flavor = PseudoTypeFlavor.Class;
					foreach(PseudoEvent ev in npt.Events)
					{
						ev.Modifiers.Add(Convert.ToChar(43).ToString());
					}
					foreach(PseudoMethod me in npt.Methods)
					{
						me.Modifiers.Add(Convert.ToChar(43).ToString());
					}
					foreach(PseudoProperty pr in npt.Properties)
					{
						pr.Modifiers.Add(Convert.ToChar(43).ToString());
					}
					PC.PseudoTypes.Add(npt);
				}
			}
			return PC;
		}

		/// <summary>
		/// Returns the spec from BuildSpec first and the implementations second. The
		/// implementations come from the original pc, not the spec. Each non-abstract,
		/// non-collection class is cloned with "I" + its name added to its parents. This includes
		/// classes whose interface existed before, so every such clone names an interface present
		/// in the spec.
		/// </summary>
		public PseudoCode[] BuildAndImplementSpec(PseudoCode pc)
		{
			PseudoCode SP = this.BuildSpec(pc);
			PseudoCode IM = new PseudoCode();
			IM.NameSpace = SP.NameSpace;

			foreach(PseudoType pt in pc.PseudoTypes)
			{
				if(pt.Flavor == PseudoTypeFlavor.Class)
				{
					bool haveModA = false;

					foreach(string s in pt.Modifiers)
					{
						PseudoModifier mod = ModifierEvaluator.ToObject(s);
						if(mod == PseudoModifier.Abstract)
						{
							haveModA = true;
						}
					}
					if(!haveModA)
					{
						if(!(pt is PseudoCollection))
						{
							PseudoType npt = pt.Clone() as PseudoType;
							npt.Parents.Add("I" + pt.Name);
							IM.PseudoTypes.Add(npt);
						}
					}
				}
			}
			return new PseudoCode[] {SP,IM};
		}
	}
}
