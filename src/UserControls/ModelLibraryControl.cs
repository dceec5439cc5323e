/*
 * Shows the models root and any user-added libraries as one tree of folders and .mph model files,
 * with buttons to open the selected model, its PDF or both, and toolbar actions to set the root
 * and add or remove user libraries. The constructor only reads settings from the prefs file; the
 * tree stays empty until a caller runs AddModelsContent. That method walks the models root, taking
 * either every folder that holds models or only those listed in a per-product filter XML, reorders
 * the top-level nodes and then appends the user libraries. Leaves are cached in
 * _modelLibraryModelsDict by .mph path, and selection reads that cache or, failing it, the image
 * inside the .mph zip. Toolbar changes write back to the prefs file and rebuild through
 * RefreshModelLibrary, which clears both tree and cache first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace Rennetor.ComAddIn.AddIn.UserControls
{
    /// <summary>
    /// Browses a models root and any user-added libraries as one tree. Tree node keys are full
    /// paths with no trailing backslash, and model leaves are keyed by their .mph path. The roots
    /// and user libraries are read from the rennetor.prefs file in CsPaths.CsSettingsFolder, which
    /// holds lines of the form key=value.
    /// </summary>
    public class ModelLibraryControl : UserControl
    {
        /// <summary>
        /// Line prefixes in the prefs file; each is stripped with Replace to get the value and
        /// prepended again on write. The user-libraries line holds comma-separated escaped file
        /// URIs, read by ResolveUserDefinedModelLibraries and rewritten by
        /// WriteUserDefLibToPreferences.
        /// </summary>
        private const string UserLibraryPrefsString = @"general.custom.usermodellibraries=";
        /// <summary>
        /// Comma-separated models-root paths, paired by position with the entries of the keys line
        /// below; entry i applies when key i names the current CsPaths.CsRoot.
        /// </summary>
        private const string ModelLibRootPrefsValuesString = @"general.custom.modelsroot.values=";
        /// <summary>
        /// Comma-separated install roots in the escaped form written by
        /// ConvertInternalPathToProperty; it must have as many entries as the values line, or the
        /// pair is ignored.
        /// </summary>
        private const string ModelLibRootPrefsKeyString = @"general.custom.modelsroot.keys=";
        /// <summary>
        /// Doc root line, read by ResolveDocRoot; the result goes to every ModelLibraryModel
        /// together with the models root.
        /// </summary>
        private const string ModelsDocRootPrefsString = @"general.help.docroot=";
        public delegate void OpenModelHandler(FileInfo mphModelFileInfo);
        /// <summary>
        /// Raised by the Open button with a FileInfo built from the selected leaf's key, so
        /// handlers get the .mph path itself.
        /// </summary>
        public event OpenModelHandler OpenModelCalled;
        /// <summary>
        /// Models root walked by both tree builders. It defaults to CsRoot\models, can be replaced
        /// from prefs at construction or by the root button, and is reset to the default when
        /// reading prefs throws.
        /// </summary>
        private DirectoryInfo _modelsDirectoryInfo =
            new DirectoryInfo(System.IO.Path.Combine(CsPaths.CsRoot, "models"));
        private DirectoryInfo _modelsDocRootDirectoryInfo =
            new DirectoryInfo(System.IO.Path.Combine(CsPaths.CsRoot, "doc"));
        /// <summary>
        /// Cache of resolved models keyed by full .mph path. It is also the duplicate guard when
        /// leaves are added, and AfterSelect and the PDF button read image, description and PDF
        /// only from it, so models missing here never get the PDF button. It must be cleared
        /// together with the tree, as RefreshModelLibrary does.
        /// </summary>
        private Dictionary<string, ModelLibraryModel> _modelLibraryModelsDict =
            new Dictionary<string, ModelLibraryModel>();
        /// <summary>
        /// User libraries in the order added; each becomes a top-level node after the main library.
        /// It mirrors the user-libraries prefs line, which is rewritten in full from this list
        /// whenever it changes.
        /// </summary>
        private List<DirectoryInfo> _userDefinedLibrariesDirectoryInfo = new List<DirectoryInfo>();
        /// <summary>
        /// Top-level folder name to icon key modlib_&lt;producttag&gt;.png, loaded from the
        /// embedded XML; only the unfiltered build consults it.
        /// </summary>
        private Dictionary<string, string> _defaultModelFolderIconsDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Supplied by the constructor; Localize falls back to the key itself when this has no
        /// entry.
        /// </summary>
        private Dictionary<string, string> _localizationDictionary;
        /// <summary>
        /// Last mode passed to AddModelsContent, reused by RefreshModelLibrary so a refresh
        /// rebuilds with the same filter.
        /// </summary>
        private ModelFilterContent _modelFilterContent;
        /// <summary>
        /// Filter document whose nested folder and model elements mirror the directories under the
        /// models root; null when no filter file was found.
        /// </summary>
        private XmlDocument _xmlModelFilter;
        /// <summary>
        /// Top-level nodes found during a build and used only to reorder the roots; all three are
        /// reset at the start of each AddModelsContent.
        /// </summary>
        private TreeNode _rennetorMultiphysicsTreeNode;
        private TreeNode _livelinkForMatlabTreeNode;
        /// <summary>
        /// Top-level nodes whose display text starts with the prefix tested in the builders, other
        /// than _livelinkForMatlabTreeNode, keyed by display text; they are moved to the bottom
        /// after a build.
        /// </summary>
        private Dictionary<string, TreeNode> _livelinksForCadProductsTreeNodes = new Dictionary<string, TreeNode>();
        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private IContainer components;
        private PictureBox modelPictureBox;
        private Button modelPdfButton;
        private Button openButton;
        private TreeView modelTreeView;
        private ToolStrip modelLibraryToolStrip;
        private ToolStripButton modelLibPathToolStripButton;
        private ToolStripButton refreshToolStripButton;
        private ToolStripButton removeSelectedToolStripButton;
        private ToolStripButton userModelLibraryToolStripButton;
        private ToolStripButton modelLibraryUpdateToolStripButton;
        private Label modelDescriptionLabel;
        private ToolStripButton toolStripButtonDynamicHelp;
        private ToolStripSeparator toolStripSeparator1;
        private Button openModelAndPdfButton;

        /// <summary>
        /// Builds the controls and reads prefs but does not fill the tree; callers must call
        /// AddModelsContent. When localizeAndCapitalizeMethod is null, the three button captions
        /// fall back to Localize on the same keys.
        /// </summary>
        public ModelLibraryControl(Dictionary<string, string> translationDictionary, LocalizeAndCapitalizeDelegate localizeAndCapitalizeMethod)
        {
            // Must run first, since every later statement touches controls created here.
            InitializeComponent();

            // Load modern visual styles explorer style treeview
            Win32.SetWindowTheme(modelTreeView.Handle, @"explorer", null);
            // TreeView_SetExtendedStyle = TV_FIRST + 44 = 0x1100 + 44 = 0x112c
            Win32.SendMessage(modelTreeView.Handle, 0x112c, 64, 64);
            Win32.SendMessage(modelTreeView.Handle, 0x112c, 4, 4);

            // Set before the Localize calls below, which read this dictionary.
            _localizationDictionary = translationDictionary;
            PopulateDefaultModelFolderIconsDictionary();
            modelDescriptionLabel.Text = string.Empty;

            if (localizeAndCapitalizeMethod != null)
            {
                modelPdfButton.Text = localizeAndCapitalizeMethod("Open_PDF");
            }
            else
            {
                modelPdfButton.Text = Localize("Open_PDF");
            }
            if (localizeAndCapitalizeMethod != null)
            {
                openButton.Text = localizeAndCapitalizeMethod("Open_model");
            }
            else
            {
                openButton.Text = Localize("Open_model");
            }
            if (localizeAndCapitalizeMethod != null)
            {
                openModelAndPdfButton.Text = localizeAndCapitalizeMethod("Open_model_and_PDF");
            }
            else
            {
                openModelAndPdfButton.Text = Localize("Open_model_and_PDF");
            }
            // Image keys set anywhere in this class are looked up in this shared list; the product
            // icon keys are checked with ContainsKey before use and fall back to modlibfolder.png.
            modelTreeView.ImageList = CsResources.ImageList;
            modelLibraryToolStrip.ImageList = CsResources.ImageList;
            refreshToolStripButton.ImageKey = @"refresh.png";
            refreshToolStripButton.Text = Localize("Refresh");
            refreshToolStripButton.ToolTipText = refreshToolStripButton.Text;
            modelLibPathToolStripButton.ImageKey = @"defineroot.png";
            modelLibPathToolStripButton.Text = Localize("Set_model_library_root");
            modelLibPathToolStripButton.ToolTipText = modelLibPathToolStripButton.Text;
            userModelLibraryToolStripButton.ImageKey = @"new_model_library.png";
            userModelLibraryToolStripButton.Enabled = true;
            userModelLibraryToolStripButton.Text = Localize("Add_user_model_library");
            userModelLibraryToolStripButton.ToolTipText = userModelLibraryToolStripButton.Text;
            removeSelectedToolStripButton.ImageKey = @"delete_selected.png";
            // Remove starts disabled; AfterSelect enables it only when a user library root node is
            // selected.
            removeSelectedToolStripButton.Enabled = false;
            removeSelectedToolStripButton.Text = Localize("Remove_selected");
            removeSelectedToolStripButton.ToolTipText = removeSelectedToolStripButton.Text;
            modelLibraryUpdateToolStripButton.ImageKey = @"model_library_update.png";
            modelLibraryUpdateToolStripButton.Enabled = false;
            modelLibraryUpdateToolStripButton.Text = Localize("Model_Library_update");
            modelLibraryUpdateToolStripButton.ToolTipText = modelLibraryUpdateToolStripButton.Text;
            toolStripButtonDynamicHelp.ImageKey = @"dynamic_help.png";
            toolStripButtonDynamicHelp.Text = Localize("Help");
            toolStripButtonDynamicHelp.ToolTipText = toolStripButtonDynamicHelp.Text;
            toolStripButtonDynamicHelp.Enabled = false;

            // The root and doc root are read here, before any ModelLibraryModel is built, because
            // ResolveModelLibraryMph passes both to each model. Each of the three methods reads
            // the prefs file again on its own.
            ResolveModelsLibraryRoot();
            ResolveUserDefinedModelLibraries();
            ResolveDocRoot();

            // It marks models without stored solutions lazily, as folders are expanded.
            modelTreeView.AfterExpand += modelTreeView_AfterExpand;
        }

        /// <summary>
        /// Requires the xml defaultmodelfoldericons.xml
        /// </summary>
        private void PopulateDefaultModelFolderIconsDictionary()
        {
            // Any failure, such as a missing attribute, a duplicate folder name rejected by Add,
            // or unreadable XML, is swallowed and keeps the entries added before it; folders
            // without an entry then get the default folder icon.
            try
            {
                // Check if xml file exists
                string xmlResource = @"";
                // Takes the first manifest resource whose name ends with the file name, because
                // embedded resource names carry a namespace prefix.
                foreach (string res in Assembly.GetExecutingAssembly().GetManifestResourceNames())
                {
                    if (res.EndsWith(@"XmlDefaultModelFolderIcons.xml"))
                    {
                        xmlResource = res;
                        break;
                    }
                }
                if (xmlResource.Length != 0)
                {
                    using (
                        Stream s =
                            Assembly.GetExecutingAssembly().GetManifestResourceStream(xmlResource))
                    {
                        if (s != null)
                        {
                            var xml = new XmlDocument();
                            xml.Load(s);
                            XmlNodeList folderNodeList = xml.SelectNodes(@"//folder");
                            foreach (XmlNode node in folderNodeList)
                            {
                                string name = node.Attributes.GetNamedItem(@"name").Value;
                                string productTag = node.Attributes.GetNamedItem(@"producttag").Value;
                                // Example: a folder element with name Abc_Def and producttag xy
                                // maps Abc_Def to modlib_xy.png. The key is the directory name as
                                // on disk, before underscores are turned into spaces for display.
                                _defaultModelFolderIconsDictionary.Add(name, @"modlib_" + productTag + @".png");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Used for debug purposes
        /// </summary>
        /// <param name="outputFile"></param>
        private void CreateDefaultModelFolderIconsXml(String outputFile)
        {
            // Writes a modellibrary document with one folder element per top-level directory of
            // the models root, each with a name and a producttag attribute whose value is left
            // unset; once the tags are filled in, this is the shape
            // PopulateDefaultModelFolderIconsDictionary reads. Failures are swallowed.
            try
            {
                var xml = new XmlDocument();
                XmlNode mlNode = xml.CreateElement(@"modellibrary");
                xml.AppendChild(mlNode);
                foreach (DirectoryInfo d in _modelsDirectoryInfo.GetDirectories())
                {
                    XmlNode fNode = xml.CreateElement(@"folder");
                    XmlAttribute nameFolder = xml.CreateAttribute(@"name");
                    nameFolder.Value = d.Name;
                    XmlAttribute productTag = xml.CreateAttribute(@"producttag");
                    fNode.Attributes.Append(nameFolder);
                    fNode.Attributes.Append(productTag);
                    mlNode.AppendChild(fNode);
                }
                xml.Save(outputFile);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Stores the filter for the given mode in _xmlModelFilter, or null for modes without a
        /// filter file; AddModelsContent reads the file again itself for the filtered modes.
        /// </summary>
        public void SetModelFilterContent(ModelFilterContent modelFilterContent)
        {
            _xmlModelFilter = ReadXmlModelFilterFile(modelFilterContent);
        }

        /// <summary>
        /// Each filtered mode reads .onewindowmodels.xml inside its product folder under the
        /// current models root. Returns null when the file is absent; a malformed file throws from
        /// Load and is not caught here.
        /// </summary>
        private XmlDocument ReadXmlModelFilterFile(ModelFilterContent modelFilterContent)
        {
            switch (modelFilterContent)
            {
                case ModelFilterContent.LiveLinkForSolidWorksOneWindow:
                    {
                        var oneWindowModelsXmlFileInfo =
                            new FileInfo(
                                System.IO.Path.Combine(
                                    _modelsDirectoryInfo.FullName,
                                    @"LiveLink_for_SolidWorks\.onewindowmodels.xml"));
                        if (!oneWindowModelsXmlFileInfo.Exists)
                        {
                            return null;
                        }
                        var xml = new XmlDocument();
                        xml.Load(oneWindowModelsXmlFileInfo.FullName);
                        return xml;
                    }
                case ModelFilterContent.LiveLinkForInventorOneWindow:
                    {
                        var oneWindowModelsXmlFileInfo =
                            new FileInfo(
                                System.IO.Path.Combine(
                                    _modelsDirectoryInfo.FullName, @"LiveLink_for_Inventor\.onewindowmodels.xml"));
                        if (!oneWindowModelsXmlFileInfo.Exists)
                        {
                            return null;
                        }
                        var xml = new XmlDocument();
                        xml.Load(oneWindowModelsXmlFileInfo.FullName);
                        return xml;
                    }
            }
            // AllModelsContent and any other value have no filter.
            return null;
        }

        /// <summary>
        /// Looks up the key and applies Regex.Unescape, so escapes such as \n in a translation
        /// become real characters. Any exception, including a missing key or a null dictionary,
        /// returns the key unchanged; Localize("Refresh") yields Refresh when untranslated.
        /// </summary>
        private string Localize(string input)
        {
            try
            {
                return Regex.Unescape(_localizationDictionary[input]);
            }
            catch (Exception ex)
            {
                return input;
            }
        }

        /// <summary>
        /// Picks the models root saved for this install, leaving the default when the prefs file,
        /// the values line or a matching key is missing.
        /// </summary>
        private void ResolveModelsLibraryRoot()
        {
            // Default directory model path
            try
            {
                var rennetorPrefsFile = new FileInfo(System.IO.Path.Combine(CsPaths.CsSettingsFolder, @"rennetor.prefs"));
                if (rennetorPrefsFile.Exists)
                {
                    String modelLibraryValue = "";
                    String modelLibraryKeys = "";
                    String[] allLines = File.ReadAllLines(rennetorPrefsFile.FullName);
                    int modelLibraryValueIndex = -1;
                    int modelLibraryKeyIndex = -1;
                    // Lines are matched by prefix, and the scan stops once both the values and the
                    // keys line have been seen.
                    for (int i = 0; i < allLines.Length; i++)
                    {
                        if (allLines[i].StartsWith(ModelLibRootPrefsValuesString))
                        {
                            modelLibraryValue = allLines[i].Replace(ModelLibRootPrefsValuesString, @"");
                            modelLibraryValueIndex = i;
                            if (modelLibraryKeyIndex != -1)
                            {
                                break;
                            }
                        }
                        if (allLines[i].StartsWith(ModelLibRootPrefsKeyString))
                        {
                            modelLibraryKeys = allLines[i].Replace(ModelLibRootPrefsKeyString, @"");
                            modelLibraryKeyIndex = i;
                            if (modelLibraryValueIndex != -1)
                            {
                                break;
                            }
                        }
                    }
                    // Without a values line the default root stays; a missing keys line leaves
                    // keysSavedPath empty, which the length check below also treats as nothing
                    // stored.
                    if (modelLibraryValueIndex == -1)
                    {
                        return;
                    }
                    string[] librariesSavedPath = modelLibraryValue.Split(new[] { ',' },
                        StringSplitOptions.RemoveEmptyEntries);
                    string[] keysSavedPath = modelLibraryKeys.Split(new[] { ',' },
                        StringSplitOptions.RemoveEmptyEntries);

                    // Entries pair by position, so the counts must match. Example: keys a,b and
                    // values x,y with b equal to CsRoot select y. The loop does not break, so when
                    // several keys match, the last one wins.
                    if (keysSavedPath.Length > 0 && keysSavedPath.Length == librariesSavedPath.Length)
                    {
                        for (int i = 0; i < keysSavedPath.Length; i++)
                        {
                            string keyModLibVersionPath = keysSavedPath[i];
                            // Do not unescape CsRoot path saving, makes file path harder to decipher from
                            // the clues of rest of prefs file
                            if (String.Compare(ConvertPropertyPathToInternal(keyModLibVersionPath),
                                CsPaths.CsRoot.Replace(@"/", @"\")) == 0)
                            {
                                string modelLibPath = librariesSavedPath[i];
                                // Stored values use the escaped form, so g\:\\models becomes
                                // g:\models; an empty result keeps the current root.
                                modelLibPath = ConvertPropertyPathToInternal(modelLibPath);
                                if (modelLibPath.Length > 0)
                                {
                                    _modelsDirectoryInfo = new DirectoryInfo(modelLibPath);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any parse or I/O failure, including a Uri exception from
                // ConvertPropertyPathToInternal, falls back to the default root.
                _modelsDirectoryInfo = new DirectoryInfo(
                    System.IO.Path.Combine(CsPaths.CsRoot, "models"));
            }
        }

        /// <summary>
        /// Fills _userDefinedLibrariesDirectoryInfo from the first user-libraries line; nothing is
        /// added when the file or the line is absent.
        /// </summary>
        private void ResolveUserDefinedModelLibraries()
        {
            try
            {
                var rennetorPrefsFile = new FileInfo(System.IO.Path.Combine(CsPaths.CsSettingsFolder, @"rennetor.prefs"));
                if (rennetorPrefsFile.Exists)
                {
                    String[] allLines = File.ReadAllLines(rennetorPrefsFile.FullName);
                    foreach (var line in allLines)
                    {
                        if (line.StartsWith(UserLibraryPrefsString))
                        {
                            String[] userDefinedDirs = line.Replace(UserLibraryPrefsString, @"").Split(new[] { ',' },
                                StringSplitOptions.RemoveEmptyEntries);
                            foreach (var dir in userDefinedDirs)
                            {
                                // file\\:/d\\:/models
                                // file\\:/d\\:/models\\
                                var userDir = new Uri(dir.Replace(@"\:", @":").Replace(@"\\", @"\"));
                                _userDefinedLibrariesDirectoryInfo.Add(new DirectoryInfo(userDir.LocalPath));
                            }
                            // Only the first user-libraries line is used.
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads the first doc root line, unescaping it like the other prefs paths; the value is
        /// used only when that directory exists, otherwise CsRoot\doc stays.
        /// </summary>
        private void ResolveDocRoot()
        {
            try
            {
                var rennetorPrefsFile = new FileInfo(System.IO.Path.Combine(CsPaths.CsSettingsFolder, @"rennetor.prefs"));
                if (rennetorPrefsFile.Exists)
                {
                    String[] allLines = File.ReadAllLines(rennetorPrefsFile.FullName);
                    foreach (var line in allLines)
                    {
                        if (line.StartsWith(ModelsDocRootPrefsString))
                        {
                            String docroot =
                                line.Replace(ModelsDocRootPrefsString, String.Empty).Replace(@"\:", ":").Replace(
                                    "\\\\", @"\");
                            if (!Directory.Exists(docroot))
                            {
                                break;
                            }
                            _modelsDocRootDirectoryInfo = new DirectoryInfo(docroot);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                _modelsDocRootDirectoryInfo = new DirectoryInfo(
                    System.IO.Path.Combine(CsPaths.CsRoot, "doc"));
            }
        }

        /// <summary>
        /// Is used when collecting all of the models for the whole ModelsLibrary
        /// </summary>
        public void AddModelsContent(ModelFilterContent modelFilterContent)
        {
            // BeginUpdate pairs with EndUpdate in the finally block, so the tree repaints once
            // even when building throws.
            modelTreeView.BeginUpdate();
            try
            {
                // Reset per build so that reordering sees only nodes from this pass. The tree
                // itself is not cleared here, and the builders skip keys already present, so a
                // full rebuild needs the clear done in RefreshModelLibrary first.
                _rennetorMultiphysicsTreeNode = null;
                _livelinkForMatlabTreeNode = null;
                _livelinksForCadProductsTreeNodes.Clear();
                _modelFilterContent = modelFilterContent;
                switch (_modelFilterContent)
                {
                    case ModelFilterContent.AllModelsContent:
                        {
                            AddAllModelsContent();
                            break;
                        }
                    // Falls back to the full library when the product's filter file is absent.
                    case ModelFilterContent.LiveLinkForSolidWorksOneWindow:
                        {
                            _xmlModelFilter = ReadXmlModelFilterFile(modelFilterContent);
                            if (_xmlModelFilter != null)
                            {
                                AddFilteredModelsContent();
                            }
                            else
                            {
                                AddAllModelsContent();
                            }
                            break;
                        }
                    case ModelFilterContent.LiveLinkForInventorOneWindow:
                        {
                            _xmlModelFilter = ReadXmlModelFilterFile(modelFilterContent);
                            if (_xmlModelFilter != null)
                            {
                                AddFilteredModelsContent();
                            }
                            else
                            {
                                AddAllModelsContent();
                            }
                            break;
                        }
                    default:
                        {
                            AddAllModelsContent();
                            break;
                        }
                }
                // Example: a node at index 3 is cloned into index 0, which shifts the original to
                // 4 = pos + 1, where it is removed.
                if (_rennetorMultiphysicsTreeNode != null && _rennetorMultiphysicsTreeNode.Index != 0)
                {
                    // Move RENNETOR Multiphysics node at top
                    var clone = _rennetorMultiphysicsTreeNode.Clone() as TreeNode;
                    if (clone != null)
                    {
                        int pos = _rennetorMultiphysicsTreeNode.Index;
                        modelTreeView.Nodes.Insert(0, clone);
                        modelTreeView.Nodes.RemoveAt(pos + 1);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                modelTreeView.EndUpdate();
            }
        }

        /// <summary>
        /// Depth-first search that returns true at the first file with extension .mph in any letter
        /// case, checking subfolders before the folder's own files. An exception at any level, such
        /// as an unreadable folder, makes that folder count as empty while its parent goes on
        /// checking siblings.
        /// </summary>
        private bool CheckIfAnyModelsExist(DirectoryInfo directoryInfo)
        {
            try
            {
                foreach (DirectoryInfo d in directoryInfo.GetDirectories())
                {
                    if (CheckIfAnyModelsExist(d))
                    {
                        return true;
                    }
                }
                foreach (FileInfo f in directoryInfo.GetFiles())
                {
                    if (f.Extension.ToLower().CompareTo(".mph") == 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Checks whether any model mentioned in the xml content exists
        /// in the directory or its sub directories
        /// </summary>
        private bool CheckIfAnyFilteredModelsExist(XmlNode xmlFolderNode, DirectoryInfo directoryInfo)
        {
            // Walks the filter XML and the directories in step. Each folder element must match a
            // same-named subdirectory (case-sensitive) that itself holds a listed model, and each
            // model element's name plus .mph must equal a file name in this directory. Example: a
            // model named beam matches beam.mph but not beam.MPH. A missing name attribute throws,
            // and the result is then false.
            try
            {
                XmlNodeList subFolderNodeList = xmlFolderNode.SelectNodes(@"./folder");
                XmlNodeList modelNodeList = xmlFolderNode.SelectNodes(@"./model");
                if (subFolderNodeList != null)
                {
                    foreach (XmlNode subFolderNode in subFolderNodeList)
                    {
                        foreach (DirectoryInfo subDirectoryInfo in directoryInfo.GetDirectories())
                        {
                            if (subFolderNode.Attributes != null &&
                                (subFolderNode.Attributes.GetNamedItem(@"name").Value.CompareTo(subDirectoryInfo.Name) ==
                                 0) && CheckIfAnyFilteredModelsExist(subFolderNode, subDirectoryInfo))
                            {
                                return true;
                            }
                        }
                    }
                }
                if (modelNodeList != null)
                {
                    foreach (XmlNode modelNode in modelNodeList)
                    {
                        foreach (FileInfo file in directoryInfo.GetFiles())
                        {
                            if (modelNode.Attributes != null &&
                                ((modelNode.Attributes.GetNamedItem(@"name").Value + @".mph").CompareTo(file.Name) == 0))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Adds all branch endings with a model content that are mentioned in the xml content
        /// to the modelTreeView
        /// xmlModelFilter must be initialized in advance
        /// </summary>
        private void AddFilteredModelsContent()
        {
            // Only root folder elements of the filter are used; a top-level directory with no
            // element of the same name, or whose listed models are all missing, gets no node.
            if (_xmlModelFilter != null && _xmlModelFilter.DocumentElement != null)
            {
                XmlNodeList rootXmlNodeList = _xmlModelFilter.DocumentElement.SelectNodes(@"./folder");
                // Access the root directory
                DirectoryInfo[] rootDirectoryInfo;
                try
                {
                    rootDirectoryInfo = _modelsDirectoryInfo.GetDirectories();
                    //If modelsDirectoryInfo is not accessible we may get an excetion 
                    //here - catch is empty and we just continue trough the default
                    //initialization in AddModelsContent
                }
                catch
                {
                    return;
                }
                foreach (DirectoryInfo directoryInfo in rootDirectoryInfo)
                {
                    // Key is the full path with any trailing backslash trimmed, the key form used
                    // throughout the tree.
                    if (!modelTreeView.Nodes.ContainsKey(directoryInfo.FullName.TrimEnd('\\')))
                    {
                        // Several folder elements may name the same directory: the first creates
                        // the node, and later ones merge into it through the ContainsKey branch.
                        foreach (XmlNode folderNode in rootXmlNodeList)
                        {
                            if (folderNode.Attributes.GetNamedItem(@"name").Value.CompareTo(directoryInfo.Name) == 0 &&
                                CheckIfAnyFilteredModelsExist(folderNode, directoryInfo))
                            {
                                if (modelTreeView.Nodes.ContainsKey(directoryInfo.FullName.TrimEnd('\\')))
                                {
                                    AddFilteredModelFolder(directoryInfo,
                                                           modelTreeView.Nodes[directoryInfo.FullName.TrimEnd('\\')],
                                                           folderNode);
                                }
                                else
                                {
                                    // Create a corresponding tree view node
                                    string imageKey = @"modlibfolder.png"; //default
                                    // Unlike the unfiltered build, the icon comes from the filter
                                    // element's producttag, falling back to modlibfolder.png when
                                    // the image list lacks that key. Each root folder element must
                                    // carry producttag, since its Value is read without a null
                                    // check.
                                    string productTag = folderNode.Attributes.GetNamedItem(@"producttag").Value;
                                    if (modelTreeView.ImageList.Images.ContainsKey(@"modlib_" + productTag + @".png"))
                                    {
                                        imageKey = @"modlib_" + productTag + @".png";
                                    }
                                    // Underscores in the directory name become spaces in the
                                    // display text, and the comparisons below test that display
                                    // text.
                                    TreeNode node = modelTreeView.Nodes.Add(directoryInfo.FullName.TrimEnd('\\'),
                                                                            directoryInfo.Name.Replace(@"_", @" "),
                                                                            imageKey,
                                                                            imageKey);
                                    if (node.Text.CompareTo(@"RENNETOR Multiphysics") == 0)
                                    {
                                        _rennetorMultiphysicsTreeNode = node;
                                    }
                                    else if (node.Text.CompareTo(@"LiveLink for MATLAB") == 0)
                                    {
                                        _livelinkForMatlabTreeNode = node;
                                    }
                                    else if (node.Text.StartsWith(@"LiveLink for"))
                                    {
                                        _livelinksForCadProductsTreeNodes.Add(node.Text, node);
                                    }
                                    AddFilteredModelFolder(directoryInfo, node, folderNode);
                                }
                            }
                        }
                    }
                }
            }
            // Move LiveLink for CAD product nodes at bottom
            if (_livelinksForCadProductsTreeNodes.Count != 0)
            {
                // Each CAD node is removed and a clone appended, so they end up last in the order
                // the dictionary yields them. The dictionary still holds the removed originals;
                // only its Count is used afterwards.
                foreach (TreeNode node in _livelinksForCadProductsTreeNodes.Values)
                {
                    if (node.Index != (modelTreeView.Nodes.Count - 1))
                    {
                        var clone = node.Clone() as TreeNode;
                        if (clone != null)
                        {
                            modelTreeView.Nodes.Remove(node);
                            modelTreeView.Nodes.Add(clone);
                        }
                    }
                }
            }
            // Move LiveLink for MATLAB node at bottom, but before the CAD product nodes
            {
                // Example: 5 roots, 2 CAD nodes last, _livelinkForMatlabTreeNode at index 1; after
                // its removal 4 remain and the clone is inserted at 4 - 2 = 2, just ahead of the
                // CAD nodes. User libraries are added after this, so they follow the CAD nodes.
                if (_livelinkForMatlabTreeNode != null && _livelinkForMatlabTreeNode.Index != (modelTreeView.Nodes.Count - 1))
                {
                    var clone = _livelinkForMatlabTreeNode.Clone() as TreeNode;
                    if (clone != null)
                    {
                        modelTreeView.Nodes.Remove(_livelinkForMatlabTreeNode);
                        modelTreeView.Nodes.Insert(modelTreeView.Nodes.Count - _livelinksForCadProductsTreeNodes.Count, clone);
                    }
                }
                // Finally check for user defined model libraries
                AddUserDefinedModels();
                // Finally update the modelTreeView
                modelTreeView.Refresh();
            }
        }

        /// <summary>
        /// Adds all branches with a model content to the modelTreeView (Based on hard coded directory structure)
        /// </summary>
        private void AddAllModelsContent()
        {
            // Access the root directory
            DirectoryInfo[] rootDirectoryInfo;
            try
            {
                // An unreadable root returns here, so this pass adds nothing, user libraries
                // included.
                rootDirectoryInfo = _modelsDirectoryInfo.GetDirectories();
                //If modelsDirectoryInfo is not accessible we may get an excetion 
                //here - catch is empty and we just continue trough the default
                //initialization in AddModelsContent
            }
            catch
            {
                return;
            }
            foreach (DirectoryInfo directoryInfo in rootDirectoryInfo)
            {
                // Only folders holding a .mph somewhere below get a node, and existing keys are
                // skipped, so building over a populated tree does not duplicate roots.
                if (!modelTreeView.Nodes.ContainsKey(directoryInfo.FullName.TrimEnd('\\')) &&
                    CheckIfAnyModelsExist(directoryInfo))
                {
                    // Create a corresponding tree view node
                    string imageKey = @"modlibfolder.png";
                    // The icon is chosen by the raw directory name from the embedded XML, and only
                    // when the image list has that key.
                    if (_defaultModelFolderIconsDictionary.ContainsKey(directoryInfo.Name) &&
                        modelTreeView.ImageList.Images.ContainsKey(_defaultModelFolderIconsDictionary[directoryInfo.Name]))
                    {
                        imageKey = _defaultModelFolderIconsDictionary[directoryInfo.Name];
                    }
                    TreeNode node = modelTreeView.Nodes.Add(directoryInfo.FullName.TrimEnd('\\'),
                                                            directoryInfo.Name.Replace(@"_", @" "),
                                                            imageKey,
                                                            imageKey);
                    if (node.Text.CompareTo(@"RENNETOR Multiphysics") == 0)
                    {
                        _rennetorMultiphysicsTreeNode = node;
                    }
                    else if (node.Text.CompareTo(@"LiveLink for MATLAB") == 0)
                    {
                        _livelinkForMatlabTreeNode = node;
                    }
                    else if (node.Text.StartsWith(@"LiveLink for"))
                    {
                        _livelinksForCadProductsTreeNodes.Add(node.Text, node);
                    }
                    // With false, leaves go through the shared cache, so a model path already
                    // added is not added again.
                    AddModelFolder(directoryInfo, node, false);
                }
            }

            if (_livelinksForCadProductsTreeNodes.Count != 0)
            {
                foreach (TreeNode node in _livelinksForCadProductsTreeNodes.Values)
                {
                    // Same reordering as in AddFilteredModelsContent: CAD nodes last, then
                    // _livelinkForMatlabTreeNode just before them.
                    if (node.Index != (modelTreeView.Nodes.Count - 1))
                    {
                        var clone = node.Clone() as TreeNode;
                        if (clone != null)
                        {
                            modelTreeView.Nodes.Remove(node);
                            modelTreeView.Nodes.Add(clone);
                        }
                    }
                }
            }

            // Move LiveLink for MATLAB node at bottom, but before the CAD product nodes
            {
                if (_livelinkForMatlabTreeNode != null && _livelinkForMatlabTreeNode.Index != (modelTreeView.Nodes.Count - 1))
                {
                    var clone = _livelinkForMatlabTreeNode.Clone() as TreeNode;
                    if (clone != null)
                    {
                        modelTreeView.Nodes.Remove(_livelinkForMatlabTreeNode);
                        modelTreeView.Nodes.Insert(modelTreeView.Nodes.Count - _livelinksForCadProductsTreeNodes.Count, clone);
                    }
                }
                // Finally check for user defined model libraries
                AddUserDefinedModels();
                // Finally update the modelTreeView
                modelTreeView.Refresh();
            }
        }

        /// <summary>
        /// Check if any user defined model libraries needs to be added,
        /// might do nothing
        /// </summary>
        private void AddUserDefinedModels()
        {
            // Adds each stored user library that is not yet present as a top-level node after the
            // main library, with the plain folder icon and the raw folder name as text, so
            // underscores stay.
            string imageKey = @"modlibfolder.png";
            foreach (DirectoryInfo dir in _userDefinedLibrariesDirectoryInfo)
            {
                if (!modelTreeView.Nodes.ContainsKey(dir.FullName))
                {
                    // Create a corresponding tree view node
                    TreeNode node = modelTreeView.Nodes.Add(dir.FullName.TrimEnd('\\'), dir.Name, imageKey, imageKey);
                    AddModelFolder(dir, node, true);
                }
            }
        }

        /// <summary>
        /// Recursive filter-mode counterpart of AddModelFolder; node and xmlFolderNode must both
        /// describe directoryInfo. Subfolders are added only when a same-named folder element lists
        /// a model that exists below, and files only when a model element names them.
        /// </summary>
        private void AddFilteredModelFolder(DirectoryInfo directoryInfo,
                                                   TreeNode node,
                                                   XmlNode xmlFolderNode)
        {
            XmlNodeList subFolderNodeList = xmlFolderNode.SelectNodes(@"./folder");
            XmlNodeList modelNodeList = xmlFolderNode.SelectNodes(@"./model");
            if (subFolderNodeList != null)
            {
                foreach (DirectoryInfo d in directoryInfo.GetDirectories())
                {
                    // Quick prefilter: a subdirectory with neither subfolders nor .mph files of
                    // its own is skipped before the XML is consulted.
                    if (d.GetDirectories().Length != 0 || d.GetFiles("*.mph").Length != 0)
                    {
                        // When the node already exists, for example from an earlier duplicate
                        // folder element, the walk continues into it instead of adding a second
                        // node.
                        if (!node.Nodes.ContainsKey(d.FullName))
                        {
                            foreach (XmlNode subFolderNode in subFolderNodeList)
                            {
                                if (subFolderNode.Attributes.GetNamedItem(@"name").Value.CompareTo(d.Name) == 0 &&
                                    CheckIfAnyFilteredModelsExist(subFolderNode, d))
                                {
                                    TreeNode subNode = node.Nodes.Add(d.FullName.TrimEnd('\\'),
                                                                      d.Name.Replace(@"_", @" "),
                                                                      @"modlibfolder.png",
                                                                      @"modlibfolder.png");
                                    AddFilteredModelFolder(d, subNode, subFolderNode);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            foreach (XmlNode subFolderNode in subFolderNodeList)
                            {
                                if (subFolderNode.Attributes.GetNamedItem(@"name").Value.CompareTo(d.Name) == 0)
                                {
                                    var subNode = node.Nodes[d.FullName];
                                    AddFilteredModelFolder(d, subNode, subFolderNode);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            var modelLibModels = new List<ModelLibraryModel>();
            foreach (FileInfo file in directoryInfo.GetFiles())
            {
                if (file.Name.ToLower().EndsWith(@".mph"))
                {
                    // The name comparison removes only a lowercase .mph, so a file named X.MPH
                    // passes the extension test but matches no model element.
                    foreach (XmlNode modelNode in modelNodeList)
                    {
                        if (modelNode.Attributes != null &&
                            modelNode.Attributes.GetNamedItem(@"name").Value.CompareTo(file.Name.Replace(@".mph", @"")) == 0)
                        {
                            modelLibModels.Add(ResolveModelLibraryMph(file, modelNode));
                            break;
                        }
                    }
                }
            }
            // A path already in the cache is skipped, so each model file appears at most once in
            // the filtered tree; leaves are keyed by full path, which
            // GetSelectedModelLibraryModelMph relies on.
            foreach (var modelLibModel in modelLibModels)
            {
                if (!_modelLibraryModelsDict.ContainsKey(modelLibModel.MphFileInfo.FullName))
                {
                    node.Nodes.Add(modelLibModel.MphFileInfo.FullName,
                                   modelLibModel.ModelName,
                                   @"general_leaf.png",
                                   @"general_leaf.png");
                    _modelLibraryModelsDict.Add(modelLibModel.MphFileInfo.FullName, modelLibModel);
                }
            }
        }

        /// <summary>
        /// Marks direct children of the expanded node whose .mph holds no stored solution, giving
        /// them the compact icon and a tooltip. Folder keys do not end in .mph and are ignored;
        /// leaves already marked are skipped, while leaves with solutions are reopened from the zip
        /// on every expand.
        /// </summary>
        private void modelTreeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                foreach (TreeNode modelLibraryModelNode in e.Node.Nodes)
                {
                    if (modelLibraryModelNode != null &&
                        modelLibraryModelNode.Name.ToLower().EndsWith(@".mph") &&
                        !modelLibraryModelNode.ImageKey.Equals(@"model_compact.png"))
                    {
                        var mphModelFile = new FileInfo(modelLibraryModelNode.Name);
                        if (mphModelFile.Exists &&
                            CheckIfCompact(mphModelFile))
                        {
                            modelLibraryModelNode.ImageKey = @"model_compact.png";
                            modelLibraryModelNode.SelectedImageKey = @"model_compact.png";
                            modelLibraryModelNode.ToolTipText = Localize("No_solutions_stored");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false once an entry named exactly solution1.mphbin is found or reading an
        /// entry's FileName throws; otherwise true, including for an archive with no entries.
        /// </summary>
        public bool CheckIfCompact(FileInfo mphFile)
        {
            bool isCompact = true;
            List<ZipFile.CompressedFileEntry> fileEntryList = ZipFile.ReadZipCompressedFile(mphFile);
            foreach (ZipFile.CompressedFileEntry fileEntry in fileEntryList)
            {
                try
                {
                    if (fileEntry.FileName.CompareTo(@"solution1.mphbin") == 0)
                    {
                        isCompact = false;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    isCompact = false;
                }
            }
            return isCompact;
        }

        /// <summary>
        /// Recursively adds subfolders holding a .mph somewhere below, and each folder's .mph files
        /// as leaves. With userDefinedLibrary true, leaves bypass _modelLibraryModelsDict: they are
        /// always added and never cached, so the same file can appear under both the main and a
        /// user library, and selecting such a leaf shows only the image from the zip and never
        /// enables PDF.
        /// </summary>
        private void AddModelFolder(DirectoryInfo directoryInfo, TreeNode node, bool userDefinedLibrary)
        {
            foreach (DirectoryInfo d in directoryInfo.GetDirectories())
            {
                // Cheap check on the immediate contents before the full recursive
                // CheckIfAnyModelsExist.
                if (d.GetDirectories().Length != 0 || d.GetFiles("*.mph").Length != 0)
                {
                    if (!node.Nodes.ContainsKey(d.FullName) && CheckIfAnyModelsExist(d))
                    {
                        TreeNode subNode = node.Nodes.Add(d.FullName.TrimEnd('\\'),
                                                          d.Name.Replace(@"_", @" "),
                                                          @"modlibfolder.png",
                                                          @"modlibfolder.png");
                        AddModelFolder(d, subNode, userDefinedLibrary);
                    }
                }
            }
            var modelLibModels = new List<ModelLibraryModel>();
            foreach (FileInfo file in directoryInfo.GetFiles())
            {
                if (file.Name.ToLower().EndsWith(@".mph"))
                {
                    modelLibModels.Add(ResolveModelLibraryMph(file));
                }
            }
            foreach (var modelLibModel in modelLibModels)
            {
                if (!userDefinedLibrary)
                {
                    if (!_modelLibraryModelsDict.ContainsKey(modelLibModel.MphFileInfo.FullName))
                    {
                        node.Nodes.Add(modelLibModel.MphFileInfo.FullName,
                                       modelLibModel.ModelName,
                                       @"general_leaf.png",
                                       @"general_leaf.png");
                        _modelLibraryModelsDict.Add(modelLibModel.MphFileInfo.FullName, modelLibModel);
                    }
                }
                else
                {
                    node.Nodes.Add(modelLibModel.MphFileInfo.FullName,
                                   modelLibModel.ModelName,
                                   @"general_leaf.png",
                                   @"general_leaf.png");
                }
            }
        }

        /// <summary>
        /// Plain model for unfiltered and user folders: the name is the file name with .mph
        /// removed, and no product or description is set.
        /// </summary>
        private ModelLibraryModel ResolveModelLibraryMph(FileInfo mphModelFile)
        {
            var modelLibraryModel = new ModelLibraryModel(_modelsDirectoryInfo, _modelsDocRootDirectoryInfo)
                                    {
                                        MphFileInfo = mphModelFile, 
                                        ModelName = mphModelFile.Name.Replace(@".mph", @"")
                                    };
            return modelLibraryModel;
        }

        /// <summary>
        /// Filter-mode model: adds the nearest ancestor producttag and, when the element has
        /// descriptiontag, a localization key; descriptiontag ab and model beam give
        /// modeldescr_ab/beam, which AfterSelect passes to Localize.
        /// </summary>
        private ModelLibraryModel ResolveModelLibraryMph(FileInfo mphModelFile, XmlNode xmlModelNode)
        {
            var modelLibraryModel = new ModelLibraryModel(_modelsDirectoryInfo, _modelsDocRootDirectoryInfo);
            modelLibraryModel.MphFileInfo = mphModelFile;
            modelLibraryModel.ModelName = mphModelFile.Name.Replace(@".mph", @"");
            string modelParentProduct = findParentProductTag(xmlModelNode);
            if (modelParentProduct != null)
            {
                modelLibraryModel.ModelsParentProductName = modelParentProduct;
            }
            if (xmlModelNode.Attributes != null &&
                xmlModelNode.Attributes.GetNamedItem(@"descriptiontag") != null)
            {
                modelLibraryModel.ModelDescription =
                    @"modeldescr_" + xmlModelNode.Attributes.GetNamedItem(@"descriptiontag").InnerText +
                    @"/" + modelLibraryModel.ModelName;
            }
            return modelLibraryModel;
        }

        /// <summary>
        /// Climbs the filter XML from the model element to the nearest ancestor with producttag.
        /// Returns null at the document node, whose Attributes is null, or when no parent exists.
        /// Example: a model under an untagged folder inside a folder with producttag ab returns ab.
        /// </summary>
        private String findParentProductTag(XmlNode xmlNode)
        {
            if (xmlNode.ParentNode != null)
            {
                if (xmlNode.ParentNode.Attributes != null)
                {
                    if (xmlNode.ParentNode.Attributes.GetNamedItem("producttag") != null)
                    {
                        return xmlNode.ParentNode.Attributes.GetNamedItem("producttag").Value;
                    }
                    else
                    {
                        return findParentProductTag(xmlNode.ParentNode);
                    }
                }
                else
                {
                    return null;
                }

            }
            return null;
        }

        /// <summary>
        /// Leaves are keyed by their full .mph path, so the key becomes the FileInfo directly; a
        /// selected folder or no selection gives null.
        /// </summary>
        public FileInfo GetSelectedModelLibraryModelMph()
        {
            if (modelTreeView.SelectedNode != null)
            {
                if (modelTreeView.SelectedNode.Name.ToLower().EndsWith(@".mph"))
                {
                    return new FileInfo(modelTreeView.SelectedNode.Name);
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the whole tree for nodes with this key and sets the text on every match; an
        /// unknown key changes nothing.
        /// </summary>
        public void SetNodeText(string nodeKey, string nodeText)
        {
            TreeNode[] treeNodes = modelTreeView.Nodes.Find(nodeKey, true);
            foreach (TreeNode node in treeNodes)
            {
                node.Text = nodeText;
            }
        }

        /// <summary>
        /// Resets every selection-dependent control first so no state from the previous node
        /// survives, then enables what fits the new node: Remove for user library roots, Open and
        /// details for models.
        /// </summary>
        private void modelTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            removeSelectedToolStripButton.Enabled = false;
            openButton.Enabled = false;
            modelPdfButton.Enabled = false;
            modelDescriptionLabel.Text = string.Empty;
            modelPictureBox.Image = modelTreeView.ImageList.Images[@"modlib_empty.png"];
            if (e.Node != null)
            {
                // Only top-level nodes can be user libraries; other roots leave Remove disabled.
                if (e.Node.Level == 0)
                {
                    //The node is a root node, user defined libraries is able to be 
                    //deleted (removed from the modelTreeView) and we want to enable the related button
                    foreach (var udDir in _userDefinedLibrariesDirectoryInfo)
                    {
                        if (udDir.FullName.TrimEnd('\\').CompareTo(e.Node.Name) == 0)
                        {
                            removeSelectedToolStripButton.Enabled = true;
                        }
                    }
                }
                else if (e.Node.Name.ToLower().EndsWith(@".mph"))
                {
                    //The node is a model, we want to enable the open button to open the model file
                    openButton.Enabled = true;
                    //Do we already have the model pdf and image resolved from previously? 
                    if (_modelLibraryModelsDict.ContainsKey(e.Node.Name))
                    {
                        // Cached models show the cached image and the localized description key,
                        // which Localize returns unchanged when untranslated; modelPdfButton_Click
                        // checks ModelPdfFileInfo before opening anything.
                        modelPictureBox.Image = _modelLibraryModelsDict[e.Node.Name].ModelImagePng;
                        // Do we have a PDF content?
                        modelDescriptionLabel.Text = Localize(_modelLibraryModelsDict[e.Node.Name].ModelDescription);
                        modelPdfButton.Enabled = true;
                    }
                    else //If dict does not contains values we need to resolve it one more time from zip file
                    {
                        // How to get image from zip content? extension must be .png to be displayed on modelPictureBox
                        List<ZipFile.CompressedFileEntry> fileEntryList = ZipFile.ReadZipCompressedFile(new FileInfo(e.Node.Name));
                        // Uncached leaves, such as those of user libraries, get only the image:
                        // the entry named exactly modelimage.png is decoded when present, while
                        // the description stays empty and PDF stays disabled.
                        foreach (ZipFile.CompressedFileEntry fileEntry in fileEntryList)
                        {
                            if (fileEntry.FileName.CompareTo(@"modelimage.png") == 0)
                            {
                                using (var ms = new MemoryStream(ZipFile.GetZipFileEntry(fileEntry)))
                                {
                                    // A copy, so the image does not need the stream once it is disposed.
                                    modelPictureBox.Image = new Bitmap(Image.FromStream(ms));
                                }
                            }
                        }
                    }
                }
            }
            // The combined button needs both buttons, so it is enabled only for cached models.
            if (openButton.Enabled && modelPdfButton.Enabled)
            {
                openModelAndPdfButton.Enabled = true;
            }
            else
            {
                openModelAndPdfButton.Enabled = false;
            }
        }

        /// <summary>
        /// Raises OpenModelCalled with the selected leaf's path; the button is enabled only for
        /// .mph leaves, so the argument is a model file there.
        /// </summary>
        private void openButton_Click(object sender, EventArgs e)
        {
            if (modelTreeView.SelectedNode != null)
            {
                if (OpenModelCalled != null)
                {
                    OpenModelCalled(GetSelectedModelLibraryModelMph());
                }
            }
        }

        /// <summary>
        /// Opens the cached model's PDF by passing its path to Process.Start, which hands it to the
        /// program associated with the file type; failures are swallowed.
        /// </summary>
        private void modelPdfButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (modelTreeView.SelectedNode != null)
                {
                    if (_modelLibraryModelsDict.ContainsKey(modelTreeView.SelectedNode.Name))
                    {
                        ModelLibraryModel modelLibraryModel = _modelLibraryModelsDict[modelTreeView.SelectedNode.Name];
                        if (modelLibraryModel.ModelPdfFileInfo != null)
                        {
                            Process.Start(modelLibraryModel.ModelPdfFileInfo.FullName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void openModelAndPdfButton_Click(object sender, EventArgs e)
        {
            // PDF first, then the model, reusing both buttons' Click handlers.
            modelPdfButton.PerformClick();
            openButton.PerformClick();
        }

        /// <summary>
        /// Rebuilds with the last filter, then disables the model buttons because the selection
        /// they belonged to is gone.
        /// </summary>
        private void refreshToolStripButton_Click(object sender, EventArgs e)
        {
            RefreshModelLibrary();
            DisableButtons();
        }

        private void DisableButtons()
        {
            openButton.Enabled = false;
            modelPdfButton.Enabled = false;
            openModelAndPdfButton.Enabled = false;
        }

        /// <summary>
        /// Both clears are needed: the builders skip keys already in the tree and leaves already in
        /// the cache, so leftover state would hide models after the rebuild.
        /// </summary>
        private void RefreshModelLibrary()
        {
            modelTreeView.Nodes.Clear();
            _modelLibraryModelsDict.Clear();
            modelDescriptionLabel.Text = string.Empty;
            modelPictureBox.Image = modelTreeView.ImageList.Images[@"modlib_empty.png"];
            AddModelsContent(_modelFilterContent);
        }

        private String ConvertPropertyPathToInternal(String path)
        {
            // Matches a word followed by an escaped colon, such as g in g\:.
            string scopeLetterPattern =
                @"(\w+)\\:";
            var scopeLetterRegEx = new Regex(scopeLetterPattern, RegexOptions.IgnoreCase);
            // g\:\\models\\models.mph, as ConvertInternalPathToProperty writes it
            Match scopeLetterMatch = scopeLetterRegEx.Match(path);
            if (scopeLetterMatch.Success && scopeLetterMatch.Groups.Count > 0)
            {
                // First Capture
                string scopeLetter = scopeLetterMatch.Groups[1].Captures[0].Value;
                // Example: g\:\\models\\models.mph is split on backslashes, with empties dropped,
                // into g, :, models and models.mph.
                string[] pathParts =
                    path.Replace(scopeLetter + @"\\\\:", scopeLetter + @":").Split(new string[] { @"\" },
                                                                                   StringSplitOptions.
                                                                                       RemoveEmptyEntries);
                var internalPath = new StringBuilder();
                bool first = true;
                // No separator follows the first part, so the drive and its colon join: g, then
                // :\, models\, models.mph\, giving g:\models\models.mph once the trailing
                // backslash is trimmed.
                foreach (string pathPart in pathParts)
                {
                    internalPath.Append(pathPart);
                    if (first)
                    {
                        first = false;
                        continue;
                    }
                    internalPath.Append(@"\");
                }
                return internalPath.ToString().TrimEnd('\\');
            }
            // Without an escaped drive the value must be an absolute URI; otherwise the Uri
            // constructor throws, and the callers' catch blocks handle it.
            var uri = new Uri(path);
            return uri.LocalPath.TrimEnd('\\');
        }

        private String ConvertInternalPathToProperty(String path)
        {
            // Inverse of ConvertPropertyPathToInternal: g:\models becomes g:\\models once
            // backslashes are doubled, then g\:\\models once the colon after the matched word is
            // escaped.
            string scopeLetterPattern =
                @"(\w+):";
            var scopeLetterRegEx = new Regex(scopeLetterPattern, RegexOptions.IgnoreCase);
            // first replace to double backslash g:\models\models.mph
            // file\\:/g\\:/models/models.mph
            Match scopeLetterMatch = scopeLetterRegEx.Match(path);
            if (scopeLetterMatch.Success && scopeLetterMatch.Groups.Count > 0)
            {
                // First Capture
                string scopeLetter = scopeLetterMatch.Groups[1].Captures[0].Value;
                return path.Replace(@"\", @"\\").Replace(scopeLetter + @":", scopeLetter + @"\:");
            }

            // Paths with no word-colon pair are tried as URIs and written as their LocalPath with
            // doubled backslashes; if that fails, the failure is traced and the input returned
            // unchanged.
            try
            {
                var uri = new Uri(path);
                return uri.LocalPath.Replace(@"\", @"\\");
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format("Could not make URI of {0}", path));
                Trace.WriteLine(ex);
            }
            return path;
        }

        /// <summary>
        /// Lets the user pick a new models root for this install and saves it to the prefs file.
        /// Nothing happens when that file does not exist, and any failure is only traced.
        /// </summary>
        private void modelLibPathToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                var rennetorPrefsFile = new FileInfo(System.IO.Path.Combine(CsPaths.CsSettingsFolder, @"rennetor.prefs"));
                if (rennetorPrefsFile.Exists)
                {
                    String modelLibraryValues = "";
                    String modelLibraryKeys = "";
                    String[] allLines = File.ReadAllLines(rennetorPrefsFile.FullName);
                    int modelLibraryValueIndex = -1;
                    int modelLibraryKeyIndex = -1;
                    // Same scan as ResolveModelsLibraryRoot, also keeping both line indexes so the
                    // lines can be rewritten in place.
                    for (int i = 0; i < allLines.Length; i++)
                    {
                        if (allLines[i].StartsWith(ModelLibRootPrefsValuesString))
                        {
                            modelLibraryValues = allLines[i].Replace(ModelLibRootPrefsValuesString, @"");
                            modelLibraryValueIndex = i;
                            if (modelLibraryKeyIndex != -1)
                            {
                                break;
                            }
                        }
                        if (allLines[i].StartsWith(ModelLibRootPrefsKeyString))
                        {
                            modelLibraryKeys = allLines[i].Replace(ModelLibRootPrefsKeyString, @"");
                            modelLibraryKeyIndex = i;
                            if (modelLibraryValueIndex != -1)
                            {
                                break;
                            }
                        }
                    }
                    var dlg = new FolderBrowserDialog();
                    dlg.Description = Localize("Set_model_library_root");
                    // -1 means no stored entry for this install's key, so the write step below
                    // appends instead of replacing.
                    int modelLibraryToReplaceIndex = -1;
                    if (modelLibraryValueIndex != -1 && modelLibraryKeyIndex != -1)
                    {
                        string[] librariesSavedPath = modelLibraryValues.Split(new[] {','}, 
                            StringSplitOptions.RemoveEmptyEntries);
                        string[] keysSavedPath = modelLibraryKeys.Split(new[] {','}, 
                            StringSplitOptions.RemoveEmptyEntries);
                        
                        // When a key matches CsRoot, the dialog opens at the stored root and i is
                        // kept for in-place replacement; with several matches the last one wins.
                        if (keysSavedPath.Length > 0 && keysSavedPath.Length == librariesSavedPath.Length)
                        {
                            for (int i = 0; i < keysSavedPath.Length; i++)
                            {
                                string keyModLibVersionPath = keysSavedPath[i];
                                // Do not unescape CsRoot path saving, makes file path harder to decipher from
                                // the clues of rest of prefs file
                                if (String.Compare(ConvertPropertyPathToInternal(keyModLibVersionPath), 
                                    CsPaths.CsRoot.Replace(@"/", @"\")) == 0)
                                {

                                    string modelLibPath = librariesSavedPath[i];
                                    modelLibPath = ConvertPropertyPathToInternal(modelLibPath);
                                    if (modelLibPath.Length > 0)
                                    {
                                        dlg.SelectedPath = modelLibPath;
                                        modelLibraryToReplaceIndex = i;
                                    }
                                }
                            }
                        }
                    }
                    dlg.ShowNewFolderButton = true;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        //No equals or inside each other
                        TreeNode[] treeNodes = modelTreeView.Nodes.Find(dlg.SelectedPath, true);
                        // Compares whole keys against every node at every level, so a folder
                        // already shown as a root, subfolder or leaf is refused.
                        if (treeNodes.Length != 0)
                        {
                            MessageBox.Show(Localize(@"It_is_not_possible_to_add_a_library_identical_to,_containing,_or_being_contained_in,_any_already_used_library."),
                                            Localize(@"Duplicate_model_libraries"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }

                        string modelsPath = dlg.SelectedPath;
                        // First case: this install already has an entry, so only its value is
                        // replaced and the keys line stays. Example: values x,y with index 1
                        // become x and the new path.
                        if (modelLibraryToReplaceIndex != -1)
                        {
                            string[] libraryPrefsArray = modelLibraryValues.Split(new[] { ',' },
                                StringSplitOptions.RemoveEmptyEntries);
                            libraryPrefsArray[modelLibraryToReplaceIndex] = ConvertInternalPathToProperty(modelsPath);
                            var modLibBuilder = new StringBuilder();
                            foreach (string libraryPrefsValue in libraryPrefsArray)
                            {
                                modLibBuilder.Append(libraryPrefsValue);
                                modLibBuilder.Append(@",");
                            }
                            modelLibraryValues = modLibBuilder.ToString().TrimEnd(',');
                            allLines[modelLibraryValueIndex] = ModelLibRootPrefsValuesString +
                                                                modelLibraryValues;
                        }
                        else if (modelLibraryValueIndex != -1)
                        {
                            // Second case: a values line exists but holds no entry for this
                            // install, so the new root and this CsRoot are appended to the two
                            // lines, keeping their positions paired.
                            allLines[modelLibraryValueIndex] = ModelLibRootPrefsValuesString + modelLibraryValues + @"," +
                                             ConvertInternalPathToProperty(modelsPath);
                            allLines[modelLibraryKeyIndex] = ModelLibRootPrefsKeyString + modelLibraryKeys + @"," +
                                             ConvertInternalPathToProperty(CsPaths.CsRoot.Replace(@"/", @"\"));
                        }
                        else
                        {
                            // Third case: there is no values line, so the array grows by two and
                            // both lines are added at the end.
                            string[] tmpAllLines = new String[allLines.Length];
                            allLines.CopyTo(tmpAllLines, 0);
                            allLines = new String[allLines.Length + 2];
                            tmpAllLines.CopyTo(allLines, 0);
                            allLines[tmpAllLines.Length] = ModelLibRootPrefsValuesString +
                                                            ConvertInternalPathToProperty(modelsPath);
                            allLines[tmpAllLines.Length + 1] = ModelLibRootPrefsKeyString +
                                            ConvertInternalPathToProperty(CsPaths.CsRoot.Replace(@"/", @"\"));

                        }

                        // The tree is rebuilt only when the root changed, while the prefs file is
                        // written in every OK case, after the rebuild.
                        if (_modelsDirectoryInfo.FullName.CompareTo(modelsPath) != 0)
                        {
                            _modelsDirectoryInfo = new DirectoryInfo(modelsPath);
                            RefreshModelLibrary();
                        }
                        File.WriteAllLines(rennetorPrefsFile.FullName, allLines);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Rewrites the whole user-libraries line from _userDefinedLibrariesDirectoryInfo,
        /// replacing the first such line or appending one; an empty list writes the bare prefix.
        /// When the prefs file is absent nothing is written, while the in-memory list keeps its
        /// change.
        /// </summary>
        private void WriteUserDefLibToPreferences()
        {
            var rennetorPrefsFile = new FileInfo(System.IO.Path.Combine(CsPaths.CsSettingsFolder, @"rennetor.prefs"));
            if (rennetorPrefsFile.Exists)
            {
                String[] allLines = File.ReadAllLines(rennetorPrefsFile.FullName);
                int modelLibraryUsrIndex = -1;
                for (int i = 0; i < allLines.Length; i++)
                {
                    if (allLines[i].StartsWith(UserLibraryPrefsString))
                    {
                        modelLibraryUsrIndex = i;
                        break;
                    }
                }
                var modLibUsrBuilder = new StringBuilder();
                modLibUsrBuilder.Append(UserLibraryPrefsString);
                foreach (DirectoryInfo dir in _userDefinedLibrariesDirectoryInfo)
                {
                    // file:///d:/models
                    // We ensure that the user dir does not contain a trailing backslash
                    var userDir = new Uri(dir.FullName);

                    // From file:///d:/models to file:///d\\:/models
                    var scopeLetterPattern =
                        @"file:///(\w+):/";
                    var scopeLetterRegEx = new Regex(scopeLetterPattern, RegexOptions.IgnoreCase);
                    Match scopeLetterMatch = scopeLetterRegEx.Match(userDir.ToString());
                    // Retrieve the local drive letter 
                    string userDirStr = userDir.ToString();
                    if (scopeLetterMatch.Success && scopeLetterMatch.Groups.Count == 2)
                    {
                        string scopeLetter = scopeLetterMatch.Groups[1].Captures[0].Value;
                        userDirStr = userDirStr.Replace(@"file:///" + scopeLetter + @":/",
                                                        @"file\:/" + scopeLetter + @"\:/");

                    }
                    modLibUsrBuilder.Append(userDirStr);
                    modLibUsrBuilder.Append(@",");
                }
                if (modelLibraryUsrIndex != -1)
                {
                    allLines[modelLibraryUsrIndex] = modLibUsrBuilder.ToString().TrimEnd(',');
                }
                else
                {
                    var tmpAllValueLines = new List<string>();
                    tmpAllValueLines.AddRange(allLines);
                    tmpAllValueLines.Add(modLibUsrBuilder.ToString().TrimEnd(','));
                    allLines = tmpAllValueLines.ToArray();
                }
                File.WriteAllLines(rennetorPrefsFile.FullName, allLines);
            }
        }

        /// <summary>
        /// Adds a folder as a user library after two duplicate checks; only when both pass is it
        /// saved to prefs and shown.
        /// </summary>
        private void userModelLibraryToolStripButton_Click(object sender, EventArgs e)
        {
            var dlg = new FolderBrowserDialog();
            dlg.Description = Localize("Add_user_model_library");
            dlg.ShowNewFolderButton = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // First check: the chosen folder itself must not already be a node key anywhere in
                // the tree.
                TreeNode[] treeNodes = modelTreeView.Nodes.Find(dlg.SelectedPath, true);
                if (treeNodes.Length != 0)
                {
                    MessageBox.Show(Localize(@"It_is_not_possible_to_add_a_library_identical_to,_containing,_or_being_contained_in,_any_already_used_library."),
                                    Localize(@"Duplicate_model_libraries"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // The node is built off-tree and filled first, so its children can be checked
                // against the tree before anything is committed.
                var userDefNode = new TreeNode();
                var userDirInfo = new DirectoryInfo(dlg.SelectedPath);
                userDefNode.Name = userDirInfo.FullName;
                userDefNode.Text = userDirInfo.Name;
                userDefNode.ImageKey = @"modlibfolder.png";
                userDefNode.SelectedImageKey = @"modlibfolder.png";
                AddModelFolder(new DirectoryInfo(dlg.SelectedPath), userDefNode, true);
                // Second check: each direct child's key, whether subfolder or model path, must be
                // absent from the tree; any hit aborts with nothing added or saved. Deeper levels
                // are not compared.
                foreach (TreeNode node in userDefNode.Nodes)
                {
                    treeNodes = modelTreeView.Nodes.Find(node.Name, true);
                    if (treeNodes.Length != 0)
                    {
                        MessageBox.Show(Localize(@"It_is_not_possible_to_add_a_library_identical_to,_containing,_or_being_contained_in,_any_already_used_library."),
                                        Localize(@"Duplicate_model_libraries"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                // Order: the list first, then prefs, which are written from the list, then the
                // tree; the cache is not touched because user leaves never enter it.
                _userDefinedLibrariesDirectoryInfo.Add(new DirectoryInfo(dlg.SelectedPath));
                WriteUserDefLibToPreferences();
                modelTreeView.Nodes.Add(userDefNode);
            }
        }

        /// <summary>
        /// Removes the selected sub branch of the model library tree
        /// from _userDefinedLibrariesDirectoryInfo list of DirectoryInfo and 
        /// also from the preference file available
        /// </summary>
        private void removeSelectedToolStripButton_Click(object sender, EventArgs e)
        {
            // Only a node whose key equals a stored user library path, trailing backslash trimmed,
            // is removed; any other selection does nothing. Removal saves the list and rebuilds
            // the whole tree rather than detaching one node.
            if (modelTreeView.SelectedNode != null)
            {
                DirectoryInfo dirInfoToRemove = null;
                foreach (DirectoryInfo dir in _userDefinedLibrariesDirectoryInfo)
                {
                    if (dir.FullName.TrimEnd('\\').CompareTo(modelTreeView.SelectedNode.Name) == 0)
                    {
                        dirInfoToRemove = dir;
                        break;
                    }
                }
                if (dirInfoToRemove != null)
                {
                    _userDefinedLibrariesDirectoryInfo.Remove(dirInfoToRemove);
                    WriteUserDefLibToPreferences();
                    RefreshModelLibrary();
                }
            }
        }

        /// <summary>
        /// Releases the designer components, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: creates the controls, sets fixed positions and sizes, and wires the
        /// Click and AfterSelect handlers. The help button and separator are hidden, the model
        /// buttons start disabled, and the captions set here are replaced by localized text in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ModelLibraryControl));
            this.modelPictureBox = new System.Windows.Forms.PictureBox();
            this.modelPdfButton = new System.Windows.Forms.Button();
            this.openButton = new System.Windows.Forms.Button();
            this.modelTreeView = new System.Windows.Forms.TreeView();
            this.modelLibraryToolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonDynamicHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.modelLibPathToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.userModelLibraryToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.removeSelectedToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.modelLibraryUpdateToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.modelDescriptionLabel = new System.Windows.Forms.Label();
            this.openModelAndPdfButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.modelPictureBox)).BeginInit();
            this.modelLibraryToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // modelPictureBox
            // 
            this.modelPictureBox.BackColor = System.Drawing.SystemColors.Window;
            this.modelPictureBox.Location = new System.Drawing.Point(18, 440);
            this.modelPictureBox.Name = "modelPictureBox";
            this.modelPictureBox.Size = new System.Drawing.Size(250, 210);
            this.modelPictureBox.TabIndex = 9;
            this.modelPictureBox.TabStop = false;
            // 
            // modelPdfButton
            // 
            this.modelPdfButton.Enabled = false;
            this.modelPdfButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.modelPdfButton.Location = new System.Drawing.Point(124, 402);
            this.modelPdfButton.Name = "modelPdfButton";
            this.modelPdfButton.Size = new System.Drawing.Size(95, 23);
            this.modelPdfButton.TabIndex = 7;
            this.modelPdfButton.Text = "Model PDF";
            this.modelPdfButton.UseVisualStyleBackColor = true;
            this.modelPdfButton.Click += new System.EventHandler(this.modelPdfButton_Click);
            // 
            // openButton
            // 
            this.openButton.Enabled = false;
            this.openButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.openButton.Location = new System.Drawing.Point(18, 402);
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(95, 23);
            this.openButton.TabIndex = 6;
            this.openButton.Text = "Open";
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new System.EventHandler(this.openButton_Click);
            // 
            // modelTreeView
            // 
            this.modelTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.modelTreeView.HideSelection = false;
            this.modelTreeView.Location = new System.Drawing.Point(18, 37);
            this.modelTreeView.Name = "modelTreeView";
            this.modelTreeView.ShowLines = false;
            this.modelTreeView.ShowNodeToolTips = true;
            this.modelTreeView.Size = new System.Drawing.Size(413, 314);
            this.modelTreeView.TabIndex = 5;
            this.modelTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.modelTreeView_AfterSelect);
            // 
            // modelLibraryToolStrip
            // 
            this.modelLibraryToolStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripButtonDynamicHelp,
            this.toolStripSeparator1,
            this.modelLibPathToolStripButton,
            this.userModelLibraryToolStripButton,
            this.removeSelectedToolStripButton,
            this.refreshToolStripButton,
            this.modelLibraryUpdateToolStripButton});
            this.modelLibraryToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.modelLibraryToolStrip.Location = new System.Drawing.Point(0, 0);
            this.modelLibraryToolStrip.Name = "modelLibraryToolStrip";
            this.modelLibraryToolStrip.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.modelLibraryToolStrip.Size = new System.Drawing.Size(453, 23);
            this.modelLibraryToolStrip.TabIndex = 10;
            this.modelLibraryToolStrip.Text = "toolStrip1";
            // 
            // toolStripButtonDynamicHelp
            // 
            this.toolStripButtonDynamicHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDynamicHelp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDynamicHelp.Image")));
            this.toolStripButtonDynamicHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDynamicHelp.Name = "toolStripButtonDynamicHelp";
            this.toolStripButtonDynamicHelp.Size = new System.Drawing.Size(23, 20);
            this.toolStripButtonDynamicHelp.Text = "Dynamic Help (F1)";
            this.toolStripButtonDynamicHelp.Visible = false;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            this.toolStripSeparator1.Visible = false;
            // 
            // refreshToolStripButton
            // 
            this.refreshToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("refreshToolStripButton.Image")));
            this.refreshToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshToolStripButton.Name = "refreshToolStripButton";
            this.refreshToolStripButton.Size = new System.Drawing.Size(23, 20);
            this.refreshToolStripButton.Text = "Refresh";
            this.refreshToolStripButton.Click += new System.EventHandler(this.refreshToolStripButton_Click);
            // 
            // modelLibPathToolStripButton
            // 
            this.modelLibPathToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.modelLibPathToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("modelLibPathToolStripButton.Image")));
            this.modelLibPathToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.modelLibPathToolStripButton.Name = "modelLibPathToolStripButton";
            this.modelLibPathToolStripButton.Size = new System.Drawing.Size(23, 20);
            this.modelLibPathToolStripButton.Text = "Set Model Library Root";
            this.modelLibPathToolStripButton.Click += new System.EventHandler(this.modelLibPathToolStripButton_Click);
            // 
            // userModelLibraryToolStripButton
            // 
            this.userModelLibraryToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.userModelLibraryToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("userModelLibraryToolStripButton.Image")));
            this.userModelLibraryToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.userModelLibraryToolStripButton.Name = "userModelLibraryToolStripButton";
            this.userModelLibraryToolStripButton.Size = new System.Drawing.Size(23, 20);
            this.userModelLibraryToolStripButton.Text = "Add User Model Library";
            this.userModelLibraryToolStripButton.Click += new System.EventHandler(this.userModelLibraryToolStripButton_Click);
            // 
            // removeSelectedToolStripButton
            // 
            this.removeSelectedToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeSelectedToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("removeSelectedToolStripButton.Image")));
            this.removeSelectedToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeSelectedToolStripButton.Name = "removeSelectedToolStripButton";
            this.removeSelectedToolStripButton.Size = new System.Drawing.Size(23, 20);
            this.removeSelectedToolStripButton.Text = "Remove Selected";
            this.removeSelectedToolStripButton.Click += new System.EventHandler(this.removeSelectedToolStripButton_Click);
            // 
            // modelLibraryUpdateToolStripButton
            // 
            this.modelLibraryUpdateToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.modelLibraryUpdateToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("modelLibraryUpdateToolStripButton.Image")));
            this.modelLibraryUpdateToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.modelLibraryUpdateToolStripButton.Name = "modelLibraryUpdateToolStripButton";
            this.modelLibraryUpdateToolStripButton.Size = new System.Drawing.Size(23, 20);
            this.modelLibraryUpdateToolStripButton.Text = "Model Library Update";
            // 
            // modelDescriptionLabel
            // 
            this.modelDescriptionLabel.Location = new System.Drawing.Point(15, 653);
            this.modelDescriptionLabel.Name = "modelDescriptionLabel";
            this.modelDescriptionLabel.Size = new System.Drawing.Size(253, 118);
            this.modelDescriptionLabel.TabIndex = 11;
            this.modelDescriptionLabel.Text = "dev";
            // 
            // openModelAndPdfButton
            // 
            this.openModelAndPdfButton.Enabled = false;
            this.openModelAndPdfButton.Location = new System.Drawing.Point(19, 368);
            this.openModelAndPdfButton.Name = "openModelAndPdfButton";
            this.openModelAndPdfButton.Size = new System.Drawing.Size(200, 23);
            this.openModelAndPdfButton.TabIndex = 12;
            this.openModelAndPdfButton.Text = "Open Model and PDF";
            this.openModelAndPdfButton.UseVisualStyleBackColor = true;
            this.openModelAndPdfButton.Click += new System.EventHandler(this.openModelAndPdfButton_Click);
            // 
            // ModelLibraryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.openModelAndPdfButton);
            this.Controls.Add(this.modelDescriptionLabel);
            this.Controls.Add(this.modelLibraryToolStrip);
            this.Controls.Add(this.modelPictureBox);
            this.Controls.Add(this.modelPdfButton);
            this.Controls.Add(this.openButton);
            this.Controls.Add(this.modelTreeView);
            this.Name = "ModelLibraryControl";
            this.Size = new System.Drawing.Size(453, 792);
            ((System.ComponentModel.ISupportInitialize)(this.modelPictureBox)).EndInit();
            this.modelLibraryToolStrip.ResumeLayout(false);
            this.modelLibraryToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
