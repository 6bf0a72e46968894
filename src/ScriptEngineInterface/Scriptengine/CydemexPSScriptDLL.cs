/*
 * Assembly-level marker attribute with no members; only one instance is allowed, and it is not
 * inherited.
 */
using System;

namespace ScriptEngineInterface.Scriptengine
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public class CydemexPSScriptDLL : System.Attribute
    {
        public CydemexPSScriptDLL()
        {
        }
    }

}
