using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace JalnoRio.MemoCamCE
{
    /// <summary>
    /// Settings kept across restarts as &lt;add key="…" value="…"/&gt; pairs under
    /// configuration/appSettings of the program's .config file.
    /// </summary>
    public class AppSettings
    {
        #region Members

        private string configFilePath = MCCommon.GetMainModulePath() + ".config";
        private Dictionary<string, string> settings = new Dictionary<string, string>();

        #endregion


        #region Properties

        /// <summary>
        /// The stored value, or defaultValue when the key has none; setting stores the value and
        /// ignores defaultValue.
        /// </summary>
        public string this[string key, string defaultValue]
        {
            get
            {
                string value;
                return settings.TryGetValue(key, out value) ? value : defaultValue;
            }
            set
            {
                settings[key] = value;
            }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Reads the pairs from the settings file; a missing file loads as no settings.
        /// </summary>
        public void Load()
        {
            settings.Clear();
            if (!File.Exists(configFilePath))
                return;

            XmlDocument document = new XmlDocument();
            document.Load(configFilePath);
            foreach (XmlElement add in document.SelectNodes("/configuration/appSettings/add"))
                settings[add.GetAttribute("key")] = add.GetAttribute("value");
        }

        /// <summary>
        /// Writes all pairs back, keeping the rest of the file (startup and binding entries).
        /// </summary>
        public void Save()
        {
            XmlDocument document = new XmlDocument();
            if (File.Exists(configFilePath))
                document.Load(configFilePath);
            else
                document.AppendChild(document.CreateElement("configuration"));

            XmlNode appSettingsNode = document.SelectSingleNode("/configuration/appSettings");
            if (appSettingsNode == null)
                appSettingsNode = document.DocumentElement.AppendChild(document.CreateElement("appSettings"));
            appSettingsNode.RemoveAll();

            foreach (KeyValuePair<string, string> setting in settings)
            {
                XmlElement add = document.CreateElement("add");
                add.SetAttribute("key", setting.Key);
                add.SetAttribute("value", setting.Value);
                appSettingsNode.AppendChild(add);
            }
            document.Save(configFilePath);
        }

        #endregion
    }
}
