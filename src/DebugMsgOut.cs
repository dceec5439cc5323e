using System;
using System.IO;

namespace Rennetor.ComAddIn.AddIn
{
    public static class DebugMsgOut
    {
        /// <summary>
        /// Appends "level: message" to the add-in log in the settings folder. Every caller is a
        /// catch block, so a write that fails is ignored.
        /// </summary>
        public static void writeToFile(String message, LogLevel level)
        {
            try
            {
                File.AppendAllText(Path.Combine(CsPaths.CsSettingsFolder, "addin.log"),
                                   level + ": " + message + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }
}
