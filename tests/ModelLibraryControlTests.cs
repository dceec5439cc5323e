/*
 * Drives the model library pane end to end. Each test connects the add-in with English text and a
 * model filter, then hosts the returned control in a form. It then acts through the pane's named
 * controls and toolbar items, exactly as a user would. Tree nodes are keyed by full file or folder
 * path, so lookups and selection use paths. Optional prefs lines are written to the settings
 * folder before connecting, and Dispose deletes the file so no test sees another's preferences. A
 * few private members are read through reflection where the result has no visible effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Rennetor.ComAddIn.AddIn.UserControls;
using Xunit;

namespace Rennetor.ComAddIn.AddIn.Tests
{
    /// <summary>
    /// Starts the add-in as a CAD host does, on the stand-in installation laid out above the
    /// test output, and works the pane through its own controls.
    /// </summary>
    public class ModelLibraryControlTests : IDisposable
    {
        /// <summary>
        /// Models root under the installation root that CsPaths resolves; every model and folder
        /// key below is built from it.
        /// </summary>
        private static readonly string Models = Path.Combine(CsPaths.CsRoot, "models");
        private static readonly string Beam = Path.Combine(Models, "RENNETOR_Multiphysics/Structural_Mechanics/beam.mph");
        /// <summary>
        /// Preferences file the pane reads when connecting and rewrites when a library is removed.
        /// </summary>
        private static readonly string PrefsFile = Path.Combine(CsPaths.CsSettingsFolder, "rennetor.prefs");
        private readonly Form _form = new Form();
        private ModelLibraryControl _control;

        public void Dispose()
        {
            _form.Dispose();
            // Removing the prefs file keeps one test's libraries and doc root out of the next
            // test.
            File.Delete(PrefsFile);
        }

        private ModelLibraryControl Start(ModelFilterContent modelFilterContent, params string[] prefsLines)
        {
            // The prefs file is only created when lines are given, so tests without prefs run with
            // whatever defaults apply when no file is present.
            if (prefsLines.Length > 0)
            {
                Directory.CreateDirectory(CsPaths.CsSettingsFolder);
                File.WriteAllLines(PrefsFile, prefsLines);
            }
            // Start may run twice in one test; each call adds another control to the same form and
            // _control then points at the newest one.
            _control = new Addin().Connect("english", modelFilterContent);
            _form.Controls.Add(_control);
            _form.Show();
            return _control;
        }

        private T Find<T>(string name) where T : Control
        {
            // Searches only under the current _control; Single fails the test if the name is
            // missing or duplicated.
            return (T)_control.Controls.Find(name, true).Single();
        }

        private TreeView Tree
        {
            get { return Find<TreeView>("modelTreeView"); }
        }

        private ToolStripItem ToolStripButton(string name)
        {
            return Find<ToolStrip>("modelLibraryToolStrip").Items[name];
        }

        private TreeNode Select(string key)
        {
            // Node names carry no trailing slash, so one is trimmed from the key before searching
            // the whole tree.
            TreeNode node = Tree.Nodes.Find(key.TrimEnd('/'), true).Single();
            // Setting SelectedNode raises the tree's selection events, which the pane handles as
            // if the user had clicked.
            Tree.SelectedNode = node;
            return node;
        }

        private string[] RootTexts()
        {
            return Tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void AllModelsTreeHasRennetorFirstAndLiveLinksLastWithProductIcons()
        {
            Start(ModelFilterContent.AllModelsContent);

            string[] roots = RootTexts();
            // The first three roots have a fixed order; the remaining LiveLink roots are sorted
            // before comparing because their order is not asserted.
            Assert.Equal(new[] { "RENNETOR Multiphysics", "Heat Transfer Module", "LiveLink for MATLAB" }, roots.Take(3));
            Assert.Equal(new[] { "LiveLink for Inventor", "LiveLink for SolidWorks" }, roots.Skip(3).OrderBy(t => t));
            Assert.Equal("modlib_rennetor.png", Tree.Nodes[0].ImageKey);
            // A product root without its own icon falls back to the generic folder image.
            Assert.Equal("modlibfolder.png", Tree.Nodes[1].ImageKey);
            Assert.Equal("modlib_llmatlab.png", Tree.Nodes[2].ImageKey);
            // Nodes[0].Nodes[0] is the Structural_Mechanics folder, and beam.mph is keyed by its
            // full path.
            Assert.True(Tree.Nodes[0].Nodes[0].Nodes.ContainsKey(Beam));
        }

        [Fact]
        public void OneWindowFiltersListOnlyTheModelsTheirXmlNames()
        {
            // The SolidWorks one-window filter keeps only the listed models: beam under
            // Multiphysics plus the SolidWorks folder.
            Start(ModelFilterContent.LiveLinkForSolidWorksOneWindow);
            Assert.Equal(new[] { "RENNETOR Multiphysics", "LiveLink for SolidWorks" }, RootTexts());
            Assert.Equal(new[] { "beam" }, Tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("bracket_llsw", Select(Path.Combine(Models, "LiveLink_for_SolidWorks/bracket_llsw.mph")).Text);
            // Descriptions keep their line breaks in the label.
            Assert.Equal("A bracket under load, set up in one window.\nParameters follow the CAD design.",
                         Find<Label>("modelDescriptionLabel").Text);

            // Reconnecting with the Inventor filter yields a tree holding only the Inventor root
            // and its single Mechanical folder.
            Start(ModelFilterContent.LiveLinkForInventorOneWindow);
            Assert.Equal(new[] { "LiveLink for Inventor" }, RootTexts());
            Assert.Equal("gear_pair", Tree.Nodes[0].Nodes[Path.Combine(Models, "LiveLink_for_Inventor/Mechanical")].Nodes[0].Text);
            Assert.Single(Tree.Nodes[0].Nodes);
        }

        [Fact]
        public void SelectingAModelShowsItsPictureAndDescriptionAndSelectingAFolderClearsThem()
        {
            Start(ModelFilterContent.AllModelsContent);

            Select(Beam);
            // Selecting a model loads its picture, which is 240 pixels wide for beam.
            Assert.Equal(240, Find<PictureBox>("modelPictureBox").Image.Width);
            Assert.Equal("models_rennetor/A cantilever beam bent by a load at its tip.", Find<Label>("modelDescriptionLabel").Text);
            Assert.True(Find<Button>("openButton").Enabled);
            Assert.True(Find<Button>("modelPdfButton").Enabled);
            Assert.True(Find<Button>("openModelAndPdfButton").Enabled);

            // Selecting a folder clears the description and disables all three open buttons.
            Select(Path.GetDirectoryName(Beam));
            Assert.Equal("", Find<Label>("modelDescriptionLabel").Text);
            Assert.False(Find<Button>("openButton").Enabled);
            Assert.False(Find<Button>("modelPdfButton").Enabled);
            Assert.False(Find<Button>("openModelAndPdfButton").Enabled);
        }

        [Fact]
        public void OpenRaisesOpenModelCalledWithTheSelectedMph()
        {
            var opened = new List<string>();
            // The handler receives the selected model's .mph FileInfo.
            Start(ModelFilterContent.AllModelsContent).OpenModelCalled += mph => opened.Add(mph.FullName);

            Select(Beam);
            Find<Button>("openButton").PerformClick();

            Assert.Equal(new[] { Beam }, opened);
        }

        [Fact]
        public void RefreshRebuildsTheTree()
        {
            Start(ModelFilterContent.AllModelsContent);
            // Renames the first root so the test can show that refresh restores the text from
            // disk.
            _control.SetNodeText(Tree.Nodes[0].Name, "renamed");
            Select(Beam);

            ToolStripButton("refreshToolStripButton").PerformClick();

            Assert.Equal("RENNETOR Multiphysics", Tree.Nodes[0].Text);
            // Beam appears exactly once after the rebuild, so refresh replaces the nodes instead
            // of adding to them.
            Assert.Single(Tree.Nodes.Find(Beam, true));
            // The selection is lost by the rebuild, so Open is disabled again.
            Assert.False(Find<Button>("openButton").Enabled);
        }

        [Fact]
        public void ExpandingMarksModelsWithoutSolutionsAsCompact()
        {
            Start(ModelFilterContent.AllModelsContent);
            TreeNode folder = Tree.Nodes.Find(Path.GetDirectoryName(Beam), true).Single();

            // Expanding the folder updates the icons and tooltips of its model nodes.
            folder.Expand();

            TreeNode plate = folder.Nodes[Path.Combine(folder.Name, "plate.mph")];
            // plate.mph holds no stored solutions, so it gets the compact icon and tooltip, while
            // beam keeps the plain leaf icon.
            Assert.Equal("model_compact.png", plate.ImageKey);
            Assert.Equal("No solutions stored", plate.ToolTipText);
            Assert.Equal("general_leaf.png", folder.Nodes[Beam].ImageKey);
        }

        [Fact]
        public void UserLibraryFromThePrefsIsShownAndRemoveSelectedDropsIt()
        {
            string userLibrary = Path.Combine(CsPaths.CsRoot, "user_models");
            Start(ModelFilterContent.AllModelsContent,
                  "general.custom.usermodellibraries=file://" + userLibrary, "other.key=kept");
            // User libraries come after all product roots and are named after their folder.
            TreeNode library = Tree.Nodes[Tree.Nodes.Count - 1];
            Assert.Equal("user_models", library.Text);
            Assert.Equal("flange", library.Nodes[0].Text);

            Select(userLibrary);
            ToolStripButton("removeSelectedToolStripButton").PerformClick();

            Assert.Empty(Tree.Nodes.Find(userLibrary, true));
            // Removing the library empties the value but keeps the key and the other lines in
            // their order.
            Assert.Equal(new[] { "general.custom.usermodellibraries=", "other.key=kept" }, File.ReadAllLines(PrefsFile));
        }

        [Fact]
        public void DocRootFromThePrefsIsUsedForTheModelPdf()
        {
            string docRoot = Path.Combine(CsPaths.CsRoot, "lib");
            Start(ModelFilterContent.AllModelsContent, "general.help.docroot=" + docRoot);

            // The private dictionary maps each .mph full path to its model; it is read to reach
            // the resolved PDF path.
            var models = (Dictionary<string, ModelLibraryModel>)typeof(ModelLibraryControl)
                .GetField("_modelLibraryModelsDict", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_control);

            // Backslashes are normalized so the prefix check works whatever separator the path
            // uses.
            Assert.StartsWith(docRoot + "/help", models[Beam].ModelPdfFileInfo.FullName.Replace('\\', '/'));
        }

        [Fact]
        public void ModelsRootPathWrittenToThePrefsReadsBack()
        {
            Start(ModelFilterContent.AllModelsContent);
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

            // Round-trips a Windows path containing a space through the private prefs conversion
            // methods; only the inversion is asserted, not the stored form.
            object stored = typeof(ModelLibraryControl).GetMethod("ConvertInternalPathToProperty", Private)
                .Invoke(_control, new object[] { @"C:\Program Files\models" });

            Assert.Equal(@"C:\Program Files\models", typeof(ModelLibraryControl).GetMethod("ConvertPropertyPathToInternal", Private)
                .Invoke(_control, new[] { stored }));
        }

        [Fact]
        public void SelectedModelMphAndNodeText()
        {
            Start(ModelFilterContent.AllModelsContent);

            Select(Beam);
            // For a model node the selected .mph path is its node key.
            Assert.Equal(Beam, _control.GetSelectedModelLibraryModelMph().FullName);
            _control.SetNodeText(Beam, "Beam (renamed)");
            Assert.Equal("Beam (renamed)", Tree.SelectedNode.Text);

            Select(Path.GetDirectoryName(Beam));
            // A folder selection yields null instead of a file.
            Assert.Null(_control.GetSelectedModelLibraryModelMph());
        }
    }
}
