/*
 * Describes one model file and reads its metadata on demand. The five metadata getters call
 * ResolveResources the first time any of them is read; it opens MphFileInfo as a zip archive,
 * reads the description and parent product name from the root element of model.xml, decodes
 * modelimage.png, and builds a PDF name and path from the product and ModelName. ModelName and
 * MphFileInfo need to be set before any of those getters is read. Description and product name set
 * earlier are kept by the resolution, while the image and PDF fields can be replaced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Drawing;

namespace Rennetor.ComAddIn.AddIn.UserControls
{
    /// <summary>
    /// Contains a model name and FileInfo
    /// </summary>
    public class ModelLibraryModel
    {
        /// <summary>
        /// Set as soon as ResolveResources starts, whether or not it succeeds, so resolution runs
        /// at most once per instance.
        /// </summary>
        private bool _isResourcesResolved = false;
        private Image _modelImagePng;
        private String _description = null;
        private String _modelsParentProductName = null;
        private String _modelPdfName = null;
        private FileInfo _modelPdfFileInfo = null;
        private readonly DirectoryInfo _modelLibraryRoot = null;
        /// <summary>
        /// May be null, in which case ResolveResources builds a PDF name but no PDF file path.
        /// </summary>
        private DirectoryInfo _modelsDocRoot = null;

        public string ModelName { get; set; }

        public FileInfo MphFileInfo { get; set; }

        public ModelLibraryModel(DirectoryInfo modelLibraryRoot, DirectoryInfo modelsDocRoot)
        {
            _modelLibraryRoot = modelLibraryRoot;
            _modelsDocRoot = modelsDocRoot;
        }
        
        public Image ModelImagePng
        {
            get
            {
                if (!_isResourcesResolved) ResolveResources();
                return _modelImagePng;
            }
            set { _modelImagePng = value; }
        }

        public string ModelPdfName
        {
            get
            {
                if (!_isResourcesResolved) ResolveResources();
                return _modelPdfName;
            }
            set 
            {
                _modelPdfName = value; 
            }
        }

        public FileInfo ModelPdfFileInfo
        {
            get
            {
                if (!_isResourcesResolved) ResolveResources();
                return _modelPdfFileInfo;
            }
            set
            {
                _modelPdfFileInfo = value;
            }
        }

        public string ModelDescription
        {
            get
            {
                if (!_isResourcesResolved) ResolveResources();
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public string ModelsParentProductName
        {
            get 
            {
                if (!_isResourcesResolved) ResolveResources();
                return _modelsParentProductName;                 
            }
            set
            {
                _modelsParentProductName = value;
            }
        }

        private void ResolveResources()
        {
            try
            {
                // Setting the flag first also keeps the property reads below, such as
                // ModelsParentProductName, from re-entering this method.
                _isResourcesResolved = true;
                // Any failure from here on, including a missing attribute, a null ModelName or an
                // unreadable image, ends in the empty catch and leaves whatever fields were
                // already set.
                List<ZipFile.CompressedFileEntry> resources = ZipFile.ReadZipCompressedFile(MphFileInfo);

                foreach (ZipFile.CompressedFileEntry entry in resources)
                {
                    if (entry.FileName.CompareTo("model.xml") == 0)
                    {
                        using (Stream model = new MemoryStream(ZipFile.GetZipFileEntry(entry)))
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.Load(model);
                            XmlNode xnodModel = xmlDoc.DocumentElement;
                            if (xnodModel != null)
                            {
                                String comments = xnodModel.Attributes["entityComments"].InnerText;
                                if (_modelsParentProductName == null)
                                {
                                    // Example: entityComments "models_acdc/intro" splits on '_'
                                    // and '/' into models, acdc, intro, so the product name is
                                    // acdc.
                                    String[] words = comments.Split('_', '/');
                                    if (words.Length >= 2)
                                    {
                                        ModelsParentProductName = words[1];
                                    }

                                    // A ModelName whose second '_' piece is llsw overrides the
                                    // product taken from the comments.
                                    String[] nameParts = this.ModelName.Split('_');
                                    if (nameParts.Length >= 2 && nameParts[1].CompareTo("llsw") == 0)
                                    {
                                        ModelsParentProductName = "llsw";
                                    }
                                }

                                // The whole comments text becomes the description unless a caller
                                // already set one.
                                if (_description == null)
                                {
                                    ModelDescription = comments;
                                }

                                String name = xnodModel.Attributes["entityName"].InnerText;
                            }
                        }
                    }

                    if (entry.FileName.CompareTo("modelimage.png") == 0)
                    {
                        using (Stream imagePngFile = new MemoryStream(ZipFile.GetZipFileEntry(entry)))
                        {
                            // The image is copied while its stream is open, so the copy does not
                            // need the stream once it is disposed.
                            this.ModelImagePng = new Bitmap(Image.FromStream(imagePngFile));
                        }
                    }
                }
                

                if (ModelsParentProductName != null)
                {
                    // Example: product acdc and ModelName busbar give models.acdc.busbar.pdf,
                    // placed under help\wtpwebapps\ROOT\doc\com.rennetor.help.models.acdc.busbar
                    // below the docs root.
                    ModelPdfName = "models." + ModelsParentProductName + "." + ModelName + ".pdf";
                    if (_modelsDocRoot != null)
                    {
                        ModelPdfFileInfo = new FileInfo(
                            Path.Combine(_modelsDocRoot.FullName, "help\\wtpwebapps\\ROOT\\doc\\" +
                            "com.rennetor.help.models." + ModelsParentProductName + "." + ModelName + "\\" + ModelPdfName));
                    }
                }

            }
            catch (Exception) {}
        }
    }
}
