/*
 * Entry point that runs Form1 as the main window until it closes.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;
using iAnywhere.Data.UltraLite;

namespace SimpleUL
{
	static class Program
	{
		[MTAThread]
		static void Main()
		{
			Application.Run(new Form1());
		}
	}

}
