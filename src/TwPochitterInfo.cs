/*
 * One account's saved access token and secret, kept in <screen name>.pfi in the current folder.
 */
using System;
using System.IO;

namespace TORVETRO.Pochitter
{
	public class TwPochitterInfo
	{
		private const string ConstExtension = ".pfi";

		/// <summary>
		/// アクセストークン
		/// </summary>
		public string Token1 = "";
		/// <summary>
		/// アクセストークンシークレット
		/// </summary>
		public string Token2 = "";

		/// <summary>
		/// 保存済みのユーザー名一覧。ない時はnull
		/// </summary>
		public static string[] CheckUsersInfo()
		{
			string[] files = Directory.GetFiles(".", "*" + ConstExtension);
			if (files.Length == 0)
			{
				return null;
			}
			for (int i = 0; i < files.Length; i++)
			{
				files[i] = Path.GetFileNameWithoutExtension(files[i]);
			}
			Array.Sort(files);
			return files;
		}

		/// <summary>
		/// ユーザー情報ファイルを保存する
		/// </summary>
		public static void SaveUserInfoFile(string screenName, string token, string tokenSecret)
		{
			File.WriteAllLines(screenName + ConstExtension, new string[] { token, tokenSecret });
		}

		/// <summary>
		/// ユーザー情報ファイルを読む。ないか読めない時はnull
		/// </summary>
		public static TwPochitterInfo LoadUserInfoFile(string screenName)
		{
			try
			{
				string[] lines = File.ReadAllLines(screenName + ConstExtension);
				if (lines.Length < 2)
				{
					return null;
				}
				TwPochitterInfo info = new TwPochitterInfo();
				info.Token1 = lines[0];
				info.Token2 = lines[1];
				return info;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
