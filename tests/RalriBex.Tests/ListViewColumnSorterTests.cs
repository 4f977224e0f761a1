/*
 * Checks that ListViewColumnSorter orders column text by the numeric value of its digit runs, puts
 * null text first and follows the sort order it is given. The Compare helper builds a sorter on
 * column 0 and compares two items made from the strings.
 */
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Norrotec.RalriBex.Tests
{
    public class ListViewColumnSorterTests
    {
        private static int Compare(string x, string y, SortOrder order = SortOrder.Ascending)
        {
            // Column 0 is the item's own text, so each string given here is the compared text.
            return new ListViewColumnSorter(0, order).Compare(new ListViewItem(x), new ListViewItem(y));
        }

        [Fact]
        public void NumericRunsCompareByValue()
        {
            // Plain ordinal order would put "COM10" first, since '1' sorts before '2'; comparing
            // runs by value gives 2 < 10.
            Assert.True(Compare("COM2", "COM10") < 0);
            Assert.True(Compare("COM10", "COM9") > 0);
            Assert.True(Compare("COMA", "COMB") < 0);
            Assert.Equal(0, Compare("COM3", "COM3"));
            // Equal runs ("007" is 7): the shorter string sorts first.
            Assert.True(Compare("COM007", "COM7") > 0);
            // Runs too long for an int, such as serial numbers.
            Assert.True(Compare("SN99999999999", "SN100000000000") < 0);
        }

        [Fact]
        public void NullTextSortsFirst()
        {
            // A list item never hands out null text, so the comparison is called directly.
            MethodInfo numericCompare = typeof(ListViewColumnSorter).GetMethod("NumericCompare", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.True((int)numericCompare.Invoke(null, new object[] { null, "COM1" }) < 0);
            Assert.True((int)numericCompare.Invoke(null, new object[] { "COM1", null }) > 0);
            Assert.Equal(0, (int)numericCompare.Invoke(null, new object[] { null, null }));
        }

        [Fact]
        public void NoneLeavesTheOrderAndDescendingReverses()
        {
            // With None the sorter calls the pair equal, even where ascending order would not.
            Assert.Equal(0, Compare("COM2", "COM10", SortOrder.None));
            // Descending flips the ascending result, so "COM2" now sorts after "COM10".
            Assert.True(Compare("COM2", "COM10", SortOrder.Descending) > 0);
        }
    }
}
