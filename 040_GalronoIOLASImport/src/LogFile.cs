using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Galrono.IO.LASImport.Properties;
namespace Galrono.IO.LASImport
{
	public class LogFile : ILog
	{
		private int _errorCount;
		private string _filePath;
		/// <summary>
		/// Ошибок было в логе
		/// </summary>
		public int ErrorCount
		{
			get
			{
				return this._errorCount;
			}
		}
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="filePath">Путь к логу</param>
		public LogFile(string filePath)
		{
			this._filePath = filePath;
			this._errorCount = 0;
		}
		/// <summary>
		/// Перезаписать (полностью переписать лог)
		/// </summary>
		public void Refresh()
		{
			// Truncates or creates the file; ErrorCount is not reset.
			using (StreamWriter streamWriter = File.CreateText(this._filePath))
			{
				streamWriter.Write("");
				streamWriter.Flush();
				streamWriter.Close();
			}
		}
		/// <summary>
		/// Записать сообщение типа Info
		/// </summary>
		/// <param name="text">сообщение</param>
		/// <param name="logType">тип сообщения</param>
		public void LogInfo(string text, LogType logType = LogType.Info)
		{
			this.WriteLine(text, true, logType);
		}
		internal void WriteLine(string text, bool append, LogType logType)
		{
			try
			{
				// The file is reopened for every line, so each message is on disk once this
				// returns.
				using (StreamWriter streamWriter = new StreamWriter(this._filePath, append, Encoding.UTF8))
				{
					if (logType == LogType.Error)
					{
						// Counted only once the file has opened, so a failed open leaves the count
						// unchanged.
						this._errorCount++;
					}
					streamWriter.WriteLine(text);
					streamWriter.Flush();
					streamWriter.Close();
				}
			}
			catch
			{
				throw;
			}
		}
		/// <summary>
		/// Путь к файлу с логом
		/// </summary>
		public string FilePath
		{
			get
			{
				return this._filePath;
			}
		}
		/// <summary>
		/// Открыть лог в ассоцированной программе
		/// </summary>
		public void Show()
		{
			try
			{
				// If there is no file, nothing opens and no error is raised.
				if (File.Exists(this._filePath))
				{
					// Opens the file in its associated program through the shell.
					Process.Start(this._filePath);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
