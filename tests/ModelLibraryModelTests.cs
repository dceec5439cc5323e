/*
 * Checks that a ModelLibraryModel built from a models root, a doc root, a name and an .mph path
 * yields its description, product name, picture and PDF.
 */
using System.IO;
using Rennetor.ComAddIn.AddIn.UserControls;
using Xunit;

namespace Rennetor.ComAddIn.AddIn.Tests
{
    public class ModelLibraryModelTests
    {
        [Fact]
        public void ResolvesPictureDescriptionProductAndPdfFromTheMph()
        {
            var models = new DirectoryInfo(Path.Combine(CsPaths.CsRoot, "models"));
            var doc = new DirectoryInfo(Path.Combine(CsPaths.CsRoot, "doc"));
            // Both roots are folders under the installation root; only ModelName and MphFileInfo
            // are set per model.
            var model = new ModelLibraryModel(models, doc)
                        {
                            ModelName = "beam",
                            MphFileInfo = new FileInfo(Path.Combine(models.FullName, "RENNETOR_Multiphysics/Structural_Mechanics/beam.mph"))
                        };

            Assert.Equal("models_rennetor/A cantilever beam bent by a load at its tip.", model.ModelDescription);
            // The product name "rennetor" also appears as "models_rennetor" in the description and
            // as the middle part of the PDF name.
            Assert.Equal("rennetor", model.ModelsParentProductName);
            Assert.Equal(240, model.ModelImagePng.Width);
            Assert.Equal("models.rennetor.beam.pdf", model.ModelPdfName);
            // The PDF must exist under the doc root given to the constructor.
            Assert.True(model.ModelPdfFileInfo.Exists);
        }
    }
}
