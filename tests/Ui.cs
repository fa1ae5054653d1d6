using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// The converter's save settings are static and the forms share one display: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Runs form code on an STA thread of its own; every modal dialog that opens meanwhile is
	/// handed to the handler (and cancelled when the handler leaves it open).
	/// </summary>
	public static class Ui
	{
		static Ui()
		{
			// The program's converter, as Main makes it before any form opens.
			int error = 0;
			DallaDex.frmMain.imgConverter = DallaDex.General.imgConverter = new ConverterDLL.Converter(ref error);
		}

		public static List<string> Run(Action body, Action<Form> dialog = null)
		{
			Exception error = null;
			List<string> seen = new List<string>();
			Thread thread = new Thread(() =>
			{
				List<Form> handled = new List<Form>();
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 150 };
				timer.Tick += (s, e) =>
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
						if (f.Modal && f.Visible && !handled.Contains(f))
						{
							handled.Add(f);
							// A dialog shown again after it closed is handed to the handler again.
							f.VisibleChanged += (o, a) => { if (!f.Visible) handled.Remove(f); };
							seen.Add(f.GetType().Name + ":" + f.Text);
							// Outside the tick, so that dialogs the handler opens are handled too;
							// DialogResult ends a modal loop as its own Close button does.
							f.BeginInvoke((MethodInvoker)delegate
							{
								if (dialog != null) dialog(f);
								if (!f.IsDisposed && f.Visible) f.DialogResult = DialogResult.Cancel;
							});
						}
				};
				timer.Start();
				try { body(); }
				catch (Exception e) { error = e; }
				timer.Stop();
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (error != null) throw new TargetInvocationException(error);
			return seen;
		}

		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		public static T Get<T>(object o, string field)
		{
			return (T)o.GetType().GetField(field, All).GetValue(o);
		}

		public static void Set(object o, string field, object value)
		{
			o.GetType().GetField(field, All).SetValue(o, value);
		}

		/// <summary>Calls the (private) method whose parameters take these arguments.</summary>
		public static object Call(object o, string name, params object[] args)
		{
			Type type = o as Type ?? o.GetType();
			MethodInfo m = type.GetMethods(All).First(x => x.Name == name && x.GetParameters().Length == args.Length &&
				x.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok));
			try { return m.Invoke(o is Type ? null : o, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		public static string Folder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "dd" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static string Image(string dir, string name, int w, int h, Color color)
		{
			string file = Path.Combine(dir, name);
			using (Bitmap b = ConverterTests.Solid(w, h, color))
				b.Save(file, name.EndsWith(".jpg") ? ImageFormat.Jpeg : name.EndsWith(".bmp") ? ImageFormat.Bmp : ImageFormat.Png);
			return file;
		}

		/// <summary>Runs DallaDex.exe with the arguments and waits for it (up to 60 s).</summary>
		public static int RunProgram(params string[] args)
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DallaDex.exe");
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
			info.UseShellExecute = false;
			using (Process p = Process.Start(info))
			{
				if (!p.WaitForExit(60000)) { p.Kill(); return -1; }
				return p.ExitCode;
			}
		}
	}
}
