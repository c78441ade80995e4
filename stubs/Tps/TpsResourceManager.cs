// Stand-in for the pendant's resource manager (DRAVEVIO.Robotics.Tps.Resources.TpsResourceManager): gives the
// texts of the resource files in the program's Resources folder (*.txt, one "KEY=text" a line) and the images in
// that folder. Called members only.
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace DRAVEVIO.Robotics.Tps.Resources
{
    public class TpsResourceManager
    {
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public TpsResourceManager()
        {
            foreach (string file in Directory.GetFiles(Path.Combine(StandInFile.Folder, "Resources"), "*.txt"))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    int split = line.IndexOf('=');
                    if (split > 0 && !line.StartsWith("#"))
                    {
                        _texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
                    }
                }
            }
        }

        /// <summary>
        /// The text for the key, or null where there is none.
        /// </summary>
        public string GetString(string key)
        {
            string text;
            _texts.TryGetValue(key, out text);
            return text;
        }

        public Image GetImage(string name)
        {
            return Image.FromFile(Path.Combine(StandInFile.Folder, "Resources", name));
        }
    }
}
