/*
 * Base for chainable transformers. Transform first passes a Package or Namespace through the
 * wrapped Transformer, if one is set, and then through the subclass's TransformThis, so the
 * innermost wrapped transformer runs first.
 */
using System;

namespace DralaLin.Code.Generation
{
	public abstract class CodeTransformDecorator : ICodeTransformer
	{

		protected CodeTransformDecorator()
		{
		}

		private ICodeTransformer transformer;
		public event ProgressHandler Progress;

		public ICodeTransformer Transformer
		{
			get
			{
				return transformer;
			}
			set
			{
				transformer = value;
			}
		}

		public virtual Package Transform(Package pkg)
		{
			if (transformer != null)
			{
				pkg = transformer.Transform(pkg);
			}

			return TransformThis(pkg);
		}

		protected abstract Package TransformThis(Package pkg);

		public virtual Namespace Transform(Namespace ns)
		{
			if (transformer != null)
			{
				ns = transformer.Transform(ns);
			}

			return TransformThis(ns);
		}

		protected abstract Namespace TransformThis(Namespace ns);
	}
}
