// Stand-in for the robot controller: a virtual controller kept in an XML file, VirtualController.xml in the
// program's folder, or the file that the environment variable DCL_VIRTUAL_CONTROLLER names. It holds the
// controller's IO signals, its most common signals in priority order and the grants of the user logged in.
// Controller stands in for the controller library's DRAVEVIO.Robotics.Dcl.Controller: called members only.
using System.Linq;
using System.Xml.Linq;

namespace DRAVEVIO.Robotics.Dcl
{
    public class Controller : DclBase
    {
        /// <summary>
        /// A grant that the user logged in holds.
        /// </summary>
        public class Grant
        {
        }

        /// <summary>
        /// Returns a Grant when the user logged in on the controller holds the grant, else null.
        /// </summary>
        public Grant CheckUASRights(string grant)
        {
            XElement user = VirtualController.Load().Root.Element("User");
            return user.Elements("Grant").Any(g => (string)g.Attribute("name") == grant) ? new Grant() : null;
        }
    }

    internal static class VirtualController
    {
        internal static XDocument Load()
        {
            return XDocument.Load(StandInFile.Find("DCL_VIRTUAL_CONTROLLER", "VirtualController.xml"));
        }

        internal static void Save(XDocument doc)
        {
            doc.Save(StandInFile.Find("DCL_VIRTUAL_CONTROLLER", "VirtualController.xml"));
        }
    }
}
