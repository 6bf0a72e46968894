using System;
using ScriptEngineInterface;
using ScriptEngineInterface.Scriptengine;

[assembly: CydemexPSScriptDLL]

namespace Example
{
    /// <summary>
    /// A delta script as a script DLL holds it: it reports its lifecycle through Reportable.
    /// </summary>
    public class DeltaScript : Reportable, ISqlExecutable
    {
        private VersionItem item;

        public DeltaScript(VersionItem item)
        {
            this.item = item;
        }

        public override string Name
        {
            get { return "Delta " + item.Version; }
        }

        public Version Version
        {
            get { return item.Version; }
        }

        public void Execute(IScriptEngine scriptEngine, ITransactedSqlExecuter sqlExecuter)
        {
            OnItemStarted();
            OnInfo("pre {0}, post {1}", item.Pre, item.Post);
            OnItemFinished();
        }
    }

    /// <summary>
    /// Stands in for the script engine that uses this library: reads a version file and runs a script for each version.
    /// </summary>
    public class Program
    {
        static void Print(object sender, ReportableEventArgs args)
        {
            Console.WriteLine(args.Message);
        }

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: dotnet run --project example -- <version file>");
                return 1;
            }

            // The id comes from the root element's id attribute. A file whose top element is not
            // named root prints an empty id.
            Console.WriteLine("id: " + VersionItem.ReadVersionFileCheckSum(args[0]));

            // Items come back sorted by release and then by script number, so the lowest version
            // runs first.
            foreach (VersionItem item in VersionItem.ReadVersionFile(args[0]))
            {
                // Disposing the script detaches every handler attached below, so no handler
                // outlives its script.
                using (DeltaScript script = new DeltaScript(item))
                {
                    script.ItemStarted += Print;
                    script.Info += Print;
                    script.Warn += Print;
                    script.Error += Print;
                    script.ItemFinished += Print;

                    // The host hands in its engine and SQL executer; no database is used here.
                    script.Execute(null, null);
                    // Status is read after Execute, so it shows the end state the lifecycle calls
                    // left, such as DoneOk.
                    Console.WriteLine(script.Status);
                }
            }
            return 0;
        }
    }
}
