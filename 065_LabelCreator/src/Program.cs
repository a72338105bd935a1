/*
 * Starts the label creator and runs its form until closed.
 */
using System;
using System.Windows.Forms;

namespace LabelCreator
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			// Must run before any control is created.
			Application.EnableVisualStyles();
			Application.Run(new LabelCreatorForm());
		}
	}
}
