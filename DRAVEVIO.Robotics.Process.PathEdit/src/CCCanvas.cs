/*
 * Keeps a list of temporary graphics drawn into the station so they can be shown, hidden, attached
 * to a work object or deleted together. Each Draw method asks the station's TemporaryGraphics to
 * create a graphic and records the result in _tgList. Clear and Remove take graphics out of both
 * the station and that list. DrawArc and the three-point DrawCircle build a circle frame from
 * three points through MathFunctions.ThreePointCircle, and DrawArc uses GetPointAngleRelativeXAxis
 * to decide which part of that circle to draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class CCCanvas
    {
        /// <summary>
        /// Frame sizes passed to DrawFrame; CCSelection uses the bold size for the first selected
        /// target.
        /// </summary>
        public const double kFrameWidth = 0.015;
        public const double kFrameBoldWidth = 0.030;

        /// <summary>
        /// Taken from the active project when the canvas is built, and null if that project is not
        /// a Station.
        /// </summary>
        Station _station = null;
        private List<TemporaryGraphic> _tgList;
        bool _visible;

        public CCCanvas()
        {
            _station = Project.ActiveProject as Station;
            _tgList = new List<TemporaryGraphic>();
            Visible = true;
        }

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                // Returning early when the value is unchanged avoids touching every graphic. The
                // setter only affects graphics already in the list, not graphics drawn later.
                if (_visible == value)
                    return;

                _visible = value;

                foreach (var tg in _tgList)
                    tg.Visible = _visible;
            }
        }

        public void Clear()
        {
            foreach (var tg in _tgList)
            {
                _station.TemporaryGraphics.Remove(tg);
                tg.Delete();
            }
            // The display is refreshed once after all removals rather than once per graphic;
            // Remove below does not call Update.
            _station.TemporaryGraphics.Update();
            _tgList.Clear();
        }

        public void Remove(TemporaryGraphic tg)
        {
            _station.TemporaryGraphics.Remove(tg);
            tg.Delete();
            _tgList.Remove(tg);
        }

        /// <summary>
        /// Only graphics already drawn are attached; anything drawn afterwards needs another call.
        /// </summary>
        public void Attach(RsWorkObject wobj)
        {
            foreach (var tg in _tgList)
            {
                tg.Attach(wobj);
            }
        }

        public void DrawLine(Vector3 start, Vector3 end, double width, Color color)
        {
            _tgList.Add(_station.TemporaryGraphics.DrawLine(start, end, width, color));
        }

        public void DrawCircle(Matrix4 center, double radius, double width, Color color)
        {
            // Rebuilding the matrix from translation and quaternion keeps only the position and
            // orientation of the given matrix.
            center = new Matrix4(center.Translation, center.Quaternion);

            _tgList.Add(Station.ActiveStation.TemporaryGraphics.DrawCircle(center, radius, width, color));
        }


        public void DrawBox(Matrix4 center, Vector3 size, Color color)
        {
            // Moves the frame origin by minus half the size along the frame's own axes before
            // handing it to DrawBox; for size (0.2, 0.1, 0.1) the origin moves by (-0.1, -0.05,
            // -0.05).
            center.TranslateLocal(-size / 2);
            _tgList.Add(Station.ActiveStation.TemporaryGraphics.DrawBox(center, size, color));
        }

        public void DrawArrow(Vector3 start, Vector3 end, double tipLength, double width, Color color)
        {
            _tgList.Add(_station.TemporaryGraphics.DrawArrow(end, start, tipLength, width, color));
        }

        //from MathUtility.js
        public void DrawArc(Vector3 p1, Vector3 p2, Vector3 p3, double width, Color color)
        {
            double radius = -1;
            Vector3 center = new Vector3();
            Vector3 normal = new Vector3();

            if (MathFunctions.ThreePointCircle(p1, p2, p3, out radius, out center, out normal))
            {
                Vector3 xAxis = p1 - center;
                Vector3 yAxis = normal.Cross(xAxis);

                xAxis.Normalize();
                yAxis.Normalize();
                normal.Normalize();

                // The frame has its origin at the circle centre. Its x axis is the negated
                // direction to p1, its y axis is normal × (p1 - center), and its z axis is the
                // negated normal. The angles below are measured in this frame.
                Matrix4 mat = new Matrix4(-xAxis, yAxis, -normal, center);

                //start and end point is irrelevant for the coming two functions, in fact
                //the vertical angle of the screen y axis and circle's normal is uncertain
                double startAngle = GetPointAngleRelativeXAxis(mat, p1);
                double endAngle = GetPointAngleRelativeXAxis(mat, p2);
                double midAngle = GetPointAngleRelativeXAxis(mat, p3);
                double startTmp = System.Math.Min(startAngle, midAngle);
                double endTmp = System.Math.Max(startAngle, midAngle);
                // The drawn arc always runs between the angles of p1 and p3 and covers the angle
                // of p2. When p2 falls outside [startTmp, endTmp], the arc wraps through zero and
                // is drawn in two pieces: with p1 at 0.5, p3 at 2.0 and p2 at 4.0 rad, the pieces
                // are 2.0..2π and 0..0.5.
                if (endAngle > endTmp || endAngle < startTmp)
                {
                    _tgList.Add(_station.TemporaryGraphics.DrawArc(mat, radius, endTmp, System.Math.PI * 2, width, color));
                    _tgList.Add(_station.TemporaryGraphics.DrawArc(mat, radius, 0, startTmp, width, color));
                }
                else
                {
                    _tgList.Add(_station.TemporaryGraphics.DrawArc(mat, radius, startTmp, endTmp, width, color));
                }
            }

        }

        public TemporaryGraphic DrawFrame(RobotTarget target, double size)
        {
            Matrix4 mat = target.MatInActiveWobj;
            // MatInActiveWobj is converted in place by TargetInfoHelper.MatMM2M before drawing.
            // The frame is not attached to a work object here; CCSelection attaches it itself.
            TargetInfoHelper.MatMM2M(ref mat);
            return DrawFrame(mat, size);
        }


        public TemporaryGraphic DrawFrame(Matrix4 mat, double size)
        {
            // The returned graphic is also kept in the list, so Clear deletes it; a caller that
            // holds it should release it through Remove.
            TemporaryGraphic tg = _station.TemporaryGraphics.DrawFrame(mat, size, 2);
            _tgList.Add(tg);
            return tg;
        }


        public void DrawFrames(List<Matrix4> matrices, double size)
        {
            foreach (var m in matrices)
            {
                DrawFrame(m, size);
            }
        }

        //from MathUtility.js
        protected double GetPointAngleRelativeXAxis(Matrix4 mat, Vector3 point)
        {
            // Gives the angle of the point around the frame origin in the range [0, 2π). Angle
            // returns 0..π against the x axis, and a negative y component turns that into 2π minus
            // the angle. For example, a direction of (0, -1, 0) in the frame gives 3π/2.
            Vector3 hvec = point.Subtract(mat.Translation);
            hvec.Normalize();
            Vector3 transformedHvec = hvec.TransformVector(Matrix4.Identity, mat);
            double resultAngle = transformedHvec.Angle(new Vector3(1, 0, 0));

            if (transformedHvec.y < 0)
            {
                resultAngle = System.Math.PI * 2 - resultAngle;
            }
            return resultAngle;
        }


        /// <summary>
        /// Draw a circle determined by three points
        /// </summary>
        public TemporaryGraphic DrawCircle(Vector3 p1, Vector3 p2, Vector3 p3, Color color)
        {
            Matrix4 mat;
            double radius;
            Vector3 center, normal;

            // Returns null when the points do not define a circle. The graphic is returned but
            // not added to the canvas list, so Clear and Visible do not affect it.
            if (!MathFunctions.ThreePointCircle(p1, p2, p3, out radius, out center, out normal))
                return null;

            Vector3 xAxis = p1 - center;
            Vector3 yAxis = normal.Cross(xAxis);

            xAxis.Normalize();
            yAxis.Normalize();
            normal.Normalize();

            mat = new Matrix4(-xAxis, yAxis, -normal, center);
            TemporaryGraphic tg = _station.TemporaryGraphics.DrawCircle(mat, radius, 2, color);
            return tg;
        }
    }
}
