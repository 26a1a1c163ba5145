/*
 * Loads hardware model definitions from an XML configuration file into a list of HardwareTypeModel
 * objects and lets callers look one up by model id. The constructor checks that the file exists,
 * then ParserXml reads the root's InitialChannels attribute and builds one model per root child.
 * Each model's ModeConfiguration block goes to the two mode readers, which fill the model's
 * dictionaries and hand back a default value through a ref parameter. Parse failures propagate up
 * to the constructor, which reports them in a message box instead of throwing.
 */
namespace PETWpf.Models
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using global::Theme.Unofficial.ViewBase;
    using System.IO;

    /// <summary>
    /// a scrpited model class to contain  hardwarereadwrite information ,a list to store HardwareTypemodels and IsConnected states.
    /// </summary>
    public class HardwareTypeCollectionModel : ModelBase
    {
        /// <summary>
        /// Initializes a new instance of the HardwareTypeCollectionModel class
        /// </summary>
        /// <param name="path">xmlpath</param>
        public HardwareTypeCollectionModel(string path)
        {
            // Created before the try so HardwareTypeModels is never null, even when the file is
            // missing or parsing fails. After a failure the list keeps the models that were added
            // before the failing element.
            this.HardwareTypeModels = new List<HardwareTypeModel>();
            try
            {
                // A missing file is reported but not thrown, which leaves InitialChannels at 0 and
                // the list empty.
                if (File.Exists(path))
                {
                    this.ParserXml(path);
                }
                else
                {
                    ZallanexMessageBox.Show("Can't find file : " + path, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                }
            }
            catch (Exception)
            {
                // Catches whatever ParserXml throws, such as a missing attribute, a non-numeric
                // value or a duplicate mode name, so configuration problems never escape the
                // constructor.
                ZallanexMessageBox.Show("An error occurred while reading the configuration file\r\nThe software may not work properly, please re-install it.", "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Gets initial channels.
        /// </summary>
        public int InitialChannels { get; private set; }
 
        /// <summary>
        /// Gets collection
        /// </summary>
        public List<HardwareTypeModel> HardwareTypeModels { get; private set; }

        /// <summary>
        /// find The HardwareModel between HardwareModels
        /// </summary>
        /// <param name="Id">HardwareModelId</param>
        /// <returns>value of HardwareModel</returns>
        public HardwareTypeModel Find(int Id)
        {
            // Scans in file order, so if several models share an id the first one loaded is
            // returned; null means no model matched.
            foreach (HardwareTypeModel model in this.HardwareTypeModels)
            {
                if (model.ModelId == Id)
                {
                    return model;
                }
            }

            return null;
        }

        /// <summary>
        /// Read operation mode.
        /// </summary>
        /// <param name="root">root node</param>
        /// <param name="collection">collection</param>
        /// <param name="defaultValue">default value.</param>
        private void ReadModeConfiguration(XmlNode root, string modeName, Dictionary<string, int> collection, ref int defaultValue)
        {
            if (root.HasChildNodes)
            {
                // The XmlNode indexer returns the first child element with this name.
                XmlNode opMode = root[modeName];
                if (opMode.Name == modeName)
                {
                    try
                    {
                        // 获得Default
                        string defaultStringValue = opMode.Attributes["Default"].Value;
                        // The Default attribute is required and must parse as an integer; the
                        // result is written to the caller's variable through ref.
                        defaultValue = int.Parse(defaultStringValue);

                        // 获得所有的OperationMode
                        XmlNodeList nodes = opMode.ChildNodes;
                        // Every child of the mode element becomes one entry, whatever its element
                        // name. For example Default="1" with children Name="A" Value="0" and
                        // Name="B" Value="1" gives defaultValue 1 and {A:0, B:1}. A repeated Name
                        // makes Dictionary.Add throw.
                        foreach (XmlNode node in nodes)
                        {
                            string Name = node.Attributes["Name"].Value;
                            int Value = int.Parse(node.Attributes["Value"].Value);
                            collection.Add(Name, Value);
                        }
                    }
                    catch (Exception e)
                    {
                        // Rethrown so the failure reaches ParserXml and then the constructor's
                        // handler.
                        throw e;
                    }
                }
            }
        }

        /// <summary>
        /// Read signal input mode.
        /// </summary>
        /// <param name="root">被读取的root</param>
        /// <param name="modeName">mode的名称</param>
        /// <param name="collection">modeコレクション</param>
        /// <param name="defaultValue">默认值</param>
        private void ReadSignalInputModeConfiguration(XmlNode root, string modeName, Dictionary<string, SignalInputMode> collection, ref int defaultValue)
        {
            if (root.HasChildNodes)
            {
                XmlNode opMode = root[modeName];
                if (opMode.Name == modeName)
                {
                    try
                    {
                        // 获得Default
                        string defaultStringValue = opMode.Attributes["Default"].Value;
                        // Same contract as the operation-mode reader: the Default attribute is
                        // required, must be an integer, and is returned through ref.
                        defaultValue = int.Parse(defaultStringValue);

                        // 获得所有的Mode
                        XmlNodeList nodes = opMode.ChildNodes;
                        foreach (XmlNode node in nodes)
                        {
                            string Name = node.Attributes["Name"].Value;
                            int Value = int.Parse(node.Attributes["Value"].Value);
                            // bool.Parse accepts only "True" or "False", ignoring case and
                            // surrounding whitespace, and throws on anything else; the flag is
                            // stored with the value in one SignalInputMode.
                            bool SupportSuppress = bool.Parse(node.Attributes["SupportSuppress"].Value);
                            collection.Add(Name, new SignalInputMode(Value, SupportSuppress));
                        }

                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }
            }
        }

        /// <summary>
        /// 解析XML文件
        /// </summary>
        /// <param name="xmlPath">被解析XML名称(path)</param>
        private void ParserXml(string xmlPath)
        {
            //xml解析
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that the file refers
            // to.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(xmlPath);
                if (xmlDoc.HasChildNodes)
                {
                    XmlElement root = xmlDoc.DocumentElement;
                    // The root must carry an integer InitialChannels attribute, or the whole load
                    // fails.
                    if (root != null)
                    {
                        // 获得InitialChannels
                        this.InitialChannels = int.Parse(root.Attributes["InitialChannels"].Value);
                        // 获取所有的Model
                        XmlNodeList modelNodes = root.ChildNodes;
                        // Every child of the root is treated as a model element. All seven
                        // attributes read below are required, and a missing one makes the .Value
                        // access throw a NullReferenceException.
                        foreach (XmlNode model in modelNodes)
                        {
                            HardwareTypeModel models = new HardwareTypeModel() ;
                            models.Name = model.Attributes["Name"].Value;
                            models.ModelId = int.Parse(model.Attributes["Id"].Value);
                            models.MaxChannels = int.Parse(model.Attributes["MaxChannels"].Value);
                            models.FlashMemorySize = int.Parse(model.Attributes["FlashMemorySize"].Value);
                            models.FlashMemoryReservedSize = int.Parse(model.Attributes["FlashMemoryReservedSize"].Value);
                            models.MaxPlaybackTime = int.Parse(model.Attributes["MaxPlaybackTime"].Value);
                            models.ImageFileName = model.Attributes["Image"].Value;
                            if (model.HasChildNodes)
                            {
                                // Only the first child is examined, so mode data placed in any
                                // later child is not read.
                                XmlNode child = model.FirstChild;
                                if (child.Name == "ModeConfiguration")
                                {
                                    // One variable is reused for all three readers, and each
                                    // result is copied to the model straight after its call,
                                    // before the next reader runs.
                                    int mode = 0;

                                    // SignalInputMode
                                    this.ReadSignalInputModeConfiguration(child, "SignalInputMode", models.SignalInputModeCollection, ref mode);
                                    models.DefaultSignalInputMode = mode;

                                    // OperationMode
                                    this.ReadModeConfiguration(child, "OperationMode", models.OperationModeCollection, ref mode);
                                    models.DefaultOperationMode = mode;

                                    // SoundSuppressValue
                                    this.ReadModeConfiguration(child, "SoundSuppressValue", models.SoundSuppressValueCollection, ref mode);
                                    models.DefaultSoundSuppressValue = mode;
                                }
                            }

                            // A model is added only after all its attributes and modes have
                            // parsed, so a failing element never enters the list.
                            this.HardwareTypeModels.Add(models);
                        }                        
                    }
                }
            }
            catch (Exception e)
            {
                // Passes the failure on to the constructor's catch.
                throw e;
            }
        }
    }
}
