/*
 * Orders ListView rows by the text of one column, converting it according to a comparison mode.
 * Mode is used unless ColumnModes has an entry for the current column, in which case that entry
 * wins and is written back into Mode. The sort direction is applied last: Descending negates the
 * result and None makes every pair equal. Assigning the same column again flips Ascending and
 * Descending, so repeated clicks on one header toggle the order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace TORVETRO.Pochitter
{
    public class ListViewItemSorter : IComparer
    {
        public enum EnumComparerMode
        {
            String,
            Integer,
            Integer64,
            Float,
            DateTime
        }

        private int column;
        private SortOrder order;
        private EnumComparerMode mode;
        private EnumComparerMode[] sortModes;

        /// <summary>
        /// ソートする列番号。
        /// </summary>
        public int Column
        {
            get
            {
                return this.column;
            }
            set
            {
                //方向切替
                if (this.column == value)
                {
                    // A None order is left unchanged by a repeated column.
                    if (this.order == SortOrder.Ascending)
                    {
                        this.order = SortOrder.Descending;
                    }
                    else if (this.order == SortOrder.Descending)
                    {
                        this.order = SortOrder.Ascending;
                    }
                }
                this.column = value;
            }
        }

        /// <summary>
        /// 並び替えの順序 （昇順が既定値）
        /// </summary>
        public SortOrder Order
        {
            set { order = value; }
            get { return order; }
        }

        public EnumComparerMode Mode
        {
            set { mode = value; }
            get { return mode; }
        }

        public EnumComparerMode[] ColumnModes
        {
            set { sortModes = value; }
        }

        /// <summary>
        /// ListViewItemSorter を初期化します。
        /// </summary>
        /// <param name="column">並び替える列</param>
        /// <param name="ord">並び替えの順番</param>
        /// <param name="cmod">比較の方法</param>
        public ListViewItemSorter(int column, SortOrder ord, EnumComparerMode cmod)
        {
            // 列情報を初期化します。
            this.column = column;
            // 並び替えの順番を保存します。
            this.order = ord;
            this.mode = cmod;
        }

        public ListViewItemSorter()
        {
            // 列情報を初期化します。
            this.column = 0;
            // 並び替えの順番を保存します。
            this.order = SortOrder.Ascending;
            this.mode = EnumComparerMode.String;
        }

        /// <summary>
        /// Parses both values as floats and returns the sign of their difference. If either value
        /// fails to parse, both are compared as text with the current culture.
        /// </summary>
        int FloatCompare(string str_a, string str_b)
        {
            float fa;
            float fb;
            if (float.TryParse(str_a, out fa) && float.TryParse(str_b, out fb))
            {
                float cmp = fa - fb;
                if (cmp == 0) return 0;
                else if (cmp > 0) return 1;
                else return -1;
            }
            return string.Compare(str_a, str_b);
        }

        /// <summary>
        /// 指定したオブジェクトを比較し、どちらが並び替えの最初にくるかを決定します。
        /// </summary>
        /// <param name="a">比較する最初のオブジェクト</param>
        /// <param name="b">比較する 2 番目のオブジェクト。</param>
        /// <returns>x が y よりも小さい場合は負、x と y が等しい場合は 0、y が x よりも大きい場合は正の値</returns>
        public int Compare(object a, object b)
        {
            // The same reference, including two nulls, compares equal without a cast.
            if (a == b) return 0;

            // 比較対象を ListViewItem にキャストします。
            ListViewItem itemA = (ListViewItem)a;
            ListViewItem itemB = (ListViewItem)b;

            string valA = "";
            string valB = "";
            // A row with fewer sub-items than the column number compares as an empty string.
            if (itemA.SubItems.Count > column) valA = itemA.SubItems[column].Text;
            if (itemB.SubItems.Count > column) valB = itemB.SubItems[column].Text;

            int result = 0;
            // This writes into the mode field itself, so after a sort Mode reports the mode of the
            // last column used.
            if (sortModes != null && sortModes.Length > column) mode = sortModes[column];
            switch (this.mode)
            {
                case EnumComparerMode.String:
                    result = string.Compare(valA, valB);
                    break;
                case EnumComparerMode.Integer:
                    int ia;
                    // Thousands separators are stripped, so "1,200" parses as 1200 and sorts after
                    // "950". Text that does not parse becomes MaxValue and goes last in ascending
                    // order.
                    if (!int.TryParse(valA.Replace(",", ""), out ia)) ia = int.MaxValue;
                    int ib;
                    if (!int.TryParse(valB.Replace(",", ""), out ib)) ib = int.MaxValue;
                    result = ia.CompareTo(ib);
                    break;
                case EnumComparerMode.Integer64:
                    long la;
                    if (!long.TryParse(valA.Replace(",", ""), out la)) la = long.MaxValue;
                    long lb;
                    if (!long.TryParse(valB.Replace(",", ""), out lb)) lb = long.MaxValue;
                    // 64-bit values are compared explicitly rather than subtracted, so the sign of
                    // the result is always correct.
                    if (la == lb) result = 0;
                    else if (la > lb) result = 1;
                    else result = -1;
                    break;
                case EnumComparerMode.Float:
                    result = FloatCompare(valA, valB);
                    break;
                case EnumComparerMode.DateTime:
                    DateTime da;
                    // Dates that fail to parse become DateTime.MaxValue and sort after every real
                    // date in ascending order.
                    if (!DateTime.TryParse(valA, out da)) da = DateTime.MaxValue;
                    DateTime db;
                    if (!DateTime.TryParse(valB, out db)) db = DateTime.MaxValue;
                    result = DateTime.Compare(da, db);
                    break;
            }

            if (order == SortOrder.Descending)
            {
                // With Descending, the example above becomes -1, so 1200 comes before 950.
                result = -result;
            }
            else if (order == SortOrder.None)
            {
                result = 0;
            }

            return result;
        }
    }
}
