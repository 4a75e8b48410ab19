/*
 * Checks the shared licensing singleton: one licence construct per action in load order, filled
 * from the action's tag, name, description and 32-pixel icon, and all inactive once a key that
 * activates nothing is applied.
 */
using System.Linq;
using AutoMate.Constructs.v10.Licensing;
using Xunit;

namespace AutoMate.PluginsFactory.UI.Tests
{
    public class PluginsUISingletonTests
    {
        [Fact]
        public void ListsTheActionsLicensesAndKeepsThemInactiveWithoutAKey()
        {
            PluginsUISingleton singleton = PluginsUISingleton.Instance;
            // Instance gives the same object each time, so any state set here stays for the rest
            // of the test run.
            Assert.Same(singleton, PluginsUISingleton.Instance);

            ActionLicenseConstruct ftp = singleton.GetActionLicenseConstructs().Single(c => c.LicenseID == "LIC-FTP");
            Assert.Equal("AMFTP", ftp.TagName);
            Assert.Equal("FTP", ftp.Label);
            Assert.Equal("Uploads or downloads files over FTP.", ftp.Description);
            Assert.Equal(32, ftp.ImageIcon.Height);
            Assert.Equal(new[] { "AMFTP", "AMCOMPUTER", "AMPROCESS" }, singleton.GetActionLicenseConstructs().Select(c => c.TagName));

            singleton.SetActionLicensing(new LicenseKeyInfo());
            Assert.All(singleton.GetActionLicenseConstructs(), c => Assert.False(c.IsActive));
            Assert.False(singleton.IsActionLicenseIDActive("LIC-FTP"));
            Assert.False(singleton.IsActionTagActive("AMFTP"));
            Assert.False(singleton.IsActionTagActive("AMZIP"));
        }
    }
}
