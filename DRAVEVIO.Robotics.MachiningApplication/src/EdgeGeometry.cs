/*
 * Describes geometry taken from a chain of selected edges and generated by the FromEdge strategy.
 * Check requires a non-empty chain, and the cut area is the base class's initial one.
 */
using System;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [XmlRoot("EdgeGeometry", Namespace = "", IsNullable = false)]
    public class EdgeGeometry : GeometryGroup
    {
        /// <summary>
        /// The edges on which the geometry is generated
        /// Attribute of save to DB
        /// </summary>
        private EdgeChain _selectedEdges = new EdgeChain(null);
        public EdgeChain SelectedEdges
        {
            get { return _selectedEdges; }
            // Null assignments are ignored, so SelectedEdges is never null.
            set { if (value != null)_selectedEdges = value; }
        }


        public EdgeGeometry()
            : base()
        {

        }

        public EdgeGeometry(CAMGroup parent)
            : base(parent)
        {

        }

        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);
            EdgeGeometry newone = obj as EdgeGeometry;
            if (newone == null)
                return;
            // The source's edge wrappers are copied into this object's existing chain rather than
            // replacing the chain.
            SelectedEdges.EdgeWrappers.Clear();
            SelectedEdges.EdgeWrappers.AddRange(newone.SelectedEdges.EdgeWrappers);
        }

        public override CAMObject Clone()
        {
            EdgeGeometry cam = new EdgeGeometry(base.Parent);
            cam.CopyParam(this);
            return cam;
        }

        protected override GeomGenerateStrategy _getStrategy()
        {
            return new FromEdge();
        }

        public override int Check()
        {
            int result = 0;
            result = base.Check();
            if (result != 0)
                return result;

            // After the base check passes, this returns 1005 when the chain holds no edges.
            if (!(SelectedEdges.Edges.Length > 0))
                return 1005;

            return result;
        }

        public override System.Collections.Generic.List<Face> GetCutArea()
        {
            return GetInitialCutArea();
        }
    }
}
