/*
 * Holds the workpiece geometry that an operation works on. CutArea groups faces, EdgeChain groups
 * edges and GeometryEntity groups feature curves. Faces and edges are stored as wrapper lists,
 * which are what gets serialized, while Faces and Edges are rebuilt on every read from the
 * wrappers that are not empty. The Build methods clear the wrapper list first, so calling one
 * again replaces the contents instead of adding to them. GeometryEntity works out its emptiness,
 * count and bodies from the curve array each time they are read.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    /// <summary>
    /// This class specifies the geometrical basic element of workpiece.
    /// </summary>
    [System.Serializable]
    public class CutArea
    {
        /// <summary>
        /// The highlight state is not serialized and starts off.
        /// </summary>
        private bool _highlight = false;
        private List<FaceWrapper> _faceWrappers = new List<FaceWrapper>();

        /// <summary>
        /// Gets the faces of this geometrical basic element for output schema.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<Face> Faces
        {
            get
            {
                // A new list is built on each read, so changing it does not change the wrappers.
                // Empty wrappers are skipped, so Faces can be shorter than FaceWrappers.
                List<Face> faces = new List<Face>();
                foreach (FaceWrapper wrapper in FaceWrappers)
                {
                    if (!wrapper.IsEmpty())
                        faces.Add(wrapper.Face);
                }
                return faces;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public bool Highlight
        {
            get
            {
                return _highlight;
            }
            set
            {
                _highlight = value;
                // The flag is pushed only to the wrappers present now. Wrappers added later
                // through BuildArea or the setter keep their own state.
                _faceWrappers.ForEach(item => item.Highlight = _highlight);
            }
        }

        public List<FaceWrapper> FaceWrappers
        {
            get
            {
                return _faceWrappers;
            }
            set
            {
                _faceWrappers = value;
            }
        }

        public CutArea()
        {
        }

        public CutArea(List<Face> faces)
        {
            BuildArea(faces);
        }

        public void BuildArea(List<Face> faces)
        {
            // The list is cleared before the null check, so passing null leaves the area with no
            // faces.
            FaceWrappers.Clear();

            if (faces == null)
                return;
            foreach (Face face in faces)
            {
                FaceWrappers.Add(new FaceWrapper(face));
            }
        }
    };

    /// <summary>
    /// This class specifies the geometrical basic element of workpiece.
    /// </summary>
    [System.Serializable]
    public class EdgeChain
    {
        private List<EdgeWrapper> _edgeWrappers = new List<EdgeWrapper>();

        /// <summary>
        /// Gets the edges of this geometrical basic element for output schema.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Edge[] Edges
        {
            get
            {
                // Like Faces, it skips empty wrappers and returns a new array on each read.
                List<Edge> edges = new List<Edge>();
                foreach (EdgeWrapper wrapper in _edgeWrappers)
                {
                    if (!wrapper.IsEmpty())
                        edges.Add(wrapper.Edge);
                }
                return edges.ToArray();
            }
        }

        public List<EdgeWrapper> EdgeWrappers
        {
            get
            {
                return _edgeWrappers;
            }
            set
            {
                _edgeWrappers = value;
            }
        }

        public EdgeChain()
        {
        }

        public EdgeChain(List<Edge> edges)
        {
            BuildChain(edges);
        }

        public void BuildChain(List<Edge> edges)
        {
            // As in BuildArea, it clears first, so passing null leaves the chain empty.
            EdgeWrappers.Clear();
            if (edges == null)
                return;
            foreach (Edge edge in edges)
            {
                EdgeWrappers.Add(new EdgeWrapper(edge));
            }
        }
    };

    /// <summary>
    /// This class specifies the geometrical entities.
    /// </summary>
    [System.Serializable]
    public class GeometryEntity
    {
        private FeatureCurve[] _featureCurves;

        [System.Xml.Serialization.XmlIgnore]
        public bool Empty
        {
            get
            {
                // A null array and a zero-length array both count as empty.
                if (GeomCurves != null && GeomCurves.Length > 0)
                    return false;
                return true;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public int Count
        {
            get
            {
                if (GeomCurves != null)
                    return GeomCurves.Length;
                return 0;
            }
        }
        /// <summary>
        /// This is the only member of GeometryEntity that is serialized. Empty, Count and Bodies
        /// are all worked out from it.
        /// </summary>
        public FeatureCurve[] GeomCurves
        {
            get
            {
                return _featureCurves;
            }
            set
            {
                _featureCurves = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Body[] Bodies
        {
            get
            {
                // With no curve array it returns null, not an empty array, so callers must check
                // for null before using the result.
                if (GeomCurves == null)
                    return null;
                List<Body> tmpBody = new List<Body>();
                foreach (FeatureCurve curve in GeomCurves)
                {
                    foreach (WireFace wirefase in curve.WireFaces)
                    {
                        // The Contains check lists each body once, in the order it first appears.
                        // For example, three wire faces on wires of the same body give a single
                        // entry.
                        if (!tmpBody.Contains(wirefase.Wire.Body))
                            tmpBody.Add(wirefase.Wire.Body);
                    }
                }
                return tmpBody.ToArray();
            }
        }

        public GeometryEntity()
        {
        }

        public GeometryEntity(FeatureCurve[] curves)
        {
            GeomCurves = curves;
        }
    }
}
