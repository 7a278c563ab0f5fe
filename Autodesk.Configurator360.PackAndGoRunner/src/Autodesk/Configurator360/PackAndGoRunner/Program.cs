/*
 * Command-line entry point that takes a command name, an input JSON path and an output JSON path.
 * With fewer arguments it exits without writing anything.
 */
using System;

namespace Autodesk.Configurator360.PackAndGoRunner
{
    internal class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 3)
            {
                return;
            }

            // Matching ignores case, and numeric text also parses, so "2" runs Create.
            if (Enum.TryParse(args[0], ignoreCase: true, out PackAndGoCommand action))
            {
                PackAndGoExec.RunPackAndGo(action, args[1], args[2]);
            }
        }
    }
}
