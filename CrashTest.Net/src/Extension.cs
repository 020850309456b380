/*
 * Adds ListView helpers that hide items and later restore them sorted, and one that shows the item
 * count in the first column header. It also adds a null-argument check for any object. Hidden
 * items wait in one static list shared by every ListView.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CrashTest.Net
{
  internal static class Extension
  {
    private static List<System.Windows.Forms.ListViewItem> list = new List<System.Windows.Forms.ListViewItem>();

    public static void Hide(this System.Windows.Forms.ListViewItem item)
    {
        item.Remove();
        list.Add(item);
    }

    /// <summary>
    /// Restores the hidden items together with the visible ones, sorted by Text, then empties the
    /// stash.
    /// </summary>
    public static void ShowAllHiddenItems(this System.Windows.Forms.ListView listView)
    {
        foreach (var item in listView.Items)
        {
            list.Add((System.Windows.Forms.ListViewItem)item);
        }

        listView.Items.Clear();

        list.Sort((System.Windows.Forms.ListViewItem l1, System.Windows.Forms.ListViewItem l2) =>
            {
                return l1.Text.CompareTo(l2.Text);
            });

        listView.Items.AddRange(list.ToArray());

        list.Clear();
    }

    public static void UpdateColumn(this System.Windows.Forms.ListView listView)
    {
        // Keeping the original header text in Tag makes repeated calls give Methods (12) rather
        // than appending one count after another.
        if (listView.Columns[0].Tag == null)
        {
            listView.Columns[0].Tag = listView.Columns[0].Text;
        }
        
        listView.Columns[0].Text = listView.Columns[0].Tag.ToString() + " (" + listView.Items.Count + ")";
    }

    public static void CheckParameter(this object o, string parameterName)
    {
        if (o == null)
        {
            throw new ArgumentNullException(parameterName);
        }
    }
  }
}
