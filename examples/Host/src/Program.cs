// The example host program: HostExample [settings] [model files] [actions]. Settings are applied before the add-in
// starts; actions run in the order given after it started. Then the ribbons are printed and the add-in stopped.
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using Inventor;

namespace HostExample
{
    public static class Program
    {
        /// <summary>
        /// The host's settings, by option: how many values each takes and how it applies them.
        /// </summary>
        private static readonly Dictionary<string, Tuple<int, Action<HostApplication, string[]>>> Settings =
            new Dictionary<string, Tuple<int, Action<HostApplication, string[]>>>
        {
            { "--major", Setting(1, (app, a) => app.SoftwareVersion.Major = int.Parse(a[0])) },
            { "--lt", Setting(0, (app, a) => app.SoftwareVersion.ProductEdition = SoftwareProductEditionEnum.kInventorLTProduct) },
            { "--icons", Setting(1, (app, a) => app.ColorSchemes.IconsColor = ParseScheme(a[0])) },
        };

        /// <summary>
        /// The user's actions, by option: how many values each takes and what it does.
        /// </summary>
        private static readonly Dictionary<string, Tuple<int, Action<HostSession, string[]>>> Actions =
            new Dictionary<string, Tuple<int, Action<HostSession, string[]>>>
        {
            { "--click", UserAction(1, (s, a) => s.Click(a[0])) },
            { "--scheme", UserAction(1, (s, a) => s.ChangeScheme(ParseScheme(a[0]))) },
            { "--activate", UserAction(1, (s, a) => s.ActivateDocument(a[0])) },
            { "--reset-ribbon", UserAction(0, (s, a) => s.ResetRibbon()) },
            { "--select", UserAction(1, (s, a) => s.Select(a[0])) },
            { "--delete", UserAction(1, (s, a) => s.Delete(a[0])) },
            { "--suppress", UserAction(1, (s, a) => s.Suppress(a[0], true)) },
            { "--unsuppress", UserAction(1, (s, a) => s.Suppress(a[0], false)) },
            { "--double-click", UserAction(1, (s, a) => s.DoubleClick(a[0])) },
            { "--hover", UserAction(1, (s, a) => s.Hover(a[0])) },
            { "--right-click", UserAction(1, (s, a) => s.RightClick(a[0])) },
            { "--rename", UserAction(2, (s, a) => s.Rename(a[0], a[1])) },
            { "--rigid-block", UserAction(1, (s, a) => s.RigidBlock(a[0])) },
            { "--print", UserAction(0, (s, a) => s.PrintDocuments(Console.Out)) },
            { "--save", UserAction(0, (s, a) => s.Save(null)) },
            { "--save-to", UserAction(1, (s, a) => s.Save(a[0])) },
            { "--sign-in", UserAction(0, (s, a) => s.SignIn()) },
        };

        public static int Main(string[] args)
        {
            var application = new HostApplication();
            var session = new HostSession(application);
            var files = new List<string>();
            var steps = new List<Tuple<string, string[]>>();
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    string option = args[i];
                    if (!option.StartsWith("--"))
                    {
                        files.Add(option);
                        continue;
                    }
                    int count = Settings.ContainsKey(option) ? Settings[option].Item1
                        : Actions.ContainsKey(option) ? Actions[option].Item1
                        : throw new ArgumentException("Unknown option " + option);
                    if (i + count >= args.Length)
                    {
                        throw new ArgumentException(string.Format("{0} takes {1} value(s)", option, count));
                    }
                    string[] values = args.Skip(i + 1).Take(count).ToArray();
                    i += count;
                    if (Settings.ContainsKey(option))
                    {
                        Settings[option].Item2(application, values);
                    }
                    else
                    {
                        steps.Add(Tuple.Create(option, values));
                    }
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine("Usage: HostExample [--major N] [--lt] [--icons cobalt|amber] [model files] " +
                    "[--click INTERNAL_NAME] [--scheme cobalt|amber] [--activate DOCUMENT] [--reset-ribbon] " +
                    "[--select|--delete|--suppress|--unsuppress|--double-click|--hover|--right-click ENTITY] [--rename ENTITY NAME] " +
                    "[--rigid-block OCCURRENCE] [--print] [--save] [--save-to FOLDER] [--sign-in] ...");
                return 2;
            }

            Console.WriteLine("Host version {0} ({1}), {2}", application.SoftwareVersion.Major, application.SoftwareVersion.DisplayName,
                application.SoftwareVersion.ProductEdition);
            foreach (string file in files)
            {
                Console.WriteLine("Open {0}", file);
                session.Open(file);
            }
            Console.WriteLine("Activate the add-in");
            session.Start();
            foreach (var step in steps)
            {
                Console.WriteLine(string.Join(" ", new[] { step.Item1 }.Concat(step.Item2)));
                try
                {
                    session.AnsweringMessageBoxes(() => Actions[step.Item1].Item2(session, step.Item2));
                }
                catch (ArgumentException e)
                {
                    Console.Error.WriteLine(e.Message);
                    return 1;
                }
                catch (Exception e) when (HostSession.IsWpfWindow(e))
                {
                    Console.WriteLine("  stopped at a WPF window, which cannot open here ({0})", e.Message);
                }
            }
            session.PrintRibbons(Console.Out);
            session.PrintDocuments(Console.Out);
            Console.WriteLine("Deactivate the add-in");
            session.Stop();
            Console.WriteLine("Event handlers still subscribed: {0}", session.HandlerCount);
            return 0;
        }

        private static Tuple<int, Action<HostApplication, string[]>> Setting(int values, Action<HostApplication, string[]> apply) => Tuple.Create(values, apply);

        private static Tuple<int, Action<HostSession, string[]>> UserAction(int values, Action<HostSession, string[]> perform) => Tuple.Create(values, perform);

        private static IconsColorTypeEnum ParseScheme(string name)
        {
            switch (name)
            {
                case "cobalt": return IconsColorTypeEnum.kCobaltIconsColor;
                case "amber": return IconsColorTypeEnum.kAmberIconsColor;
                default: throw new ArgumentException("Colour scheme is cobalt or amber, not " + name);
            }
        }
    }
}
