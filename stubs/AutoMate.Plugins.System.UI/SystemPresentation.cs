// Stand-in for the System plug-in library, with made-up data; AmPresentation does the work.
using AutoMate.Plugins;
using AutoMate.Plugins.UI;

namespace AutoMate.Plugins.System.UI
{
    public class SystemPresentation : AmPresentation
    {
        public SystemPresentation()
        {
            Name = "System";
            Group = "System";
            Copyright = "Copyright (C) stand-in System plug-in";
            PluginDescription = "Works with the computer and its processes.";
            PremiumOnlyActionNames = "AMPROCESS";
            Info.Actions.Add(new ActionInfo("AMCOMPUTER", "Computer", "LIC-COMPUTER", "Sets the system time, locks or shuts down the computer.")
            {
                Keywords = "computer,time,lock,shutdown",
                HelpUrl = "help/amcomputer.htm",
                HelpMapId = 2101,
                Errors = "Access denied.",
                Activities = new[] { "system_time", "lock", "shutdown" }
            });
            Info.Actions.Add(new ActionInfo("AMPROCESS", "Process", "LIC-PROCESS", "Starts, ends or checks processes.")
            {
                Keywords = "process,start,terminate",
                HelpUrl = "help/amprocess.htm",
                HelpMapId = 2102,
                Errors = "Process not found.",
                Activities = new[] { "start", "terminate", "is_running", "loop_processes" },
                IfActivities = new[] { "is_running" },
                LoopActivities = new[] { "loop_processes" },
                LegacyTags = new[] { "AMSTARTPROCESS" }
            });
        }
    }
}
