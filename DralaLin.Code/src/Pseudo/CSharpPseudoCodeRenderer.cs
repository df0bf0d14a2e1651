/*
 * Renders a PseudoCode model as C# by delegating to its ToCode, and returns an empty string when
 * no model is set.
 */
using System.CodeDom;
using System.CodeDom.Compiler;

using DralaLin.Code.Pseudo;
using DralaLin.Code;
using DralaLin.Text;
using Microsoft.CSharp;

namespace DralaLin.Code.Pseudo
{
	internal class CSharpPseudoCodeRenderer : AbstractPseudoCodeRenderer
	{
        public CSharpPseudoCodeRenderer() { }
		public CSharpPseudoCodeRenderer( PseudoCode pcode ) { pseudocode = pcode; }
		
		public override string Render( PseudoCode pcode )
		{
			// Stores the argument so a later parameterless Render call reuses it.
			pseudocode = pcode;
			return Render();
		}

		public override string Render()
		{
			if ( pseudocode == null )
				return string.Empty;
			return pseudocode.ToCode();
		}
	}
}
