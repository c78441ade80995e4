// Stand-in for the pendant's system settings (DRAVEVIO.Robotics.Tps.Settings): reads a plain XML file,
// SystemSettings.xml in the program's folder, or the file that the environment variable TPS_SYSTEM_SETTINGS names.
// Called members only.
using System;
using System.Xml.Linq;

namespace DRAVEVIO.Robotics.Tps.Settings
{
    public enum UASViewLevelTypes
    {
        READANDWRITE,
    }

    public class TpsFPSystemSettings
    {
        private readonly XDocument _settings;

        /// <param name="file">The settings file; empty for the default file.</param>
        public TpsFPSystemSettings(string file)
        {
            _settings = XDocument.Load(String.IsNullOrEmpty(file) ? StandInFile.Find("TPS_SYSTEM_SETTINGS", "SystemSettings.xml") : file);
        }

        /// <summary>
        /// The attribute's value of the setting, or an empty string where the setting is not there.
        /// </summary>
        public string GetProperty(string property, string attribute)
        {
            XElement setting = _settings.Root.Element(property);
            return setting == null ? String.Empty : ((string)setting.Attribute(attribute) ?? String.Empty);
        }
    }
}
