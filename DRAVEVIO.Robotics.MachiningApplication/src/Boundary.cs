/*
 * Holds a closed polygon boundary: its vertices are PointSets in the local frame PlaneMatrix, with
 * a cut area and a side flag. IsValidBoundary guards both geometry builders. GetBoundaryDriveCurve
 * maps the vertices through baseMtx * PlaneMatrix into a wire, and GetBoundaryExtrudeBody sweeps
 * that wire into a solid along the plane normal, which GetBoundaryProjectVector turns toward the
 * first cut face. CopyParam and Clone rebuild the cut area and copy each PointSet.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [Serializable]
    public class Boundary
    {
        private CutArea _cutArea = new CutArea();
        public CutArea CutArea
        {
            set
            {
                _cutArea = value;
            }

            get
            {
                return _cutArea;
            }
        }

        private List<PointSet> _pointSets = new List<PointSet>();
        public List<PointSet> PointSets
        {
            set
            {
                _pointSets = value;
            }

            get
            {
                return _pointSets;
            }
        }

        private Matrix4 _frame = Matrix4.Identity;
        public Matrix4 PlaneMatrix
        {
            set
            {
                _frame = value;
            }

            get
            {
                return _frame;
            }
        }

        private bool _desiredSide;
        public bool DesiredSide { get => _desiredSide; set => _desiredSide = value; }

        public Boundary() : base()
        {
        }


        public bool IsValidBoundary()
        {
            // Fewer than three vertices cannot enclose an area. Duplicates are found by comparing
            // Point1 with AlmostEquals across all pairs.
            if (PointSets.Count < 3)
                return false;

            //vertex is unique
            foreach (PointSet ps1 in PointSets)
            {
                foreach (PointSet ps2 in PointSets)
                {
                    if (ps1 != ps2 && ps1.Point1.AlmostEquals(ps2.Point1))
                        return false;//have same vertex
                }
            }

            //profile has not self intersected
            MPPVector2 point1, point2;
            // The self-intersection test uses only x and y of each Point1, the in-plane
            // coordinates. Edge i (from vertex i to i+1) is tested against each later edge and
            // against the closing edge from the last vertex back to the first; pairs that share an
            // endpoint are adjacent and skipped. For a square 0-1-2-3, only 0-1 against 2-3 and
            // 1-2 against 3-0 are tested.
            MPPVector2 point11 = new MPPVector2();
            for (int i = 0; i < PointSets.Count - 1; i++)
            {
                point1 = new MPPVector2(PointSets[i].Point1.x, PointSets[i].Point1.y);
                point2 = new MPPVector2(PointSets[i + 1].Point1.x, PointSets[i + 1].Point1.y);

                for (int j = i + 1; j < PointSets.Count - 1; j++)
                {
                    MPPVector2 point3 = new MPPVector2(PointSets[j].Point1.x, PointSets[j].Point1.y);
                    MPPVector2 point4 = new MPPVector2(PointSets[j + 1].Point1.x, PointSets[j + 1].Point1.y);

                    if (point1.Equals(point3) || point1.Equals(point4) ||
                        point2.Equals(point3) || point2.Equals(point4))
                    {
                        continue;
                    }

                    if (GeometryHelper.LineSegementsIntersect(point1, point2, point3, point4, out point11, true))
                        return false;//have middle to middle intersect
                }

                MPPVector2 point5 = new MPPVector2(PointSets[PointSets.Count - 1].Point1.x, PointSets[PointSets.Count - 1].Point1.y);
                MPPVector2 point6 = new MPPVector2(PointSets[0].Point1.x, PointSets[0].Point1.y);

                if (point1.Equals(point5) || point1.Equals(point6) ||
                    point2.Equals(point5) || point2.Equals(point6))
                {
                    // This continue only skips the closing-edge test, because the inner loop for
                    // this edge has already run.
                    continue;
                }

                if (GeometryHelper.LineSegementsIntersect(point1, point2, point5, point6, out point11, true))
                    return false;//have middle to middle intersect
            }

            return true;
        }

        public Vector3 GetBoundaryProjectVector(Matrix4 baseMtx, Face[] cutArea)
        {
            Vector3 projVec = Vector3.ZVector;            
            Matrix4 plane = baseMtx * PlaneMatrix;
            // With no cut faces the projection defaults to the Z unit vector.
            if (cutArea.Length == 0)
                return projVec;

            Vector3 hole = Vector3.ZeroVector;
            // The center of the first cut face is expressed in the boundary plane frame. The sign
            // of its z says which side of the plane the cut area lies on, and the plane's Z axis
            // is flipped to point toward it. The result is in base-frame terms, because
            // PlaneMatrix is not combined with baseMtx here.
            cutArea[0].GetCenterPoint(ref hole);
            hole = hole.TransformPoint(Matrix4.Identity, plane);

            if (hole.z > 0)
                projVec = PlaneMatrix.GetAxisVector(Axis.Z);
            else
                projVec = -PlaneMatrix.GetAxisVector(Axis.Z);
            return projVec;
        }

        public Wire GetBoundaryDriveCurve(Matrix4 baseMtx)
        {
            Wire result = null;

            if (!IsValidBoundary())
                return result;

            try
            {
                PointSet[] arrayPS = PointSets.ToArray();
                PointSet[] projPS = null;
                // Vertices are stored relative to the boundary plane, so they are mapped through
                // baseMtx * PlaneMatrix into the identity frame before the projected curve is
                // made; only its first wire is returned.
                projPS = PointSet.TransformPointSet(PointSets.ToArray(),
                                                    baseMtx * PlaneMatrix,
                                                    Matrix4.Identity);

                //Create project boudary
                Body projectboundaryCurve = ProjectAlongVector.CreateNewProjectCurve(projPS, false, true);
                if (projectboundaryCurve != null && projectboundaryCurve.Wires.Count > 0)
                {
                    result = projectboundaryCurve.Wires[0];
                }
            }
            catch
            {
                Logger.AddMessage("Machining PowerPac: Failed to create boundary curve!");
                result = null;
            }

            return result;
        }

        public Body GetBoundaryExtrudeBody(Matrix4 baseMtx, Face[] cutArea)
        {
            if (!IsValidBoundary())
                return null;

            Wire driveCurve = GetBoundaryDriveCurve(baseMtx);
            if (driveCurve == null)
                return null;

            Body boundaryBody = null;
            try
            {
                Vector3 projVec = GetBoundaryProjectVector(baseMtx, cutArea); //project boundary curve along normal
                // The normal is scaled to length 10 and then turned from the base frame into world
                // coordinates by baseMtx.
                projVec.Normalize();
                projVec = 10 * projVec;
                SweepOptions opt = new SweepOptions();
                opt.MakeSolid = true;

                projVec = projVec.TransformVector(baseMtx, Matrix4.Identity);

                //Must do translation on wire, and need do translation again on result. 
                //Because, the code:Body.Extrude()
                //1. adjust the localmatrix of wire
                //2. performs the extrude.
                //3. make bodies to make sure the result not changed.
                Matrix4 mtx = driveCurve.Body.Transform.GlobalMatrix;
                // Shifting the drive curve's body back by projVec and then extruding by 2·projVec
                // gives a solid that reaches 10 units to each side of the boundary plane, centered
                // on it.
                mtx.Translation += (-projVec);
                driveCurve.Body.Transform.GlobalMatrix = mtx;

                Body[] bodyProjectboundaryCurve = Body.Extrude(driveCurve, projVec * 2, null, opt);
                // An empty extrusion result is routed into the logged failure path, so the method
                // returns null.
                if (bodyProjectboundaryCurve.Length == 0)
                    throw new Exception();

                boundaryBody = bodyProjectboundaryCurve[0];
            }
            catch
            {
                Logger.AddMessage("Machining PowerPac: Failed to create extrude body for boundary!");
            }

            return boundaryBody;
        }

        public void CopyParam(Boundary bnd)
        {
            if (bnd == null)
                return;

            // The cut area is rebuilt from the source's faces and each PointSet is recreated after
            // the existing vertices are cleared, so edits to the copy's vertex list or PointSet
            // objects don't touch the source.
            CutArea.BuildArea(bnd.CutArea.Faces);
            PlaneMatrix = bnd.PlaneMatrix;
            PointSets.Clear();
            bnd.PointSets.ForEach(item => PointSets.Add(new PointSet(item.Point1,item.Point2)));
            DesiredSide = bnd.DesiredSide;
        }

        public Boundary Clone()
        {
            Boundary boundary = new Boundary();
            boundary.CopyParam(this);
            return boundary;
        }

    }
}
