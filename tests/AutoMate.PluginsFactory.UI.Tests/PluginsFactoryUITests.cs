using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AutoMate.Plugins;
using AutoMate.Plugins.UI;
using Interop.AM10ActionPluginTemplate;
using Xunit;

namespace AutoMate.PluginsFactory.UI.Tests
{
    public class PluginsFactoryUITests
    {
        /// <summary>
        /// One FTP step shared by several tests; its attributes come in ACTIVITY, SOURCE, DEST
        /// order, and GetTaglineAsText is expected to keep that order.
        /// </summary>
        private const string FtpUpload = "<AMFTP ACTIVITY=\"upload\" SOURCE=\"a.txt\" DEST=\"/in/a.txt\" />";

        /// <summary>
        /// xUnit builds a new test-class instance for each test, so each test gets a fresh factory
        /// and sees no licence ids or callbacks set by another test.
        /// </summary>
        private readonly PluginsFactoryUI factory = new PluginsFactoryUI();

        /// <summary>
        /// Empty implementation whose only job is to pass the factory's cast when assigned to
        /// pCallbackGUI, unlike the string used in HandsTheCallbackToEveryPlugin.
        /// </summary>
        private class Callback : IAM10CallbackGUI
        {
        }

        /// <summary>
        /// Runs the action with Console.Out redirected and returns what it wrote; the finally puts
        /// the real writer back even when the action throws, so later tests do not keep writing
        /// into this StringWriter.
        /// </summary>
        private static string Output(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return writer.ToString();
        }

        [Fact]
        public void LoadsBothPluginLibrariesAndMergesTheirProperties()
        {
            // Each merged property is the plug-ins' own values joined with commas in load order,
            // keeping empty ones: FTP has no If activities, so its empty string still takes a slot
            // and IfActivities is ",is_running" with a leading comma.
            Assert.Equal("AMFTP,AMCOMPUTER,AMPROCESS", factory.ActionTags);
            Assert.Equal("FTP,System", factory.Name);
            Assert.Equal("Network,System", factory.Group);
            Assert.Equal(",is_running", factory.IfActivities);
            Assert.Equal(",loop_processes", factory.LoopActivities);
            Assert.Equal(",AMSTARTPROCESS", factory.LegacyActionTags);
            // Same rule for PremiumOnlyActionNames: FTP's default empty string plus System's
            // "AMPROCESS" gives ",AMPROCESS".
            Assert.Equal(",AMPROCESS", factory.PremiumOnlyActionNames);
            Assert.Equal("Transfers files to and from FTP servers.,Works with the computer and its processes.", factory.PluginDescription);
            Assert.Equal(2, factory.Copyright.Split(',').Length);
            Assert.Equal(128, factory.SupportedVersion);
        }

        [Fact]
        public void DescribesAnAction()
        {
            // The description comes from the action's metadata string table under
            // DescriptionResource, not from a plain property of ActionInfo.
            Assert.Equal("Uploads or downloads files over FTP.", factory.get_ActionDescription("AMFTP"));
            Assert.Equal("Access denied.", factory.get_ActionErrors("AMCOMPUTER"));
            Assert.Equal("process,start,terminate", factory.GetActionKeywords("AMPROCESS"));

            List<string> activities = new List<string>();
            // GetActivities hands back a non-generic enumerator; walking it with MoveNext must
            // give the activities in the order the plug-in declared them.
            IEnumerator e = factory.GetActivities("AMFTP");
            while (e.MoveNext())
                activities.Add((string)e.Current);
            Assert.Equal(new[] { "upload", "download" }, activities);
        }

        [Fact]
        public void GivesHelp()
        {
            Assert.Equal("help/amcomputer.htm", factory.GetActionHelpURL("AMCOMPUTER"));
            Assert.Equal(1401, factory.GetActionHelpMapID("AMFTP"));
        }

        [Fact]
        public void GivesIcons()
        {
            factory.GetActionHIcons("AMFTP", out int small, out int medium, out int large);
            Assert.Equal(3, new[] { small, medium, large }.Where(h => h != 0).Distinct().Count());
            Assert.NotEqual(0, factory.GetActionImageHBitmap("AMPROCESS", 32));

            factory.GetFolderHIcons(out int open, out int closed);
            // Folder icons are expected to be answered with -1 for both, and no action shows a
            // group folder.
            Assert.Equal(-1, open);
            Assert.Equal(-1, closed);
            Assert.False(factory.get_ShowGroupFolder("AMFTP"));
        }

        [Fact]
        public void FindsTheActionForAnIfOrLoopActivity()
        {
            Assert.Equal("AMPROCESS", factory.GetActionNameForIfActivity("is_running"));
            Assert.Equal("AMPROCESS", factory.GetActionNameForLoopActivity("loop_processes"));
            // "upload" is an ordinary FTP activity, not an If activity, and a blank name matches
            // nothing; both answers are an empty string, not null.
            Assert.Equal("", factory.GetActionNameForIfActivity("upload"));
            Assert.Equal("", factory.GetActionNameForLoopActivity(" "));
        }

        [Fact]
        public void GivesAStepsText()
        {
            // The text is the action's Name, a colon, then each attribute as key=value in the
            // order written, joined by ", ".
            Assert.Equal("FTP: ACTIVITY=upload, SOURCE=a.txt, DEST=/in/a.txt", factory.GetTaglineAsText(FtpUpload));
        }

        [Fact]
        public void EditsAStep()
        {
            Assert.Equal("Initialize AMFTP" + Environment.NewLine, Output(() => factory.Initialize("AMFTP")));

            // With no window, the string overload reports OK and returns the tagline and status
            // unchanged.
            Assert.True(factory.ShowForm(0, FtpUpload, true, out string tagline, out bool status));
            Assert.Equal(FtpUpload, tagline);
            Assert.True(status);

            // The AmlParam overload parses the tagline instead; passing false checks that the
            // status is echoed, not fixed at true.
            Assert.True(factory.ShowForm(0, FtpUpload, false, out AmlParam p, out status));
            Assert.Equal("AMFTP", p.ActionTag);
            Assert.False(status);

            // Only has to return without throwing.
            factory.ResetForm("AMFTP");
        }

        [Fact]
        public void StepAddedAndDeletedReachTheOwningPlugin()
        {
            // One line each shows that a step reached only the plug-in declaring its tag:
            // AMCOMPUTER goes to System, AMFTP to FTP.
            Assert.Equal("StepAdded AMCOMPUTER task-1 Main" + Environment.NewLine,
                Output(() => factory.StepAdded("<AMCOMPUTER ACTIVITY=\"lock\" />", "task-1", "Main")));
            Assert.Equal("StepDeleted AMFTP task-2 Cleanup" + Environment.NewLine,
                Output(() => factory.StepDeleted(FtpUpload, "task-2", "Cleanup")));
        }

        [Fact]
        public void UpgradesALegacyTagThroughThePluginThatDeclaresIt()
        {
            // AMSTARTPROCESS is the legacy tag declared by AMPROCESS in the System plug-in; the
            // tag is renamed and the attributes stay as written.
            Assert.Equal("<AMPROCESS ACTIVITY=\"start\" />", factory.UpgradeAML("<AMSTARTPROCESS ACTIVITY=\"start\" />", 10, 5, 0, null));
        }

        [Fact]
        public void HandsTheCallbackToEveryPlugin()
        {
            // Reads the factory's private AmPresentations dictionary by reflection to look at each
            // loaded plug-in, so renaming that field or changing its type breaks this test.
            IEnumerable<AmPresentation> plugins = ((IDictionary<string, AmPresentation>)typeof(PluginsFactoryUI)
                .GetField("AmPresentations", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(factory)).Values;
            Callback callback = new Callback();

            factory.pCallbackGUI = callback;
            Assert.Same(callback, factory.pCallbackGUI);
            // Two plug-ins are loaded, so both must now hold the same callback object.
            Assert.Equal(2, plugins.Count(p => p.pCallbackGUI == callback));

            // A value that is not an IAM10CallbackGUI is rejected with InvalidCastException, and
            // the next line requires that no plug-in was changed first, so the cast has to happen
            // before the value is handed out.
            Assert.Throws<InvalidCastException>(() => factory.pCallbackGUI = "not a callback");
            Assert.All(plugins, p => Assert.Same(callback, p.pCallbackGUI));

            // Null is accepted and clears the callback in every plug-in.
            factory.pCallbackGUI = null;
            Assert.All(plugins, p => Assert.Null(p.pCallbackGUI));
        }

        [Fact]
        public void GivesActionData()
        {
            // The lookup ignores case, so "amcomputer" finds AMCOMPUTER, paired with a
            // presentation whose 32-pixel icon is 32 wide; an unknown tag gives null rather than a
            // tuple.
            Tuple<ActionInfo, ActionPresentation> data = factory.GetActionData("amcomputer");
            Assert.Equal("AMCOMPUTER", data.Item1.Tag);
            Assert.Equal("LIC-COMPUTER", data.Item1.GetMetadata().LicenseId);
            Assert.Equal(32, data.Item2.ActionIcon32.Width);
            Assert.Null(factory.GetActionData("AMZIP"));
        }

        [Fact]
        public void TracksActiveActionLicenseIds()
        {
            // Licence ids are joined with Environment.NewLine, one per action in action order;
            // with nothing set active yet, every action is listed as inactive.
            Assert.Equal(new[] { "LIC-FTP", "LIC-COMPUTER", "LIC-PROCESS" }, factory.ActionLicenseIds.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
            Assert.Equal("AMFTP,AMCOMPUTER,AMPROCESS", factory.InactiveActionNames);

            // The trailing newline leaves an empty last line that must be ignored; LIC-COMPUTER is
            // the only id left out, so AMCOMPUTER is the only inactive action.
            factory.SetActiveActionLicenseIds("LIC-FTP" + Environment.NewLine + "LIC-PROCESS" + Environment.NewLine);
            Assert.True(factory.IsActionActive("LIC-FTP"));
            Assert.Equal("AMCOMPUTER", factory.InactiveActionNames);
        }

        [Fact]
        public void SettingActiveLicenseIdsReplacesTheSetDropsBlankLinesAndIgnoresCase()
        {
            // The second call replaces this set rather than adding to it, so LIC-FTP is no longer
            // active afterwards.
            factory.SetActiveActionLicenseIds("LIC-FTP");
            // The blank middle line is dropped, and "lic-computer" and "LIC-COMPUTER" name the
            // same id, so the duplicate changes nothing.
            factory.SetActiveActionLicenseIds("lic-computer" + Environment.NewLine + Environment.NewLine + "LIC-COMPUTER");
            Assert.False(factory.IsActionActive("LIC-FTP"));
            Assert.True(factory.IsActionActive("LIC-COMPUTER"));
            // Because blank lines are dropped, an empty id is never active.
            Assert.False(factory.IsActionActive(""));
            Assert.Equal("AMFTP,AMPROCESS", factory.InactiveActionNames);

            // Null is taken as an empty list and clears every active id.
            factory.SetActiveActionLicenseIds(null);
            Assert.False(factory.IsActionActive("LIC-COMPUTER"));
        }

        /// <summary>
        /// FTP steps saved by 10.0.0 get SOURCE and DEST renamed into each other in place, with
        /// values untouched even where they contain the other name, so the swap works on attribute
        /// names, not on the text; the same step carrying V100052="YES", or one saved by 10.0.1,
        /// gets a blank answer, which the example host treats as keeping the step as it was.
        /// </summary>
        [Theory]
        [InlineData("<AMFTP ACTIVITY=\"upload\" SOURCE=\"C:\\DEST\\a.txt\" DEST=\"/SOURCE/a.txt\" />", 10, 0, 0, "<AMFTP ACTIVITY=\"upload\" DEST=\"C:\\DEST\\a.txt\" SOURCE=\"/SOURCE/a.txt\" />")]
        [InlineData("<AMFTP ACTIVITY=\"upload\" SOURCE=\"a.txt\" DEST=\"/in/a.txt\" V100052=\"YES\" />", 10, 0, 0, "")]
        [InlineData(FtpUpload, 10, 0, 1, "")]
        [InlineData("<AMSESSION ACTIVITY=\"lock\" />", 9, 0, 0, "<AMCOMPUTER ACTIVITY=\"lock\" />")]
        [InlineData("<AMSETDATEANDTIME TIME=\"12:00\" />", 10, 0, 0, "<AMCOMPUTER ACTIVITY=\"system_time\" TIME=\"12:00\" />")]
        [InlineData("<amstartprocess PROGRAM=\"a.exe\" />", 10, 0, 0, "<AMPROCESS PROGRAM=\"a.exe\" />")]
        [InlineData("<AMZIP ACTIVITY=\"compress\" />", 10, 0, 0, "")]
        [InlineData("not AML", 10, 0, 0, "")]
        [InlineData(" ", 10, 0, 0, "")]
        public void UpgradesLegacyAml(string aml, int major, int minor, int release, string expected)
        {
            // Legacy System tags become AMCOMPUTER or AMPROCESS with their attributes kept,
            // AMSETDATEANDTIME also gains ACTIVITY="system_time" ahead of its own attributes, the
            // legacy tag matches ignoring case, and an unknown tag, text that is not AML or a
            // blank string all give "" without an exception.
            Assert.Equal(expected, factory.UpgradeAML(aml, major, minor, release, null));
        }

        [Fact]
        public void LooksUpTagsIgnoringCase()
        {
            // Tags are matched ignoring case, both as arguments and as element names inside AML.
            Assert.Equal(factory.get_ActionDescription("AMFTP"), factory.get_ActionDescription("amFtp"));
            Assert.Equal(1401, factory.GetActionHelpMapID("amftp"));
            Assert.Equal("FTP: ACTIVITY=upload", factory.GetTaglineAsText("<amftp ACTIVITY=\"upload\" />"));
        }

        [Fact]
        public void AnswersBlankForAnUnknownTag()
        {
            const string unknown = "<AMZIP ACTIVITY=\"compress\" />";
            Assert.Null(factory.GetActionHelpURL("AMZIP"));
            Assert.Null(factory.GetActionKeywords("AMZIP"));
            Assert.Null(factory.GetActivities("AMZIP"));
            Assert.Equal("", factory.get_ActionDescription("AMZIP"));
            Assert.Equal("", factory.get_ActionErrors("AMZIP"));
            Assert.Equal("", factory.GetTaglineAsText(unknown));
            Assert.Equal("", factory.GetTaglineAsText("not AML"));
            // Numeric answers are 0, including each of the three icon handles.
            Assert.Equal(0, factory.GetActionHelpMapID("AMZIP"));
            Assert.Equal(0, factory.GetActionImageHBitmap("AMZIP", 32));
            factory.GetActionHIcons("AMZIP", out int small, out int medium, out int large);
            Assert.Equal(new[] { 0, 0, 0 }, new[] { small, medium, large });

            // ShowForm reports failure and sets the tagline to empty and the status to false,
            // whatever status was passed in.
            Assert.False(factory.ShowForm(0, unknown, true, out string tagline, out bool status));
            Assert.Equal("", tagline);
            Assert.False(status);
            // The AmlParam overload also fails, yet still hands back the parsed step, so p is not
            // null.
            Assert.False(factory.ShowForm(0, unknown, true, out AmlParam p, out status));
            Assert.Equal("AMZIP", p.ActionTag);

            // Nothing printed means none of the three calls was passed to a plug-in for a tag that
            // no plug-in declares.
            Assert.Equal("", Output(() =>
            {
                factory.Initialize("AMZIP");
                factory.StepAdded(unknown, "task-1", "Main");
                factory.StepDeleted(unknown, "task-1", "Main");
            }));
        }
    }
}
