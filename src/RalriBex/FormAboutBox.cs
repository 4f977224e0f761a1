using System;
using System.Reflection;
using System.Windows.Forms;

namespace Norrotec.RalriBex
{
    /// <summary>
    /// About dialog opened from the system menu item that FormMain adds.
    /// </summary>
    public partial class FormAboutBox : Form
    {
        public FormAboutBox()
        {
            InitializeComponent();

            // Product name and version come from the assembly attributes.
            Assembly assembly = Assembly.GetExecutingAssembly();
            string product = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product;
            this.Text = "About " + product;
            this.LabelProductName.Text = product;
            this.LabelVersion.Text = "Version " + assembly.GetName().Version.ToString();
        }
    }
}
