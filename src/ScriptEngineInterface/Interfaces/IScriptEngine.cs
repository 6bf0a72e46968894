/*
 * Contract exposing cancellation and running flags, the current database VersionItem, two
 * VersionItem lists, an Execute call and an update check that both return bool, and a lookup of
 * settings by name.
 */
using System.Collections.Generic;

namespace ScriptEngineInterface
{
    public interface IScriptEngine
    {
        bool CancelExecution
        {
            get;
            set;
        }

        bool IsRunning
        {
            get;
            set;
        }

        VersionItem DbVersion
        {
            get;
        }

        List<VersionItem> DbVersions
        {
            get;
            set;
        }

        List<VersionItem> CydemexVersions
        {
            get;
            set;
        }

        bool Execute();

        bool CheckIfUpdateNecessary();

        object GetSetting(string name);
    }
}
