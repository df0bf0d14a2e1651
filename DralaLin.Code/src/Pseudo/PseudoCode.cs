/*
 * Holds a parsed pseudo-code unit (namespace, imports, enums, delegates and types) and writes it
 * back either as pseudo-code text through ToString or as C# source through ToCode. Renderers and
 * the splitter read its collections directly and replace them through the setters.
 */
using System;
using System.Collections.Specialized;
using DralaLin.Text;

namespace DralaLin.Code.Pseudo
{
	public class PseudoCode : ICloneable
	{
		/// <summary>
		/// The default constructor seeds the copy with System, so the imports are cleared before
		/// the source's imports are copied; this keeps System from appearing twice.
		/// </summary>
		public object Clone()
		{
			PseudoCode pc = new PseudoCode();
			pc.NameSpace = nspace.Clone() as string;
			foreach ( PseudoType pt in pts )
				pc.PseudoTypes.Add(pt.Clone() as PseudoType);
			foreach ( PseudoEnum pe in pes )
				pc.PseudoEnums.Add(pe.Clone() as PseudoEnum);
			foreach ( PseudoMethod pm in pms )
				pc.PseudoDelegates.Add(pm.Clone() as PseudoMethod);
			//copy over the imports
			pc.Imports.Clear();
			foreach ( string import in imports )
				pc.Imports.Add(import.Clone().ToString());
			return pc; 
		}

		private PseudoTypes pts = new PseudoTypes();
		private PseudoEnums pes = new PseudoEnums();
		private PseudoMethods pms = new PseudoMethods();
		private string nspace = string.Empty;
		private StringCollection imports = new StringCollection();
		
		public PseudoCode()
		{
			// Only this constructor adds System; PseudoCode(string) starts with no imports.
			imports.Add("System");
		}
		
		public PseudoCode( string nspace )
		{
			this.nspace = nspace;
		}

		public string NameSpace
		{
			get { return nspace; }
			set {nspace = value; }
		}

		public StringCollection Imports
		{
			get { return imports; }
			set { imports = value; }
		}

		public PseudoTypes PseudoTypes
		{
			get { return pts; }
			set { pts = value; }
		}
		
		public PseudoEnums PseudoEnums
		{
			get { return pes; }
			set { pes = value; }
		}
		
		public PseudoMethods PseudoDelegates
		{
			get { return pms; }
			set { pms = value; }
		}
		
		/// <summary>
		/// Uses case-sensitive string Equals over the whole list, so a repeated import is ignored
		/// but System and system are both kept.
		/// </summary>
		public void AddImport( string import )
		{
			bool has = false;
			foreach ( string ipt in imports )
				if ( ipt.Equals(import) )
				{
					has = true;
					break;
				}
			if ( !has )
				imports.Add(import);
		}

		public override string ToString()
		{
			string s = string.Empty;
			foreach ( string im in imports )
			{
				s += "u " + im + "\r\n";
			}
			if ( imports.Count > 0 )
			  s += "\r\n";
			s += "ns " + nspace + "\r\n";
			s += "\r\n";
			foreach ( PseudoEnum pe in pes )
			{
				s += pe.ToString() + "\r\n\r\n";
			}
			foreach ( PseudoMethod pm in pms )
			{
				s += pm.ToDelegateString() + "\r\n\r\n";
			}
			foreach ( PseudoType pt in pts )
			{
				s += pt.ToString() + "\r\n\r\n";
			}
			// Every section item is followed by two line breaks, and cutting the last four
			// characters removes the final pair. With no enums, delegates or types it removes the
			// breaks after the ns line instead; the string is always long enough for the cut.
			return s.Substring(0, s.Length - 4);
		}
		
		public string ToCode()
		{		
			string s = string.Empty;
			foreach ( string im in imports )
			{
				s += "using " + im + ";\r\n";
			}
			s += "\r\n";
			s += "namespace " + nspace + " {\r\n";
			bool first = true;
			foreach ( PseudoEnum pe in pes )
			{
				if(!first) s += "\r\n\r\n";
				s += pe.ToCode();
				first = false;
			}
			foreach ( PseudoMethod pm in pms )
			{
				if(!first) s += "\r\n\r\n";
				s += pm.ToDelegateCode();
				first = false;
			}
			foreach ( PseudoType pt in pts )
			{
				if(!first) s += "\r\n\r\n";
				s += pt.ToCode();
				first = false;
			}
			s += "\r\n}";
			return s;
		}
	}
}
