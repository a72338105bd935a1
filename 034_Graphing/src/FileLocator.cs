/*
 * Resolves a file name to an existing path in a fixed order. It tries the name as given, then its
 * bare file name in the current directory, then in each directory of the static search list. As a
 * last step it asks the user whether to pick a replacement through an open-file dialog. The search
 * list is static, so every caller shares the same directories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Graphing
{
	public class FileLocator
	{
		private static List<string> _fileSearchPaths = new List<string>();
		/// <summary>
		/// A collection of directories where files may be searched for when not in the current directory.
		/// </summary>
		public static List<string> FileSearchPaths
		{
			get { return FileLocator._fileSearchPaths; }
			set { FileLocator._fileSearchPaths = value; }
		}

		public static string INTERNAL_FILE = "ç;";

		public static string FindFile(string filename)
		{
			try
			{
				if (File.Exists(filename))
				{
					return filename;
				}
				else
				{
					List<string> SearchPaths = FileSearchPaths;

					// The marker text is removed before the file name is taken, so only the bare
					// name is combined with each directory.
					string strName = Path.GetFileName(filename.Replace(INTERNAL_FILE, ""));

					string strPath = Path.Combine(Directory.GetCurrentDirectory(), strName);
					if (File.Exists(strPath))
					{
						return strPath;
					}
					else
					{
						// Directories are tried in list order, and the first existing match is
						// returned.
						foreach (string s in SearchPaths)
						{
							strPath = Path.Combine(s, strName);
							if (File.Exists(strPath))
							{
								return strPath;
							}
						}
					}

					// let user choose one
					if (AlertUser(String.Format(Resource.AskLocateFile_0, Path.GetFileName(filename)), MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						OpenFileDialog ofd = new OpenFileDialog();
						ofd.Filter = "All files|*.*";
						ofd.Title = String.Format("'{0}' replacement", filename);
						if (ofd.ShowDialog() == DialogResult.OK)
							filename = ofd.FileName;
					}
					
					return filename;
				}
			}
			catch
			{	
			}
			// Any exception ends the search, and the name held at that point is returned
			// unchanged.
			return filename;
		}
		

		public static DialogResult AlertUser(string message, MessageBoxButtons buttons)
		{
			IWin32Window Owner = null;
			if (Application.OpenForms.Count > 0)
				Owner = Application.OpenForms[0];

			return MessageBox.Show(Owner, message, Application.ProductName, buttons);
		}
	}
}
