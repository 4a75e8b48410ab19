// Example host: does the task-builder host's part. It creates the design-time factory, which the
// host would create through COM, and uses it only through the host's interfaces.
using System;
using System.Linq;
using AutoMate.PluginsFactory.UI;
using Interop.AM10ActionPluginTemplate;

namespace Host
{
    class HostCallbacks : IAM10CallbackGUI, IAM10UpgradeCallback
    {
    }

    static class Program
    {
        // Usage: Host.exe <version that saved the task, e.g. 10.0.0> [<step AML>...]
        static void Main(string[] args)
        {
            object factory = new PluginsFactoryUI();
            IAM10Info info = (IAM10Info)factory;
            IAM10GUI gui = (IAM10GUI)factory;
            HostCallbacks callbacks = new HostCallbacks();
            gui.pCallbackGUI = callbacks;

            Console.WriteLine("Toolbox: " + info.Name);
            foreach (string tag in info.ActionTags.Split(','))
                Console.WriteLine("  " + tag + ": " + info.get_ActionDescription(tag));

            if (args.Length == 0)
                return;

            int[] version = args[0].Split('.').Select(int.Parse).ToArray();
            for (int i = 1; i < args.Length; i++)
            {
                // As when a task is opened: upgrade the step, keeping it as it was when the answer is blank.
                string aml = info.UpgradeAML(args[i], version[0], version[1], version[2], callbacks);
                if (string.IsNullOrWhiteSpace(aml))
                    aml = args[i];
                gui.StepAdded(aml, "task-1", "Main");
                Console.WriteLine(aml);
                Console.WriteLine("  " + gui.GetTaglineAsText(aml));
            }
        }
    }
}
