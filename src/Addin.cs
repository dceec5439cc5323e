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
    }
}
