/*
 * Shows the equivalence classes held in the shared Test data and edits their values. Picking a
 * class in the upper list fills the lower list with that class's values. The add and delete
 * buttons change the selected class, save every class, then refill the lower list by calling the
 * selection handler directly. Classes are matched to list entries by comparing the entry text with
 * each class type's full name.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Reflection;

namespace CrashTest.Net
{
	internal partial class EquivalenceDialog : WeifenLuo.WinFormsUI.Docking.DockContent
	{
        /// <summary>
        /// Shared Test singleton. Every handler here reads and changes its Data.EquivalenceClasses
        /// in place.
        /// </summary>
        private Test test = Test.Instance;
		
		public EquivalenceDialog()
		{
			InitializeComponent();
            foreach (var ec in test.Data.EquivalenceClasses)
                lv_class.Items.Add(ec.Type == null ? "Default" : ec.Type.ToString());
		}

        void lv_class_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cleared also when no class is selected, so no value of another class stays listed.
            lv_classvalues.Items.Clear();
            if (lv_class.SelectedItems.Count > 0)
            {
                // The lookup compares the list text with Type.FullName, so the text added in the
                // constructor must equal the type's full name; the "Default" class has no type.
                var equivalenceClass = test.Data.EquivalenceClasses.Find(equi => equi.Type?.FullName == lv_class.SelectedItems[0].Text);
                if (equivalenceClass != null)
                {
                    foreach (var value in equivalenceClass.Values)
                    {
                        var lvi = new ListViewItem(value.ToString());
                        // Values whose text is "null" or "new" are shown in blue, set apart from
                        // the ordinary values.
                        if (lvi.Text == "null" || lvi.Text == "new")
                            lvi.ForeColor = Color.Blue;
                        lv_classvalues.Items.Add(lvi);
                    }
                }
            }
        }

		void btn_additem_Click(object sender, EventArgs e)
		{
			if(lv_class.SelectedItems.Count == 0)
            {
                ShowMessageBox("NoEquiClassSelected");
                return;
			}

			// The listed name is resolved with Type.GetType, which finds a name that is not
			// assembly-qualified only in this assembly or the core library. When the name does not
			// resolve, the click ends without a message.
			Type type = Type.GetType(lv_class.SelectedItems[0].Text);
            if (type == null)
                return;
			// The input form is closed over the class type at run time, so its Value and IsNull
			// properties are read by reflection rather than through a typed reference.
			Type generic = typeof(EquiClassInput<>).MakeGenericType(new Type[] { type });
			
			try
			{
                Form input = (Form)Activator.CreateInstance(generic);
				if(input.ShowDialog() == DialogResult.OK)
				{
                    Type inputType = input.GetType();
                    // Value is read before IsNull is checked. When IsNull is true, the value read
                    // here is not stored.
                    var result = inputType.GetProperty("Value").GetValue(input, null);
                    var equivalenceClass = test.Data.EquivalenceClasses.Find(equi => equi.Type?.FullName == lv_class.SelectedItems[0].Text);
                    if (equivalenceClass != null)
                    {
                        // The null option is kept as the class's null flag, not as a value.
                        if ((bool)inputType.GetProperty("IsNull").GetValue(input, null))
                            equivalenceClass.HasNull = true;
                        else
                            equivalenceClass.Values.Add(result);
                        equivalenceClass.Sort();
                    }
                    // All classes are saved even when no class matched the entry, and then the
                    // list is refilled. The handler ignores its sender and event arguments, so
                    // null is passed for both.
                    EquivalenceClass<object>.SaveEquivalenceClasses(test.Data.EquivalenceClasses);
                    lv_class_SelectedIndexChanged(null, null);
				}
			}
			catch(Exception ex)
			{
				// Failures in creating or showing the form, reading its properties or saving are
				// only logged by their message, and the user sees no dialog.
				Logger.Error(ex.Message);
			}
		}

        private static void ShowMessageBox(string keyWord)
        {
            // The text is looked up in the project resources by keyWord, and the box always has
            // the same fixed caption.
            string message = Properties.Resources.ResourceManager.GetString(keyWord);
            MessageBox.Show(message, "CrashTest.Net");
        }

        void btn_profile_Click(object sender, EventArgs e)
        {
            // Saves the current classes before telling the user that profiles are not available.
            EquivalenceClass<object>.SaveEquivalenceClasses(test.Data.EquivalenceClasses);
            ShowMessageBox("ProfilNotImplemented");
        }

		void btn_deleteItem_Click(object sender, EventArgs e)
		{
            if(lv_classvalues.SelectedItems.Count == 0)
            {
                ShowMessageBox("NoTestValueSelected");
                return;
            }

            // A selected value implies a selected class, because the value list is emptied
            // whenever the class selection becomes empty, so SelectedItems[0] exists here.
            var equivalenceClass = test.Data.EquivalenceClasses.Find(equi => equi.Type?.FullName == lv_class.SelectedItems[0].Text);
            if (equivalenceClass != null)
            {
                foreach (ListViewItem lvi in lv_classvalues.SelectedItems)
                {
                    // The value is found by the text it is listed with, so types that do not convert
                    // from a string are removed as well.
                    object result = equivalenceClass.Values.Cast<object>().FirstOrDefault(value => value.ToString() == lvi.Text);
                    // When two values share a text, each selected item removes the first remaining
                    // match, so selecting both removes both.
                    equivalenceClass.Values.Remove(result);
                }
            }
            EquivalenceClass<object>.SaveEquivalenceClasses(test.Data.EquivalenceClasses);
            lv_class_SelectedIndexChanged(null, null);
		}
	}
}
