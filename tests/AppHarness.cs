using System;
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
	/// Builds Form1 behind the licence check, on an STA thread: the refusal shows BuyMe, which a
	/// timer closes with Cancel, so die is true and nothing is licensed. The form is never shown;
	/// tests call its handlers and read its controls. Dialogs the handlers show are answered from
	/// timers set before the call.
	/// </summary>
	internal static class AppHarness
	{
		private static Exception pending;

		public static void Run(Action<Form1> test)
		{
			Exception error = null;
			Thread thread = new Thread(delegate()
			{
				Form1 form = null;
				try
				{
					pending = null;
					OnDialog<BuyMe>(delegate(BuyMe buy) { Press(buy, "Cancel"); });
					form = new Form1();
					Assert.True(form.die);
					test(form);
				}
				catch (Exception ex) { error = ex; }
				finally
				{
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
		}

		/// <summary>
		/// Once a form of type T opens, acts on it; the act must close it.
		/// </summary>
		public static void OnDialog<T>(Action<T> act) where T : Form
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
				{
					if (!(open is T) || !open.Modal) continue;
					timer.Stop();
					try { act((T)open); }
					catch (Exception ex) { pending = ex; open.Close(); }
					return;
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Presses the button of the next dialog (a message box or a file dialog) by its text.
		/// </summary>
		public static void Answer(string button)
		{
			OnDialog<Form>(delegate(Form f) { Press(f, button); });
		}

		/// <summary>
		/// Types path into the next file dialog and presses its Open or Save button.
		/// </summary>
		public static void PickFile(string path)
		{
			OnDialog<Form>(delegate(Form f)
			{
				ComboBox name = Find<ComboBox>(f, delegate(ComboBox c) { return c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown; });
				name.Text = path;
				Press(f, Find<Button>(f, delegate(Button b) { return b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save"; }).Text);
			});
		}

		private static void Press(Form f, string text)
		{
			Find<Button>(f, delegate(Button b) { return b.Text.Replace("&", "") == text.Replace("&", ""); }).PerformClick();
		}

		private static T Find<T>(Control parent, Predicate<T> match) where T : Control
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
