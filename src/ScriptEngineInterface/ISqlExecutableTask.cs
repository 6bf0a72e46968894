using System;
using System.Data.SqlClient;

namespace ScriptEngineInterface
{
	/// <summary>
	/// Interface that each class that can be used to update the database through versioning should implement.
	/// </summary>
	public interface ISqlExecutable : IReportable
	{
        /// <summary>
        /// Run the SQL delta statement
        /// </summary>
        /// <param name="sqlExecuter">The SqlExecuter instance used to execute the script</param>
        void Execute(IScriptEngine scriptEngine, ITransactedSqlExecuter sqlExecuter);

		/// <summary>
		/// The version of the delta script
		/// </summary>
		Version Version { get; }

        /// <summary>
        /// Redeclares IReportable.Name; one public Name property on the implementer satisfies both.
        /// </summary>
        string Name { get; }
	}
}
