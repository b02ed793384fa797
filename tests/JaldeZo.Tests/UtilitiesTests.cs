/*
 * Checks by their results a CSV parser fed one line at a time and three ear-tag comparers. The
 * parser must keep commas inside quotes and join a quoted field that runs over two lines. Each
 * comparer must order tags by a serial part taken from the end of the tag. A tag that does not end
 * in digits must make the sort fail.
 */
using System;
using System.Collections;
using System.Linq;
using UICommon;
using Utilities;
using Xunit;

namespace JaldeZo.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void CsvParserKeepsQuotedCommasAndNewLines()
        {
            CsvParser parser = new CsvParser();
            // The third field opens a quote that only closes on the next line, so these two calls
            // are expected to give one row, with that field joined by "\n".
            parser.ScanNextLine("UK123,\"Daisy, the cow\",\"first line");
            parser.ScanNextLine("second line\",42");
            // The empty field between the two commas must be kept as "", not dropped.
            parser.ScanNextLine("a,,b");

            string[][] rows = parser.Entries.Select(r => r.ToArray()).ToArray();
            Assert.Equal(2, rows.Length);
            Assert.Equal(new[] { "UK123", "Daisy, the cow", "first line\nsecond line", "42" }, rows[0]);
            Assert.Equal(new[] { "a", "", "b" }, rows[1]);
        }

        [Fact]
        public void EarTagSortersOrderByTheirOwnSerialPart()
        {
            // GB: the last five digits; NI: the last six characters, spaces left out; NZ: the part after the last dash.
            ArrayList gb = new ArrayList { "UK 123456 700031", "UK 999999 100022", "UK 000001 300010" };
            // Worked order: the last five digits 00031, 00022 and 00010 give 300010, then 100022,
            // then 700031, whatever the herd number.
            gb.Sort(new GBEarTagSorter());
            Assert.Equal(new object[] { "UK 000001 300010", "UK 999999 100022", "UK 123456 700031" }, gb.ToArray());

            ArrayList ni = new ArrayList { "UK9 12345 6 0020", "UK9 99999 1 0003" };
            // The last six characters "1 0003" and "6 0020" become 10003 and 60020 once the spaces
            // go, so the 99999 tag comes first.
            ni.Sort(new NIEarTagSorter());
            Assert.Equal(new object[] { "UK9 99999 1 0003", "UK9 12345 6 0020" }, ni.ToArray());

            ArrayList nz = new ArrayList { "AB-12-300", "ZZ-1-45", "CD-7-1000" };
            // Ordering 45, 300, 1000 proves the serials are compared as numbers; as text, "1000"
            // would sort before "300".
            nz.Sort(new NZEarTagSorter());
            Assert.Equal(new object[] { "ZZ-1-45", "AB-12-300", "CD-7-1000" }, nz.ToArray());
        }

        [Fact]
        public void EarTagSorterRejectsATagWithoutDigitsAtItsEnd()
        {
            ArrayList gb = new ArrayList { "UK 123456 7000A", "UK 999999 10002" };
            // ArrayList.Sort wraps an exception thrown by the comparer in
            // InvalidOperationException, so that is the type checked for.
            Assert.ThrowsAny<InvalidOperationException>(() => gb.Sort(new GBEarTagSorter()));
        }
    }
}
