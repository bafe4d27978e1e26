/*
 * Holds a machining contour (a Wire) together with the Face it trims and an optional secondary
 * Face, each kept inside a serializable wrapper, and turns the contour into robot path data. The
 * Wire, Face and SecondaryFace properties unwrap the wrappers and are excluded from XML, so only
 * the wrappers are persisted. The wire-level GetFacetPoints walks the wire's coedges in order and
 * fills four index-aligned lists: points, motion types, parameters and owning coedges. Circular
 * edges, when circular-move support is on, are sampled at even parameter steps and tagged from the
 * circular motion order. Every other edge goes through the coedge-level GetFacetPoints, which
 * facets the edge, drops interior points that are not needed within the given limits, and tags
 * each remaining point as a fine move.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// Contains an DRAVEVIO.Robotics.RobotStudio.Stations.Wire and
    /// DRAVEVIO.Robotics.RobotStudio.Stations.Face.
    /// </summary>
    [Serializable]
    public class WireFace
    {
        private string _name;

        /// <summary>
        /// Holds the contour; the wire-level GetFacetPoints reads Wire.Coedges, so this must be set
        /// before calling it.
        /// </summary>
        private WireWrapper _wireWrapper;

        private FaceWrapper _faceWrapper;

        /// <summary>
        /// Null when the three-argument constructor receives a null secondary face; the methods
        /// shown never read it.
        /// </summary>
        private FaceWrapper _secondaryFaceWrapper;

        /// <summary>
        /// Initializes a new instance of the WireFace class.
        /// </summary>
        public WireFace()
        {
        }

        /// <summary>
        /// Initializes a new instance of the WireFace class.
        /// </summary>
        /// <param name="wire">
        /// A Wire defining the contour where the tools tip will follow.
        /// </param>
        /// <param name="face">
        /// A Face defining the face upon which the wire will trim.
        /// </param>
        public WireFace(Wire wire, Face face)
        {
            // Unlike the three-argument constructor, this one always wraps the face, even when it
            // is null.
            WireWrapper = new WireWrapper(wire);
            FaceWrapper = new FaceWrapper(face);
        }

        /// <summary>
        /// Initializes a new instance of the WireFace class.
        /// </summary>
        /// <param name="wire">
        /// A Wire defining the contour where the tools tip will follow.
        /// </param>
        /// <param name="face">
        /// A Face defining the face upon which the wire will trim.
        /// </param>
        /// <param name="sFace">
        /// A secondary face
        /// </param>
        public WireFace(Wire wire, Face face, Face sFace)
        {
            WireWrapper = new WireWrapper(wire);
            // Null faces become null wrappers, so the Face and SecondaryFace getters then return
            // null instead of failing.
            FaceWrapper = (face != null) ? new FaceWrapper(face) : null;
            SecondaryFaceWrapper = (sFace != null) ? new FaceWrapper(sFace) : null;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets the WireWrapper.
        /// </summary>
        public WireWrapper WireWrapper
        {
            get
            {
                return _wireWrapper;
            }
            set
            {
                _wireWrapper = value;
            }
        }

        /// <summary>
        /// Gets or sets the FaceWrapper.
        /// </summary>
        public FaceWrapper FaceWrapper
        {
            get
            {
                return _faceWrapper;
            }
            set
            {
                _faceWrapper = value;
            }
        }

        /// <summary>
        /// Gets or sets the secondary FaceWrapper.
        /// </summary>
        public FaceWrapper SecondaryFaceWrapper
        {
            get
            {
                return _secondaryFaceWrapper;
            }
            set
            {
                _secondaryFaceWrapper = value;
            }
        }

        /// <summary>
        /// Gets the Wire.
        /// </summary>
        [XmlIgnore]
        public Wire Wire
        {
            get
            {
                // Unwraps without failing when no wrapper is set; the XmlIgnore attribute leaves
                // the wire out of XML because the wrapper is what gets persisted.
                return (WireWrapper != null) ? WireWrapper.Wire : null;
            }
        }

        /// <summary>
        /// Gets the Face.
        /// </summary>
        [XmlIgnore]
        public Face Face
        {
            get
            {
                return (FaceWrapper != null) ? FaceWrapper.Face : null;
            }
        }

        /// <summary>
        /// Gets the secondary Face.
        /// </summary>
        [XmlIgnore]
        public Face SecondaryFace
        {
            get
            {
                return (SecondaryFaceWrapper != null) ? SecondaryFaceWrapper.Face : null;
            }
        }

        /// <summary>
        /// Returns a String that represents the current WireFace.
        /// </summary>
        /// <returns>
        /// A String that represents the current WireFace.
        /// </returns>
        public override string ToString()
        {
            // Needs a non-null Wire; the text is built from its hash code, not from its geometry.
            return "Wire " + Wire.GetHashCode();
        }

        /// <summary>
        /// Returns a list containing the points along the given coedge in such
        /// a way that the edge's length, angle between edge directions and tolerance
        /// won't exceed the given values for maximum tolerance, maximum length
        /// and maximum angle.
        /// </summary>
        /// <param name="coedge">
        /// Coedge whose points will be approximated.
        /// </param>
        /// <param name="maxTolerance">
        /// Maximum tolerance between approximation and the given edge.
        /// </param>
        /// <param name="maxLength">
        /// Maximum length between two points.
        /// </param>
        /// <param name="maxAngle">
        /// Maximum angle between two edge directions.
        /// </param>
        /// <param name="pointList">
        /// List of points that approximate the given edge.
        /// </param>
        /// <param name="parameterList">
        /// List of parameters that approximate the given edge.
        /// </param>
        public void GetFacetPoints(Coedge coedge, double maxTolerance, double maxLength, double maxAngle,
            out List<Vector3> pointList, out List<double> parameterList)
        {
            ParameterRange edgeParRange = new ParameterRange();
            Edge edge = coedge.Edge;
            pointList = new List<Vector3>();
            parameterList = new List<double>();

            // A zero-length edge returns two empty lists without calling Facet.
            if (edge.Length == 0)
                return;

            double start = 0.0;
            double end = 1.0;
            edge.GetParameterRange(ref edgeParRange);
            // A reversed coedge swaps the range ends, so Facet is asked to run from End to Start;
            // the start < end test further down relies on this choice to pick the output order.
            if (!coedge.Reversed)
            {
                start = edgeParRange.Start;
                end = edgeParRange.End;
            }
            else
            {
                start = edgeParRange.End;
                end = edgeParRange.Start;
            }

            Vector3[] tmpPointList;
            double[] tmpParameterList;
            edge.Facet(start, end, maxTolerance, maxLength, maxAngle, out tmpPointList, out tmpParameterList);

            // Pruning runs only when there are more than two points, and the loop bounds never
            // touch the first or last index, so the edge's endpoints always survive.
            if (tmpPointList.Length > 2 && tmpParameterList.Length > 2)
            {

                List<Vector3> prunedPoints = new List<Vector3>();
                List<double> prunedParameters = new List<double>();
                prunedPoints.AddRange(tmpPointList);
                prunedParameters.AddRange(tmpParameterList);


                // Walking backward means RemoveAt(i) shifts only indices already visited, and the
                // neighbours i+1 and i-1 are always read from the current, partly pruned list.
                for (int i = prunedPoints.Count - 2; i > 0; i--)
                {
                    Vector3 prev = prunedPoints[i + 1];
                    Vector3 next = prunedPoints[i - 1];

                    // Keeps point i when the arc length between its neighbours already reaches
                    // maxLength, because removing it would leave a segment that long or longer.
                    if (System.Math.Abs(edge.GetLengthAtParameter(prunedParameters[i + 1]) -
                        edge.GetLengthAtParameter(prunedParameters[i - 1])) >= maxLength)
                        continue;
                    // Keeps point i when the tangents at its neighbours differ by maxAngle or
                    // more.
                    if (edge.GetTangent(prunedParameters[i + 1]).Angle(edge.GetTangent(prunedParameters[i - 1])) >= maxAngle)
                        continue;

                    // Drops point i only when the curve point at the mean of the neighbours'
                    // parameters lies within maxTolerance of the chord midpoint; for example, with
                    // neighbours at parameters 0.2 and 0.4, the curve point at 0.3 is compared
                    // with the average of the two neighbour points, and a distance of 0.05 against
                    // a tolerance of 0.1 removes i.
                    if (edge.GetPointAtParameter((prunedParameters[i + 1] + prunedParameters[i - 1]) / 2.0).Distance((prev + next) / 2.0)
                        < maxTolerance)
                    {
                        prunedPoints.RemoveAt(i);
                        prunedParameters.RemoveAt(i);
                    }
                }

                tmpPointList = prunedPoints.ToArray();
                tmpParameterList = prunedParameters.ToArray();
            }

            // Guards against Facet returning a null or empty array, which leaves both output lists
            // empty.
            if (tmpPointList != null && tmpPointList.Length > 0)
            {
                // Equal start and end also take the reverse branch; either way, each point stays
                // paired with its own parameter.
                if (start < end)
                {
                    for (int i = 0; i < tmpPointList.Length; i++)
                    {
                        pointList.Add(tmpPointList[i]);
                        parameterList.Add(tmpParameterList[i]);
                    }
                }
                else
                {
                    // Copies in reverse index order, which lines up the output with the reversed
                    // coedge's start/end choice made above.
                    for (int i = tmpPointList.Length - 1; i >= 0; i--)
                    {
                        pointList.Add(tmpPointList[i]);
                        parameterList.Add(tmpParameterList[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a list containing the points in such
        /// a way that the edge's length, angle between edge directions and tolerance
        /// won't exceed the given values for maximum tolerance, maximum length
        /// and maximum angle.
        /// </summary>
        /// <param name="maxTolerance">
        /// Maximum tolerance between approximation and the given edge.
        /// </param>
        /// <param name="maxLength">
        /// Maximum length between two points.
        /// </param>
        /// <param name="maxAngle">
        /// Maximum angle between two edge directions.
        /// </param>
        /// <param name="pointList">
        /// List of points that approximate this face.
        /// </param>
        /// <param name="motionTypeList">
        /// List of motion type that describes how to move robot from one point to next
        /// </param>
        /// <param name="parameterList">
        /// List of parameters that approximate this face.
        /// </param>
        /// <param name="coedgeList">
        /// List of coedge that approximate this face.
        /// </param>
        public void GetFacetPoints(double maxTolerance, double maxLength, double maxAngle,
            out List<Vector3> pointList, out List<e_MotionType> motionTypeList, out List<double> parameterList, out List<Coedge> coedgeList)
        {
            // The four lists grow together and always have the same length, so index k in one
            // refers to the same point in all of them; a wire with no coedges leaves them all
            // empty.
            pointList = new List<Vector3>();
            motionTypeList = new List<e_MotionType>();
            parameterList = new List<double>();
            coedgeList = new List<Coedge>();

            foreach (Coedge coedge in Wire.Coedges)
            {
                Edge edge = coedge.Edge;
                // Sampling with circular motion is used only when circular-move support is enabled
                // in CAMSetup and MathHelper classifies the edge as a circle; every other case
                // falls through to linear faceting.
                if (CAMSetup.Instance.MoveCSupport && MathHelper.IsCircleEdge(edge))
                {
                    double start = 0.0;
                    double end = 1.0;
                    ParameterRange edgeParRange = new ParameterRange();
                    edge.GetParameterRange(ref edgeParRange);
                    // Picks start and end the same way as the coedge-level method, so sampling
                    // follows the coedge's direction.
                    if (coedge.Reversed)
                    {
                        start = edgeParRange.End;
                        end = edgeParRange.Start;
                    }
                    else
                    {
                        start = edgeParRange.Start;
                        end = edgeParRange.End;
                    }
                    // The min and max bound the clamp below, which keeps interpolated parameters
                    // inside the edge's range despite floating-point rounding.
                    double min = System.Math.Min(start, end);
                    double max = System.Math.Max(start, end);
                    // A parameter span larger than π gets five samples at quarter steps, and
                    // anything shorter gets three at half steps; for example, start 0 and end 4
                    // give parameters 0, 1, 2, 3 and 4.
                    if (System.Math.Abs(end - start) > System.Math.PI)
                    {
                        for (int i = 0; i <= 4; i++)
                        {
                            double par = start + i * (end - start) / 4.0;
                            par = System.Math.Min(max, System.Math.Max(min, par));
                            Vector3 p = edge.GetPointAtParameter(par);
                            pointList.Add(p);
                            // Index i selects the motion type, so CircularMotionOrder needs at
                            // least five entries here and three in the shorter branch.
                            motionTypeList.Add(PosInfoCollection.CircularMotionOrder[i]);
                            parameterList.Add(par);
                            coedgeList.Add(coedge);
                        }
                    }
                    else
                    {
                        // For a reversed coedge with start 2 and end 0, the parameters come out as
                        // 2, 1 and 0, in the coedge's direction.
                        for (int i = 0; i <= 2; i++)
                        {
                            double par = start + i * (end - start) / 2.0;
                            par = System.Math.Min(max, System.Math.Max(min, par));
                            Vector3 p = edge.GetPointAtParameter(par);
                            pointList.Add(p);
                            motionTypeList.Add(PosInfoCollection.CircularMotionOrder[i]);
                            parameterList.Add(par);
                            coedgeList.Add(coedge);
                        }
                    }
                }
                else
                {
                    // Handles non-circular edges, and also circular ones whenever circular-move
                    // support is off.
                    List<Vector3> tmpPointList;
                    List<double> tmpParameterList;
                    GetFacetPoints(coedge, maxTolerance, maxLength, maxAngle,
                        out tmpPointList, out tmpParameterList);

                    pointList.AddRange(tmpPointList);
                    parameterList.AddRange(tmpParameterList);

                    // Adds one FineMove and one coedge reference per faceted point, which keeps
                    // all four lists index-aligned.
                    for (int j = 0; j < tmpPointList.Count; j++)
                    {
                        motionTypeList.Add(e_MotionType.Linear);
                        coedgeList.Add(coedge);
                    }
                }
            }
        }
    }
}
