/*
 * Marker attribute with no members; it may be applied once per assembly and is not inherited.
 */
using System;

namespace ScriptEngineInterface
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public class CydemexPSScriptDependencyDLL : System.Attribute
    {
        public CydemexPSScriptDependencyDLL()
        {
        }
    }
}
