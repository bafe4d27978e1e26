/*
 * Lets the user pick robot targets in the main graphics view by dragging a rectangle, and draws a
 * frame for each target in the shared selection. One instance is reached through ActiveSelection.
 * Its constructor hooks the add and remove callbacks of the static SelectedTargets list, so each
 * add draws a frame and each remove deletes it. OnActivate creates the canvas and subscribes to
 * mouse events, so it must run before targets are added; OnDeactivate unsubscribes and clears the
 * canvas. A rectangle drag projects each target in Targets to the screen and reports the ones
 * inside through OnSelect, without adding them to SelectedTargets.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using System.Drawing;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class CCSelection
    {
        static CCTargetSelection _selectedTargets = null;
        static CCSelection _selection = null;

        public List<RobotTarget> Targets { get; set; }
        public RsWorkObject ActiveWobj { get; set; }

        CCCanvas _canvas;
        GraphicControl _gControl;

        /// <summary>
        /// Maps each selected target to its frame graphic, so a later remove deletes the right
        /// graphic and no target is drawn twice.
        /// </summary>
        Dictionary<RobotTarget, TemporaryGraphic> _targetGraphics;

        public event Action<object> OnClear;
        public event Action<object, List<RobotTarget>> OnSelect;

        private CCSelection()
        {
            _gControl = RSHelper.GetMainGraphicControl();
            Targets = new List<RobotTarget>();
            SelectedTargets.ObjectAdded = SelectedTargets_ObjectAdded;
            SelectedTargets.ObjectRemoved = SelectedTargets_ObjectRemoved;
            _targetGraphics = new Dictionary<RobotTarget, TemporaryGraphic>();
        }

        void SelectedTargets_ObjectAdded(object obj, RobotTarget target)
        {
            if (_targetGraphics.ContainsKey(target))
                return;

            // Add appends before raising the callback, so Count is 1 for the first target added,
            // and only that target gets the bold frame.
            var tg = _canvas.DrawFrame(target, SelectedTargets.Count == 1 ? CCCanvas.kFrameBoldWidth : CCCanvas.kFrameWidth);
            _targetGraphics.Add(target, tg);
            // Each frame is attached to the work object that is current when the target is added.
            // Changing ActiveWobj later leaves existing frames as they are until UpdateGraphic
            // redraws them.
            tg.Attach(ActiveWobj);
        }

        void SelectedTargets_ObjectRemoved(object obj, RobotTarget target)
        {
            if (!_targetGraphics.ContainsKey(target))
                return;

            _canvas.Remove(_targetGraphics[target]);
            _targetGraphics.Remove(target);
        }

        public static CCTargetSelection SelectedTargets
        {
            get
            {
                if (_selectedTargets == null)
                    _selectedTargets = new CCTargetSelection();
                return _selectedTargets;
            }
        }

        public static CCSelection ActiveSelection
        {
            get
            {
                if (_selection == null)
                    _selection = new CCSelection();
                return _selection;
            }
            set
            {
                _selection = value;
            }
        }

        public void OnActivate()
        {
            _canvas = new CCCanvas();
            _gControl.MouseRectangle += new MouseRectangleEventHandler(_gControl_MouseRectangle);
            _gControl.MouseClick += _gControl_MouseClick;
            _gControl.PickingEnabled = true;
            _gControl.Picker.EnableSelection = true;
            _gControl.Picker.SelectionMode = SelectionModes.RectanglePatialInclusion;
        }

        public void OnDeactivate()
        {
            _gControl.MouseRectangle -= new MouseRectangleEventHandler(_gControl_MouseRectangle);
            _gControl.MouseClick -= _gControl_MouseClick;
            _canvas.Clear();
        }

        void _gControl_MouseClick(object sender, MouseEventArgs e)
        {
            // A click with nothing selected in the station clears the target selection and reports
            // an empty list; a click while something is selected does nothing here.
            if (Selection.SelectedObjects.Count == 0)
            {
                _canvas.Clear();
                SelectedTargets.Clear();

                if (OnClear != null)
                {
                    OnClear(this);
                }
                _gControl.Invalidate();

                if (OnSelect != null)
                    OnSelect(this, new List<RobotTarget>());
            }
        }

        void _gControl_MouseRectangle(object sender, MouseRectangleEventArgs e)
        {
            // The canvas is cleared first. SelectedTargets.Clear then raises a remove for each
            // target, which also empties _targetGraphics.
            _canvas.Clear();
            SelectedTargets.Clear();

            if (OnClear != null)
            {
                OnClear(this);
            }

            List<RobotTarget> _selList = new List<RobotTarget>();
            Rectangle rect = e.Rectangle;
            if (Targets != null)
            {
                for (int i = 0; i < Targets.Count; i++)
                {
                    RobotTarget p = Targets[i];
                    Matrix4 mat;
                    // The target is put into world coordinates before projection. For a robot-held
                    // work object, the object frame is composed with the target in the active work
                    // object. For a work object with a user frame unit, it is composed with p.Mat.
                    // Otherwise the matrix in wobj0 is used directly.
                    if (ActiveWobj.RobotHold)
                    {
                        mat = p.MatInActiveWobj;
                        TargetInfoHelper.MatMM2M(ref mat);
                        mat = ActiveWobj.ObjectFrame.GlobalMatrix * mat;
                    }
                    else
                    {
                        if (ActiveWobj.UserFrameMechanicalUnit != null)
                        {
                            mat = p.Mat;
                            TargetInfoHelper.MatMM2M(ref mat);
                            mat = ActiveWobj.ObjectFrame.GlobalMatrix * mat;
                        }
                        else
                        {
                            mat = p.MatInWobj0;
                            TargetInfoHelper.MatMM2M(ref mat);
                        }
                    }
                    // Only the translation is projected, so a target counts as selected when its
                    // origin lies inside the rectangle.
                    System.Drawing.Point pp = ProjectPointToScreen(_gControl, mat.Translation);

                    if (IsPointInRect(pp, rect))
                    {
                        _selList.Add(p);
                    }
                }
            }
            _gControl.Invalidate();

            if (OnSelect != null)
            {
                OnSelect(this, _selList);
            }
        }

        public void UpdateGraphic()
        {
            _canvas.Clear();

            _targetGraphics.Clear();

            // Rebuilding through the add handler uses the full selection count, so the bold frame
            // appears only when exactly one target is selected.
            foreach (RobotTarget t in SelectedTargets)
            {
                SelectedTargets_ObjectAdded(this, t);
            }
        }

        System.Drawing.Point ProjectPointToScreen(GraphicControl gControl, Vector3 v)
        {
            var pt = gControl.ProjectPointToScreen(v);
            // The Y value is mirrored about half the control height: with a height of 600, a
            // projected Y of 100 becomes 200.
            pt.Y = gControl.Height / 2 - pt.Y;
            return pt;
        }

        bool IsPointInRect(System.Drawing.Point point, Rectangle rect)
        {
            // The bounds are strict, so points on an edge are excluded: for X = 10 and Width = 20,
            // only X values from 11 to 29 pass.
            return point.X > rect.X && point.X < rect.X + rect.Width &&
                point.Y > rect.Y && point.Y < rect.Y + rect.Height;
        }
    }
}
