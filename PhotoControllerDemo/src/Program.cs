using System;
using System.Windows.Forms;

namespace PhotoControllerDemo
{
	internal static class Program
	{
		/// <summary>
		/// Starts the demo. An optional first argument is the path of an image opened at start.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			frmMain form = new frmMain();
			if (args.Length > 0)
			{
				form.OpenImage(args[0]);
			}
			Application.Run(form);
		}
	}
}
