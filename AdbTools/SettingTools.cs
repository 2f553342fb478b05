/*
 * Stores program settings in an XML file under the user's application-data folder. Each public
 * instance field maps by name to a child element of a Setting root. A new instance fills in
 * defaults and then overrides them from the file, so every new SettingTools, including the shared
 * Configration, reflects what was last saved. SaveSetting writes all fields back, and both loading
 * and saving finish by passing the proxy settings to Proxy.GetProxy().
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml;

namespace AdbTools
{
    /// <summary>
    /// 软件设置：保存在用户配置目录下的 Setting.xml（每个设置一个节点）
    /// </summary>
    public class SettingTools : ICloneable
    {
        private static string SettingFile = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MaxthonlittleHelper"), "Setting.xml");

        /// <summary>
        /// 当前使用的设置（在 SettingFile 之后初始化，才能读到保存的设置）
        /// </summary>
        public static SettingTools Configration = new SettingTools();

        public bool OpenStarHelper;
        public CloseType CloseToClose = CloseType.Ask;
        public string Savepath;
        public bool SetProxy;
        public string ProxyUser = "", ProxyServer = "", ProxyPort = "", ProxyPassPort = "";
        public string EBookSaveDir, AudioSaveDir, VideoSaveDir, WallPaperSaveDir;
        public bool Rinstall = true;
        public bool ConectionClient;

        /// <summary>
        /// The Defaul* values are properties, not fields, so the reflection in GetSetting and
        /// SaveSetting neither reads nor writes them.
        /// </summary>
        public bool DefaulOpenStarHelper { get { return false; } }
        public bool DefaultConectionClient { get { return true; } }
        public string DefaulSavepath { get { return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\MaxthonlittleHelper"; } }
        public bool DefaulSetProxy { get { return false; } }
        public string DefaulEBookSaveDir { get { return "Ebook"; } }
        public string DefaulAudioSaveDir { get { return "Music"; } }
        public string DefaulVideoSaveDir { get { return "Video"; } }
        public string DefaulWallPaperSaveDir { get { return "WallPaper"; } }

        public SettingTools()
        {
            OpenStarHelper = DefaulOpenStarHelper;
            ConectionClient = DefaultConectionClient;
            Savepath = DefaulSavepath;
            SetProxy = DefaulSetProxy;
            EBookSaveDir = DefaulEBookSaveDir;
            AudioSaveDir = DefaulAudioSaveDir;
            VideoSaveDir = DefaulVideoSaveDir;
            WallPaperSaveDir = DefaulWallPaperSaveDir;
            // GetSetting runs last so saved values replace the defaults just assigned.
            GetSetting();
        }

        /// <summary>
        /// 从设置文件读取，没有的项保持原值
        /// </summary>
        public void GetSetting()
        {
            try
            {
                if (File.Exists(SettingFile))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(SettingFile);
                    // Only public instance fields take part; a field missing from the file keeps
                    // its current value.
                    foreach (FieldInfo fi in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        XmlNode node = doc.SelectSingleNode("Setting/" + fi.Name);
                        if (node == null) continue;
                        // A bool is true only for the exact text True, as Convert.ToString writes
                        // it. Any other field type is treated as an enum stored as an integer:
                        // <CloseToClose>1</CloseToClose> gives MinToNotify. A parse error stops
                        // the loop and is swallowed, so earlier fields keep the loaded values and
                        // later ones keep their defaults.
                        if (fi.FieldType == typeof(string)) fi.SetValue(this, node.InnerText);
                        else if (fi.FieldType == typeof(bool)) fi.SetValue(this, node.InnerText == "True");
                        else fi.SetValue(this, Enum.ToObject(fi.FieldType, int.Parse(node.InnerText)));
                    }
                }
            }
            catch { }
            SetProxyTool();
        }

        /// <summary>
        /// 保存到设置文件
        /// </summary>
        public void SaveSetting()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Setting");
            doc.AppendChild(root);
            foreach (FieldInfo fi in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = fi.GetValue(this);
                XmlElement e = doc.CreateElement(fi.Name);
                // Enums are written as integers to match the int.Parse on load. Other fields use
                // Convert.ToString, which gives True or False for bools and an empty element for a
                // null string.
                e.InnerText = fi.FieldType.IsEnum ? ((int)v).ToString() : Convert.ToString(v);
                root.AppendChild(e);
            }
            // Creates the settings folder on first save; errors here or in Save reach the caller,
            // unlike in GetSetting.
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(SettingFile));
            doc.Save(SettingFile);
            SetProxyTool();
        }

        /// <summary>
        /// 把代理设置交给 Proxy.GetProxy()
        /// </summary>
        private void SetProxyTool()
        {
            if (!SetProxy || string.IsNullOrEmpty(ProxyServer)) return;
            try
            {
                string prefix = ProxyServer.StartsWith("http://") ? ProxyServer : "http://" + ProxyServer;
                Proxy.GetProxy().Address = new Uri(prefix + ":" + ProxyPort);
                Proxy.GetProxy().Credentials = new NetworkCredential(ProxyUser, ProxyPassPort);
            }
            catch { }
        }

        public object Clone()
        {
            // A shallow copy; every field is a value type or an immutable string, so assigning
            // fields on the copy leaves the original unchanged.
            return MemberwiseClone();
        }
    }
}
