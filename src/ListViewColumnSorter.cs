using System.Collections;
using System.Windows.Forms;

namespace _350Client
{
    /// <summary>
    /// The remote-files list's sorter: rows in the order of the text of column SortColumn, case
    /// ignored; SortOrder.None leaves them as they were added.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        public int SortColumn = 0;
        public SortOrder Order = SortOrder.None;
        private CaseInsensitiveComparer m_comparer = new CaseInsensitiveComparer();

        public int Compare(object x, object y)
        {
            int res = m_comparer.Compare(((ListViewItem)x).SubItems[SortColumn].Text, ((ListViewItem)y).SubItems[SortColumn].Text);
            if (Order == SortOrder.Ascending)
            {
                return res;
            }
            if (Order == SortOrder.Descending)
            {
                return -res;
            }
            return 0;
        }
    }
}
