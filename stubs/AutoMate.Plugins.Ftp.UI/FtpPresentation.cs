// Stand-in for the FTP plug-in library, with made-up data; AmPresentation does the work.
using AutoMate.Plugins;
using AutoMate.Plugins.UI;

namespace AutoMate.Plugins.Ftp.UI
{
    public class FtpPresentation : AmPresentation
    {
        public FtpPresentation()
        {
            Name = "FTP";
            Group = "Network";
            Copyright = "Copyright (C) stand-in FTP plug-in";
            PluginDescription = "Transfers files to and from FTP servers.";
            Info.Actions.Add(new ActionInfo("AMFTP", "FTP", "LIC-FTP", "Uploads or downloads files over FTP.")
            {
                Keywords = "ftp,upload,download,transfer",
                HelpUrl = "help/amftp.htm",
                HelpMapId = 1401,
                Errors = "Could not connect to the server.;Login failed.",
                Activities = new[] { "upload", "download" }
            });
        }
    }
}
