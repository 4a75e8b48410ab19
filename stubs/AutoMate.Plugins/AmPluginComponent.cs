// Stand-in for the plug-in SDK's AML parsing and action metadata: parses one step's AML element
// and holds what a plug-in declares about each of its actions.
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace AutoMate.Plugins
{
    public class AmlParam
    {
        public string ActionTag { get; set; }

        // The element's attributes, in the order the step gives them.
        public List<KeyValuePair<string, string>> Attributes { get; set; }
    }

    public static class AmPluginComponent
    {
        /// <summary>
        /// Parses one AML element such as &lt;AMFTP ACTIVITY="upload" /&gt;; null when the text is
        /// not one element.
        /// </summary>
        public static AmlParam CreateParam(string aml)
        {
            XElement element;
            try
            {
                element = XElement.Parse(aml);
            }
            catch (XmlException)
            {
                return null;
            }

            return new AmlParam
            {
                ActionTag = element.Name.LocalName,
                Attributes = element.Attributes().Select(a => new KeyValuePair<string, string>(a.Name.LocalName, a.Value)).ToList()
            };
        }
    }

    public class ActionMetadata
    {
        // The plug-in's string table for the action.
        private readonly Dictionary<string, string> strings;

        public ActionMetadata(string licenseId, Dictionary<string, string> strings)
        {
            LicenseId = licenseId;
            this.strings = strings;
        }

        public string LicenseId { get; }

        public string GetResourcedProperty(string name)
        {
            string value;
            return strings.TryGetValue(name, out value) ? value : string.Empty;
        }
    }

    public class ActionInfo
    {
        private readonly ActionMetadata metadata;

        public ActionInfo(string tag, string name, string licenseId, string description)
        {
            Tag = tag;
            Name = name;
            metadata = new ActionMetadata(licenseId, new Dictionary<string, string> { { "DescriptionResource", description } });
        }

        public string Tag { get; }
        public string Name { get; }
        public string Keywords { get; set; } = string.Empty;
        public string HelpUrl { get; set; } = string.Empty;
        public int HelpMapId { get; set; }
        public string Errors { get; set; } = string.Empty;
        public string[] Activities { get; set; } = new string[0];
        public string[] IfActivities { get; set; } = new string[0];
        public string[] LoopActivities { get; set; } = new string[0];
        public string[] LegacyTags { get; set; } = new string[0];

        public ActionMetadata GetMetadata()
        {
            return metadata;
        }
    }
}
