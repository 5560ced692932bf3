using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolriNor.Tests
{
	/// <summary>
	/// Reaches the windows' private parts as the program's own handlers do, and answers message boxes.
	/// </summary>
	static class Ui
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, All).GetValue(target);
		}

		public static object Call(object target, string name, params object[] args)
		{
			return target.GetType().GetMethod(name, All).Invoke(target, args);
		}

		public static void Click(object form, string handler)
		{
			Call(form, handler, null, EventArgs.Empty);
		}

		/// <summary>
		/// Runs the action; every message box it shows is read and closed from a timer.
		/// Returns the texts of the boxes, "caption: text".
		/// </summary>
		public static List<string> AnswerBoxes(Action action)
		{
			List<string> seen = new List<string>();
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += delegate
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
				{
					seen.Add(box.Text + ": " + Field<string>(box, "msgbox_text"));
					box.Close();
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Stop(); timer.Dispose(); }
			return seen;
		}

		/// <summary>
		/// Pumps messages until the condition holds or the time is up.
		/// </summary>
		public static bool WaitFor(Func<bool> condition, int seconds = 30)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!condition() && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			return condition();
		}
	}
}
