/*
 * Base user control for editor panels. It offers a TitleChanged event that subclasses raise
 * through Fire_TitleChanged, and virtual hooks that do nothing unless overridden. It owns a
 * components container, which InitializeComponent creates and which is disposed together with the
 * control.
 */
using System.ComponentModel;
using System.Windows.Forms;


namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
	/// <summary>
	/// Summary for EditorBase.
	/// </summary>
	public class EditorBase : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public EditorBase()
		{
			// This call is required by the Windows.Forms UserControl Designer.
			InitializeComponent();
    }

    #region Event Handling

    /// <summary>
    /// This delegate should be used for the event 'TitleChanged'
    /// </summary>
    public delegate void TitleChangedEventHandler();
    /// <summary>
    /// Occurs when the property 'Title' changed
    /// </summary>
    public event TitleChangedEventHandler TitleChanged;
    /// <summary>
    /// Fires the event 'TitleChanged'
    /// </summary>
    protected void Fire_TitleChanged()
    {
      // Checks for subscribers first, because invoking an event that has none attached would throw
      // a NullReferenceException.
      if (TitleChanged != null)
      {
        TitleChanged();
      }
    }

    #endregion

    /// <summary>
    /// You should overide the property 'Title' to define 
    /// your own title for the node
    /// </summary>
    public virtual string Title
    {
      // Null unless a subclass overrides it.
      get { return null; }
    }

    /// <summary>
    /// You can provide a help text for you control by overiding this method
    /// </summary>
    public virtual void ShowHelp()
		{
		}

		/// <summary>
		/// Before the subnodes is asked to close this method is called for this user control.
		/// So this method is used to do last updates for the active sub system.
		/// </summary>
		public virtual void CtrlClosingEdit()
		{
		}

		/// <summary>
		/// This method is called when control is selected
		/// sub node of SE.
		/// </summary>
		public virtual void UpdateCtrl(System.Windows.Forms.TreeNode nb)
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on explicit disposal, not on the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Always runs, so the base UserControl releases its window handle and its own
			// resources.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }
		#endregion

	}
}
