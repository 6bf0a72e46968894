using System;
using System.Collections.Generic;

namespace ScriptEngineInterface
{
	/// <summary>
	/// Abstract base class that provides an implementation of the
	/// IReportable interface in case the object requires a custom
	/// name, but not additional special handling of the events.
	/// </summary>
	public abstract class Reportable : IReportable, IDisposable
	{
		/// <summary>
		/// Returns the user-friendly name of an IReportable object.
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// Starts at 0 and is kept within 0 to 1 by the Progress setter.
		/// </summary>
		float mProgress;

		/// <summary>
		/// Holds the fraction of doneness, when an object can give such a value... Always between 0.0 and 1.0
		/// </summary>
		public float Progress {
			get {
				return mProgress;
			}
			set {
				// Force progress between 0 and 1 automatically
				mProgress = value > 1.0f ? 1.0f : value;
				// The second clamp works on the already capped value: 1.5 becomes 1.0, -0.2
				// becomes 0.0 and 0.4 stays 0.4.
				mProgress = mProgress < 0.0f ? 0.0f : mProgress;
			}
		}

		/// <summary>
		/// Defaults to Idle, the first enum member, until OnItemStarted runs.
		/// </summary>
		TaskStatus mStatus;
		public TaskStatus Status {
			get {
				return mStatus;
			}
			set {
				mStatus = value;
			}
		}

		/// <summary>
		/// Each event keeps its own backing field so the On* methods can invoke it and ClearEvents
		/// can drop it.
		/// </summary>
		ReportableEventHandler mItemStarted;
		/// <summary>
		/// Signalled when the execution of an object has started.
		/// </summary>
		public virtual event ReportableEventHandler ItemStarted {
			add {
				ReportableEventHandler current = mItemStarted;
				ReportableEventHandler expected;
				// Lock-free add: the combined delegate is built from the value read and published
				// only if the field still holds that value. If another thread changed it
				// meanwhile, the loop retries with the newer value. Delegates are immutable, so no
				// concurrent subscription is lost.
				do {
					expected = current;
					ReportableEventHandler updated = (ReportableEventHandler)System.Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange<ReportableEventHandler>(ref mItemStarted, updated, expected);
				} while (current != expected);
			}
			remove {
				ReportableEventHandler current = mItemStarted;
				ReportableEventHandler expected;
				// Same retry loop for removal; removing a handler that was never added leaves the
				// list unchanged.
				do {
					expected = current;
					ReportableEventHandler updated = (ReportableEventHandler)System.Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange<ReportableEventHandler>(ref mItemStarted, updated, expected);
				} while (current != expected);
			}
		}

		ReportableEventHandler mItemFinished;
		/// <summary>
		/// Signalled when the execution of an object has completed.
		/// </summary>
		public virtual event ReportableEventHandler ItemFinished {
			add {
				ReportableEventHandler current = mItemFinished;
				ReportableEventHandler expected;
				do {
					expected = current;
					ReportableEventHandler updated = (ReportableEventHandler)System.Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange<ReportableEventHandler>(ref mItemFinished, updated, expected);
				} while (current != expected);
			}
			remove {
				ReportableEventHandler current = mItemFinished;
				ReportableEventHandler expected;
				do {
					expected = current;
					ReportableEventHandler updated = (ReportableEventHandler)System.Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange<ReportableEventHandler>(ref mItemFinished, updated, expected);
				} while (current != expected);
			}
		}

		ReportableEventHandler mDebug;
		/// <summary>
		/// Signalled at certain implementation dependent times during the execution of an object.
		/// </summary>
		public virtual event ReportableEventHandler Debug {
			add {
				ReportableEventHandler current = mDebug;
				ReportableEventHandler expected;
				do {
					expected = current;
					ReportableEventHandler updated = (ReportableEventHandler)System.Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange<ReportableEventHandler>(ref mDebug, updated, expected);
				} while (current != expected);
			}
			remove {
				ReportableEventHandler current = mDebug;
				ReportableEventHandler expected;
				do {
					expected = current;
					ReportableEventHandler updated = (ReportableEventHandler)System.Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange<ReportableEventHandler>(ref mDebug, updated, expected);
				} while (current != expected);
			}
		}

		ReportableEventHandler mInfo;
		/// <summary>
		/// Signalled only by certain implementing objects to indicate execution of
		/// the object at significant milestones, e.g. a group of objects.
		/// </summary>
		public virtual event ReportableEventHandler Info {
			add {
				ReportableEventHandler current = mInfo;
				ReportableEventHandler expected;
				do {
					expected = current;
					ReportableEventHandler updated = (ReportableEventHandler)System.Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange<ReportableEventHandler>(ref mInfo, updated, expected);
				} while (current != expected);
			}
			remove {
				ReportableEventHandler current = mInfo;
				ReportableEventHandler expected;
				do {
					expected = current;
					ReportableEventHandler updated = (ReportableEventHandler)System.Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange<ReportableEventHandler>(ref mInfo, updated, expected);
				} while (current != expected);
			}
		}

		ReportableEventHandler mWarning;
		/// <summary>
		/// Signalled at certain implementation dependent times during the execution of an object
		/// to indicate potiential problems.
		/// </summary>
		public virtual event ReportableEventHandler Warn {
			add {
				ReportableEventHandler current = mWarning;
				ReportableEventHandler expected;
				do {
					expected = current;
					ReportableEventHandler updated = (ReportableEventHandler)System.Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange<ReportableEventHandler>(ref mWarning, updated, expected);
				} while (current != expected);
			}
			remove {
				ReportableEventHandler current = mWarning;
				ReportableEventHandler expected;
				do {
					expected = current;
					ReportableEventHandler updated = (ReportableEventHandler)System.Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange<ReportableEventHandler>(ref mWarning, updated, expected);
				} while (current != expected);
			}
		}

		ReportableEventHandler mError;
		/// <summary>
		/// Signalled when the execution of an object failed with an error. This event is
		/// also used for objects that are part of an execution but failed for some reason,
		/// this is an implementation decision, but in this case a Warning can also be signalled.
		/// </summary>
		public virtual event ReportableEventHandler Error {
			add {
				ReportableEventHandler current = mError;
				ReportableEventHandler expected;
				do {
					expected = current;
					ReportableEventHandler updated = (ReportableEventHandler)System.Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange<ReportableEventHandler>(ref mError, updated, expected);
				} while (current != expected);
			}
			remove {
				ReportableEventHandler current = mError;
				ReportableEventHandler expected;
				do {
					expected = current;
					ReportableEventHandler updated = (ReportableEventHandler)System.Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange<ReportableEventHandler>(ref mError, updated, expected);
				} while (current != expected);
			}
		}

		ReportableEventHandler mProgressEvent;
		/// <summary>
		/// Signalled when the progress of an object has been updated.
		/// </summary>
		public virtual event ReportableEventHandler ProgressUpdate {
			add {
				ReportableEventHandler current = mProgressEvent;
				ReportableEventHandler expected;
				do {
					expected = current;
					ReportableEventHandler updated = (ReportableEventHandler)System.Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange<ReportableEventHandler>(ref mProgressEvent, updated, expected);
				} while (current != expected);
			}
			remove {
				ReportableEventHandler current = mProgressEvent;
				ReportableEventHandler expected;
				do {
					expected = current;
					ReportableEventHandler updated = (ReportableEventHandler)System.Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange<ReportableEventHandler>(ref mProgressEvent, updated, expected);
				} while (current != expected);
			}
		}

		/// <summary>
		/// Called to announce to the world that a certain job has started
		/// </summary>
		protected virtual void OnItemStarted()
		{
			// Reset progress gauge
			this.Progress = 0;

			// This overwrites any Done status from an earlier run, so warnings and failures are
			// tracked only from this start on.
			this.Status = TaskStatus.Running;

			if (mItemStarted != null) {
				mItemStarted(this, new ReportableEventArgs(this, ("Exekverar [" + this.Name + "]")));
			}
		}

		/// <summary>
		/// Called to announce to the world that a certain job has completed ok
		/// </summary>
		protected virtual void OnItemFinished()
		{
			// Mark progress gauge as complete
			this.Progress = 1.0f;

			// An earlier warning or failure is kept; only a run with neither ends as DoneOk.
			// Progress is still forced to 1 after a failure.
			if (this.Status != TaskStatus.DoneWarnings && this.Status != TaskStatus.DoneFailed) {
				this.Status = TaskStatus.DoneOk;
			}

			// ItemFinished is raised whatever the final status is, including DoneFailed.
			if (mItemFinished != null) {
				mItemFinished(this, new ReportableEventArgs(this, ("[" + this.Name + "] klar")));
			}
		}

		/// <summary>
		/// Called if you want to debug a certain method's progress
		/// </summary>
		protected virtual void OnDebug(string message)
		{
			if (mDebug != null) {

				mDebug(this, new ReportableEventArgs(this, message));
			}
		}

		/// <summary>
		/// Called if you want to debug a certain method's progress
		/// </summary>
		protected virtual void OnDebug(string format, params object[] args)
		{
			// string.Format runs only when Debug has subscribers, so a format and argument
			// mismatch throws FormatException only then. The same holds for the other format
			// overloads.
			if (mDebug != null) {

				mDebug(this, new ReportableEventArgs(this, string.Format(format, args)));
			}
		}

		/// <summary>
		/// Called to provide implementation dependent information during the object's
		/// execution
		/// </summary>
		protected virtual void OnInfo(string message)
		{
			if (mInfo != null) {
				mInfo(this, new ReportableEventArgs(this, message));
			}
		}

		/// <summary>
		/// Called to provide implementation dependent information during the object's
		/// execution
		/// </summary>
		protected virtual void OnInfo(string format, params object[] args)
		{
			if (mInfo != null) {
				mInfo(this, new ReportableEventArgs(this, string.Format(format, args)));
			}
		}

		/// <summary>
		/// Called to provide implementation dependent warning of potiential problems
		/// during the object's execution
		/// </summary>
		protected virtual void OnWarn(string message)
		{
			// The status changes even with no Warn subscribers. A warning raised after OnError
			// replaces DoneFailed with DoneWarnings, so call order matters.
			this.Status = TaskStatus.DoneWarnings;

			if (mWarning != null) {
				mWarning(this, new ReportableEventArgs(this, message));
			}
		}

		/// <summary>
		/// Called to provide implementation dependent warning of potiential problems
		/// during the object's execution
		/// </summary>
		protected virtual void OnWarn(string format, params object[] args)
		{
			this.Status = TaskStatus.DoneWarnings;

			if (mWarning != null) {
				mWarning(this, new ReportableEventArgs(this, string.Format(format, args)));
			}
		}

		/// <summary>
		/// Called to provide implementation dependent warning of potiential problems
		/// during the object's execution
		/// </summary>
		protected virtual void OnWarn(string format, System.Exception e, params object[] args)
		{
			this.Status = TaskStatus.DoneWarnings;

			if (mWarning != null) {
				mWarning(this, new ReportableEventArgs(this, string.Format(format, args), e));
			}
		}

		/// <summary>
		/// Called to provide information on execution errors that has prevented
		/// successful completion of the object.
		/// 
		/// This includes the exception that was the cause of the failed processing.
		/// </summary>
		protected virtual void OnError(string message, Exception e)
		{
			// The failure status is set before handlers run, so they already see DoneFailed.
			this.Status = TaskStatus.DoneFailed;

			if (mError != null) {
				mError(this, new ReportableEventArgs(this, message, e));
			}
		}

		/// <summary>
		/// Called to provide information on execution errors that has prevented
		/// successful completion of the object.
		/// </summary>
		protected virtual void OnError(string message)
		{
			this.Status = TaskStatus.DoneFailed;

			if (mError != null) {
				mError(this, new ReportableEventArgs(this, message));
			}
		}

		/// <summary>
		/// Called to provide information on execution errors that has prevented
		/// successful completion of the object.
		/// </summary>
		protected virtual void OnError(string format, Exception e, params object[] args)
		{
			this.Status = TaskStatus.DoneFailed;

			if (mError != null) {
				mError(this, new ReportableEventArgs(this, string.Format(format, args), e));
			}
		}

		/// <summary>
		/// Called when progress has advanced; stores the new progress value
		/// and signals ProgressUpdate.
		/// </summary>
		public virtual void OnProgressUpdate(float value)
		{
			// Goes through the clamping setter. The event carries a null message, so handlers read
			// Progress from the sender.
			this.Progress = value;

			if (mProgressEvent != null) {
				mProgressEvent(this, new ReportableEventArgs(this, null));
			}
		}

		/// <summary>
		/// Clears all event subscribers registered on this Reportable object
		/// </summary>
		public void ClearEvents()
		{
			// Plain assignment drops every subscriber at once; afterwards the On* methods find
			// null and raise nothing.
			mDebug = null;
			mError = null;
			mInfo = null;
			mItemFinished = null;
			mItemStarted = null;
			mProgressEvent = null;
			mWarning = null;
		}

		/// <summary>
		/// IDisposable implementation.
		/// Currently only clears events; when overriding,
		/// remember to still call this to cut of event paths in an orderly
		/// way.
		/// </summary>
		public virtual void Dispose()
		{
			this.ClearEvents();
		}
	}
}
