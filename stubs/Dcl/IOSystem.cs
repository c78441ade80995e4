// Stand-in for the controller library's IO system (DRAVEVIO.Robotics.Dcl.IOSystem): reads the signals of the
// virtual controller (see Controller.cs) and reads and writes its most common list. Called members only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace DRAVEVIO.Robotics.Dcl.IOSystem
{
    [Flags]
    public enum IOFilterType
    {
        None = 0,
        DigInputOnly = 1,
        DigOutputOnly = 2,
        AnaInputOnly = 4,
        AnaOutputOnly = 8,
        GroupInput = 16,
        GroupOutput = 32,
        MostCommon_Bit = 64,
    }

    /// <summary>
    /// One signal: its name, its unique path on the controller, and its type's flag with MostCommon_Bit while it
    /// is most common.
    /// </summary>
    public class IODataInfo
    {
        internal IODataInfo(string name, IOFilterType filterType)
        {
            Name = name;
            FilterType = filterType;
        }

        public string Name { get; private set; }

        public string Url { get { return "/IOSystem/Signals/" + Name; } }

        public IOFilterType FilterType { get; private set; }
    }

    public class IODataInfoCollection : Collection<IODataInfo>
    {
    }

    public static class IOSignalData
    {
        /// <summary>
        /// Whether the signal's filter type has all the bits of the filter.
        /// </summary>
        public static bool CheckFilter(IOFilterType signal, IOFilterType filter)
        {
            return (signal & filter) == filter;
        }
    }

    public class IOSystem : DclBase
    {
        private static readonly Dictionary<string, IOFilterType> _types = new Dictionary<string, IOFilterType>
        {
            { "DI", IOFilterType.DigInputOnly }, { "DO", IOFilterType.DigOutputOnly },
            { "AI", IOFilterType.AnaInputOnly }, { "AO", IOFilterType.AnaOutputOnly },
            { "GI", IOFilterType.GroupInput }, { "GO", IOFilterType.GroupOutput },
        };

        /// <summary>
        /// The signals that pass the filter: with MostCommon_Bit in the most common list's order, else in the
        /// controller's order.
        /// </summary>
        public IODataInfoCollection GetSignals(IOFilterType filter)
        {
            XElement root = VirtualController.Load().Root;
            List<string> mostCommon = _names(root.Element("MostCommon"));
            List<string> order = IOSignalData.CheckFilter(filter, IOFilterType.MostCommon_Bit)
                ? mostCommon : _names(root.Element("Signals"));
            IODataInfoCollection signals = new IODataInfoCollection();
            foreach (string name in order)
            {
                XElement signal = root.Element("Signals").Elements("Signal").First(s => (string)s.Attribute("name") == name);
                IOFilterType type = _types[(string)signal.Attribute("type")];
                if (mostCommon.Contains(name))
                {
                    type |= IOFilterType.MostCommon_Bit;
                }
                if (IOSignalData.CheckFilter(type, filter))
                {
                    signals.Add(new IODataInfo(name, type));
                }
            }
            return signals;
        }

        /// <summary>
        /// Puts the signal at the end of the most common list, once, or takes it off.
        /// </summary>
        public void SetMostCommonSignal(IODataInfo info, bool mostCommon)
        {
            XDocument doc = VirtualController.Load();
            XElement list = doc.Root.Element("MostCommon");
            XElement entry = list.Elements("Signal").FirstOrDefault(s => (string)s.Attribute("name") == info.Name);
            if (mostCommon && entry == null)
            {
                list.Add(new XElement("Signal", new XAttribute("name", info.Name)));
            }
            else if (!mostCommon && entry != null)
            {
                entry.Remove();
            }
            VirtualController.Save(doc);
        }

        public void RemoveAllMostCommonSignals()
        {
            XDocument doc = VirtualController.Load();
            doc.Root.Element("MostCommon").RemoveNodes();
            VirtualController.Save(doc);
        }

        private static List<string> _names(XElement list)
        {
            return list.Elements("Signal").Select(s => (string)s.Attribute("name")).ToList();
        }
    }
}
