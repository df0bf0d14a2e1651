/*
 * Chains ICodeTransformer instances so that Transform passes a package or namespace through each
 * member in list order, feeding each output to the next. The collection also relays its members'
 * Progress events through one shared handler, pah, which is attached in Add and Insert and
 * detached in Remove. AddRange goes through Add, so the members it adds are hooked up too.
 */
using System;
using System.Collections;

namespace DralaLin.Code.Generation
{

	/// <summary>
	/// A transformer chain: each transformer gets the previous one's output, in list order.
	/// </summary>
	[Serializable]
	public class CodeTransformers : CollectionBase, ICodeTransformer
	{

		public CodeTransformers()
		{
			// The copy constructors chain to this() so that pah exists before their AddRange runs;
			// otherwise the items added there would relay no progress.
			pah = new ProgressHandler(OnProgress);
		}

		public CodeTransformers(CodeTransformers value) : this()
		{
			this.AddRange(value);
		}

		public CodeTransformers(ICodeTransformer[] value) : this()
		{
			this.AddRange(value);
		}

		public ICodeTransformer this[int index]
		{
			get
			{
				return (ICodeTransformer)(this.List[index]);
			}
			set
			{
				// Replacing an item through the indexer does not attach or detach the Progress
				// handler, unlike Add, Insert and Remove.
				List[index] = value;
			}
		}

		public int Add(ICodeTransformer value)
		{
			int i = List.Add(value);
			value.Progress += pah;
			return i;
		}

		public void AddRange(ICodeTransformer[] value)
		{
			for (int i = 0; (i < value.Length); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}

		public void AddRange(CodeTransformers value)
		{
			for (int i = 0; (i < value.Count); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}

		public bool Contains(ICodeTransformer value)
		{
			return List.Contains(value);
		}

		public void CopyTo(ICodeTransformer[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public int IndexOf(ICodeTransformer value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, ICodeTransformer value)
		{
			value.Progress += pah;
			List.Insert(index, value);
		}

		public void Remove(ICodeTransformer value)
		{
			value.Progress -= pah;
			List.Remove(value);
		}

		public event ProgressHandler Progress;
		private ProgressHandler pah;

		private void OnProgress(object sender, ProgressArgs pas)
		{
			if (Progress != null)
			{
				// The original sender is passed on, so subscribers see which transformer reported
				// rather than the collection.
				Progress(sender, pas);
			}
		}

		public Package Transform(Package pkg)
		{
			// An empty collection returns its input unchanged.
			foreach (ICodeTransformer ct in List)
			{
				// Each result replaces pkg for the next step: with members A then B, the return is
				// B.Transform(A.Transform(pkg)).
				pkg = ct.Transform(pkg);
			}
			return pkg;
		}

		public Namespace Transform(Namespace ns)
		{
			foreach (ICodeTransformer ct in List)
			{
				ns = ct.Transform(ns);
			}
			return ns;
		}
	}
}
