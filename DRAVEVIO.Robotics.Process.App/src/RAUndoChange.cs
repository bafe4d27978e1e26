using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.App
{
	/// <summary>
	/// abstract class used to change the state of an object in the station through Undo-Redo.
	/// </summary>
	public abstract class RAUndoChange : IChange
	{
		#region Properties
		string name;
		/// <summary>
		/// get or set the name of the change
		/// </summary>
		public string Name {get{ return name;} set{ name = value;}}
		RAUndoContext context;
		/// <summary>
		/// get or set the context related to the undo-redo operation
		/// </summary>
		public RAUndoContext Context { get { return context; } set { context = value; } }

		#endregion
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name"></param>
		public RAUndoChange(string name)
		{
			this.Name = name;
		}
		/// <summary>
		///  Undo operation
		/// </summary>
		public virtual void Undo()
		{
			// With no context nothing changes except the error log.
			if( this.Context != null )
			{
				// Undo takes this change out of the context's list and Redo puts it back, so the
				// two must alternate; repeated Redo adds duplicate entries.
				this.Context.Changes.Remove(this);
			}
			else
			{
				RALogger.Error("Undo {0} is not put in the context",this.Name);
			}
		}
		/// <summary>
		/// Redo operation
		/// </summary>
		public virtual void Redo()
		{
			if( this.Context != null)
			{
				this.Context.Changes.Add(this);
			}
			else 
			{
				// Redo logs the same text as Undo, so this message alone does not show which
				// operation lacked a context.
				RALogger.Error("Undo {0} is not put in the context",this.Name);
			}
		}
	}
}
