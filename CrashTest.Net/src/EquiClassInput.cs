/*
 * A modal dialog asks the user for one value of type T, either typed as text or chosen as null.
 * Typed text is converted by reflection through the type's own TryParse and Parse methods, except
 * for strings, which are used as typed. A random button can fill the text box for the built-in
 * numeric, character, boolean, date and string types. A caller reads Value and IsNull after an OK
 * result; on cancel both keep their starting values of default(T) and false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace CrashTest.Net
{
    internal partial class EquiClassInput<T> : Form
    {
        public T Value { get; set; }
        public bool IsNull { get; set; }

        public EquiClassInput()
        {
            InitializeComponent();
            Value = default(T);
            IsNull = false;
        }

        private void EquiClassInput_Load(object sender, EventArgs e)
        {
            // The radio button's Tag holds the prefix text, so its label becomes that prefix
            // followed by the type's full name.
            rb_text.Text = rb_text.Tag.ToString() + " " + typeof(T).FullName;
        }

        private void btn_random_Click(object sender, EventArgs e)
        {
            // Types not listed below leave the text box unchanged.
            if (typeof(T) == typeof(bool))
            {
                txt_value.Text = RandomProvider.NextBoolean().ToString();
                
            }
            else if (typeof(T) == typeof(byte))
            {
                txt_value.Text = Convert.ToByte(RandomProvider.Next(byte.MinValue, byte.MaxValue)).ToString();
            }
            else if (typeof(T) == typeof(char))
            {
                // Characters are drawn from the range 0 to 255 as passed to RandomProvider.Next.
                txt_value.Text = Convert.ToChar(RandomProvider.Next(0, 255)).ToString();
            } 
            else if (typeof(T) == typeof(DateTime))
            {
                txt_value.Text = RandomProvider.Next(DateTime.MinValue, DateTime.MaxValue).ToShortDateString();
            }
            else if (typeof(T) == typeof(decimal))
            {
                txt_value.Text = RandomProvider.Next(decimal.MinValue, decimal.MaxValue).ToString();
            }
            else if (typeof(T) == typeof(double))
            {
                txt_value.Text = RandomProvider.Next(double.MinValue, double.MaxValue).ToString();
            }
            else if (typeof(T) == typeof(short))
            {
                txt_value.Text = RandomProvider.Next(short.MinValue, short.MaxValue).ToString();
            }
            else if (typeof(T) == typeof(int))
            {
                txt_value.Text = RandomProvider.Next(int.MinValue, int.MaxValue).ToString();
            }
            else if (typeof(T) == typeof(long))
            {
                txt_value.Text = RandomProvider.Next(long.MinValue, long.MaxValue).ToString();
            }
            else if (typeof(T) == typeof(float))
            {
                txt_value.Text = RandomProvider.Next(float.MinValue, float.MaxValue).ToString();
            }
            else if (typeof(T) == typeof(string))
            {
                txt_value.Text = RandomProvider.NextString(10);
            }
            else if (typeof(T) == typeof(ushort))
            {
                txt_value.Text = RandomProvider.Next(ushort.MinValue, ushort.MaxValue).ToString();
            }
            else if (typeof(T) == typeof(uint))
            {
                // The uint bounds are widened to long so that the long overload of Next is used.
                txt_value.Text = RandomProvider.Next((long)uint.MinValue, (long)uint.MaxValue).ToString();
            }
            else if (typeof(T) == typeof(ulong))
            {
                txt_value.Text = RandomProvider.Next(ulong.MinValue, ulong.MaxValue).ToString();
            }
            
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // Choosing null closes the dialog with OK and sets IsNull, leaving Value untouched.
            if(rb_null.Checked)
            {
                IsNull = true;
                DialogResult = DialogResult.OK;
                Close();
            }
            else if (rb_text.Checked)
            {
                try
                {
                    Type inputType = typeof(T);
                    MethodInfo tryParseMethod = null, parseMethod = null;

                    if (inputType == typeof(string))
                    {
                        Value = (T)(object)txt_value.Text;
                        DialogResult = DialogResult.OK;
                        Close();
                        return;
                    }

                    // Only a two-parameter TryParse whose first parameter is a string, and a
                    // one-parameter Parse, are kept; if a type has several matches, the last one
                    // enumerated wins.
                    foreach (MethodInfo mi in inputType.GetMethods())
                    {
                        switch (mi.Name)
                        {
                            case "TryParse":
                                // Mono's core library also has a public TryParse(ReadOnlySpan<char>, out T).
                                if (mi.GetParameters().Length != 2 || mi.GetParameters()[0].ParameterType != typeof(string))
                                    continue;
                                tryParseMethod = mi;
                                break;
                            case "Parse":
                                if (mi.GetParameters().Length == 1)
                                    parseMethod = mi;
                                break;
                        }
                    }

                    // For a type without a parameterless constructor this throws, and the run ends
                    // in the error box below.
                    object inputTypeInstance = Activator.CreateInstance(inputType, true);
                    // If no matching TryParse exists, the click does nothing and the dialog stays
                    // open.
                    if (tryParseMethod != null && inputTypeInstance != null)
                    {
                        List<object> parameter = new List<object>();
                        parameter.Add(txt_value.Text);
                        // Value fills the out slot; the parsed result written into the argument
                        // array is never read, so Parse runs again on the same text to produce
                        // Value.
                        parameter.Add(Value);
                        bool isSuccessful = Convert.ToBoolean(tryParseMethod.Invoke(inputTypeInstance, parameter.ToArray()));

                        if (isSuccessful)
                        {
                            Value = (T)parseMethod.Invoke(inputTypeInstance, new object[] { txt_value.Text });
                            DialogResult = DialogResult.OK;
                            Close();
                        }
                        else
                        {
                            // A failed parse shows a localized message and keeps the dialog open
                            // for another try.
                            ShowMessageBox("StringIsNotInRightFormat");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception during parsing is shown with the localized Error word as both
                    // prefix and caption, and the dialog stays open.
                    string error = Properties.Resources.ResourceManager.GetString("Error");
                    MessageBox.Show(error + ": " + ex.Message, error);
                }
            }
        }
        private static void ShowMessageBox(string keyWord)
        {
            // The key names a string in the project resources, and the caption is always the
            // product name.
            string message = Properties.Resources.ResourceManager.GetString(keyWord);
            MessageBox.Show(message, "CrashTest.Net");
        }
    }
}
