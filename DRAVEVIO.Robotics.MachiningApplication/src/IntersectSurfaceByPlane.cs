/*
 * Generates machining curves by slicing a selected surface area with a family of flat square
 * planes. RecommendPlanesForArea suggests a start frame, a spacing and a plane count from the
 * faces' bounding box and average normal. CreateCuttingPlanes turns a frame, mode, spacing, angle
 * and count into a part holding square surface bodies. GenerateGeometries sizes those squares from
 * the cut part's bounding box, intersects every plane face with every cut-area face, and gathers
 * the wires into one FeatureCurve per plane face, each wire tagged with the face it lies on.
 * Failures are logged and return null or partial results rather than throwing.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Works only on IntersectionGeometry groups; GenerateGeometries returns null for any other
    /// group type.
    /// </summary>
    public class IntersectSurfaceByPlane : GeomGenerateStrategy
    {
        #region constructors

        public IntersectSurfaceByPlane()
        {
        }
        #endregion

        #region static methods

        /// <summary>
        /// Fills the three ref outputs with a suggestion; on null or empty faces it returns at once
        /// and leaves them as the caller passed them. The chosen direction is the world axis
        /// closest to perpendicular to the faces' average normal.
        /// </summary>
        public static void RecommendPlanesForArea(List<Face> faces, ref Matrix4 mtx, ref double dis, ref int rep)
        {
            if (faces == null || faces.Count == 0)
                return;

            #region BoundingBox
            
            Part cutPart = GeometryHelper.CreatePartFromFaces(faces.ToArray());
            BoundingBox bdBox = cutPart.GetBoundingBox(true);
            Vector3 MN = bdBox.min;
            Vector3 MX = bdBox.max;
            Vector3 arc = GeometryHelper.GetAverageNormal(faces);

            double arcX = arc.Angle(Vector3.XVector);
            double arcY = arc.Angle(Vector3.YVector);
            double arcZ = arc.Angle(Vector3.ZVector);
            // Folding angles above 90 degrees to their supplement makes an axis and its negative
            // score the same, so each value lies in 0 to π/2; e.g. a normal of (0,0,-1) gives arcZ
            // 0 while arcX and arcY are π/2, so X is chosen.
            arcX = arcX > System.Math.PI / 2 ? System.Math.PI - arcX : arcX;
            arcY = arcY > System.Math.PI / 2 ? System.Math.PI - arcY : arcY;
            arcZ = arcZ > System.Math.PI / 2 ? System.Math.PI - arcZ : arcZ;

            // Fixed spacing between planes in model units, written to dis before the axis choice
            // so every branch uses it.
            dis = 0.04;

            // Ties go to the earlier test, so X wins over Y and Y over Z when the folded angles
            // are equal.
            if (arcX >= arcY && arcX >= arcZ)
            {
                // The frame sits at the bounding box max corner; since min is normally below max,
                // the negative axis is used, pointing back across the box. rep is the span over
                // the spacing, truncated, plus two: a span of 0.1 gives (int)2.5 + 2 = 4.
                mtx = GeometryHelper.GetFrameMatrix(MX, MN.x > MX.x ? Vector3.XVector : -Vector3.XVector);
                rep = (int)(System.Math.Abs(MN.x - MX.x) / dis) + 2;
            }
            else if (arcY >= arcX && arcY >= arcZ)
            {
                mtx = GeometryHelper.GetFrameMatrix(MX, MN.y > MX.y ? Vector3.YVector : -Vector3.YVector);
                rep = (int)(System.Math.Abs(MN.y - MX.y) / dis) + 2;
            }
            else
            {
                mtx = GeometryHelper.GetFrameMatrix(MX, MN.z > MX.z ? Vector3.ZVector : -Vector3.ZVector);
                rep = (int)(System.Math.Abs(MN.z - MX.z) / dis) + 2;
            }
            #endregion
        }

        /// <summary>
        /// Create cutting surfaces by type.
        /// </summary>
        /// <param name="previewBase">Geometry frame matrix.</param>
        /// <param name="type"> Create type</param>
        /// <param name="offset"> Offset to last surface.</param>
        /// <param name="cylinderAngle"> The angle of Rx after rotate around Y axis.</param>
        /// <param name="repeat"> How many surfaces create.</param>
        /// <param name="size"> The surface size.</param>
        public static Part CreateCuttingPlanes(Matrix4 previewBase, PlaneCreationType type, double offset, double cylinderAngle, int repeat, double size)
        {
            // The part is always returned, never null; an unknown type or a repeat of zero gives a
            // part with no bodies.
            Part planesPart = new Part();
            try
            {
                if (type == PlaneCreationType.AlongVectorAsNormal)
                {
                    for (int i = 0; i < repeat; i++)
                    {
                        Matrix4 newMatrix = new Matrix4(previewBase.Translation, previewBase.Quaternion);
                        // Each copy of the base frame is shifted half a square back in local X and
                        // Y and offset*i along local Z, so with offset 0.04 the plane for i = 3
                        // sits 0.12 along Z from the base.
                        newMatrix.TranslateLocal(-size / 2, -size / 2, offset * i);
                        Body body = Body.CreateSurfaceRectangle(Matrix4.Identity, size, size);
                        body.Transform.GlobalMatrix = newMatrix;
                        planesPart.Bodies.Add(body);
                    }
                }
                else if (type == PlaneCreationType.ThroughCenterline)
                {
                    //assist Matrix for caculate. New Y axis.
                    Matrix4 mtx = previewBase;
                    // Tilting about the frame's own Y axis by cylinderAngle sets the line that
                    // every plane in this mode shares.
                    mtx.Rotate(mtx.Translation, mtx.GetAxisVector(Axis.Y), cylinderAngle);

                    // The steps split half a turn, since a plane through a line repeats after π:
                    // repeat 4 gives 0, 45, 90 and 135 degrees.
                    double step = System.Math.PI / repeat;
                    for (int i = 0; i < repeat; i++)
                    {
                        Matrix4 newMatrix = new Matrix4(mtx.Translation, mtx.Quaternion);
                        // The quarter turn about Z brings the local X axis onto the tilted Y line,
                        // so the following rotation about X fans each plane around that line.
                        newMatrix.Rotate(newMatrix.Translation, newMatrix.GetAxisVector(Axis.Z), -System.Math.PI / 2);
                        newMatrix.Rotate(newMatrix.Translation, newMatrix.GetAxisVector(Axis.X), step * i);
                        newMatrix.TranslateLocal(0, -size / 2, 0);
                        Body body = Body.CreateSurfaceRectangle(Matrix4.Identity, size, size);
                        body.Transform.GlobalMatrix = newMatrix;
                        planesPart.Bodies.Add(body);
                    }
                }
            }
            catch
            {
                // On failure the bodies already added stay in the part and are returned.
                Logger.AddMessage("Machining PowerPac : Failed to create cutting plane!");
                return planesPart;
            }
            return planesPart;
        }

        #endregion

        #region overried

        /// <summary>
        /// Generate geometries.
        /// </summary>
        /// <param name="geomGrp">Geometry</param>
        /// <returns>Generated geometries.</returns>
        public override FeatureCurve[] GenerateGeometries(GeometryGroup geomGrp)
        {
            IntersectionGeometry intersectionGeom = geomGrp as IntersectionGeometry;
            if (intersectionGeom == null)
                return null;

            // Both the raw cut area and the boundary-adjusted list must be non-empty; either one
            // empty gives null, not an empty array.
            if (intersectionGeom.GetCutArea().Count == 0)
                return null;

            List<Face> cutArea = intersectionGeom.GetCutAreaConsiderBoundary();
            if(cutArea.Count == 0)
                return null;

            List<FeatureCurve> lstFeaCurve = new List<FeatureCurve>();

            try
            {
                // The part owning the first initial cut face supplies the bounding box; an empty
                // initial list throws here and ends in the catch, returning null.
                Part cutPart = intersectionGeom.GetInitialCutArea()[0].Body.Parent as Part;
                Face f = null;
                foreach (Face inf in intersectionGeom.GetInitialCutArea())
                {
                    f = inf; //ignore compiler warning
                    break;
                }

                BoundingBox bdBox = cutPart.GetBoundingBox(true);
                Vector3 MN = bdBox.min;
                Vector3 MX = bdBox.max;
                // Plane size is three times the bounding box diagonal, so the squares overshoot
                // the part rather than ending inside it.
                double length = MN.Distance(MX);
                
                Part partCutPlanes = CreateCuttingPlanes(intersectionGeom.FrameInGlobal, intersectionGeom.Type, intersectionGeom.PlaneInterval,
                    intersectionGeom.AngleFromX, intersectionGeom.PlaneRepeat, length * 3);

                if (partCutPlanes == null)
                    return lstFeaCurve.ToArray();
                
                foreach (Body body in partCutPlanes.Bodies)
                {
                    foreach (Shell shell in body.Shells)
                    {
                        foreach (Face fa in shell.Faces)
                        {
                            FeatureCurve fCurve = new FeatureCurve(); //Well, how many faces are cut, how many wires should go in.
                            int i = 0;
                            // Each cut face is intersected with this plane face separately so
                            // every wire keeps, in its WireFace, the face it came from.
                            while (i < cutArea.Count)
                            {
                                Face fBy = cutArea[i];
                                Body intersectBody = Body.CreateIntersectionCurve(fa, fBy);
                                if (intersectBody != null)
                                {
                                    foreach (Shell s in intersectBody.Shells)
                                    {
                                        foreach (Wire wire in s.Wires)
                                        {
                                            fCurve.WireFaces.Add(new WireFace(wire, fBy));
                                        }
                                    }
                                }
                                i++;
                            }

                            // Plane faces that miss the area add no FeatureCurve, so the result
                            // can hold fewer entries than there are planes.
                            if (fCurve.WireFaces.Count > 0)
                            {
                                fCurve.MergeWires(true,0);
                                lstFeaCurve.Add(fCurve);
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any failure discards the curves already built and returns null.
                Logger.AddMessage("Machining PowerPac : Failed to intersect the surface!");
                return null;
            }
            return lstFeaCurve.ToArray();
        }

        #endregion
    }
}
