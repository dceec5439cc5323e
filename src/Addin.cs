using System;
using Rennetor.ComAddIn.AddIn.UserControls;

namespace Rennetor.ComAddIn.AddIn
{
    /// <summary>
    /// The add-in class a CAD host loads.
    /// </summary>
    public class Addin
    {
        /// <summary>
        /// Names the settings folder, e.g. ~/.rennetor/v10.
        /// </summary>
        public const string VersionName = "v10";

        /// <summary>
        /// Called by the CAD host when it loads the add-in. Sets the server language from the
        /// CAD language and returns the filled model library pane for the host to show.
        /// </summary>
        public ModelLibraryControl Connect(String cadLanguage, ModelFilterContent modelFilterContent)
        {
            LocalizationHelper.SetRennetorServerLanguage(cadLanguage);
            var modelLibraryControl = new ModelLibraryControl(LocalizationHelper.GetExternalResourceTranslator(),
                                                              LocalizationHelper.LocalizeAndCapitalize);
            modelLibraryControl.AddModelsContent(modelFilterContent);
            return modelLibraryControl;
        }
    }
}
