/*
 * Pairs a parser with a renderer to turn pseudo-code text into output. Code parses the text, fills
 * in a missing namespace, optionally transforms the model through PseudoSpecBuilder, and hands it
 * to the renderer. The static properties build a new generator on every access, for C#, VB, Java,
 * echoed pseudo-code or HTML, each with PseudoCodeRegexParser. Split and SplitAll break one model
 * into several models that share the original's import collection.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using DralaLin.Code;
using DralaLin.Text;
using Microsoft.CSharp;

namespace DralaLin.Code.Pseudo
{
	public class PseudoCodeGenerator : IPseudoCodeGenerator
	{
		private IPseudoCodeRenderer renderer;
		private IPseudoCodeParser parser;
		
		public static IPseudoCodeGenerator CSharpGenerator
        {
        	get
        	{ 
        		return new PseudoCodeGenerator( new CSharpPseudoCodeRenderer(), new PseudoCodeRegexParser() );
        	}
        }
        
        public static IPseudoCodeGenerator VBGenerator
        {
        	get
        	{
        		return new PseudoCodeGenerator( new VBPseudoCodeRenderer(), new PseudoCodeRegexParser() );
        	}
        }
        
        public static IPseudoCodeGenerator JavaGenerator
        {
        	get
        	{
        		return new PseudoCodeGenerator( new JavaPseudoCodeRenderer(), new PseudoCodeRegexParser() );
        	}
        }
                
        public static IPseudoCodeGenerator PseudoCodeEchoGenerator
		{
        	get
        	{
        		return new PseudoCodeGenerator( new PseudoCodeRenderer(), new PseudoCodeRegexParser() );
        	}
		}   
        public static IPseudoCodeGenerator PseudoCodeHtmlGenerator
		{
        	get
        	{
        		return new PseudoCodeGenerator( new PseudoCodeHTMLRenderer(), new PseudoCodeRegexParser() );
        	}
		}
        
        /// <summary>
        /// With alltypes false, all enums go into one part, all delegates into another and each
        /// type into its own part, in that order. For three types plus some enums and delegates the
        /// array has 3 + 1 + 1 = 5 entries. Parts copy no objects, so the enum, delegate and import
        /// collections are the very ones held by psc.
        /// </summary>
        public static PseudoCode[] Split( PseudoCode psc, bool alltypes )
        {
        	if ( alltypes )
        		return SplitAll(psc);
        	
        	int count = psc.PseudoTypes.Count;
    		count += (psc.PseudoEnums.Count > 0) ? 1 : 0;
    		count += (psc.PseudoDelegates.Count > 0) ? 1 : 0;	
    		
    		PseudoCode[] array = new PseudoCode[count];

    		int index = 0;
    		
    		if ( psc.PseudoEnums.Count > 0 )
    		{
	    		PseudoCode p = new PseudoCode(psc.NameSpace);
	    		p.Imports = psc.Imports;
	    		p.PseudoEnums = psc.PseudoEnums;
	    		array[index++] = p;
    		}
    		
    		if ( psc.PseudoDelegates.Count > 0 )
    		{
	    		PseudoCode p = new PseudoCode(psc.NameSpace);
	    		p.Imports = psc.Imports;
	    		p.PseudoDelegates = psc.PseudoDelegates;
	    		array[index++] = p;
    		}
	    	
    		foreach ( PseudoType pt in psc.PseudoTypes)
    		{
	    		// The string constructor adds no System import, so each part's imports come only
	    		// from the shared source collection.
	    		PseudoCode p = new PseudoCode(psc.NameSpace);
	    		p.Imports = psc.Imports;
	    		p.PseudoTypes.Add( pt );
    			array[index++] = p;
    		}
    		
        	return array;
        }
        
        /// <summary>
        /// Gives every enum, delegate and type its own part, so the array length is the sum of the
        /// three counts; enum and delegate parts get new collections holding the same items.
        /// </summary>
        private static PseudoCode[] SplitAll( PseudoCode psc )
        {
        	int count = psc.PseudoTypes.Count;
    		count += psc.PseudoEnums.Count;
    		count += psc.PseudoDelegates.Count;	
    		
    		PseudoCode[] array = new PseudoCode[count];

    		int index = 0;
    		
    		foreach ( PseudoEnum pe in psc.PseudoEnums )
    		{
	    		PseudoCode p = new PseudoCode(psc.NameSpace);
	    		p.Imports = psc.Imports;
	    		p.PseudoEnums.Add(pe);
	    		array[index++] = p;
    		}	
    		
    		foreach ( PseudoMethod pm in psc.PseudoDelegates )
    		{
	    		PseudoCode p = new PseudoCode(psc.NameSpace);
	    		p.Imports = psc.Imports;
	    		p.PseudoDelegates.Add(pm);
	    		array[index++] = p;
    		}
	    	
    		foreach ( PseudoType pt in psc.PseudoTypes )
    		{
	    		PseudoCode p = new PseudoCode(psc.NameSpace);
	    		p.Imports = psc.Imports;
	    		p.PseudoTypes.Add( pt );
    			array[index++] = p;
    		}
    		
        	return array;
        }
		
		public PseudoCodeGenerator( IPseudoCodeRenderer renderer, IPseudoCodeParser parser )
		{
			this.renderer = renderer;
			this.parser = parser;
		}

        ///<summary>IPseudoCodeRenderer</summary>
		public IPseudoCodeRenderer Renderer
		{
			get { return renderer; }
			set { renderer = value; }
		}
        
        ///<summary>IPseudoCodeParser</summary>
		public IPseudoCodeParser Parser
		{
			get { return parser; }
			set { parser = value; }
		}
		
        ///<summary>
        /// Parses pseudo-code and returns outputs the source
        /// of type CodeType.Code
        ///</summary>
		public string Code( string pcode, string nspace )
		{
			return this.Code(pcode, nspace, CodeType.Code);
		}
		
        ///<summary> Prases pseudo-code and returns output source </summary>
		public string Code(string pcode, string nspace, CodeType type)
		{
			PseudoCode pc = parser.Parse(pcode);
			if ( pc.NameSpace.Equals(string.Empty) )
				pc.NameSpace = nspace;

			PseudoSpecBuilder builder = new PseudoSpecBuilder();
			switch ( type )
			{
				case CodeType.Spec:
					pc = builder.BuildSpec(pc);
					break;
				case CodeType.CodeFromSpec:
					pc = builder.ImplementSpec(builder.BuildSpec(pc));
					break;
			}
			return renderer.Render(pc);
		}
	}
}
