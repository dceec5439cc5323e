/*
 * Declares the logging severity levels, which currently contain only DEBUG.
 */
namespace Rennetor.ComAddIn.AddIn
{
    public enum LogLevel
    {
        DEBUG
    }
}
