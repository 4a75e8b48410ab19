// Stand-in for the host's COM interop types: the interfaces through which the task-builder host
// calls the design-time factory, and the callbacks it hands in. Only the members used here.
using System.Collections;

namespace Interop.AM10ActionPluginTemplate
{
    public interface IAM10CallbackGUI
    {
    }

    public interface IAM10UpgradeCallback
    {
    }

    public interface IAM10Info
    {
        string ActionTags { get; }
        string Copyright { get; }
        string Group { get; }
        string IfActivities { get; }
        string LegacyActionTags { get; }
        string PremiumOnlyActionNames { get; }
        string LoopActivities { get; }
        string Name { get; }
        string PluginDescription { get; }
        int SupportedVersion { get; }
        string get_ActionDescription(string strActionTag);
        string get_ActionErrors(string strActionTag);
        int GetActionHelpMapID(string ActionElementName);
        string GetActionHelpURL(string ActionElementName);
        string GetActionKeywords(string ActionElementName);
        IEnumerator GetActivities(string ActionName);
        string GetActionNameForIfActivity(string ActivityName);
        string GetActionNameForLoopActivity(string ActivityName);
        string UpgradeAML(string LegacyAML, int VersionMajor, int VersionMinor, int VersionRelease, IAM10UpgradeCallback UpgradeCallback);
        string ActionLicenseIds { get; }
        void SetActiveActionLicenseIds(string actionLicenseIds);
        string InactiveActionNames { get; }
    }

    public interface IAM10GUI
    {
        object pCallbackGUI { get; set; }
        void GetActionHIcons(string ActionName, out int HIcon1616, out int HIcon3232, out int HIcon4848);
        int GetActionImageHBitmap(string ActionName, int Size);
        void GetFolderHIcons(out int OpenFolder, out int ClosedFolder);
        bool get_ShowGroupFolder(string strActionName);
        string GetTaglineAsText(string strTagline);
        void Initialize(string ActionName);
        void ResetForm(string strActionTag);
        bool ShowForm(long ParentWindow, string strTagline, bool bStepSatus, out string strNewTagline, out bool bNewStepStatus);
        void StepAdded(string AML, string TaskId, string FunctionName);
        void StepDeleted(string AML, string TaskId, string FunctionName);
    }
}
