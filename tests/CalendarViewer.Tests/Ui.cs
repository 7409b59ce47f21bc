/*
 * Test helpers that drive the WinForms controls without real mouse or keyboard input. Find walks
 * the control tree, Call reaches protected handlers by reflection, and ClickDay, Key and
 * ClickState build on them. Show and Settle put a control on screen and pump messages; Import
 * answers the modal import dialog from an Idle handler. Culture and Folder return scopes that
 * change the thread culture or the working directory and put them back on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace CalendarViewer.Tests
{
	// Reaches controls and protected handlers the way a user's input does.
	static class Ui
	{
		/// <summary>
		/// Depth-first: each child is yielded before its own descendants, in Controls order.
		/// </summary>
		public static IEnumerable<T> Find<T>(Control Parent) where T : Control
		{
			foreach (Control Child in Parent.Controls)
			{
				if (Child is T)
					yield return (T)Child;
				foreach (T Inner in Find<T>(Child))
					yield return Inner;
			}
		}

		public static object Call(object Target, string Name, params object[] Args)
		{
			MethodInfo Method = null;
			// DeclaredOnly with a walk up the base types finds private methods declared on a base
			// class, which GetMethod on the derived type would not return.
			for (Type Type = Target.GetType(); Method == null; Type = Type.BaseType)
				Method = Type.GetMethod(Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			return Method.Invoke(Target, Args);
		}

		// Shows a control on a form of its own, so that it paints and takes the focus.
		public static Form Show(Control Control)
		{
			// Callers dispose the returned form, which also disposes the hosted control.
			Form Host = new Form();
			Host.ClientSize = new Size(760, 620);
			Host.Controls.Add(Control);
			Host.Show();
			Settle();
			return Host;
		}

		public static void Settle()
		{
			// Five rounds of DoEvents with 20 ms pauses, about 100 ms, let paint, layout and focus
			// messages run.
			for (int i = 0; i < 5; i++)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		public static void ClickDay(MonthControl Month, DateTime Day)
		{
			Rectangle Rect = Month.GetRect(Day);
			// Clicks the centre of the day's rectangle on the month's single day panel.
			Call(Find<MonthPanelControl>(Month).Single(), "OnMouseClick",
				new MouseEventArgs(MouseButtons.Left, 1, Rect.X + Rect.Width / 2, Rect.Y + Rect.Height / 2, 0));
		}

		public static MonthControl Month(Control Viewer, int Month)
		{
			// Months are taken in control order; Month is 1-based.
			return Find<MonthControl>(Viewer).ElementAt(Month - 1);
		}

		public static void Key(Control Target, Keys Key)
		{
			// An empty Message: only the key data reaches ProcessCmdKey.
			Call(Target, "ProcessCmdKey", new Message(), Key);
		}

		public static void ClickState(Control Viewer, int State)
		{
			// The state buttons are taken in control order, so index State is the button for that
			// state.
			Call(Find<StateCheckBoxControl>(Viewer).ElementAt(State), "OnClick", EventArgs.Empty);
		}

		public static Button Button(Control Parent, string Text)
		{
			return Find<Button>(Parent).Single(b => b.Text == Text);
		}

		// Presses the viewer's Import... and, in the dialog, checks the named regions and presses
		// Import, or Cancel where Cancel is set; gives the dialog's regions as listed.
		public static List<string> Import(Control Viewer, bool Cancel, params string[] Regions)
		{
			List<string> Listed = new List<string>();
			EventHandler Idle = null;
			// PerformClick below blocks while the dialog runs modally; this handler runs inside
			// its message loop, waits until the dialog is visible, and unsubscribes first so it
			// acts once.
			Idle = delegate
			{
				ImportDialog Dialog = Application.OpenForms.OfType<ImportDialog>().FirstOrDefault();
				if (Dialog == null || !Dialog.Visible)
					return;
				Application.Idle -= Idle;
				CheckedListBox List = Find<CheckedListBox>(Dialog).Single();
				Listed.AddRange(List.Items.Cast<string>());
				foreach (string Region in Regions)
					List.SetItemChecked(List.Items.IndexOf(Region), true);
				Button(Dialog, Cancel ? "Cancel" : "Import").PerformClick();
			};
			Application.Idle += Idle;
			Button(Viewer, "Import...").PerformClick();
			// The dialog has closed by now, so Listed is filled.
			return Listed;
		}

		public static IDisposable Culture(string Name)
		{
			// An empty name gives the invariant culture.
			return new CultureScope(new CultureInfo(Name));
		}

		public static IDisposable Folder(string HolidaysFile)
		{
			return new FolderScope(HolidaysFile);
		}

		class CultureScope : IDisposable
		{
			/// <summary>
			/// Field initialisers run before the constructor body, so this holds the culture in
			/// place before the swap.
			/// </summary>
			CultureInfo Old = Thread.CurrentThread.CurrentCulture;

			public CultureScope(CultureInfo Culture)
			{
				Thread.CurrentThread.CurrentCulture = Culture;
			}

			public void Dispose()
			{
				Thread.CurrentThread.CurrentCulture = Old;
			}
		}

		// A fresh working folder, holding HOLIDAYS.HOL where a text is given.
		class FolderScope : IDisposable
		{
			string Old = Environment.CurrentDirectory;
			/// <summary>
			/// A new Guid names a folder no other run uses.
			/// </summary>
			string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());

			public FolderScope(string HolidaysFile)
			{
				System.IO.Directory.CreateDirectory(Path);
				if (HolidaysFile != null)
					System.IO.File.WriteAllText(System.IO.Path.Combine(Path, "HOLIDAYS.HOL"), HolidaysFile);
				Environment.CurrentDirectory = Path;
			}

			public void Dispose()
			{
				// The old directory is restored first, as Windows will not delete a folder that is
				// a process's current directory.
				Environment.CurrentDirectory = Old;
				System.IO.Directory.Delete(Path, true);
			}
		}
	}
}
