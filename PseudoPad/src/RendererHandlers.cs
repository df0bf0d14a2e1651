using System;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using ActiproSoftware.SyntaxEditor;
using DralaLin.Code.Generation;

namespace PseudoPad
{
	/// <summary>
	/// Contains the handlers supporting the renderer.
	/// </summary>
	internal class RendererHandlers
	{
		//CLASS VARIABLES
		private Form1 frm;

		//CTORS
		public RendererHandlers()
		{}

		//PROPERTIES
		public Form1 Form
		{
			get {return frm;}
			set {frm = value;}
		}

		public RendererHandlers(Form1 frm)
		{
			this.frm = frm;
		}

		//FORM HANDLERS
		/* Progress
		 * Handler for when any compiling process reports progress. */
		internal void OnProgress(object sender, ProgressArgs pas)
		{
			// Panel 1 of the status bar always shows the latest message, whatever the sender; a
			// null Message throws in the StartsWith check below.
			frm.statusBar1.Panels[1].Text = pas.Message;
			// A message starting with "--" is also sent to the "Error" channel, on top of the
			// sender's own channel below.
			if(pas.Message.StartsWith("--")) frm.pf.Progress("Error", pas);
			if(sender is ICodeBuilder) frm.pf.Progress("Build", pas);
			else if(sender is ICodeGenerator) frm.pf.Progress("Generation", pas);
			else if(sender is ICodeRenderer) frm.pf.Progress("Render", pas);
			else if(sender is ICodeTransformer) frm.pf.Progress("Transform", pas);
		}
	}
}
