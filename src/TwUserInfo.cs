/*
 * Holds one account's profile and follow relationship, and inherits the date parsing so the
 * creation date and posts per day come from the same object. The two follow flags combine into one
 * relationship category, the follower counts into a ratio with its display text and color, and the
 * screen name into profile links on several sites. GetCsvHeader and GetCsvLine produce the same
 * columns in the same order, so a header followed by one line per account forms a whole export.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Drawing;

namespace TORVETRO.Pochitter
{
    /// <summary>
    /// Twitter Userの情報を保持するクラス
    /// </summary>
    public class TwUserInfo : DateTimeUtil
    {
        public string screenName = "";
        public string username = "";
        public string Id = "";
        public string Location = "";
        public string Description = "";
        public string ImageUrl = "";
        public string Url = "";
        public string Lang = "";
        public string LatestTweet = "";
        public string LatestTweetCrient = "";
        [System.Xml.Serialization.XmlIgnore]
        public ListViewItem ListViewItem = null;
        public bool Favorite = false;
        /// <summary>
        /// These two flags drive 相互フォロー, UserType and the Followers and Following export columns.
        /// </summary>
        public bool フォローされている = false;
        public bool フォローしている = false;
        public bool Protected = false;
        public bool FollowingFlag = false;
        public bool Verified = false;
        public int NumFollowers = 0;
        public int NumFollwing = 0;
        public int NumEachFollwing = 0;
        public int NumFavorites = 0;
        public int UtcOfs=0;
        public int StatusCount = 0;
        public bool IsLoginUser = false;

        public string ScreenName
        {
            set { screenName = value; }
            get { return screenName; }
        }

        public string Username
        {
            set
            {
                username = value;
                if (!string.IsNullOrEmpty(username))
                {
                    // Line breaks and tabs are removed outright, so a display name cannot split a
                    // row or add a column in the export.
                    username = username.Replace("\n", "").Replace("\r", "").Replace("\t", "");
                }
            }
            get
            {
                return username;
            }
        }

        //相互フォローしているかどうか
        public bool 相互フォロー
        {
            get
            {
                if (フォローされている && フォローしている) return true;
                return false;
            }
        }

        public string FFPercentageString
        {
            get
            {
                double val = FFPercentage;
                // A zero ratio covers both a following count of zero and a follower count of zero,
                // and either case shows N/A.
                if (val == 0) return "N/A";
                return val.ToString("F2");
            }
        }

        /// <summary>
        /// 割合を計算 たくさんフォローされている度が高いほうが高い
        /// </summary>
        /// <returns></returns>
        public double FFPercentage
        {
            get
            {
                if (NumFollwing == 0) return 0;
                // This is followers per following as a percentage, e.g. 150 followers and 100
                // following give 150.0, which is shown as 150.00 in dark blue; 50 and 100 give
                // 50.0 in dark green.
                double percent = ((double)NumFollowers / (double)NumFollwing) * 100.0;
                return percent;
            }
        }

        public Color FFPercentageColor
        {
            get
            {
                double val = FFPercentage;
                if (val == 0) return Color.Black;
                if (val > 100) return Color.DarkBlue;
                return Color.DarkGreen;
            }
        }

        public enum EnumUserType
        {
            FollowingOnly, //フォローしている
            FollowedOnly,  //フォローされている
            EachFollow,    //相互フォロー
            Unknown,       //よくわかんない
            LoginUser,     //ログインユーザ名
        }

        public EnumUserType UserType
        {
            get
            {
                // The checks run in priority order, mutual first and then the one-way flags; the
                // login-user flag counts only when neither follow flag is set.
                if (相互フォロー) return EnumUserType.EachFollow;
                if (フォローされている) return EnumUserType.FollowedOnly;
                if (フォローしている) return EnumUserType.FollowingOnly;
                if (IsLoginUser) return EnumUserType.LoginUser;
                return EnumUserType.Unknown;
            }
        }

        /// <summary>
        /// Each link appends the screen name unchanged to a fixed site prefix; UrlTwitter also
        /// fills the TwitterURL export column.
        /// </summary>
        public string UrlTwitter { get { return "http://twitter.com/" + ScreenName; } }
        public string UrlTwitpic { get { return "http://twitpic.com/photos/" + ScreenName; } }
        public string UrlTwilog { get { return "http://twilog.org/" + ScreenName; } }
        public string UrlFavotter { get { return "http://favotter.net/user/" + ScreenName; } }
        public string UrlFavStar { get { return "http://favstar.fm/users/" + ScreenName; } }

        /// <summary>
        /// CSV形式表示
        /// </summary>
        /// <returns></returns>
        public static string GetCsvHeader(bool tsv)
        {
            string str = ("Status,ScreenName,Name,Followers,Following,FollowersCount,FollowingCount,Tweets,CreateDate,Description,TwitterURL,URL");
            if (tsv)
            {
                // Every comma in the header is a separator, so replacing them all gives the
                // tab-separated header.
                str = str.Replace(",", "\t");
            }
            return str;
        }

        public string GetCsvLine(bool tsv)
        {

            var separator = ",";
            if (tsv)
            {
                separator = "\t";
            }
                

            var sb = new StringBuilder();

            // Fields are appended in the header's twelve-column order, so a change to one must be
            // matched in the other.
            sb.Append(UserType.ToString());
            sb.Append(separator);
            sb.Append("\"" + ScreenName + "\"");
            sb.Append(separator);
            // Text fields are wrapped in double quotes after Normalize; counts, the flags (written
            // as True or False) and the date stay unquoted.
            sb.Append("\"" + Normalize(Username) + "\"");
            sb.Append(separator);
            sb.Append(フォローされている.ToString());
            sb.Append(separator);
            sb.Append(フォローしている.ToString());
            sb.Append(separator);
            sb.Append(NumFollowers.ToString());
            sb.Append(separator);
            sb.Append(NumFollwing.ToString());
            sb.Append(separator);
            sb.Append(StatusCount.ToString());
            sb.Append(separator);
            // If SetDateString was never called, DateString is null and this column stays empty.
            sb.Append(this.DateString);
            sb.Append(separator);
            sb.Append("\"" + Normalize(Description) + "\"");
            sb.Append(separator);
            sb.Append(this.UrlTwitter);
            sb.Append(separator);
            sb.Append(this.Url);

            return sb.ToString();
        }

        /// <summary>
        /// 文字列を整形する
        /// </summary>
        /// <returns></returns>
        private string Normalize(string str)
        {
            // Null or empty text yields an empty field instead of failing in Replace.
            if (string.IsNullOrEmpty(str)) return "";

            // Control characters become visible escape sequences, e.g. a line break becomes
            // backslash-n, which keeps each record on one line. A double quote is doubled so that
            // it stays inside the quoted field.
            str = str.Replace("\r", "\\r")
                .Replace("\n", "\\n")
                .Replace("\t", "\\t")
                .Replace("\"", "\"\"");

            return str;
        }

    }
}
