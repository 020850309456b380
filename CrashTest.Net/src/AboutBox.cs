using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace CrashTest.Net
{
    /// <summary>
    /// Info-Dialog: Name, Version und Beschreibung des Programms aus den Attributen der
    /// gestarteten Assembly
    /// </summary>
    internal partial class AboutBox : Form
    {
        /// <summary>
        /// Konstruktor; liest die Assembly-Attribute und füllt die Beschriftungen
        /// </summary>
        public AboutBox()
        {
            InitializeComponent();

            // The program's own assembly, also when a build task or another host loads it.
            Assembly assembly = Assembly.GetExecutingAssembly();
            string product = GetAttribute<AssemblyProductAttribute>(assembly).Product;

            // The resource texts of the title and the version label are format strings.
            this.Text = string.Format(this.Text, product);
            lbl_product.Font = new Font(this.Font, FontStyle.Bold);
            lbl_product.Text = product;
            lbl_version.Text = string.Format(lbl_version.Text, assembly.GetName().Version);
            lbl_description.Text = GetAttribute<AssemblyDescriptionAttribute>(assembly)?.Description;
        }

        private static T GetAttribute<T>(Assembly assembly) where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(assembly, typeof(T));
        }
    }
}
