using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DralaLin.Licensing;
using PseudoPad;
using Xunit;

// Windows Forms tests share the one list of open forms; they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Builds Form1 behind the licence check, on an STA thread: the refusal shows BuyMe, which is
	/// answered Cancel, so die is true and nothing is licensed. The form is never shown; tests
	/// call its handlers and read its controls. The modal dialogs the handlers open are answered
	/// in turn by the actions queued before the call, from a Windows Forms timer.
	/// </summary>
	internal static class AppHarness
	{
		private static Queue<Action<Form>> answers = new Queue<Action<Form>>();
		private static Form answered;
		private static Exception pending;

		/// <summary>
		/// licence, when given, queues the answers to BuyMe in place of the one Cancel.
		/// </summary>
		public static void Run(Action<Form1> test, string file = null, Action licence = null)
		{
			Exception error = null;
			Thread thread = new Thread(delegate()
			{
				Form1 form = null;
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				try
				{
					answers.Clear();
					pending = null;
					timer.Interval = 50;
					timer.Tick += Answer;
					timer.Start();
					if (licence == null) Press("Cancel");
					else licence();
					form = file == null ? new Form1() : new Form1(file);
					Assert.True(form.die);
					Assert.Null(form.lic);
					test(form);
				}
				catch (Exception ex) { error = ex; }
				finally
				{
					timer.Dispose();
					if (form != null && form.pf != null) form.pf.Dispose();
					if (form != null) form.Dispose();
				}
			});
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			if (!thread.Join(120000)) throw new TimeoutException("A dialog was left open.");
			if (error == null) error = pending;
			if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
			Assert.Empty(answers);
		}

		/// <summary>
		/// Answers the next modal dialog with act, which must close it.
		/// </summary>
		public static void OnDialog<T>(Action<T> act) where T : Form
		{
			answers.Enqueue(delegate(Form f) { act((T)f); });
		}

		/// <summary>
		/// Presses the next dialog's button (message box, BuyMe, folder or font dialog) by its text.
		/// </summary>
		public static void Press(string button)
		{
			OnDialog<Form>(delegate(Form f) { Click(f, button); });
		}

		/// <summary>
		/// Types path into the next file dialog and presses its Open or Save button.
		/// </summary>
		public static void PickFile(string path)
		{
			OnDialog<Form>(delegate(Form f)
			{
				Find<ComboBox>(f, delegate(ComboBox c) { return c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown; }).Text = path;
				Find<Button>(f, delegate(Button b) { return b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save"; }).PerformClick();
			});
		}

		/// <summary>
		/// The caption of the message box answered with button.
		/// </summary>
		public static Func<string> Caption(string button)
		{
			string caption = null;
			OnDialog<Form>(delegate(Form f) { caption = f.Text; Click(f, button); });
			return delegate { return caption; };
		}

		private static void Answer(object sender, EventArgs e)
		{
			if (answers.Count == 0) return;
			foreach (Form open in Application.OpenForms)
			{
				if (!open.Modal || !open.Visible || open == answered) continue;
				// A dialog component may show the same form again: it counts as answered until it closes.
				answered = open;
				FormClosedEventHandler closed = null;
				closed = delegate { answered = null; open.FormClosed -= closed; };
				open.FormClosed += closed;
				try { answers.Dequeue()(open); }
				catch (Exception ex) { pending = ex; open.Close(); }
				return;
			}
		}

		internal static void Click(Form f, string text)
		{
			Find<Button>(f, delegate(Button b) { return b.Text.Replace("&", "") == text; }).PerformClick();
		}

		internal static T Find<T>(Control parent, Predicate<T> match) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				if (c is T && match((T)c)) return (T)c;
				T inner = Find<T>(c, match);
				if (inner != null) return inner;
			}
			return null;
		}
	}
}
