using System;

namespace ScriptEngineInterface
{
	/// <summary>
	/// Used to indicate the different stages in the lifecycle of an invidual
	/// Reportable entity running as part of a "batch".
	/// </summary>
	public enum TaskStatus
	{
		/// <summary>
		/// Called when the object has not yet started running.
		/// </summary>
		Idle,
		/// <summary>
		/// Called when an object is currently running.
		/// </summary>
		Running,
		/// <summary>
		/// Called when an object has generated warning(s) but still run to completion.
		/// </summary>
		DoneWarnings,
		/// <summary>
		/// Called when an object has failed with errors.
		/// </summary>
		DoneFailed,
		/// <summary>
		/// Called when an object has run to completion with no errors and no warnings.
		/// </summary>
		DoneOk,
	}

	/// <summary>
	/// IReportable is an interface for a task object that can be run as
	/// part of a "batch" and generate events throughout its lifecycle which
	/// is of interest to some watcher.
	/// 
	/// IReportable objects have three stages in their lifecycle:
	/// 
	/// 1. The object is created but has not yet started
	/// 2. ItemStarted is signalled when the object starts running
	/// 3a. ItemFinished is signalled if the object is successfully run to completion, or
	/// 3b. Error is signalled if the object encounter an error that prevents further execution.
	/// 
	/// Each of these events will be signalled with the IReportable object
	/// as the event sender which allows the watcher to determine which one of the
	/// batch of objects it is currently getting the event for.
	/// 
	/// There are also two more kinds of events that can occur during the
	/// object's execution:
	/// 
	/// * Debug should be used to report diagnostic information to the user during
	///   the execution of an object, but is generally not used if the object runs
	///   as expected
	/// * Warning should be used to inform of situations that are not deemed to be
	///   catastrophic errors, but may indicate that it is unclear that the
	///   object completed all its duties successfully
	/// * Error should be used to report unrecoverable errors which prevents the
	///   execution of the entity from completing correctly i.e. only called
	///   from 3b.
	/// </summary>
	public interface IReportable
	{
		/// <summary>
		/// Returns the user-friendly name of an IReportable object.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The fraction of currently fulfilled work an implementer has carried out, between 0 as no work done and 1 as all work carried out.
		/// </summary>
		float Progress {
			// Reportable clamps any assigned value into 0 to 1.
			get;
			set;
		}

		/// <summary>
		/// Returns the current status of the IReportable currently being run.
		/// </summary>
		TaskStatus Status {
			// The setter is public, so watchers and tasks can both change the status; Reportable's
			// On* methods also write it.
			get;
			set;
		}

		/// <summary>
		/// Signalled when the execution of an object has started.
		/// </summary>
		event ReportableEventHandler ItemStarted;

		/// <summary>
		/// Signalled when the execution of an object has completed without errors.
		/// </summary>
		event ReportableEventHandler ItemFinished;

		/// <summary>
		/// Signalled at certain implementation dependent times during the execution of an object,
		/// this can be used to indicate every single operation that the object perform.
		/// </summary>
		event ReportableEventHandler Debug;

		/// <summary>
		/// Signalled only by certain implementing objects to indicate execution of
		/// the object at significant milestones, e.g. a group of objects.
		/// </summary>
		event ReportableEventHandler Info;

		/// <summary>
		/// Signalled at certain implementation dependent times during the execution of an object
		/// to indicate potiential problems.
		/// </summary>
		event ReportableEventHandler Warn;

		/// <summary>
		/// Signalled when the execution of an object failed with an error. This event is
		/// also used for objects that are part of an execution but failed for some reason,
		/// this is an implementation decision, but in this case a Warning can also be signalled.
		/// </summary>
		event ReportableEventHandler Error;

		/// <summary>
		/// Clears all event subscribers registered on this Reportable object
		/// </summary>
		void ClearEvents();

		/// <summary>
		/// Signalled when the progress of an object has been updated.
		/// </summary>
		event ReportableEventHandler ProgressUpdate;
	}

	/// <summary>
	/// ReportableEventArgs is used when a Reportable object is sending
	/// a message as part of an event.  The message contains key stats of the
	/// event, and may also contain an exception.
	/// </summary>
	public class ReportableEventArgs : System.EventArgs
	{
		#region CTORs
		/// <summary>
		/// Creates an instance that contains a message
		/// This is generally used for errors where no object information is to
		/// be submitted in the eventhandler.
		/// </summary>
		public ReportableEventArgs(string Message)
		{
			// ReportableObject and ErrorException stay null here, so handlers must allow for both
			// being null.
			mMessage = Message;
		}

		/// <summary>
		/// Creates an instance that contains an IReportable object
		/// plus a message.
		/// </summary>
		public ReportableEventArgs(IReportable ReportableObject, string Message)
		{
			mReportableObject = ReportableObject;
			mMessage = Message;
		}

		/// <summary>
		/// Creates an instance that contains an IReportable object,
		/// a message plus an exception.
		/// </summary>
		public ReportableEventArgs(IReportable ReportableObject, string Message, Exception ErrorException)
		{
			// Any of the three may be null; nothing here checks them.
			mReportableObject = ReportableObject;
			mMessage = Message;
			mErrorException = ErrorException;
		}

		#endregion

		#region Properties
		/// <summary>
		/// If the instance is an IReportable object, this is returned here.
		/// </summary>
		public IReportable ReportableObject {
			// The setters are public and Reportable passes one args instance to all subscribers of
			// an invocation, so a change made by one handler is seen by the handlers after it.
			get { return mReportableObject; }
			set { mReportableObject = value; }
		}

		/// <summary>
		/// Returns the message that the IReportable objects wants to report to the user.
		/// </summary>
		public string Message {
			// May be null: Reportable raises ProgressUpdate with a null message.
			get { return mMessage; }
			set { mMessage = value; }
		}

		/// <summary>
		/// If an exception was reported by the sender, this propery holds a reference to it.
		/// </summary>
		public Exception ErrorException {
			get { return mErrorException; }
			set { mErrorException = value; }
		}
		#endregion

		/// <summary>
		/// All three fields default to null until a constructor or setter assigns them.
		/// </summary>
		IReportable mReportableObject;
		string mMessage;
		Exception mErrorException;

	}
}
