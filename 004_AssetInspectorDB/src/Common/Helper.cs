using System.Collections.Generic;

namespace AssetInspector.Common
{
    public static class Helper
    {
        /// <summary>
        /// Display form of a tag id: its last n groups of 4 characters, separated by spaces.
        /// "E28011606000020912345678" with n = 2 gives "1234 5678". A tag of 4 * n characters or
        /// fewer is shown whole, grouped by 4 from the right ("ABCDEF" gives "AB CDEF"). A null or
        /// empty tag, or n of 0 or less, gives the tag back unchanged.
        /// </summary>
        public static string FormatTag4D(string tagId, int n)
        {
            if (string.IsNullOrEmpty(tagId) || n <= 0)
                return tagId;

            string tail = tagId.Length > 4 * n ? tagId.Substring(tagId.Length - 4 * n) : tagId;

            List<string> groups = new List<string>();
            int end = tail.Length;
            while (end > 0)
            {
                int start = end >= 4 ? end - 4 : 0;
                groups.Insert(0, tail.Substring(start, end - start));
                end = start;
            }
            return string.Join(" ", groups);
        }
    }
}
