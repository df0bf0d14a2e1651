/*
 * Base for pseudo-code renderers, holding the PseudoCode that the parameterless Render overload
 * turns into text.
 */
using DralaLin.Code;

namespace DralaLin.Code.Pseudo
{
	public abstract class AbstractPseudoCodeRenderer : IPseudoCodeRenderer
	{
		protected PseudoCode pseudocode;

		protected AbstractPseudoCodeRenderer() { }

		public abstract string Render( PseudoCode pcode );

		public abstract string Render();

		public PseudoCode PseudoCode
		{
			get { return pseudocode; }
			set { pseudocode = value; }
		}
	}
}
