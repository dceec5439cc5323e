// Stand-in for the CAD program, a host we don't have: it loads the add-in, docks its model
// library pane in a window and prints each model that the pane asks to open.
using System;
using System.Windows.Forms;
using Rennetor.ComAddIn.AddIn;
using Rennetor.ComAddIn.AddIn.UserControls;

namespace CadHost
{
    public static class Program
    {
        /// <summary>
        /// Arguments: the CAD language (default english) and a ModelFilterContent name (default
        /// AllModelsContent).
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            string cadLanguage = args.Length > 0 ? args[0] : "english";
            var modelFilterContent = args.Length > 1
                ? (ModelFilterContent)Enum.Parse(typeof(ModelFilterContent), args[1])
                : ModelFilterContent.AllModelsContent;

            ModelLibraryControl modelLibraryControl = new Addin().Connect(cadLanguage, modelFilterContent);
            modelLibraryControl.OpenModelCalled += mphModelFileInfo => Console.WriteLine("Open model: " + mphModelFileInfo.FullName);
            modelLibraryControl.Dock = DockStyle.Fill;

            var form = new Form();
            form.Text = "CAD host stand-in";
            form.ClientSize = modelLibraryControl.Size;
            form.Controls.Add(modelLibraryControl);
            Application.Run(form);
        }
    }
}
