namespace Rennetor.ComAddIn.AddIn.UserControls
{
    /// <summary>
    /// Which models the library tree shows: all of them, or those named by a product's
    /// .onewindowmodels.xml.
    /// </summary>
    public enum ModelFilterContent
    {
        AllModelsContent,
        LiveLinkForSolidWorksOneWindow,
        LiveLinkForInventorOneWindow
    }
}
