/*
 * Checks that every installation path is derived from the add-in assembly's location and the HOME
 * variable. The installation root is the folder one level above the one that holds the add-in
 * assembly. Subpaths are joined with forward slashes.
 */
using System;
using System.IO;
using Xunit;

namespace Rennetor.ComAddIn.AddIn.Tests
{
    public class CsPathsTests
    {
        [Fact]
        public void CsRootIsTheInstallationAboveTheAddIn()
        {
            // The folder that holds the add-in assembly.
            string addInFolder = Path.GetDirectoryName(typeof(Addin).Assembly.Location);
            // One level up from that folder is the expected installation root.
            string root = Directory.GetParent(addInFolder).FullName;

            Assert.Equal(root, CsPaths.GetCsPath(CsPaths.CsPath.CsRoot));
            Assert.Equal(root + "/plugins", CsPaths.GetCsPath(CsPaths.CsPath.PluginsFolder));
            Assert.Equal(root + "/lib", CsPaths.GetCsPath(CsPaths.CsPath.LibFolder));
            Assert.Equal(root + "/plugins/com.rennetor.resources_1.0.0.jar", CsPaths.GetCsPath(CsPaths.CsPath.RennetorResourcePackageFile));
            Assert.Equal(root + "/plugins/com.rennetor.externalresources_1.0.0.jar", CsPaths.GetCsPath(CsPaths.CsPath.RennetorExternalResourcePackageFile));
            Assert.Equal(root + "/plugins/com.rennetor.util_1.0.0.jar", CsPaths.GetCsPath(CsPaths.CsPath.RennetorUtilPackageFile));
            // The settings folder follows HOME, not the installation root.
            Assert.Equal(Environment.GetEnvironmentVariable("HOME") + "/.rennetor/v10", CsPaths.GetCsPath(CsPaths.CsPath.SettingsFolder));
            // A CsPath value outside the enum must be rejected rather than mapped to some path.
            Assert.Throws<ArgumentOutOfRangeException>(() => CsPaths.GetCsPath((CsPaths.CsPath)99));
        }
    }
}
