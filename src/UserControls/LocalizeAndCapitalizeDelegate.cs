/*
 * Declares a string-to-string callback shape for passing a localize-and-capitalize function
 * around.
 */
namespace Rennetor.ComAddIn.AddIn.UserControls
{
    public delegate string LocalizeAndCapitalizeDelegate(string input);
}
