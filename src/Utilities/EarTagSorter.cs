/*
 * Three IComparer implementations order ear tag strings by the integer at the end of each tag,
 * ignoring everything before it. They differ only in how that number is cut out. A tail that is
 * not an integer makes int.Parse throw during the sort.
 */
using System;
using System.Collections.Generic;

namespace Utilities
{
    public class GBEarTagSorter: System.Collections.IComparer 
    {
        int System.Collections.IComparer.Compare(Object x, Object y) 
        {

            string MyStart = x.ToString().Trim();
            int MyST = 0;
            // Uses the last five characters: "UK 123456 700012" gives "00012", which is 12.
            MyST = int.Parse(MyStart.Substring(MyStart.Length - 5));

            string MyEnd = y.ToString().Trim();
            int MyET = int.Parse(MyEnd.Substring(MyEnd.Length - 5));

            return (MyST.CompareTo(MyET));
        }
    }

    public class NZEarTagSorter: System.Collections.IComparer 
    {
        int System.Collections.IComparer.Compare(Object x, Object y) 
        {
            char[] splitChar = {'-'};

            string MyStart = x.ToString().Trim();
            string[] splitString = MyStart.Split(splitChar);
            // Uses the part after the final hyphen: "ABC-123-45" gives 45. A tag with no hyphen is
            // parsed whole.
            int MyST = int.Parse(splitString[splitString.Length-1]);

            string MyEnd = y.ToString().Trim();

            splitString = MyEnd.Split(splitChar);
            int MyET = int.Parse(splitString[splitString.Length-1]);

            return (MyST.CompareTo(MyET));
        }
    }

    public class NIEarTagSorter : System.Collections.IComparer
    {
        int System.Collections.IComparer.Compare(Object x, Object y)
        {

            string MyStart = x.ToString().Trim();
            int MyST = 0;
            // Uses the last six characters with spaces removed: a tail of "12 345" gives 12345.
            MyST = int.Parse(MyStart.Substring(MyStart.Length - 6).Replace(" ", ""));

            string MyEnd = y.ToString().Trim();
            int MyET = int.Parse(MyEnd.Substring(MyEnd.Length - 6).Replace(" ", ""));

            return (MyST.CompareTo(MyET));
        }
    }

}
