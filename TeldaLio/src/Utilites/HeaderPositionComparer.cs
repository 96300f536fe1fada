/*
 * Orders column headers by ascending Position, with -1 placed after every other position and equal
 * positions counted as equal; positions 2, -1 and 0 sort to 0, 2, -1.
 */
using System.Collections.Generic;

namespace TeldaLio.Utilites
{
    public class HeaderPositionComparer : IComparer<TableHeaderDescription>
    {
        public int Compare(TableHeaderDescription a, TableHeaderDescription b)
        {
            if (a.Position == b.Position)
            {
                return 0;
            }
            else
                if (((b.Position == -1) && (a.Position != -1)) ||
                    ((b.Position != -1) && (a.Position != -1) && (a.Position < b.Position)))
                return -1;
            return 1;
        }
    }
}
