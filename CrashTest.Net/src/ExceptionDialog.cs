/*
 * Lists the system exception types known to ExceptionManagement, each with a check box seeded from
 * its stored flag. Toggling a box writes the new flag back for the type kept in that item's Tag.
 * The filter button hides the checked items while it is pressed and shows them again when it is
 * released.
 */
using System;
using System.Windows.Forms;

namespace CrashTest.Net
{
	internal partial class ExceptionDialog : WeifenLuo.WinFormsUI.Docking.DockContent
	{
		public ExceptionDialog()
		{
			InitializeComponent();

            lv_exceptions.Items.Clear();
            foreach (var item in ExceptionManagement.Instance.GetListOfSystemException())
            {
                var lvi = new ListViewItem(item.Key.FullName);
                lvi.Tag = item.Key;
                lvi.Checked = item.Value;
                lv_exceptions.Items.Add(lvi);
            }
            lv_exceptions.UpdateColumn();
        }

        void ExceptionDialog_Resize(object sender, EventArgs e)
        {
            // Keeps the single column as wide as the dialog, less a fixed margin.
            lv_exceptions.Columns[0].Width = this.Size.Width - 22;
        }

        void lv_exceptions_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Tag holds the Type itself, so no name has to be parsed back into a type.
            ExceptionManagement.Instance.SetExceptionValue(e.Item.Tag as Type, e.Item.Checked);
        }

        void btn_exceptionFilter_Click(object sender, EventArgs e)
        {
            if (btn_exceptionFilter.Checked)
            {
                // Hide removes the item, so the loop runs over a copy (Mono's collection skips
                // the item after each removed one).
                foreach (ListViewItem lvi in new System.Collections.ArrayList(lv_exceptions.Items))
                    if (lvi.Checked)
                        lvi.Hide();
            }
            else
                lv_exceptions.ShowAllHiddenItems();
            lv_exceptions.UpdateColumn();
        }
    }
}
