// Stand-in for the host's API (the Set Position tool window: a position and orientation in a
// reference frame, applied to the selected target), written from the add-in's callers.
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    /// <summary>
    /// A reference frame values are given in.
    /// </summary>
    public abstract class RefCoordSysItem
    {
        /// <summary>
        /// The name shown.
        /// </summary>
        public abstract string Text { get; }

        /// <summary>
        /// The frame in the world for a target.
        /// </summary>
        internal abstract Matrix4 GetFrame(RsTarget target);

        public override string ToString()
        {
            return Text;
        }
    }

    public class WorldRefCoordSys : RefCoordSysItem
    {
        public override string Text
        {
            get { return "World"; }
        }

        internal override Matrix4 GetFrame(RsTarget target)
        {
            return Matrix4.Identity;
        }
    }

    /// <summary>
    /// The station's user coordinate system.
    /// </summary>
    public class UcsRefCoordSys : RefCoordSysItem
    {
        public override string Text
        {
            get { return "UCS"; }
        }

        internal override Matrix4 GetFrame(RsTarget target)
        {
            return Station.ActiveStation.UCS.GlobalMatrix;
        }
    }

    /// <summary>
    /// The target's work object.
    /// </summary>
    public class ParentRefCoordSys : RefCoordSysItem
    {
        public override string Text
        {
            get { return "Parent"; }
        }

        internal override Matrix4 GetFrame(RsTarget target)
        {
            return target.WorkObject != null ? target.WorkObject.ObjectFrame.GlobalMatrix : Matrix4.Identity;
        }
    }

    /// <summary>
    /// The target's own frame: values move it from where it is.
    /// </summary>
    public class LocalRefCoordSys : RefCoordSysItem
    {
        public override string Text
        {
            get { return "Local"; }
        }

        internal override Matrix4 GetFrame(RsTarget target)
        {
            return new ParentRefCoordSys().GetFrame(target) * target.RobTarget.Frame.Matrix;
        }
    }

    /// <summary>
    /// The reference frame chosen.
    /// </summary>
    public class RefCoordSys
    {
        internal RefCoordSys(RefCoordSysItem current)
        {
            Current = current;
        }

        public RefCoordSysItem Current { get; private set; }
    }

    /// <summary>
    /// Picks the reference frame.
    /// </summary>
    public class ReferenceComboBox : ComboBox
    {
        public ReferenceComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Items.AddRange(new object[] { new WorldRefCoordSys(), new LocalRefCoordSys(), new UcsRefCoordSys(), new ParentRefCoordSys() });
            SelectedIndex = 0;
        }

        public RefCoordSys RefCoordSys
        {
            get { return new RefCoordSys((RefCoordSysItem)SelectedItem); }
        }
    }

    /// <summary>
    /// Shows an orientation as ZYX Euler angles (radians), in degrees.
    /// </summary>
    public class OrientationControl : PositionControl
    {
        public OrientationControl()
        {
            LabelQuantity = BuiltinQuantity.Angle;
            Value = Value;
        }
    }

    /// <summary>
    /// The host's Set Position tool: shows the selected target's pose in the chosen frame, and Apply
    /// moves the target to the pose typed.
    /// </summary>
    internal class SetPositionPanel : UserControl
    {
        private readonly ReferenceComboBox _reference = new ReferenceComboBox { Dock = DockStyle.Top };
        private readonly PositionControl _position = new PositionControl { Dock = DockStyle.Top, LabelText = "Position" };
        private readonly OrientationControl _orientation = new OrientationControl { Dock = DockStyle.Top, LabelText = "Orientation" };
        private readonly Button _apply = new Button { Dock = DockStyle.Top, Text = "Apply" };

        public SetPositionPanel()
        {
            Controls.Add(_apply);
            Controls.Add(_orientation);
            Controls.Add(_position);
            Controls.Add(_reference);
            _reference.SelectedIndexChanged += (sender, e) => ShowSelected();
            _apply.Click += (sender, e) => Apply();
        }

        private static RsTarget SelectedTarget
        {
            get { return Selection.SelectedObjects.Count > 0 ? Selection.SelectedObjects[0] as RsTarget : null; }
        }

        /// <summary>
        /// Shows the selected target's pose in the chosen frame.
        /// </summary>
        public void ShowSelected()
        {
            RsTarget target = SelectedTarget;
            if (target != null)
            {
                Matrix4 frame = _reference.RefCoordSys.Current.GetFrame(target);
                Matrix4 pose = frame.Inverse() * new ParentRefCoordSys().GetFrame(target) * target.RobTarget.Frame.Matrix;
                _position.Value = pose.Translation;
                _orientation.Value = pose.EulerZYX;
            }
        }

        private void Apply()
        {
            RsTarget target = SelectedTarget;
            if (target != null)
            {
                Matrix4 global = _reference.RefCoordSys.Current.GetFrame(target) * new Matrix4(_position.Value, _orientation.Value);
                target.RobTarget.Frame.Matrix = new ParentRefCoordSys().GetFrame(target).Inverse() * global;
                ProjectObject.OnChanged(target, ProjectObjectChangeType.Modify);
                ShowSelected();
            }
        }
    }
}
