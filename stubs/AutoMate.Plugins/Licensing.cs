// Stand-in for the host's licensing types. LicenseKeyInfo stands in for the host's licence key,
// which is not here: it reports every component inactive.
using System.Drawing;

namespace AutoMate.Constructs.v10.Licensing
{
    public class ActionLicenseConstruct
    {
        public string LicenseID { get; set; }
        public string TagName { get; set; }
        public Image ImageIcon { get; set; }
        public bool IsActive { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
    }

    public class LicenseKeyInfo
    {
        public bool IsComponentActive(string componentId)
        {
            return false;
        }
    }
}
