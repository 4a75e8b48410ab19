/*
 * Presents many plugin UI libraries as one COM-visible design-time plugin. The constructor loads
 * each listed ".UI.dll" from the assembly's folder and creates an instance of every exported
 * AmPresentation subclass. It then merges their metadata into comma-joined strings. Per-action
 * calls resolve the action tag through Actions and then AmPresentations to the owning presentation
 * and forward the call, mostly turning failures into empty, zero or null results. License ids
 * gathered at load time are checked against the set given to SetActiveActionLicenseIds to report
 * inactive actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

using AutoMate.Plugins;
using AutoMate.Plugins.UI;



namespace AutoMate.PluginsFactory.UI
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("F2D99796-0729-4D5F-B763-13AB5200C455")]
    public class PluginsFactoryUI : Interop.AM10ActionPluginTemplate.IAM10Info, Interop.AM10ActionPluginTemplate.IAM10GUI
    {
        /// <summary>
        /// Keyed by the full path of the UI library, so each library contributes at most one
        /// presentation; a second exported subclass from the same file fails on Add and is logged
        /// by LoadDesigntimeLibrary.
        /// </summary>
        private Dictionary<string, AmPresentation> AmPresentations = new Dictionary<string, AmPresentation>();
        /// <summary>
        /// Maps each upper-cased action tag to the library path that declared it, which is then the
        /// key into AmPresentations; FindAmPresentation relies on both maps being filled by the
        /// constructor.
        /// </summary>
        private Dictionary<string, string> Actions = new Dictionary<string, string>();

        /// <summary>
        /// Maps a license id to the upper-cased tag of the first action seen with it; later actions
        /// sharing that id are not recorded, and id matching ignores case.
        /// </summary>
        private Dictionary<string, string> ActionLicenseIdMap =
            new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Used as a case-insensitive set of license ids; the bool values are never read, only the
        /// keys.
        /// </summary>
        private Dictionary<string, bool> ActiveActionLicenseIds =
            new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);

        private Interop.AM10ActionPluginTemplate.IAM10CallbackGUI mCallback = null;

        private string _ActionTag = string.Empty;
        private string _Copyright = string.Empty;
        private string _Group = string.Empty;
        private string _IfActivities = string.Empty;
        private string _LegacyActionTags = string.Empty;
        private string _PremiumOnlyActionNames = string.Empty;
        private string _LoopActivities = string.Empty;
        private string _Name = string.Empty;
        private string _PluginDescription = string.Empty;
        /// <summary>
        /// Folder of the executing assembly; GetFiles expects every UI library to sit beside it.
        /// </summary>
        private string dirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        /// <summary>
        /// Base names only; GetFiles appends ".UI.dll". A name whose file is absent is logged and
        /// skipped by LoadDesigntimeLibrary.
        /// </summary>
        private string[] libNames = new string[] {
            "AutoMate.Plugins.ActiveDirectory",
            "AutoMate.Plugins.Advanced",
            "AutoMate.Plugins.Amazon",
            "AutoMate.Plugins.Azure",
            "AutoMate.Plugins.Core",
            "AutoMate.Plugins.Crm",
            "AutoMate.Plugins.Cryptography",
            "AutoMate.Plugins.Database",
            "AutoMate.Plugins.Dialogs",
            "AutoMate.Plugins.Dissection",
            "AutoMate.Plugins.Email",
            "AutoMate.Plugins.Excel",
            "AutoMate.Plugins.File",
            "AutoMate.Plugins.Ftp",
            "AutoMate.Plugins.Msmq",
            "AutoMate.Plugins.Multimedia",
            "AutoMate.Plugins.Network",
            "AutoMate.Plugins.OCR",
            "AutoMate.Plugins.PowerShell",
            "AutoMate.Plugins.SharePoint",
            "AutoMate.Plugins.BrareRa",
            "AutoMate.Plugins.SNMP",
            "AutoMate.Plugins.System",
            "AutoMate.Plugins.Terminal",
            "AutoMate.Plugins.Text",
            "AutoMate.Plugins.VmWare",
            "AutoMate.Plugins.Xml"
        };


        public PluginsFactoryUI()
        {
            // Load must run first because LoadAllActions reads the presentations it registers. A
            // tag declared by two libraries makes Actions.Add throw, and that exception leaves the
            // constructor.
            Load();
            LoadAllActions();
        }

        public string ActionTags
        {
            get { return _ActionTag; }
        }

        public string Copyright
        {
            get{ return _Copyright;}
        }

        public int GetActionHelpMapID(string ActionElementName)
        {
            try
            {
                // Any exception, including a null name reaching ToUpper in FindAmPresentation, is
                // turned into help id 0.
                AmPresentation amp = FindAmPresentation(ActionElementName);
                if (amp == null)
                {
                    Debug.WriteLine("DESIGNTIME FACTORY: " + "FindAmPresentation for " + ActionElementName + " failed with NULL amp");
                    return 0;
                }

                return amp.GetActionHelpMapID(ActionElementName);
            }
            catch
            {
                return 0;
            }
        }

        public string GetActionHelpURL(string ActionElementName)
        {
            try
            {
                AmPresentation amp = FindAmPresentation(ActionElementName);
                if (amp == null)
                {
                    Debug.WriteLine("DESIGNTIME FACTORY: " + "GetActionHelpURL for " + ActionElementName + " failed with NULL amp");
                    // An unknown tag yields null here, while an exception yields the empty string,
                    // so callers may see either.
                    return null;
                }

                return amp.GetActionHelpURL(ActionElementName);
            }
            catch
            {
                return string.Empty;
            }
        }

        public string GetActionKeywords(string ActionElementName)
        {
            try
            {
                AmPresentation amp = FindAmPresentation(ActionElementName);
                if (amp == null)
                {
                    Debug.WriteLine("DESIGNTIME FACTORY: " + "GetActionKeywords for " + ActionElementName + " failed with NULL amp");
                    // As in GetActionHelpURL, an unknown tag returns null and a thrown exception
                    // returns the empty string.
                    return null;
                }

                return amp.GetActionKeywords(ActionElementName);
            }
            catch
            {
                return string.Empty;
            }
        }

        public string GetActionNameForIfActivity(string ActivityName)
        {
            if (!string.IsNullOrWhiteSpace(ActivityName))
            {
                // Asks each presentation in dictionary order and returns the first non-blank
                // answer, so if two libraries both claim an activity, the one loaded earlier wins.
                foreach (KeyValuePair<string, AmPresentation> kvp in AmPresentations)
                {
                    string name = kvp.Value.GetActionNameForIfActivity(ActivityName);
                    if (!string.IsNullOrWhiteSpace(name))
                        return name;
                }
            }

            return string.Empty;
        }

        public string GetActionNameForLoopActivity(string ActivityName)
        {
            if (!string.IsNullOrWhiteSpace(ActivityName))
            {
                // Same first-non-blank search as GetActionNameForIfActivity, over loop activities.
                foreach (KeyValuePair<string, AmPresentation> kvp in AmPresentations)
                {
                    string name = kvp.Value.GetActionNameForLoopActivity(ActivityName);
                    if (!string.IsNullOrWhiteSpace(name))
                        return name;
                }
            }

            return string.Empty;
        }

        public IEnumerator GetActivities(string ActionName)
        {
            try
            {
                AmPresentation amp = FindAmPresentation(ActionName);
                if (amp == null)
                {
                    Debug.WriteLine("DESIGNTIME FACTORY: " + "GetActivities for " + ActionName + " failed with NULL amp");
                    return null;
                }

                return amp.GetActivities(ActionName);
            }
            catch
            {
            }

            return null;
        }

        public void GetFolderHIcons(out int OpenFolder, out int ClosedFolder)
        {
            OpenFolder = ClosedFolder = -1;
        }

        public string GetTaglineAsText(string strTagline)
        {
            try
            {
                // The tagline is parsed only to learn its action tag. An unknown tag leaves amp
                // null, and the exception from calling it is caught, so the result is the empty
                // string.
                AmlParam p = AmPluginComponent.CreateParam(strTagline);
                if (p != null &&
                    !string.IsNullOrEmpty(p.ActionTag))
                {
                    AmPresentation amp = FindAmPresentation(p.ActionTag);
                    return amp.GetTaglineAsText(strTagline);
                }
            }
            catch
            {
            }

            return string.Empty;
        }

        public string Group
        {
            get{ return _Group;}
        }

        public string IfActivities
        {
            get { return _IfActivities; }
        }

        public string LegacyActionTags
        {
            get { return _LegacyActionTags; }
        }

        public string PremiumOnlyActionNames
        {
            get { return _PremiumOnlyActionNames; }
        }

        public string LoopActivities
        {
            get { return _LoopActivities; }
        }
        public string Name
        {
            get{ return _Name;}
        }

        public string PluginDescription
        {
            get{ return _PluginDescription;}
        }

        public int SupportedVersion
        {
            get{ return 128;}
        }

        public string UpgradeAML(string LegacyAML, int VersionMajor, int VersionMinor, int VersionRelease, Interop.AM10ActionPluginTemplate.IAM10UpgradeCallback UpgradeCallback)
        {
            string upgradedAml = string.Empty;

            if (!string.IsNullOrWhiteSpace(LegacyAML))
            {
                if (VersionMajor == 10 && VersionMinor == 0 && VersionRelease == 0)
                {
                    // Applies only to AML saved by version 10.0.0, and only to FTP upload steps
                    // that do not already carry V100052="YES".
                    if (LegacyAML.Contains("AMFTP ACTIVITY=\"upload\"") && !LegacyAML.Contains("V100052=\"YES\""))
                    {
                        // Swaps SOURCE and DEST in one pass outside the quoted values, so the
                        // attribute names are swapped and the user's values are kept as they are.
                        LegacyAML = Regex.Replace(LegacyAML, "\"[^\"]*\"|SOURCE|DEST", m => m.Value == "SOURCE" ? "DEST" : m.Value == "DEST" ? "SOURCE" : m.Value);
                        // Example: AMFTP ACTIVITY="upload" SOURCE="a" DEST="b" becomes AMFTP
                        // ACTIVITY="upload" DEST="a" SOURCE="b". This upgraded text is returned
                        // without consulting any presentation.
                        return LegacyAML;
                    }
                }

                AmlParam p = AmPluginComponent.CreateParam(LegacyAML);
                if (p != null &&
                    !string.IsNullOrEmpty(p.ActionTag))
                {
                    // The tag test ignores case, but string.Replace is ordinal and rewrites every
                    // occurrence of the text, including any inside attribute values.
                    if (p.ActionTag.ToUpper().Equals("AMSESSION"))
                    {
                        LegacyAML = LegacyAML.Replace("AMSESSION", "AMCOMPUTER");
                        return LegacyAML;
                    }

                    if (p.ActionTag.ToUpper().Equals("AMSETDATEANDTIME"))
                    {
                        // The old set-date action is mapped onto the computer action with its
                        // system_time activity, keeping the remaining attributes.
                        LegacyAML = LegacyAML.Replace("AMSETDATEANDTIME", "AMCOMPUTER ACTIVITY=\"system_time\"");
                        return LegacyAML;
                    }

                    // The owning presentation gets the first chance. A blank result falls through
                    // to the loop below, which may call this same presentation again.
                    AmPresentation amp = FindAmPresentation(p.ActionTag);
                    if (amp != null)
                    {
                        upgradedAml = amp.UpgradeAML(LegacyAML, VersionMajor, VersionMinor, VersionRelease, UpgradeCallback);
                        if (!string.IsNullOrWhiteSpace(upgradedAml))
                            return upgradedAml;
                    }
                }

                // try all..
                foreach (AmPresentation prz in AmPresentations.Values)
                {
                    upgradedAml = prz.UpgradeAML(LegacyAML, VersionMajor, VersionMinor, VersionRelease, UpgradeCallback);
                    if (!string.IsNullOrWhiteSpace(upgradedAml))
                        return upgradedAml;
                }
            }

            return upgradedAml;
        }

        public string get_ActionDescription(string strActionTag)
        {
            try
            {
                AmPresentation amp = FindAmPresentation(strActionTag);
                if (amp == null)
                {
                    Debug.WriteLine("DESIGNTIME FACTORY: " + "get_ActionDescription for " + strActionTag + " failed with NULL amp");
                    // Unlike the help lookups, an unknown tag here gives the empty string, as an
                    // exception does.
                    return "";
                }

                return amp.get_ActionDescription(strActionTag);
            }
            catch
            {
                return string.Empty;
            }
        }

        public string get_ActionErrors(string strActionTag)
        {
            try
            {
                AmPresentation amp = FindAmPresentation(strActionTag);
                if (amp == null)
                {
                    Debug.WriteLine("DESIGNTIME FACTORY: " + "get_ActionErrors for " + strActionTag + " failed with NULL amp");
                    return "";
                }

                return amp.get_ActionErrors(strActionTag);
            }
            catch
            {
            }

            return string.Empty;
        }

        public bool get_ShowGroupFolder(string strActionName)
        {
            return false;
        }

        public void GetActionHIcons(string ActionName, out int HIcon1616, out int HIcon3232, out int HIcon4848)
        {
            // The outputs are zeroed first because an unknown action makes FindAmPresentation
            // return null; the call then throws before assigning them and the catch leaves all
            // three at 0.
            HIcon4848 = 0;
            HIcon3232 = 0;
            HIcon1616 = 0;

            try
            {
                AmPresentation amp = FindAmPresentation(ActionName);
                amp.GetActionHIcons(ActionName, out HIcon1616, out HIcon3232, out HIcon4848);
            }
            catch
            {
            }
        }

        public int GetActionImageHBitmap(string ActionName, int Size)
        {
            try
            {
                // An unknown action leaves amp null and the resulting exception returns 0.
                AmPresentation amp = FindAmPresentation(ActionName);
                return amp.GetActionImageHBitmap(ActionName, Size);
            }
            catch
            {
                return 0;
            }
        }

        public void Initialize(string ActionName)
        {
            try
            {
                // Here a null presentation is checked and logged rather than left to throw.
                AmPresentation amp = FindAmPresentation(ActionName);
                if (amp == null)
                    Debug.WriteLine("DESIGNTIME FACTORY: " + "Initialize for " + ActionName + " failed with NULL amp");
                else
                    amp.Initialize(ActionName);
            }
            catch
            {
            }
        } 

        public void ResetForm(string strActionTag)
        {
        }

        public bool ShowForm(long ParentWindow, string strTagline, bool bStepSatus, out string strNewTagline, out bool bNewStepStatus)
        {
            strNewTagline = string.Empty;
            bNewStepStatus = false;

            try
            {
                // parse action tag
                AmlParam p = AmPluginComponent.CreateParam(strTagline);
                if (p != null &&
                    !string.IsNullOrEmpty(p.ActionTag))
                {
                    AmPresentation amp = FindAmPresentation(p.ActionTag);
                    // The whole tagline, not only the parsed tag, is handed to the presentation;
                    // if parsing fails or the tag is unknown, false is returned and strNewTagline
                    // stays empty.
                    return amp.ShowForm(ParentWindow, strTagline, bStepSatus, out strNewTagline, out bNewStepStatus);
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Hidden from COM because it returns an AmlParam instead of text. p first holds the parsed
        /// tagline; it is replaced by the presentation's output only if the form is shown, so after
        /// an unknown tag it still holds the parsed value.
        /// </summary>
        [ComVisible(false)]
        public bool ShowForm(long ParentWindow, string strTagline, bool bStepSatus, out AmlParam p, out bool bNewStepStatus)
        {
            bNewStepStatus = false;
            p = null;

            try
            {
                // parse action tag
                p = AmPluginComponent.CreateParam(strTagline);
                if (p != null &&
                    !string.IsNullOrEmpty(p.ActionTag))
                {
                    AmPresentation amp = FindAmPresentation(p.ActionTag);
                    return amp.ShowForm(ParentWindow, strTagline, bStepSatus, out p, out bNewStepStatus);
                }
            }
            catch
            {
            }

            return false;
        }

        public void StepAdded(string AML, string TaskId, string FunctionName)
        {
            // Blank AML is ignored. An unparsable tagline or unknown tag is swallowed, so the
            // notification is dropped without any error.
            if (!string.IsNullOrWhiteSpace(AML))
            {
                try
                {
                    AmlParam p = AmPluginComponent.CreateParam(AML);

                    // parse action tag
                    if (p != null &&
                        !string.IsNullOrEmpty(p.ActionTag))
                    {
                        AmPresentation amp = FindAmPresentation(p.ActionTag);
                        amp.StepAdded(AML, TaskId, FunctionName);
                    }
                }
                catch
                {
                }
            }
        }

        public void StepDeleted(string AML, string TaskId, string FunctionName)
        {
            // Mirrors StepAdded with the same silent handling of blank, unparsable or unknown AML.
            if (!string.IsNullOrWhiteSpace(AML))
            {
                try
                {
                    AmlParam p = AmPluginComponent.CreateParam(AML);

                    // parse action tag
                    if (p != null &&
                        !string.IsNullOrEmpty(p.ActionTag))
                    {
                        AmPresentation amp = FindAmPresentation(p.ActionTag);
                        amp.StepDeleted(AML, TaskId, FunctionName);
                    }
                }
                catch
                {
                }
            }
        }

        public Tuple<ActionInfo, ActionPresentation> GetActionData(string actionTag)
        {
            // Returns null for an unknown tag, as for a tag that the plugin does not list.
            AmPresentation pres = FindAmPresentation(actionTag);
            if (pres == null)
                return null;
            // The tag match ignores case, so "amftp" finds an action whose Tag is "AMFTP". A null
            // actionTag throws from FindAmPresentation, because this method has no catch.
            foreach (var ai in pres.Actions)
            {
                if (ai.Tag.ToLower() == actionTag.ToLower())
                {
                    return Tuple.Create(ai, pres.GetActionPresentation(ai));
                }
            }
            return null;
        }

        public object pCallbackGUI
        {
            get
            {
                return mCallback; 
            }
            set
            {

                // A non-null value that does not implement the callback interface throws
                // InvalidCastException, leaving mCallback and the presentations unchanged.
                if (value == null)
                    mCallback = null;
                else
                    mCallback = (Interop.AM10ActionPluginTemplate.IAM10CallbackGUI)value;

                // Pushes the callback to every loaded presentation, so it reaches libraries only
                // if they were loaded in the constructor beforehand.
                foreach (KeyValuePair<string, AmPresentation> kvp in AmPresentations)
                    kvp.Value.pCallbackGUI = mCallback;
            }

        }

        private void Load()
        {
            // Paths are built from libNames regardless of whether the files exist; the first log
            // line counts candidate files and the second counts presentations actually registered.
            string[] files = GetFiles();
            foreach (string path in files)
                LoadDesigntimeLibrary(path);

            Debug.WriteLine("DESIGNTIME FACTORY: " + "Total plugins : " + files.Length);
            Debug.WriteLine("DESIGNTIME FACTORY: " + "Total intialize plugins : " + AmPresentations.Count);
        }

        private string[] GetFiles()
        {
            List<string> paths = new List<string>();

            foreach (string name in libNames)
            {
                // Example: "AutoMate.Plugins.Ftp" becomes "<dirPath>\AutoMate.Plugins.Ftp.UI.dll".
                paths.Add(dirPath + "\\" + name + ".UI.dll");
            }
            return paths.ToArray();
        }

        private void LoadAllActions()
        {
            List<string> tags = new List<string>();
            List<string> copyrights = new List<string>();
            List<string> groups = new List<string>();
            List<string> ifActivities = new List<string>();
            List<string> legacyActionTags = new List<string>();
            List<string> premiumOnlyActionNames = new List<string>();
            List<string> loopActivities = new List<string>();
            List<string> names = new List<string>();
            List<string> descriptions = new List<string>();

            foreach (KeyValuePair<string, AmPresentation> kvp in AmPresentations)
            {
                string path = kvp.Key;
                AmPresentation amp = kvp.Value;
                // Each presentation's ActionTags is split on commas without trimming. For example,
                // "AMFTP,AMFTPGET" adds the keys AMFTP and AMFTPGET, both pointing at this
                // library's path.
                foreach (string tag in amp.ActionTags.Split(','))
                    Actions.Add(tag.ToUpper(), path);

                // The raw per-library strings are kept here and joined again below, so each merged
                // property is the libraries' lists concatenated with commas in load order.
                tags.Add(amp.ActionTags);
                copyrights.Add(amp.Copyright);
                groups.Add(amp.Group);
                ifActivities.Add(amp.IfActivities);
                legacyActionTags.Add(amp.LegacyActionTags);
                premiumOnlyActionNames.Add(amp.PremiumOnlyActionNames);
                loopActivities.Add(amp.LoopActivities);
                names.Add(amp.Name);
                descriptions.Add(amp.PluginDescription);
            }

            // With no libraries loaded, every merged property is the empty string.
            _ActionTag = string.Join(",", tags);
            _Copyright = string.Join(",", copyrights);
            _Group = string.Join(",", groups);
            _IfActivities = string.Join(",", ifActivities);
            _LegacyActionTags = string.Join(",", legacyActionTags);
            _PremiumOnlyActionNames = string.Join(",", premiumOnlyActionNames);
            _LoopActivities = string.Join(",", loopActivities);
            _Name = string.Join(",", names);
            _PluginDescription = string.Join(",", descriptions);
        }

        private void LoadDesigntimeLibrary(string path)
        {
            Assembly assembly = null;
            Type[] types = null;

            // check if the assembly exists
            try
            {
                // A missing or unloadable file is logged and skipped, so one bad library does not
                // stop the others from loading.
                assembly = Assembly.LoadFile(path);
                types = assembly.GetExportedTypes();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("DESIGNTIME FACTORY: " + "Cannot load " + "\"" + path + "\": " + ex.Message);
                return;
            }

            foreach (Type type in types)
            {
                // check if the class is a designtime
                if (!type.IsSubclassOf(typeof(AmPresentation)))
                    continue;

                // create the designtime class
                try
                {
                    // Activator wraps exceptions thrown by the type's constructor in
                    // TargetInvocationException, which is logged separately below.
                    AmPresentation amp = (AmPresentation)Activator.CreateInstance(type);
                    amp.Initialize(null);
                    // The presentation is registered before license ids are read, so a failure
                    // while reading them still leaves it usable in AmPresentations.
                    AmPresentations.Add(path, amp);

                    if (amp.Info != null)
                    {
                        foreach (ActionInfo actionInfo in amp.Info.Actions)
                        {
                            string licenseId = actionInfo.GetMetadata().LicenseId;
                            // The first action seen for a license id keeps the entry; later
                            // actions with the same id are skipped rather than failing on Add.
                            if (!ActionLicenseIdMap.ContainsKey(licenseId))
                            {
                                ActionLicenseIdMap.Add(licenseId, actionInfo.Tag.ToUpper());
                            }
                        }
                    }
                }
                catch (System.Reflection.TargetInvocationException)
                {
                    Debug.WriteLine("DESIGNTIME FACTORY: " + "Initialize for " + path + " failed with exception System.Reflection.TargetInvocationException");
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("DESIGNTIME FACTORY: " + "Initialize for " + path + " failed with exception " + ex.Message);
                }
            }
        }

        private AmPresentation FindAmPresentation(string ActionElementName)
        {
            AmPresentation amp = null;

            // ToUpper matches the keys stored by LoadAllActions; a null name throws here, and
            // callers without a catch pass that exception on.
            ActionElementName = ActionElementName.ToUpper();
            if (Actions.ContainsKey(ActionElementName))
            {
                string key = Actions[ActionElementName];
                amp = AmPresentations[key];
            }

            return amp;
        }

        public string ActionLicenseIds
        {
            get
            {
                // Newline-separated, the same format SetActiveActionLicenseIds splits, so the
                // string can be fed back to it directly.
                return string.Join(Environment.NewLine, ActionLicenseIdMap.Keys);
            }
        }

        public void SetActiveActionLicenseIds(string actionLicenseIds)
        {
            // Replaces the whole active set on each call; blank input leaves every license id
            // inactive.
            ActiveActionLicenseIds.Clear();
            if (!string.IsNullOrWhiteSpace(actionLicenseIds))
            {
                // Splits only on Environment.NewLine and drops empty entries; ids are not trimmed,
                // so surrounding spaces become part of the id.
                foreach (string licenseId in actionLicenseIds.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!ActiveActionLicenseIds.ContainsKey(licenseId))
                        ActiveActionLicenseIds.Add(licenseId, true);
                }
            }
        }

        public bool IsActionActive(string actionLicenseId)
        {
            // Case-insensitive because of the dictionary's comparer. Before
            // SetActiveActionLicenseIds is first called, every id reports inactive.
            return ActiveActionLicenseIds.ContainsKey(actionLicenseId);
        }

        public string InactiveActionNames
        {
            get
            {
                var actions = new List<string>();
                // For each known license id that is not active, adds the upper-cased tag recorded
                // for it. The result is comma-joined, so before any activation it lists one tag
                // per distinct license id.
                foreach (var kvp in ActionLicenseIdMap)
                {
                    if (!IsActionActive(kvp.Key))
                    {
                        actions.Add(kvp.Value);
                    }
                }
                Debug.WriteLine("Total inactive actions : {0}", actions.Count);

                Debug.WriteLine(string.Join(Environment.NewLine, actions));
                return string.Join(",", actions);
            }
        }
    }
}
