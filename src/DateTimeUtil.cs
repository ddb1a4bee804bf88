/*
 * Parses whitespace-separated date text into a year, month and day, and stores the account
 * creation date as a yyyy-MM-dd string and as a DateTime. SetDateString must run before
 * GetTweetPerDate, which divides a post count by the days since that stored date.
 * SetDateStringLatestTweet parses the same kind of text but only fills LatestTweetDate and
 * ElapsedDayString, so the creation date is left as it was.
 */
using System;
using System.Web;

namespace TORVETRO.Pochitter
{
    /// <summary>
    /// 日付処理クラス。ツイートレートとか取れる
    /// </summary>
    public class DateTimeUtil
    {
        string retDateSrting = null;
        /// <summary>
        /// The default value has zero ticks, which GetTweetPerDate treats as no date set and
        /// answers with 0.
        /// </summary>
        DateTime dt = new DateTime();

        public string DateString
        {
            get { return retDateSrting; }
            set { retDateSrting = value; }
        }

        /// <summary>
        /// 時間をセットします
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public void SetDateString(string str)
        {
            // Split with no arguments breaks on whitespace, e.g. "Wed Aug 27 13:08:45 +0000 2008"
            // yields month Aug, day 27 and year 2008.
            string[] strs = str.Split();
            int year, month, date;
            Getdate(strs, out year, out month, out date);

            retDateSrting = string.Format("{0:0000}-{1:00}-{2:00}", year, month, date);
            dt = new DateTime(year, month, date);
        }

        public void SetDateStringLatestTweet(string str)
        {
            string[] strs = str.Split();
            int year, month, date;
            Getdate(strs, out year, out month, out date);

            LatestTweetDate = string.Format("{0:0000}-{1:00}-{2:00}", year, month, date);
            try
            {
                // This local variable shadows the field, so the stored creation date is not
                // replaced.
                DateTime dt = new DateTime(year, month, date);
                TimeSpan ts;
                ts = DateTime.Now - dt;
                // N0 adds group separators, e.g. 1234 days becomes "1,234" in the current culture.
                this.ElapsedDayString = ts.Days.ToString("N0");
            }
            catch (Exception ex)
            {}
        }
        private readonly string[] months = 
        { 
            "Jan", 
            "Feb",
            "Mar",
            "Apr",
            "May",
            "Jun",
            "Jul",
            "Aug",
            "Sep",
            "Oct",
            "Nov",
            "Dec",
        };

        /// <summary>
        /// table形式の時間配列から日付を抜く
        /// </summary>
        /// <param name="strs"></param>
        /// <returns></returns>
        private void Getdate(string[] strs, out int year, out int month, out int date)
        {
            year = 0;
            date = 0;
            month = 0;

            bool found = false;
            foreach (string s in strs)
            {
                // The month is counted from 1 by position in the months table; if no token
                // matches, the loop ends with month at 12.
                month = 0;
                foreach (string mon in months)
                {
                    month++;
                    if (s == mon)
                    {
                        found = true;
                        break;
                    }
                }
                if (found) break;
            }

            int val;
            foreach (string s in strs)
            {
                if (int.TryParse(s, out val))
                {
                    // Token length picks the field: four digits set the year and two digits the
                    // day, and later matches overwrite earlier ones. A time token like 13:08:45
                    // fails parsing and is skipped.
                    if (s.Length == 4) year = val;
                    if (s.Length == 2) date = val;
                }
            }
        }
        public string LatestTweetDate = "";
        public string ElapsedDayString = "";

        /// <summary>
        /// １日あたりのツイート量を計算する
        /// </summary>
        /// <param name="tweet">ツイート数</param>
        /// <returns></returns>
        public double GetTweetPerDate(int tweet)
        {
            if (tweet <= 0) return 0;
            try
            {
                if (dt.Ticks == 0) return 0;
                TimeSpan ts = DateTime.Today - dt;
                // This guards against a creation date of today or later; e.g. 730 posts over 365
                // days gives 2.0.
                if (ts.TotalDays <= 0) return 0;
                return tweet / ts.TotalDays;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
    }
}
