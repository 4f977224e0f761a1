/*
 * Orders ListView rows by the text of one subitem column, comparing digit runs as numbers. Compare
 * passes both subitem texts to NumericCompare, then keeps, negates or zeroes the result according
 * to Order.
 */
using System;
using System.Collections;
using System.Numerics;
using System.Windows.Forms;

namespace Norrotec.RalriBex
{
	public class ListViewColumnSorter : IComparer
	{
		/// <summary>
		/// With the default SortOrder.None, Compare returns 0 for every pair until Order is set.
		/// </summary>
		public ListViewColumnSorter() : this(0, SortOrder.None) { }
		public ListViewColumnSorter(int column, SortOrder order)
		{
			Column = column;
			Order = order;
		}

		/// <summary>
		/// Gets or sets the column that is sorted.
		/// </summary>
		public int Column { get; set; }

		/// <summary>
		/// Gets or sets the order of the sort (ascending, descending).
		/// </summary>
		public SortOrder Order { get; set; }

		/// <summary>
		/// Sorts two ListViewItems.
		/// </summary>
		/// <param name="x">The first ListViewItem to compare.</param>
		/// <param name="y">The second ListViewItem to compare.</param>
		/// <returns>One of -1, 0, or 1 indicating the order of sorting</returns>
		public int Compare(object x, object y)
		{
			ListViewItem objectOne = (ListViewItem)x;
			ListViewItem objectTwo = (ListViewItem)y;

			int compareResult = NumericCompare(objectOne.SubItems[Column].Text, objectTwo.SubItems[Column].Text);

			if (Order == SortOrder.Ascending)
			{
				return compareResult;
			}
			else if (Order == SortOrder.Descending)
			{
				return -compareResult;
			}
			else
			{
				return 0;
			}
		}
		private static int NumericCompare(string string1, string string2)
		{
			// A null string sorts before any non-null one, and two nulls are equal.
			if (string1 == null && string2 == null)
			{
				return 0;
			}
			if (string1 == null)
			{
				return -1;
			}
			if (string2 == null)
			{
				return 1;
			}

			int index1 = 0, index2 = 0;
			int length1 = string1.Length, length2 = string2.Length;
			while (index1 < length1 && index2 < length2)
			{
				char c1 = string1[index1];
				char c2 = string2[index2];
				int span1 = 0;
				// Each pass takes one run from each string, gathering characters while their digit
				// status matches the run's first character, so "ab12" gives "ab" then "12".
				char[] chars1 = new char[length1];
				char[] chars2 = new char[length2];
				do
				{
					chars1[span1++] = c1;
					index1++;
					if (index1 >= length1)
					{
						break;
					}
					c1 = string1[index1];
				} while (char.IsDigit(c1) == char.IsDigit(chars1[0]));
				int span2 = 0;
				do
				{
					chars2[span2++] = c2;
					index2++;
					if (index2 >= length2)
					{
						break;
					}
					c2 = string2[index2];
				} while (char.IsDigit(c2) == char.IsDigit(chars2[0]));
				string str1 = new string(chars1);
				string str2 = new string(chars2);
				int result;
				if (char.IsDigit(chars1[0]) && char.IsDigit(chars2[0]))
				{
					// Two runs that both start with a digit compare by numeric value, using
					// BigInteger so long digit runs cannot overflow.
					BigInteger int1 = BigInteger.Parse(str1);
					BigInteger int2 = BigInteger.Parse(str2);
					result = int1.CompareTo(int2);
				}
				else
				{
					result = str1.CompareTo(str2);
				}
				if (result != 0)
				{
					return result;
				}
			}
			// If every compared run matched, the shorter string sorts first, and the result is the
			// length difference rather than -1, 0 or 1.
			return length1 - length2;
		}
	}
}
