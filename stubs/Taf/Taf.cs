// Stand-in for the pendant's application framework (TAF): the attributes and interfaces of a plug-in
// (DRAVEVIO.Robotics.Taf.Base) and the reflector that carries the close button's state and the plug-in's messages
// to the host (DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime). Called members only; the example host plays the
// framework's part.
using System;

namespace DRAVEVIO.Robotics.Taf.Base
{
    public enum TacContainerType
    {
        Dialog,
    }

    /// <summary>
    /// How the framework shows the plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TacAttribute : Attribute
    {
        public TacAttribute(TacContainerType containerType)
        {
        }
    }

    /// <summary>
    /// What the framework's control panel lists: the title and description keys, the plug-in's file, the class that
    /// it creates and the image.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TacControlPanelInfoAttribute : Attribute
    {
        public TacControlPanelInfoAttribute(string titleKey, string descriptionKey, string dllName, string className)
        {
            TitleKey = titleKey;
        }

        /// <summary>
        /// The resource key of the text that titles the plug-in's window.
        /// </summary>
        public string TitleKey { get; private set; }
        public string ImagePath { get; set; }
    }

    public interface ITacSetup
    {
        bool Install(object tafSite, object initData);
        void Uninstall();
    }

    public interface ITacActivation
    {
        void Activate();
        void Deactivate();
    }
}

namespace DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime
{
    /// <summary>
    /// A message from a plug-in to the framework.
    /// </summary>
    public class TafReflectionMessage
    {
        public TafReflectionMessage(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }

        public override string ToString()
        {
            return Name + " / " + Value;
        }
    }

    public static class TafReflector
    {
        /// <summary>
        /// Whether the framework's close button is on; the host refuses to close while it is off.
        /// </summary>
        public static bool CloseButtonActive { get; private set; } = true;

        /// <summary>
        /// Raised for every message sent to the reflector.
        /// </summary>
        public static event Action<TafReflectionMessage> MessageReceived;

        public static void DecactivateTafCloseButton()
        {
            CloseButtonActive = false;
        }

        public static void ActivateTafCloseButton()
        {
            CloseButtonActive = true;
        }

        public static void SendTafReflectorMessage(TafReflectionMessage msg)
        {
            if (MessageReceived != null)
            {
                MessageReceived(msg);
            }
        }
    }
}
