/*
 * The start: runs in the program's own folder, where the account files, the icon cache and the
 * config live, and keeps the config (auto-login and column widths) across runs.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TORVETRO.Pochitter
{
	static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			Directory.SetCurrentDirectory(FileUtility.GetApplicationExecutingPath());
			PochitterConfig config = PochitterConfig.Load(Defines.ConfigFilename);

			Application.EnableVisualStyles();
			FormMain form = new FormMain();
			form.PochitterConfig = config;
			form.SetColumnWidth(config.ColumnWidths);
			Application.Run(form);

			config.ColumnWidths = form.GetColumnWidth();
			config.Save(Defines.ConfigFilename);
		}
	}
}
