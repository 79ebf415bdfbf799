using System.Collections.Generic;

namespace ObneZa.comexec
{
	/// <summary>
	/// All command executives handle requests for command execution.
	/// 
	/// some command executives are prepared to client-server usage.
	/// some command executives handle client-server communication.
	/// some handle queued requests.
	/// some enqueue requests.
	/// 
	/// some command executives are for single-player and network all together
	/// </summary>
	public class CommandExecutiveBase
	{
		/// <summary>
		/// list of command objects for execution
		/// </summary>
		protected Queue<CommandExecutiveObjectBase> mExecutionQueue;
		public CommandExecutiveBase()
		{
			mExecutionQueue = new Queue<CommandExecutiveObjectBase>();
		}
		public virtual void StartUp()
		{
		}
		public virtual void ShutDown()
		{
			// Queued objects are dropped without being executed.
			mExecutionQueue.Clear();
		}
		/// <summary>
		/// execute, or enqueue, an execution object depending on what kind of command executive we are dealing with
		/// </summary>
		/// <param name="_obj">commandexecutive object to be executed</param>
		public virtual void ExecuteObject(CommandExecutiveObjectBase _obj)
		{
			// The base runs the object at once and never uses the queue.
			_obj.Execute();
		}

		public void ExecuteQueue()
		{
			// Count is checked on every pass, so objects queued by an Execute call also run in
			// this same call.
			while (mExecutionQueue.Count > 0)
			{
				// The object leaves the queue before Execute, so if Execute throws, it is lost and
				// the rest stay queued.
				CommandExecutiveObjectBase exbase = mExecutionQueue.Dequeue();

				exbase.Execute();
			}
		}
		public void QueueAddObject(CommandExecutiveObjectBase _obj)
		{
			mExecutionQueue.Enqueue(_obj);
		}
	}
	public class CommandExecutiveObjectBase
	{
		public CommandExecutiveObjectBase()
		{
		}
		virtual public void Execute()
		{
		}
	}
}
