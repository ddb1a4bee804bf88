/*
 * Static helpers that the program calls for file-system, registry and version tasks.
 * GetApplicationExecutingPath resolves a file next to the running assembly. When the install
 * folder cannot be written, it falls back to a per-user folder under roaming application data,
 * built with UniquePath. The path checks, file counting and listing work on plain strings. The
 * registry helpers write and delete per-user file associations under
 * HKEY_CURRENT_USER\Software\Classes, and read the command registered for http to launch the
 * browser. The version helpers read the executing assembly's file version and compare its built
 * CLR version with the running one.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TORVETRO.Pochitter
{
	/// <summary>
	/// ファイルに関するユーティリティを提供するクラス
	/// </summary>
	public class FileUtility
	{
		/// <summary>
		/// ユーザー権限パス配下のアプリケーション固有パス
		/// </summary>
		public static string UniquePath = "TORVETRO\\Pochitter\\";

		/// <summary>
		/// 当アプリケーションの実行パスとファイル名からフルパスを取得します(書込不可の場合ユーザー権限パスから)
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <returns>新たなフルパス</returns>
		public static string GetApplicationExecutingPath(string fileName)
		{
			//当アプリケーションの実行パス取得
			Assembly asmApp = System.Reflection.Assembly.GetExecutingAssembly();
			// appDir is the folder of the assembly file, not the process working directory, so the
			// result does not depend on the current directory.
			string appDir = Path.GetDirectoryName(asmApp.Location);

			if (fileName == null)
			{
				// null returns the bare folder without any write probe. An empty string instead
				// goes on to the probe below.
				return appDir;
			}

			string filePath = Path.Combine(appDir, fileName);

			//ファイル指定があり、既に存在すれば返す
			if (!String.IsNullOrEmpty(fileName) && File.Exists(filePath))
			{
				// An existing file is returned as is, even when the folder is read-only, so data
				// already beside the program keeps being used.
				return filePath;
			}
			try
			{
				// Write access is probed by creating and deleting test.tmp in appDir, whatever the
				// file name. Any exception here, not only access denied, moves the result to the
				// per-user folder.
				string dummy_path = Path.Combine(appDir, "test.tmp");
				using (StreamWriter sw = new StreamWriter(dummy_path))
				{
					sw.Write(0);
				}
				File.Delete(dummy_path);
			}
			catch (Exception)
			{
				//失敗した場合ユーザー権限の場所につくる
				filePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				// Example: fileName x.dat becomes ApplicationData\UniquePath\x.dat, and its parent
				// folder is created if missing. With an empty fileName the result ends in a
				// separator.
				filePath = Path.Combine(filePath, UniquePath);
				filePath = Path.Combine(filePath, fileName);
				string folder = Path.GetDirectoryName(filePath);
				if (!Directory.Exists(folder))
				{
					Directory.CreateDirectory(folder);
				}
				return filePath;
			}
			// Reached only when the probe succeeded. The returned file need not exist yet.
			return filePath;
		}
		/// <summary>
		/// 当アプリケーションの実行パスを取得
		/// </summary>
		/// <returns>新たなフルパス</returns>
		public static string GetApplicationExecutingPath()
		{
			return GetApplicationExecutingPath("");
		}
		/// <summary>
		/// ファイルパスの親ディレクトリを取得
		/// </summary>
		/// <param name="fpath"></param>
		/// <param name="sepaChar">セパレータ文字</param>
		/// <returns></returns>
		public static string GetParentFilePath(string fpath, char sepaChar)
		{
			//後ろのセパレータ文字を除去
			fpath = fpath.Trim(new char[] { sepaChar });

			// Trim strips separators at both ends, so \a\b\ becomes a\b and yields a, and C:\dir\
			// yields C:.
			int pos = fpath.LastIndexOf(sepaChar);
			if (pos > 0)
			{
				return fpath.Substring(0, pos);
			}

			// A single segment with no separator left, such as file, has no parent and gives null.
			return null;
		}
		/// <summary>
		/// ファイルパスの親ディレクトリ
		/// </summary>
		/// <param name="fpath"></param>
		/// <returns></returns>
		public static string GetParentFilePath(string fpath)
		{
			return GetParentFilePath(fpath, '\\');
		}
		/// <summary>
		/// ベースのディレクトリパスからの相対ファイルパスを絶対パスに変換する
		/// </summary>
		/// <param name="baseDirectoryPath"></param>
		/// <param name="fileRelativePath"></param>
		/// <returns></returns>
		public static string GetAbsolutePath(string baseDirectoryPath, string fileRelativePath)
		{
			// The trailing backslash makes Uri treat the base as a directory; without it the last
			// segment of the base would be replaced. Example: base C:\data and x\y.txt give
			// C:\data\x\y.txt.
			if (!baseDirectoryPath.EndsWith("\\"))
			{
				baseDirectoryPath = baseDirectoryPath + "\\";
			}

			Uri baseUri = new Uri(baseDirectoryPath);

			Uri uri = new Uri(baseUri, fileRelativePath);
			// LocalPath turns the resolved file URI back into a local Windows path.
			return uri.LocalPath;
		}
		/// <summary>
		/// ファイルパスとして妥当な文字列か(簡易判定)。拡張子がない場合等もNG。
		/// </summary>
		/// <param name="fpath"></param>
		/// <returns></returns>
		public static bool IsValidateFilePath(string fpath)
		{
			if (String.IsNullOrEmpty(fpath))
			{
				return false;
			}

			char[] invalidChars = Path.GetInvalidFileNameChars();
			foreach (char invalidChar in invalidChars)
			{
				// GetInvalidFileNameChars contains both separators, yet they are legal inside a
				// path, so they are skipped.
				if (invalidChar == '\\' || invalidChar == '/')
				{
					continue;
				}
				// An invalid character passes only when it is absent (-1). A single ':' also passes
				// at index 1, so a drive such as c: is accepted. Anywhere else the string fails.
				// Example: c:\a\b.txt is valid, while a\b:c fails on ':' at index 3.
				int pos = fpath.IndexOf(invalidChar);
				//先頭はドライブ指定で「c:」等もあり得るため、「:」のみドライブ指定として許可する
				if (pos < 0 || (pos == 1 && invalidChar == ':' && fpath.IndexOf(invalidChar, 2) < 0))
				{
				}
				else
				{
					return false;
				}
			}

			return true;
		}
		/// <summary>
		/// 不正なファイル名文字が含まれているか
		/// </summary>
		/// <param name="str">文字列</param>
		/// <returns></returns>
		public static bool IsInvalidFilename(string str)
		{
			// The file-name set includes \ and /, so any path with a folder part counts as an
			// invalid name. Null or empty also counts as invalid.
			return IsInvlidName(str, Path.GetInvalidFileNameChars());
		}
		/// <summary>
		/// 不正なファイルパス文字が含まれているか
		/// </summary>
		/// <param name="str">文字列</param>
		/// <returns></returns>
		public static bool IsInvalidFilePath(string str)
		{
			// The path character set holds neither separators nor ':', so full paths such as
			// c:\a\b pass this check.
			return IsInvlidName(str, Path.GetInvalidPathChars());
		}
		/// <summary>
		/// 不正な名前か
		/// </summary>
		/// <param name="str"></param>
		/// <param name="invalidChars"></param>
		/// <returns></returns>
		private static bool IsInvlidName(string str, char[] invalidChars)
		{
			// Null or empty is reported as invalid, in line with IsValidateFilePath returning
			// false for it.
			if (String.IsNullOrEmpty(str))
			{
				return true;
			}

			// Returns true on the first match. The cost grows with string length times the size of
			// the set.
			foreach (char sc in str)
			{
				foreach (char fc in invalidChars)
				{
					if (fc == sc)
					{
						return true;
					}
				}
			}

			return false;
		}
		/// <summary>
		/// ファイルパスがディレクトリであるか
		/// </summary>
		public static bool IsDirectory(string filePath)
		{
			// File.GetAttributes throws for a path that does not exist, so GetFileCount and
			// GetFiles need existing paths.
			FileAttributes attributes = File.GetAttributes(filePath);
			bool bIsDirectory = (((attributes & FileAttributes.Directory) == FileAttributes.Directory));
			return bIsDirectory;
		}
		/// <summary>
		/// ファイルパスは読込専用か
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns></returns>
		public static bool IsReadOnlyFile(string filePath)
		{
			FileInfo fileInfo = new FileInfo(filePath);
			return fileInfo.IsReadOnly;
		}
		/// <summary>
		/// 読み取り専用フラグを無効にする
		/// </summary>
		/// <param name="filePath"></param>
		public static void DisableReadOnlyFlag(string filePath)
		{
			if (IsReadOnlyFile(filePath))
			{
				FileAttributes attributes = File.GetAttributes(filePath);
				// Only the ReadOnly bit is cleared; flags such as Hidden or Archive are kept.
				attributes &= ~FileAttributes.ReadOnly;
				File.SetAttributes(filePath, attributes);
			}
		}
		/// <summary>
		/// ファイルパスに含まれるファイル数
		/// </summary>
		/// <param name="paths"></param>
		public static int GetFileCount(string[] paths)
		{
			int fileCount = 0;
			foreach (string p in paths)
			{
				fileCount += GetFileCount(p);
			}
			return fileCount;
		}
		/// <summary>
		/// ファイルパスに含まれるファイル数
		/// </summary>
		/// <param name="path"></param>
		public static int GetFileCount(string path)
		{
			if (IsDirectory(path))
			{
				// Counts files in every subfolder; the folders themselves are not counted.
				string[] f = Directory.GetFiles(path, "*.*", SearchOption.AllDirectories);
				if (f == null)
				{
					return 0;
				}
				else
				{
					return f.Length;
				}
			}
			else
			{
				// Any path that is not a directory counts as one file.
				return 1;
			}
		}
		/// <summary>
		/// ファイルパスに含まれるファイル名
		/// </summary>
		public static string[] GetFiles(string[] paths)
		{
			int fileCount = GetFileCount(paths);
			int fileIndex = 0;
			// The array is sized by a first pass over the same paths and then filled in the same
			// order. The directory trees must therefore stay unchanged between the two passes for
			// the count and the entries to match.
			string[] files = new string[fileCount];
			string[] f;
			foreach (string p in paths)
			{
				if (IsDirectory(p))
				{
					f = Directory.GetFiles(p, "*.*", SearchOption.AllDirectories);
					foreach (string file in f)
					{
						files[fileIndex++] = file;
					}
				}
				else
				{
					files[fileIndex++] = p;
				}
			}
			return files;
		}
		/// <summary>
		/// ドライブの空き容量を取得する
		/// </summary>
		/// <param name="driveLetter"></param>
		/// <param name="freeByte"></param>
		/// <returns></returns>
		public static bool GetFreeDiskSpace(string driveLetter, out long freeByte)
		{
			freeByte = 0;

			//パスからドライブ抽出 (uncを考えていない)
			string drive = Path.GetPathRoot(driveLetter);

			DriveInfo info = new DriveInfo(driveLetter);
			// IsReady is false for a drive with no medium or one that is unavailable. The method
			// then returns false with freeByte left at 0. AvailableFreeSpace is the space usable
			// by the current user.
			if (info.IsReady)
			{
				freeByte = info.AvailableFreeSpace;
				return true;
			}

			return false;
		}
		/// <summary>
		/// アプリケーションの拡張子を登録する。
		/// 影響
		/// ・<c>commmandString</c>は拡張子を関連付けしたアプリケーションの右クリックメニューに現れる。
		/// その上から順にならんで表示される。(「開く」が上にくるとは限らない)
		/// </summary>
		/// <param name="product">拡張子の対象のキー名。拡張子名を含むと良い。</param>
		/// <param name="extension">拡張子(".***")</param>
		/// <param name="commandString">表示される拡張子名(「開く」を推奨)</param>
		/// <param name="description">詳細</param>
		/// <returns>成否</returns>
		/// <remarks>システムに与える影響は小さい。確認してみてダメだったら追加してやればよく、ユーザーも違和感がない。</remarks>
		public static bool RegisterApplicationExtension(string product, string extension, string commandString, string description)
		{
			return RegisterApplicationExtension(product, extension, commandString, description, -1);
		}
		/// <summary>
		/// アプリケーションの拡張子を登録する。
		/// 影響
		/// ・<c>commmandString</c>は拡張子を関連付けしたアプリケーションの右クリックメニューに現れる。
		/// その上から順にならんで表示される。(「開く」が上にくるとは限らない)
		/// </summary>
		/// <param name="product">拡張子の対象のキー名。拡張子名を含むと良い。</param>
		/// <param name="extension">拡張子(".***")</param>
		/// <param name="commandString">表示される拡張子名(「開く」を推奨)</param>
		/// <param name="description">詳細</param>
		/// <param name="iconIndex">拡張子に表示するアイコンのインデックス(0から始まる)。-1でデフォルト。</param>
		/// <returns>成否</returns>
		/// <remarks>システムに与える影響は小さい。確認してみてダメだったら追加してやればよく、ユーザーも違和感がない。</remarks>
		public static bool RegisterApplicationExtension(string product, string extension, string commandString, string description,
														int iconIndex)
		{
			// Everything is written under HKEY_CURRENT_USER, so no elevation is needed and only
			// the current user gets the association. Any exception returns false, and keys written
			// before it stay in place.
			bool result = true;
			try
			{
				//拡張子キー名
				const string mySoftWareClassValue = @"Software\Classes";

				//command値
				string commandValue = "\"" + Application.ExecutablePath + "\" \"%1\"";
				//description値
				string descriptionString = description;
				//verb値
				string verbString = "open";
				//commandString
				string commandValueString = commandString;
				//実行ファイルパス
				string executablePath = Application.ExecutablePath;

				//拡張子登録
				RegistryKey productKey = Registry.CurrentUser.CreateSubKey(mySoftWareClassValue + "\\" + extension);
				// The extension key's default value names the product key, which links the
				// extension to the class written next.
				productKey.SetValue("", product);
				productKey.Close();

				//拡張子名設定
				RegistryKey classKey = Registry.CurrentUser.CreateSubKey(mySoftWareClassValue + "\\" + product);

				//説明
				classKey.SetValue("", descriptionString);

				//アイコン
				RegistryKey iconKey;
				// DefaultIcon is written only for a non-negative index, as executable path comma
				// index. The -1 from the short overload leaves it unset.
				if (iconIndex >= 0)
				{
					iconKey = classKey.CreateSubKey("DefaultIcon");
					iconKey.SetValue("", executablePath + "," + iconIndex.ToString());
					iconKey.Close();
				}

				//拡張子(文字列)
				RegistryKey commandKey = classKey.CreateSubKey("shell\\" + verbString);
				// The shell\open default value is the menu label from commandString. Its command
				// subkey holds the quoted executable followed by a quoted %1, so paths with spaces
				// reach the program as one argument.
				commandKey.SetValue("", commandValueString);
				commandKey.Close();
				commandKey = classKey.CreateSubKey("shell\\" + verbString + "\\command");
				commandKey.SetValue("", commandValue);
				commandKey.Close();
				classKey.Close();
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}
		/// <summary>
		/// アプリケーションの拡張子を登録解除する
		/// </summary>
		/// <param name="extension">拡張子</param>
		/// <param name="product">拡張子の対象のキー名</param>
		/// <returns></returns>
		public static bool UnregisterApplicationExtension(string extension, string product)
		{
			// DeleteSubKeyTree throws when a key is missing. Because the product key is deleted
			// first, a missing product key leaves the extension key in place and returns false.
			bool result = true;
			try
			{
				string mySoftWareClassValue = @"Software\Classes";
				string applicationName = Application.ProductName;
				//対応プログラム
				Registry.CurrentUser.DeleteSubKeyTree(mySoftWareClassValue + "\\" + product);
				//拡張子
				Registry.CurrentUser.DeleteSubKeyTree(mySoftWareClassValue + "\\" + extension);
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// エクスプローラでファイルを開く/選択する
		/// </summary>
		/// <param name="filePath"></param>
		public static bool OpenByExplorer(string filePath)
		{
			if (File.Exists(filePath))
			{
				// /select opens the containing folder with the file highlighted; forward slashes
				// are turned into backslashes first. A directory gives false, because File.Exists
				// is false for directories.
				Process.Start("explorer", "/e,/select,\"" + filePath.Replace("/", "\\") + "\"");
				return true;
			}
			return false;
		}

		/// <summary>
		/// ファイルバージョンを取得する
		/// </summary>
		public static string GetMyFileVersionString()
		{
			FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
			StringBuilder buf = new StringBuilder();
			string majorStr = info.FileMajorPart.ToString();
			string minorStr = info.FileMinorPart.ToString();

			buf.Append("Ver.");
			buf.Append(majorStr);
			buf.Append(".");
			if (info.FileMinorPart < 10)
			{
				buf.Append("0");
			}
			buf.Append(minorStr);

			if (info.FilePrivatePart < 100)
			{
				buf.Append(" Beta " + info.FilePrivatePart.ToString());
			}
			return buf.ToString();
		}

		/// <summary>
		/// ファイルバージョン情報を取得する
		/// </summary>
		/// <returns></returns>
		private static FileVersionInfo GetFileVersionInfo()
		{
			return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
		}
		/// <summary>
		/// 製品名を取得
		/// </summary>
		/// <returns></returns>
		public static string GetMyProductString()
		{
			return GetFileVersionInfo().ProductName;
		}
		/// <summary>
		/// コピーライトを取得
		/// </summary>
		/// <returns></returns>
		public static string GetMyCopyrightString()
		{
			return GetFileVersionInfo().LegalCopyright;
		}
		/// <summary>
		/// 会社名を取得
		/// </summary>
		/// <returns></returns>
		public static string GetMyCompanyNameString()
		{
			return GetFileVersionInfo().CompanyName;
		}
		/// <summary>
		/// 製品＋バージョン情報を取得する
		/// </summary>
		/// <returns></returns>
		public static string GetMyFileVersionWithProductString()
		{
			//この実行ファイルのバージョン情報を取得する
			return GetMyProductString() + " " + GetMyFileVersionString();
		}

		/// <summary>
		/// ビルドされたCLRバージョン取得
		/// </summary>
		/// <returns></returns>
		public static string GetClrVersionBuilt()
		{
			return Assembly.GetExecutingAssembly().ImageRuntimeVersion;
		}
		/// <summary>
		/// 実行されたCLRバージョン取得
		/// </summary>
		/// <returns></returns>
		public static string GetClrVersionRuntime()
		{
			return RuntimeEnvironment.GetSystemVersion();
		}
		/// <summary>
		/// CLR実行環境判定
		/// 基本的に、世代が同じか新しい環境で実行される必要がある。
		/// ビルド3,動作45,はOK　の判定　345,345,NG　の判定
		/// </summary>
		/// <returns></returns>
		public static bool JudgeClrEnvironment()
		{
			// Both strings look like v4.0.30319; trimming 'v' and splitting on '.' gives three
			// parts. Any other part count skips the check and returns true.
			string builtClr = GetClrVersionBuilt().Trim(new char[] { 'v' });
			string runtimeClr = GetClrVersionRuntime().Trim(new char[] { 'v' });
			string[] builtClrs = builtClr.Split(new char[] { '.' });
			string[] runtimeClrs = runtimeClr.Split(new char[] { '.' });

			//フォーマット不正なら不明とみなす
			if (builtClrs.Length == 3 && runtimeClrs.Length == 3)
			{
				int[] builtClre = new int[builtClrs.Length];
				int[] runtimeClre = new int[runtimeClrs.Length];

				for (int i = 0; i < builtClrs.Length; ++i)
				{
					// int.Parse throws on a non-numeric part.
					builtClre[i] = int.Parse(builtClrs[i]);
					runtimeClre[i] = int.Parse(runtimeClrs[i]);
				}
				//ビルドしたクラスインタフェースが動作環境より新しかったらチェックNG
				for (int i = 0; i < builtClrs.Length; ++i)
				{
					// The parts are compared in order as one version: the first part that differs
					// decides, and a built part larger than the runtime's gives false. Example: built
					// 4.0.30319 on runtime 2.0.50727 fails at the first part, while built 2.0.50727
					// on runtime 4.0.30319 passes.
					if (builtClre[i] > runtimeClre[i])
					{
						return false;
					}
					if (builtClre[i] < runtimeClre[i])
					{
						break;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// ブラウザで指定したurlを開く
		/// </summary>
		/// <param name="url"></param>
		public static void OpenByDefaultBrowser(string url)
		{
			// When no browser executable is found, nothing happens. Inner quotes in the URL become
			// %22 and the URL is wrapped in quotes, so it reaches the browser as one argument. A
			// null url starts the browser with no argument.
			string defaultBrowserExePath = GetDefaultBrowserExePath();
			if (File.Exists(defaultBrowserExePath) == true)
			{
				//引数として1つのURLのみ渡す
				string argument = (url == null) ? null : "\"" + url.Replace("\"", "%22") + "\"";
				Process.Start(defaultBrowserExePath, argument);
			}
			return;
		}
		/// <summary>
		/// 標準ブラウザのパスを取得する
		/// </summary>
		/// <returns></returns>
		public static string GetDefaultBrowserExePath()
		{
			return _GetDefaultExePath(@"http\shell\open\command");
		}

		/// <summary>
		/// 既定のアプリケーションのパスを取得
		/// </summary>
		/// <param name="keyPath"></param>
		/// <returns></returns>
		private static string _GetDefaultExePath(string keyPath)
		{
			string path = "";

			//ユーザーが変更し有効になっているブラウザ
			RegistryKey regKey = null;
			try
			{
				// The per-user class key is tried first. When OpenSubKey returns null or throws,
				// the machine-wide HKEY_CLASSES_ROOT key is used, and an empty string is returned
				// if neither key exists.
				regKey = Registry.CurrentUser.OpenSubKey(@"Software\Classes\" + keyPath);
			}
			catch (Exception)
			{
			}
			//レジストリ等の不正により存在しない場合のブラウザ
			if (regKey == null)
			{
				regKey = Registry.ClassesRoot.OpenSubKey(keyPath);
			}

			if (regKey != null)
			{
				path = GetDefaultExePathSub(regKey, keyPath);
				regKey.Close();
			}
			return path;
		}

		/// <summary>
		/// 既定のアプリケーションのパスを取得するサブ
		/// </summary>
		/// <param name="rKey"></param>
		/// <returns></returns>
		private static string GetDefaultExePathSub(RegistryKey rKey, string keyPath)
		{
			string path = "";

			//既定(デフォルト)値を取得
			string str = (string)rKey.GetValue(String.Empty);
			// Only a string default value is parsed. A quoted command yields the text between its
			// first two quotes. An unquoted one such as C:\b\b.exe %1 yields everything before the
			// first space, and a quote with no closing quote yields an empty string.
			if (str == null)
			{
				return path;
			}
			//文字列の前後にあるスペースを削除しておく
			str = str.Trim();
			//文字数が０なら空
			if (str.Length == 0)
			{
			}
			else if (str[0] == '"')
			{ //'"'で始まっているか調べる
				int idx = str.IndexOf('"', 1);
				if (idx != -1)
				{ //2番目の"を検索する
					path = str.Substring(1, idx - 1); //ファイルのパス
				}
			}
			else
			{ //'"'で始まらない時
				//スペースを探す
				int idx = str.IndexOf(' ');
				if (idx != -1)
				{ //スペースがあれば、それまでをパスとする
					path = str.Substring(0, idx);
				}
				else
				{ //スペースなければ、すべてとする
					path = str;
				}
			}

			return path;
		}
	}
}
