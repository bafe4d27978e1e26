using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.App;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// One feature of a geometry: an ordered set of wires, each with the face it lies on, that the
    /// tool follows in one pass.
    /// </summary>
    [Serializable]
    public class FeatureCurve
    {
        private WireFaceCollection _wireFaces = new WireFaceCollection();

        public FeatureCurve()
        {
        }

        public FeatureCurve(WireFaceCollection wireFaces)
        {
            _wireFaces = wireFaces;
        }

        /// <summary>
        /// The wires with their faces, in the order the tool follows them.
        /// </summary>
        public WireFaceCollection WireFaces
        {
            get { return _wireFaces; }
            set { _wireFaces = value; }
        }

        /// <summary>
        /// Joins the wires that meet end to start within the tolerance (the distance tolerance
        /// when it is 0) into one wire each, so that each connected run becomes one piece of path
        /// with one start and one end. With arrange set, the wires are first put in chain order
        /// and turned to run the same way. A joined wire keeps the faces of its pieces when they
        /// all share them, else it has none and each of its points takes the nearest face.
        /// </summary>
        public void MergeWires(bool arrange, double tolerance)
        {
            if (_wireFaces.Count < 2)
                return;
            double tol = tolerance > 0 ? tolerance : RAConstant.DistanceTolerance;
            Wire[] wires = _wireFaces.GetWires();
            if (arrange)
                GeometryHelper.ArrangeWires(ref wires);

            WireFaceCollection merged = new WireFaceCollection();
            List<WireFace> run = new List<WireFace>();
            foreach (Wire wire in wires)
            {
                WireFace wireFace = _wireFaces.GetWireFaceByWire(wire);
                if (run.Count > 0 && End(run[run.Count - 1].Wire).Distance(Start(wire)) > tol)
                {
                    merged.Add(Join(run, tol));
                    run.Clear();
                }
                run.Add(wireFace);
            }
            merged.Add(Join(run, tol));
            _wireFaces = merged;
        }

        /// <summary>
        /// Turns the feature around: the last wire comes first and each wire runs backwards.
        /// </summary>
        public void ReverseDirection()
        {
            WireFace[] wireFaces = _wireFaces.ToArray();
            _wireFaces.Clean();
            for (int i = wireFaces.Length - 1; i >= 0; i--)
            {
                wireFaces[i].Wire.ReverseDirection();
                _wireFaces.Add(wireFaces[i]);
            }
        }

        private static WireFace Join(List<WireFace> run, double tol)
        {
            if (run.Count == 1)
                return run[0];
            List<Wire> wires = run.ConvertAll(item => item.Wire);
            Body[] joined = Body.JoinCurves(wires.ToArray(), tol);
            Face face = run[0].Face;
            Face secondary = run[0].SecondaryFace;
            foreach (WireFace item in run)
            {
                if (item.Face != face)
                    face = null;
                if (item.SecondaryFace != secondary)
                    secondary = null;
            }
            return new WireFace(joined[0].Wires[0], face, secondary);
        }

        private static Vector3 Start(Wire wire)
        {
            return wire.StartVertex.Position.TransformPoint(wire.Body.Transform.GlobalMatrix, Matrix4.Identity);
        }

        private static Vector3 End(Wire wire)
        {
            return wire.EndVertex.Position.TransformPoint(wire.Body.Transform.GlobalMatrix, Matrix4.Identity);
        }
    }
}
