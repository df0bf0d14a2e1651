/*
 * Runs a generation pipeline in which a builder produces a Package, an optional transformer
 * reshapes it and a renderer turns it into SourcePacks. Progress events from all three stages go
 * through one shared handler to this object's Progress subscribers, keeping the original sender.
 * The renderer and the builder must be set before Build is called.
 */
using System;

namespace DralaLin.Code.Generation
{
	public class CodeGenManager
	{
		public CodeGenManager()
		{
			// One delegate instance is kept so that each setter unsubscribes exactly the handler
			// it subscribed.
			pah = new ProgressHandler(HandleProgress);
		}

		public CodeGenManager(ICodeRenderer renderer, ICodeBuilder builder) : this()
		{
			this.renderer = renderer;
			this.builder = builder;
			renderer.Progress += pah;
			builder.Progress += pah;
		}

		public CodeGenManager(ICodeRenderer renderer, ICodeBuilder builder, ICodeTransformer transformer) : this(renderer, builder)
		{
			this.transformer = transformer;
			if (transformer != null)
			{
				transformer.Progress += pah;
			}
		}

		public event ProgressHandler Progress;
		private bool dirty = true;
		private string inputtext = null;
		private ICodeRenderer renderer;
		private ICodeBuilder builder;
		private ICodeTransformer transformer;
		private ProgressHandler pah;
		private Package pkg = null;
		private SourcePacks sourcepacks = null;

		private void HandleProgress(object sender, ProgressArgs pas)
		{
			if (Progress != null)
			{
				Progress(sender, pas);
			}
		}

		public string InputText
		{
			get
			{
				return inputtext;
			}
			set
			{
				inputtext = value;
				dirty = true;
			}
		}

		public ICodeRenderer CodeRenderer
		{
			get
			{
				return renderer;
			}
			set
			{
				if (renderer != null)
				{
					renderer.Progress -= pah;
				}
				renderer = value;
				renderer.Progress += pah;
			}
		}

		public ICodeBuilder CodeBuilder
		{
			get
			{
				return builder;
			}
			set
			{
				if (builder != null)
				{
					builder.Progress -= pah;
				}
				builder = value;
				dirty = true;
				builder.Progress += pah;
			}
		}

		public ICodeTransformer CodeTansformer
		{
			get
			{
				return transformer;
			}
			set
			{
				if (transformer != null)
				{
					transformer.Progress -= pah;
				}
				transformer = value;
				dirty = true;
				if (transformer != null)
				{
					transformer.Progress += pah;
				}
			}
		}

		/// <summary>
		/// The builder is called without arguments, so the input only decides whether the package
		/// is rebuilt. An unchanged input with no component change reuses the cached package, while
		/// rendering always runs again.
		/// </summary>
		public void Build(string input)
		{
			if (inputtext == null || !inputtext.Equals(input))
			{
				inputtext = input;
				dirty = true;
			}
			if (dirty || pkg == null)
			{
				pkg = builder.Build();
				if (transformer != null)
				{
					pkg = transformer.Transform(pkg);
				}
			}
			sourcepacks = renderer.Render(pkg);
			dirty = false;
		}

		public SourcePacks SourcePacks
		{
			get
			{
				return sourcepacks;
			}
		}
	}
}
