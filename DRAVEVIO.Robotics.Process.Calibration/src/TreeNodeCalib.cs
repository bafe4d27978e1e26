/*
 * Tree nodes for the calibration explorer, each owning a context popup named after the node. The
 * base class builds an empty enabled popup; subclasses fill it through AddPopupButton, and OnPopup
 * shows it only when it holds at least one control. The point node carries a calibration point and
 * adds a Properties button that opens or reuses the point editor tool window.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations; 
using DRAVEVIO.Robotics.Process.UIControls;

namespace DRAVEVIO.Robotics.Process.Calibration
{
    public class TreeNodeCalib : TreeNode
    {
        protected CommandBarPopup m_popup = null;
        public TreeNodeCalib(string name)
        {
            this.Name = name;
            this.Text = name;
            m_popup = new CommandBarPopup(Name, Name);
            m_popup.Enabled = CommandBarPopupEnableMode.Enabled;
            m_popup.HelpText = "Help Text";
        }

        /// <summary>
        /// A node with no popup buttons shows nothing; pt supplies the x and y passed to Show.
        /// </summary>
        public virtual void OnPopup(Point pt)
        {
            if (m_popup != null && m_popup.Controls.Count > 0)
            {
                m_popup.Show(pt.X, pt.Y);
            }
        }

        /// <summary>
        /// Each button uses one image for both small and large forms and starts enabled; the
        /// returned button lets callers adjust it further.
        /// </summary>
        protected CommandBarButton AddPopupButton(string buttonId, string buttonCaption, Image buttonImg, ExecuteCommandEventHandler cb)
        {
            CommandBarButton btn = new CommandBarButton(buttonId, buttonCaption);
            btn.Image = buttonImg;
            btn.LargeImage = buttonImg;
            btn.DefaultEnabled = true;
            btn.ExecuteCommand += new ExecuteCommandEventHandler(cb);
            m_popup.Controls.Add(btn);
            return btn;
        }
    }

    public class TreeNodeCalibPoint : TreeNodeCalib
    {
        private CCCalibPoint _calibP;
        public CCCalibPoint CalibPoint
        {
            get
            {
                return _calibP;
            }
            set
            {
                _calibP = value;
            }
        }

        /// <summary>
        /// The node's name and text come from point.Name, so point must not be null.
        /// </summary>
        public TreeNodeCalibPoint(CCCalibPoint point)
            : base(point.Name)
        {
            // Selected and unselected states share image index 2.
            ImageIndex = 2;
            SelectedImageIndex = ImageIndex;
            CalibPoint = point;
            // Init Popup for Points
            AddPopupButton("CalibrationEditPoint", "Properties", null, new ExecuteCommandEventHandler(ShowEditor));
        }

        /// <summary>
        /// Reuses an existing "CalibrationPointEditor" window by pointing its editor at this node
        /// and bringing it forward; otherwise adds one docked left with a new editor for this node.
        /// </summary>
        private void ShowEditor(object sender, ExecuteCommandEventArgs e)
        {
            ToolWindow tw = ToolWindowManager.SearchToolWindow("CalibrationPointEditor");
            if (tw != null)
            {
                CalibrationPointEditor editor = tw.Control as CalibrationPointEditor;
                editor.UpdateCtrl(this);
                tw.Visible = true;
                tw.ActiveTab = true;
            }
            else
            {
                ToolWindowManager.Add("CalibrationPointEditor",
                                "CalibPoint",
                                new CalibrationPointEditor(this),
                                DockStyle.Left, CCCalibrationCollection.AddInId);
            }
        }

        public static TreeNodeCalibPoint Create(CCCalibPoint point)
        {
            return new TreeNodeCalibPoint(point);
        }
    }
}
