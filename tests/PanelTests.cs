/*
 * Drives the equivalence class dialog, its value input dialog and the exception dialog through
 * their event handlers. It then checks what the stored equivalence classes and the exception
 * registry report. Dialogs are opened with the main window's menu handlers and fetched from the
 * window by field name. Steps that touch controls run inside Run, and message boxes or child
 * dialogs are answered inside CloseDialog. The first test edits the stored equivalence file for
 * good, so later reads through GetEquivalenceClasses see those changes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CrashTest.Net;
using Xunit;

namespace CrashTest.Net.Tests
{
    /// <summary>
    /// The equivalence classes panel with its input dialog, and the exception management panel.
    /// </summary>
    public class PanelTests : App
    {
        /// <summary>
        /// Looks up a resource text by key in the current UI culture, so the message assertions
        /// follow whatever language the resources give.
        /// </summary>
        static string Message(string name)
        {
            return CrashTest.Net.Properties.Resources.ResourceManager.GetString(name);
        }

        /// <summary>
        /// Reads the classes back from storage rather than from the dialog and returns the values
        /// of the class whose type is int. Single throws if that class is missing or appears twice.
        /// </summary>
        static int[] StoredInts()
        {
            return EquivalenceClass<object>.GetEquivalenceClasses().Single(c => c.Type == typeof(int)).Values.Cast<int>().ToArray();
        }

        [Fact]
        public void ValuesAddedAndDeletedInTheEquivalencePanelAreSavedForTheNextRun()
        {
            // Opens the dialog the way the menu does. The dialog instance is then taken from the
            // main window's field.
            Run(() => Call(Main.Instance, "äquivalenzklassenToolStripMenuItem_Click", null, null));
            var dialog = Run(() => Field<EquivalenceDialog>(Main.Instance, "equivalenceDialog"));
            var classes = Field<ListView>(dialog, "lv_class");
            var values = Field<ListView>(dialog, "lv_classvalues");
            Run(() => classes.SelectedItems.Clear());
            // With no class selected, the add handler shows a message instead of an input dialog.
            // The returned dialog text must end in that resource message.
            Assert.EndsWith(Message("NoEquiClassSelected"), CloseDialog(() => Call(dialog, "btn_additem_Click", null, null)));

            Run(() => classes.Items.Cast<ListViewItem>().Single(i => i.Text == "System.Int32").Selected = true);
            // The stored int values already include int.MaxValue, listed as 2147483647.
            Assert.Contains("2147483647", Run(() => values.Items.Cast<ListViewItem>().Select(i => i.Text).ToList()));
            // The answer callback fills the input dialog's text box and confirms it, as a user
            // typing 42 would.
            CloseDialog(() => Call(dialog, "btn_additem_Click", null, null), answer: input =>
            {
                input.Controls["txt_value"].Text = "42";
                ((Button)input.Controls["btn_ok"]).PerformClick();
            });
            // The value is checked in storage, not in the list, so the add handler must also save
            // it.
            Assert.Contains(42, StoredInts());

            Run(() => values.SelectedItems.Clear());
            // Delete with no value selected reports a message rather than deleting anything.
            Assert.EndsWith(Message("NoTestValueSelected"), CloseDialog(() => Call(dialog, "btn_deleteItem_Click", null, null)));
            Run(() =>
            {
                values.Items.Cast<ListViewItem>().Single(i => i.Text == "42").Selected = true;
                // Deleting the selected 42 must remove it from both storage and the dialog's list,
                // as the next two asserts check.
                Call(dialog, "btn_deleteItem_Click", null, null);
            });
            Assert.DoesNotContain(42, StoredInts());
            Assert.DoesNotContain("42", Run(() => values.Items.Cast<ListViewItem>().Select(i => i.Text).ToList()));

            // The null option marks the class as also tested with null; the file stays whole.
            Run(() => classes.Items.Cast<ListViewItem>().Single(i => i.Text == "System.String").Selected = true);
            // Choosing the null option adds no value to the list. It sets HasNull on the string
            // class instead.
            CloseDialog(() => Call(dialog, "btn_additem_Click", null, null), answer: input =>
            {
                ((RadioButton)input.Controls["rb_null"]).Checked = true;
                ((Button)input.Controls["btn_ok"]).PerformClick();
            });
            // One read of the stored file serves both the string check and the char check below.
            var stored = EquivalenceClass<object>.GetEquivalenceClasses();
            var strings = stored.Single(c => c.Type == typeof(string));
            Assert.True(strings.HasNull);
            Assert.Contains("a", strings.Values.Cast<string>());
            // Null is kept as a flag, not as a list entry, and the existing entry "a" survives the
            // save.
            Assert.DoesNotContain(null, strings.Values.Cast<string>());
            // The char ' ' comes back after a save.
            Assert.Contains(' ', stored.Single(c => c.Type == typeof(char)).Values.Cast<char>());
        }

        [Fact]
        public void EquivalencePanelShowsAndDeletesValuesOfClassesWithoutTypeOrStringConversion()
        {
            // The live class list is swapped for two hand-built classes. The original is restored
            // in finally, both in memory and on disk.
            var saved = Test.Instance.Data.EquivalenceClasses;
            // A class with no Type is listed under the text Default, and its value list stays
            // empty when selected.
            var standard = new EquivalenceClass<object> { Type = null };
            var versions = new EquivalenceClass<object> { Type = typeof(Version) };
            // The Version value is shown by its text 1.2 even though the class has no string
            // conversion.
            versions.Values.Add(new Version(1, 2));
            Test.Instance.Data.EquivalenceClasses = new System.Collections.Generic.List<IEquivalenceClass> { standard, versions };
            try
            {
                Run(() =>
                {
                    // Built after the swap, so its class list comes from the two classes above.
                    var dialog = new EquivalenceDialog();
                    dialog.Show(Main.Instance.DockPanel);
                    var classes = Field<ListView>(dialog, "lv_class");
                    var values = Field<ListView>(dialog, "lv_classvalues");
                    classes.Items.Cast<ListViewItem>().Single(i => i.Text == "Default").Selected = true;
                    Assert.Empty(values.Items);
                    classes.Items.Cast<ListViewItem>().Single(i => i.Text == "System.Version").Selected = true;
                    Assert.Equal("1.2", values.Items.Cast<ListViewItem>().Single().Text);

                    // Deselecting the class empties the value list, so no value is left to delete.
                    classes.SelectedItems.Clear();
                    Assert.Empty(values.Items);

                    // The file names each class by its type, so the one without a type goes before saving.
                    Test.Instance.Data.EquivalenceClasses.Remove(standard);
                    classes.Items.Cast<ListViewItem>().Single(i => i.Text == "System.Version").Selected = true;
                    values.Items[0].Selected = true;
                    // The delete changes the versions object itself, as the empty Values check
                    // shows.
                    Call(dialog, "btn_deleteItem_Click", null, null);
                    Assert.Empty(versions.Values);
                    dialog.Close();
                });
            }
            finally
            {
                Test.Instance.Data.EquivalenceClasses = saved;
                // Writes the original classes back to the file, undoing the save that the delete
                // made.
                EquivalenceClass<object>.SaveEquivalenceClasses(saved);
            }
        }

        [Fact]
        public void InputDialogRefusesWrongTextAndOffersRandomAndNullValues()
        {
            Run(() =>
            {
                // A bare input dialog for int is created without being shown, and its handlers are
                // called directly.
                var input = new EquiClassInput<int>();
                input.Controls["txt_value"].Text = "zwölf";
                // Text that does not parse as an int is refused with the format message.
                Assert.EndsWith(Message("StringIsNotInRightFormat"), CloseDialog(() => Call(input, "btn_ok_Click", null, null)));

                Call(input, "btn_random_Click", null, null);
                // The random button writes a value that parses back as an int.
                Assert.True(int.TryParse(input.Controls["txt_value"].Text, out int _));

                ((RadioButton)input.Controls["rb_null"]).Checked = true;
                Call(input, "btn_ok_Click", null, null);
                // With the null option checked, OK sets IsNull and closes the dialog with an OK
                // result.
                Assert.True(input.IsNull);
                Assert.Equal(DialogResult.OK, input.DialogResult);
            });
        }

        [Fact]
        public void RandomValuesStayInTheirRangeOverTheFullRangeOfEachType()
        {
            // The full-range bounds are the cases whose width overflows the type. For example,
            // long.MaxValue - long.MinValue overflows long, and double.MaxValue - double.MinValue
            // is infinity. 200 rounds give each range many draws.
            for (int i = 0; i < 200; i++)
            {
                Assert.InRange(RandomProvider.Next(-3, 3), -3, 3);
                // Equal bounds leave a width of zero, so the only allowed result is the bound
                // itself.
                Assert.InRange(RandomProvider.Next(5L, 5L), 5L, 5L);
                // These calls only need to return without throwing.
                RandomProvider.Next(long.MinValue, long.MaxValue);
                RandomProvider.Next(ulong.MinValue, ulong.MaxValue);
                Assert.False(double.IsInfinity(RandomProvider.Next(double.MinValue, double.MaxValue)));
                Assert.False(float.IsInfinity(RandomProvider.Next(float.MinValue, float.MaxValue)));
                RandomProvider.Next(decimal.MinValue, decimal.MaxValue);
                RandomProvider.Next(DateTime.MinValue, DateTime.MaxValue);
                Assert.InRange(RandomProvider.Next(2.5, 3.5), 2.5, 3.5);
            }
            // NextString's argument is the length of the string it returns.
            Assert.Equal(10, RandomProvider.NextString(10).Length);
        }

        [Fact]
        public void ExceptionPanelDecidesWhichTypesCountAndItsFilterHidesTheCheckedOnes()
        {
            Run(() =>
            {
                // Checking an item must register its exception type as counted, and unchecking
                // must remove it; both are read through ExceptionManagement.
                Call(Main.Instance, "exceptionverwaltungToolStripMenuItem_Click", null, null);
                var dialog = Field<ExceptionDialog>(Main.Instance, "exceptionDialog");
                var list = Field<ListView>(dialog, "lv_exceptions");
                var argument = list.Items.Cast<ListViewItem>().Single(i => i.Text == "System.ArgumentException");
                argument.Checked = true;
                Assert.True(ExceptionManagement.Instance.Contains(typeof(ArgumentException)));
                argument.Checked = false;
                Assert.False(ExceptionManagement.Instance.Contains(typeof(ArgumentException)));

                int all = list.Items.Count;
                var filter = Field<ToolStripButton>(dialog, "btn_exceptionFilter");
                dialog.Activate();
                // The first click hides checked items, leaving only unchecked ones, including the
                // just-unchecked ArgumentException. The second click brings every item back.
                filter.PerformClick();
                Assert.True(list.Items.Cast<ListViewItem>().All(i => !i.Checked));
                Assert.Contains(argument, list.Items.Cast<ListViewItem>());
                filter.PerformClick();
                Assert.Equal(all, list.Items.Count);
                // The header carries the item count. The Replace lets the check pass whichever of
                // the two header words the resources give.
                Assert.Equal("Exception (" + all + ")", list.Columns[0].Text.Replace("Ausnahme", "Exception"));
            });
        }
    }
}
