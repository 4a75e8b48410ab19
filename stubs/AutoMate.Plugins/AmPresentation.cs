// Stand-in for the plug-in SDK's design-time base class. A plug-in library declares its actions
// in its constructor; this class answers the host's design-time questions from them. There is no
// window and no GDI here: ShowForm answers as its dialog closed with OK and no edits, and icon
// handles are numbers standing for the images made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using AutoMate.Plugins;
using Interop.AM10ActionPluginTemplate;

namespace AutoMate.Plugins.UI
{
    public class PluginInfo
    {
        public List<ActionInfo> Actions { get; } = new List<ActionInfo>();
    }

    public class ActionPresentation
    {
        public Image ActionIcon32 { get; } = new Bitmap(32, 32);
    }

    public abstract class AmPresentation
    {
        private readonly List<Image> images = new List<Image>();

        public PluginInfo Info { get; } = new PluginInfo();
        public string Name { get; protected set; } = string.Empty;
        public string Group { get; protected set; } = string.Empty;
        public string Copyright { get; protected set; } = string.Empty;
        public string PluginDescription { get; protected set; } = string.Empty;
        public string PremiumOnlyActionNames { get; protected set; } = string.Empty;
        public object pCallbackGUI { get; set; }

        public IEnumerable<ActionInfo> Actions
        {
            get { return Info.Actions; }
        }

        public string ActionTags
        {
            get { return string.Join(",", Info.Actions.Select(a => a.Tag)); }
        }

        public string IfActivities
        {
            get { return string.Join(",", Info.Actions.SelectMany(a => a.IfActivities)); }
        }

        public string LoopActivities
        {
            get { return string.Join(",", Info.Actions.SelectMany(a => a.LoopActivities)); }
        }

        public string LegacyActionTags
        {
            get { return string.Join(",", Info.Actions.SelectMany(a => a.LegacyTags)); }
        }

        public ActionPresentation GetActionPresentation(ActionInfo action)
        {
            return new ActionPresentation();
        }

        public void Initialize(string ActionName)
        {
            Console.WriteLine("Initialize " + (ActionName ?? Name));
        }

        public string get_ActionDescription(string strActionTag)
        {
            return Find(strActionTag).GetMetadata().GetResourcedProperty("DescriptionResource");
        }

        public string get_ActionErrors(string strActionTag)
        {
            return Find(strActionTag).Errors;
        }

        public int GetActionHelpMapID(string ActionElementName)
        {
            return Find(ActionElementName).HelpMapId;
        }

        public string GetActionHelpURL(string ActionElementName)
        {
            return Find(ActionElementName).HelpUrl;
        }

        public string GetActionKeywords(string ActionElementName)
        {
            return Find(ActionElementName).Keywords;
        }

        public IEnumerator GetActivities(string ActionName)
        {
            return Find(ActionName).Activities.GetEnumerator();
        }

        public string GetActionNameForIfActivity(string ActivityName)
        {
            ActionInfo action = Info.Actions.FirstOrDefault(a => a.IfActivities.Contains(ActivityName, StringComparer.OrdinalIgnoreCase));
            return action == null ? string.Empty : action.Tag;
        }

        public string GetActionNameForLoopActivity(string ActivityName)
        {
            ActionInfo action = Info.Actions.FirstOrDefault(a => a.LoopActivities.Contains(ActivityName, StringComparer.OrdinalIgnoreCase));
            return action == null ? string.Empty : action.Tag;
        }

        public string GetTaglineAsText(string strTagline)
        {
            AmlParam p = AmPluginComponent.CreateParam(strTagline);
            return Find(p.ActionTag).Name + ": " + string.Join(", ", p.Attributes.Select(a => a.Key + "=" + a.Value));
        }

        /// <summary>
        /// Renames a legacy tag of one of the actions to the action's tag; "" when there is none.
        /// </summary>
        public string UpgradeAML(string LegacyAML, int VersionMajor, int VersionMinor, int VersionRelease, IAM10UpgradeCallback UpgradeCallback)
        {
            AmlParam p = AmPluginComponent.CreateParam(LegacyAML);
            ActionInfo action = p == null ? null : Info.Actions.FirstOrDefault(a => a.LegacyTags.Contains(p.ActionTag, StringComparer.OrdinalIgnoreCase));
            return action == null ? string.Empty : LegacyAML.Replace(p.ActionTag, action.Tag);
        }

        public void GetActionHIcons(string ActionName, out int HIcon1616, out int HIcon3232, out int HIcon4848)
        {
            HIcon1616 = GetActionImageHBitmap(ActionName, 16);
            HIcon3232 = GetActionImageHBitmap(ActionName, 32);
            HIcon4848 = GetActionImageHBitmap(ActionName, 48);
        }

        public int GetActionImageHBitmap(string ActionName, int Size)
        {
            images.Add(new Bitmap(Size, Size));
            return images.Count;
        }

        public bool ShowForm(long ParentWindow, string strTagline, bool bStepSatus, out string strNewTagline, out bool bNewStepStatus)
        {
            strNewTagline = strTagline;
            bNewStepStatus = bStepSatus;
            return true;
        }

        public bool ShowForm(long ParentWindow, string strTagline, bool bStepSatus, out AmlParam p, out bool bNewStepStatus)
        {
            p = AmPluginComponent.CreateParam(strTagline);
            bNewStepStatus = bStepSatus;
            return true;
        }

        public void StepAdded(string AML, string TaskId, string FunctionName)
        {
            Console.WriteLine("StepAdded " + AmPluginComponent.CreateParam(AML).ActionTag + " " + TaskId + " " + FunctionName);
        }

        public void StepDeleted(string AML, string TaskId, string FunctionName)
        {
            Console.WriteLine("StepDeleted " + AmPluginComponent.CreateParam(AML).ActionTag + " " + TaskId + " " + FunctionName);
        }

        private ActionInfo Find(string tag)
        {
            return Info.Actions.First(a => string.Equals(a.Tag, tag, StringComparison.OrdinalIgnoreCase));
        }
    }
}
