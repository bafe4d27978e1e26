/*
 * GeomCorrection clones a geometry group and moves the clone to follow a model displaced by a
 * ModelOffset. It keeps the same geometry subtype, copies the parameters and renames the child
 * operations. Refresh rebuilds the clone's cut area from hidden copies of the affected bodies,
 * placed by the offset matrix. It then shifts the boundary plane and the frame by the same offset
 * and applies a type-specific correction that CorrectStrategy picks. Last, it regenerates the
 * geometry and every child operation. ModelOffset.BuildLink pairs each original face with its face
 * on a cloned body. Links share one index order with the original area faces, and the edge
 * correction relies on that order.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    public class PointWapper
    {
        public Vector3 vector3 { get; set; }
        public bool Checked { get; set; }
    }
    /// <summary>
    /// correct boundry
    /// </summary>
    public class CorrectBoundry
    {
        public GeometryGroup CloneGroup { get; set; }

        public ModelOffset Moffset { get; set; }

        public CorrectBoundry(GeometryGroup clonegroup, ModelOffset moffset)
        {
            CloneGroup = clonegroup;
            Moffset = moffset;
        }

        public void Correct()
        {
            // The boundary's cut area becomes the clone's area, and its plane gets the same
            // GlobalOffset composition used for cloned bodies and the group frame.
            Boundary boundary = CloneGroup.Boundary;
            boundary.CutArea = CloneGroup.Area;
            boundary.PlaneMatrix = Moffset.GlobalOffset.Multiply(boundary.PlaneMatrix);
        }
    }
    /// <summary>
    /// link between an original face and its cloned face
    /// </summary>
    public class CorrectCutAreaLink
    {
        public Face OriFace { get; set; }
        public Face CloneFace { get; set; }
        public Body OriBody { get; set; }
        public Body CloneBody { get; set; }
        public ProjectObject OriBodyBelongTo { get; set; }
        public ModelOffset Offset { get; }
        /// <summary>
        /// CloneBody must be built before CloneFace, because the face lookup indexes into the
        /// cloned body's faces.
        /// </summary>
        public CorrectCutAreaLink(Face orif, ProjectObject oriBelong, Body orib, ModelOffset moffset)
        {
            Offset = moffset;
            OriFace = orif;
            OriBodyBelongTo = oriBelong;
            OriBody = orib;
            CloneBody = GetCloneBody(orib, Offset);
            CloneFace = GetCloneFace(orif, orib, CloneBody);
        }

        private Body GetCloneBody(Body orib, ModelOffset moffset)
        {
            Body body = (Body)orib.Copy();
            body.Name = CreateCloneBodyName(orib, moffset.ID);
            // The copy is placed at offset × original global matrix, so it sits where the moved
            // model now puts the body. It is hidden because it only serves as machining geometry.
            body.Transform.GlobalMatrix = moffset.GlobalOffset.Multiply(orib.Transform.GlobalMatrix);
            body.Visible = false;
            return body;
        }

        private string CreateCloneBodyName(Body orib, System.Guid id)
        {
            // Keeps only the digits of the unique id and of the offset's Guid text, then joins the
            // first five of each with an underscore. Both digit strings need at least five
            // characters, or Substring throws.
            string orinumber = System.Text.RegularExpressions.Regex.Replace(orib.UniqueId, "[^0-9]+", "");
            string idnumber = System.Text.RegularExpressions.Regex.Replace(id.ToString(), "[^0-9]+", "");
            return orinumber.Substring(0, 5) + "_" + idnumber.Substring(0, 5);
        }

        public Face GetCloneFace(Face orif, Body orib, Body cloneb)
        {
            // The face is located by position. The clone is assumed to list its faces in the same
            // order as the original, and the last matching index wins. If orif is not found, -1 is
            // passed to the clone's face indexer.
            int index = -1;
            FaceCollection fc = orib.Faces;
            for (int i = 0; i < fc.Count; i++)
            {
                if (fc[i].Equals(orif))
                {
                    index = i;
                }
            }
            return cloneb.Faces[index];
        }


        public static CorrectCutAreaLink Find(List<CorrectCutAreaLink> res, Face orif)
        {
            // Compares faces with ==. The last matching link is returned, or null if none matches.
            CorrectCutAreaLink target = null;
            foreach (CorrectCutAreaLink link in res)
            {
                if (link.OriFace == orif)
                {
                    target = link;
                }
            }
            return target;
        }
    }
    /// <summary>
    /// correct base interface
    /// </summary>
    public class CorrectBase
    {
        public GeometryGroup ResGroup { get; set; }
        public GeometryGroup CloneGroup { get; set; }
        public List<CorrectCutAreaLink> FaceLinks { get; set; }
        public ModelOffset Moffset { get; set; }
        public CorrectBase(List<CorrectCutAreaLink> links, GeometryGroup resgroup, GeometryGroup clonegroup, ModelOffset moffset)
        {
            ResGroup = resgroup;
            CloneGroup = clonegroup;
            FaceLinks = links;
            Moffset = moffset;
        }
        public virtual void Correct() { }
    }
    /// <summary>
    /// customize part
    /// </summary>
    public class CorrectCustomize : CorrectBase
    {
        public CorrectCustomize(List<CorrectCutAreaLink> links, GeometryGroup resgroup, GeometryGroup clonegroup, ModelOffset moffset) : base(links, resgroup, clonegroup, moffset)
        {

        }

        public override void Correct()
        {
            // Picks the last non-null link. Links are null for faces outside the moved model, so
            // having no non-null link means nothing here was moved.
            CorrectCutAreaLink link = null;
            foreach (CorrectCutAreaLink item in FaceLinks)
            {
                if (item != null)
                {
                    link = item;
                }
            }
            if (link == null)
            {
                return;
            }
            var matrix = link.Offset.GlobalOffset;
            // Only the translation part of the offset is added to both points of every point set;
            // rotation is not applied. The cast expects the clone to be a CustomizedGeometry, as
            // GeomCorrection.Clone creates for such a group.
            foreach (PointSet pointset in (CloneGroup as CustomizedGeometry).PointSets)
            {
                pointset.Point1 = pointset.Point1 + matrix.Translation;
                pointset.Point2 = pointset.Point2 + matrix.Translation;
            }
        }
    }
    /// <summary>
    /// intersection
    /// </summary>
    public class CorrectIntersection : CorrectBase
    {
        public CorrectIntersection(List<CorrectCutAreaLink> links, GeometryGroup resgroup, GeometryGroup clonegroup, ModelOffset moffset) : base(links, resgroup, clonegroup, moffset)
        {

        }

        public override void Correct()
        {
            //已经直接在Area上修正
        }
    }
    /// <summary>
    /// project
    /// </summary>
    public class CorrectProject : CorrectBase
    {
        public CorrectProject(List<CorrectCutAreaLink> links, GeometryGroup resgroup, GeometryGroup clonegroup, ModelOffset moffset) : base(links, resgroup, clonegroup, moffset)
        {

        }

        public override void Correct()
        {
            //此部分不应该转换，因为根据模型上的曲线，理应转投影到克隆器的对应方向上
        }

        private void CorrectProjectCurve()
        {

        }

        private void CorrectProjectVector()
        {

        }
    }
    /// <summary>
    /// edge
    /// </summary>
    public class CorrectEdge : CorrectBase
    {
        public CorrectEdge(List<CorrectCutAreaLink> links, GeometryGroup resgroup, GeometryGroup clonegroup, ModelOffset moffset) : base(links, resgroup, clonegroup, moffset)
        {

        }

        public override void Correct()
        {
            // Maps each selected edge of the original to its counterpart on the clone and rebuilds
            // the clone's chain from them in the same order.
            List<EdgeWrapper> res = (ResGroup as EdgeGeometry).SelectedEdges.EdgeWrappers;
            List<Edge> orilist = new List<Edge>();
            foreach (var item in res)
            {
                Edge tmpedge = FindCloneEdge(item.Edge, ResGroup.Area.Faces, CloneGroup.Area.Faces);
                orilist.Add(tmpedge);
            }
            (CloneGroup as EdgeGeometry).SelectedEdges.BuildChain(orilist);
        }

        public Edge FindCloneEdge(Edge edge, List<Face> oriFaces, List<Face> cloneFaces)
        {
            // Three Parent steps lead from the edge to its owning face. The face's index in the
            // original area selects the clone face at the same index. RefreshCutAreas builds the
            // clone area in that same order, so it must run first. An edge whose face is not in
            // the original area is returned unchanged.
            Face face = edge.Parent.Parent.Parent as Face;
            int index = oriFaces.IndexOf(face);
            if (index == -1)
            {
                return edge;
            }
            Face cloneface = cloneFaces[index];
            var oriedges = face.GetEdges().ToList();
            // The edge is again matched by position, which assumes the cloned face lists its edges
            // in the same order as the original.
            int edgeindex = oriedges.IndexOf(edge);
            var edges = cloneface.GetEdges().ToList<Edge>();
            return edges[edgeindex];
        }
    }
    /// <summary>
    /// strategy used to make decision
    /// </summary>
    public class CorrectStrategy
    {
        public GeometryGroup CloneGroup { get; set; }
        public GeometryGroup ResGroup { get; }
        public ModelOffset Moffset { get; }
        public List<CorrectCutAreaLink> FaceLinks { get; }
        public CorrectStrategy(GeometryGroup cloneGroup, GeometryGroup resGroup, ModelOffset moffset, List<CorrectCutAreaLink> links)
        {
            ResGroup = resGroup;
            Moffset = moffset;
            FaceLinks = links;
            CloneGroup = cloneGroup;
        }

        public void CorrectStratefy()
        {
            // The first type check that matches wins. Types with no branch here, such as
            // DummyGeometry or PointGeometry, leave cb null, and no correction runs.
            CorrectBase cb = null;
            if (ResGroup is EdgeGeometry)
            {
                cb = new CorrectEdge(FaceLinks, ResGroup, CloneGroup, Moffset);
            }
            else if (ResGroup is ProjectionGeometry)
            {
                cb = new CorrectProject(FaceLinks, ResGroup, CloneGroup, Moffset);
            }
            else if (ResGroup is UVCurveGeometry)
            {
                cb = new CorrectUV(FaceLinks, ResGroup, CloneGroup, Moffset);
            }
            else if (ResGroup is IntersectionGeometry)
            {
                cb = new CorrectIntersection(FaceLinks, ResGroup, CloneGroup, Moffset);
            }
            else if (ResGroup is CustomizedGeometry)
            {
                cb = new CorrectCustomize(FaceLinks, ResGroup, CloneGroup, Moffset);
            }
            cb?.Correct();

        }
    }
    public class GeomCorrection
    {
        /// <summary>
        /// The source group is read-only. The clone is created once in the constructor, and every
        /// refresh changes only the clone.
        /// </summary>
        public readonly GeometryGroup ResGroup;
        public ModelOffset Offset { get; set; }
        public List<CorrectCutAreaLink> Links { get; set; }
        public GeometryGroup CloneGroup { get; set; }
        /// <summary>
        /// Name of the single station-level group that holds the parts wrapping the cloned bodies.
        /// </summary>
        public static string ContainerName = "CloneItemContainer";
        public static string SpecialSuffix = "clOne";
        public GeomCorrection(GeometryGroup resGroup, ModelOffset offset, string CloneName)
        {
            ResGroup = resGroup;
            CloneGroup = Clone(resGroup, CloneName);
            Offset = offset;
        }

        private GeometryGroup Clone(GeometryGroup resGroup, string name)
        {
            GeometryGroup clonegroup = new GeometryGroup();
            // The clone is created as the same subtype so that CopyParam and the later corrections
            // can cast it. Any group not listed becomes a PointGeometry.
            if (resGroup is EdgeGeometry)
            {
                clonegroup = new EdgeGeometry();
                (clonegroup as EdgeGeometry).CopyParam(resGroup);
            }
            else if (resGroup is UVCurveGeometry)
            {
                clonegroup = new UVCurveGeometry();
                (clonegroup as UVCurveGeometry).CopyParam(resGroup);
            }
            else if (resGroup is ProjectionGeometry)
            {
                clonegroup = new ProjectionGeometry();
                (clonegroup as ProjectionGeometry).CopyParam(resGroup);
            }
            else if (resGroup is IntersectionGeometry)
            {
                clonegroup = new IntersectionGeometry();
                (clonegroup as IntersectionGeometry).CopyParam(resGroup);
            }
            else if (resGroup is CustomizedGeometry)
            {
                clonegroup = new CustomizedGeometry();
                (clonegroup as CustomizedGeometry).CopyParam(resGroup);
            }
            else if (resGroup is DummyGeometry)
            {
                clonegroup = new DummyGeometry();
                (clonegroup as DummyGeometry).CopyParam(resGroup);
            }
            else
            {
                clonegroup = new PointGeometry();
                (clonegroup as PointGeometry).CopyParam(resGroup);
            }
            clonegroup.Name = name;
            CastCloneOprs(clonegroup);
            // Children are renamed with the group name, "Opr" and a 1-based index, so a clone
            // named "G" gets "GOpr1", "GOpr2" and so on.
            for (int i = 0; i < clonegroup.Children.Count; i++)
            {
                string number = (i + 1).ToString();
                clonegroup.Children[i].Name = clonegroup.Name + "Opr" + number;
            }
            return clonegroup;
        }
        private void CastCloneOprs(GeometryGroup cloneg)
        {
            for (int i = 0; i < cloneg.Children.Count; i++)
            {
                (cloneg.Children[i] as CAMOperation).Clone();
            }
        }

        private List<CorrectCutAreaLink> FillLinks()
        {
            List<CorrectCutAreaLink> res = new List<CorrectCutAreaLink>();
            // One entry per original area face, in the same order. An entry is null when the
            // face's body is not under the moved model, which keeps indices aligned for
            // RefreshCutAreas and CorrectEdge.
            foreach (Face item in ResGroup.Area.Faces)
            {
                CorrectCutAreaLink link = Offset.BuildLink(item);
                res.Add(link);
            }
            RefineLinks(res);
            return res;
        }

        //The links containing the same body, and the same offset
        //will only generate the same clonebody, while the cloneface of each
        //link may be different, this method is to making the clonebody and 
        //clonefaces of links have relation
        private void RefineLinks(List<CorrectCutAreaLink> links)
        {
            // The earliest link for a body wins. For faces f0 and f1 on body B, link1's own copy
            // is dropped; it takes link0's clone body and looks up f1's face on that body.
            for (int i = 0; i < links.Count; i++)
            {
                for (int j = i + 1; j < links.Count; j++)
                {
                    if (links[i] != null && links[j] != null && links[j].OriBody.Equals(links[i].OriBody))
                    {
                        links[j].CloneBody = links[i].CloneBody;
                        links[j].CloneFace = links[j].GetCloneFace(
                            links[j].OriFace, links[j].OriBody, links[j].CloneBody);
                    }
                }
            }
        }

        private static void CreateContainer()
        {
            // Adds the container only if no station component already has its name, so repeated
            // refreshes reuse one container.
            GraphicComponentCollection components = Station.ActiveStation.GraphicComponents;
            foreach (GraphicComponent item in components)
            {
                if (item.Name == ContainerName)
                {
                    return;
                }
            }
            GraphicComponentGroup container = new GraphicComponentGroup();
            container.Name = ContainerName;
            components.Add(container);
        }
        
        public static GraphicComponentGroup GetContainer()
        {
            GraphicComponentGroup container = null;
            // Returns the last component with the container name, or null if there is none or it
            // is not a GraphicComponentGroup.
            foreach (GraphicComponent gc in Station.ActiveStation.GraphicComponents)
            {
                if (gc.Name == ContainerName)
                {
                    container = gc as GraphicComponentGroup;
                }
            }
            return container;
        }
        
        public void PushCloneBodyIntoContainer()
        {
            // Expects the container to exist, which RefreshCutAreas ensures by calling
            // CreateContainer first.
            GraphicComponentGroup container = GetContainer();
            foreach (var link in Links)
            {
                if (link != null)
                {
                    Part part = new Part();
                    Body body = link.CloneBody;
                    part.Bodies.Add(body);
                    part.Name = body.Name + "Part";
                    // Parts are matched by name. Links that share one clone body produce the same
                    // part name, so that body is added only once.
                    if (!Contain(container.GraphicComponents, part))
                    { 
                        container.GraphicComponents.Add(part);
                    }
                }
            }
        }
        bool Contain(GraphicComponentCollection gcc, ProjectObject obj)
        {
            bool same = false;
            // Compares by Name only, not identity, and scans the whole collection.
            foreach (ProjectObject item in gcc)
            {
                if (item.Name == obj.Name)
                {
                    same = true;
                }
            }
            return same;
        }
        public void RefreshBoundry()
        {
            // A group with no cut-area faces keeps its boundary unchanged.
            if (ResGroup.Area.Faces.Count == 0)
            {
                return;
            }
            CorrectBoundry bou = new CorrectBoundry(CloneGroup, Offset);
            bou.Correct();
        }
        public void RefreshFrame()
        {
            Matrix4 matrix = Offset.GlobalOffset;
            Matrix4 cloneglobal = CloneGroup.FrameInGlobal;
            // The offset is composed onto the current frame, so each call moves the frame by the
            // offset once more.
            CloneGroup.FrameInGlobal = matrix.Multiply(cloneglobal);
        }
        public void RefreshCutAreas()
        {
            // Links are rebuilt on every call, and RefreshStrategy and PushCloneBodyIntoContainer
            // read them afterwards.
            Links = this.FillLinks();
            CreateContainer();
            PushCloneBodyIntoContainer();
            List<Face> list = new List<Face>();
            for (int i = 0; i < Links.Count; i++)
            {
                CorrectCutAreaLink cutAreaLink = Links[i];
                if (cutAreaLink != null)
                {
                    list.Add(cutAreaLink.CloneFace);
                }
                else
                {
                    // When a face is not on the moved model, the clone keeps the face it already
                    // has at the same index.
                    list.Add(CloneGroup.Area.Faces[i]);
                }
            }
            CloneGroup.Area.BuildArea(list);
        }

        public void RefreshStrategy()
        {
            CorrectStrategy cs = new CorrectStrategy(CloneGroup, ResGroup, Offset, Links);
            cs.CorrectStratefy();
        }

        private void RefreshOprs()
        {
            // Each child is cast to CAMOperation, pointed at the clone as its geometry parent, and
            // regenerated against it.
            foreach (CAMObject camobj in CloneGroup.Children)
            {
                (camobj as CAMOperation).GeomParent = CloneGroup;
                (camobj as CAMOperation).GenerateOperation();
            }
        }
        public void Refresh()
        {
            // The order matters. Cut areas come first to fill Links and the clone area. The
            // boundary and frame follow, then the corrections that read both. The geometry is
            // regenerated before the operations so they use the corrected geometry.
            RefreshCutAreas();
            RefreshBoundry();
            RefreshFrame();
            RefreshStrategy();
            CloneGroup.GenerateGeometry();
            RefreshOprs();
        }
    }
    public class ModelOffset
    {
        public DRAVEVIO.Robotics.RobotStudio.Stations.GraphicComponent ModelUserMove { get; set; }
        //被移动的模型
        public System.Guid ID { get; set; }
        public DRAVEVIO.Robotics.Math.Matrix4 GlobalOffset { get; set; } = DRAVEVIO.Robotics.Math.Matrix4.Identity;

        public ModelOffset(DRAVEVIO.Robotics.RobotStudio.Stations.GraphicComponent model, DRAVEVIO.Robotics.Math.Matrix4 offset)
        {
            // A new Guid for each offset. Its digits go into clone body names, so different
            // offsets of the same body produce different names.
            ID = System.Guid.NewGuid();
            ModelUserMove = model;
            GlobalOffset = offset;
        }
        /// <param name="face">the original face to generate the link</param>
        public CorrectCutAreaLink BuildLink(DRAVEVIO.Robotics.RobotStudio.Stations.Face face)
        {
            DRAVEVIO.Robotics.RobotStudio.Stations.Body body = this.Contain(face);
            CorrectCutAreaLink link = null;
            if (body == null)
            {
                // Null means the face's body is not under ModelUserMove. Callers keep that null in
                // place to preserve face indices.
                return link;
            }
            link = new CorrectCutAreaLink(face, ModelUserMove, body, this);
            return link;
        }

        private DRAVEVIO.Robotics.RobotStudio.Stations.Body Contain(DRAVEVIO.Robotics.RobotStudio.Stations.Face face)
        {
            DRAVEVIO.Robotics.RobotStudio.Stations.GraphicComponent gc = ModelUserMove;
            // Expects the face to belong to a Shell whose parent is a Body. The climb starts from
            // the body's Part.
            DRAVEVIO.Robotics.RobotStudio.Stations.Body body = (face.Parent as DRAVEVIO.Robotics.RobotStudio.Stations.Shell).Parent as DRAVEVIO.Robotics.RobotStudio.Stations.Body;
            DRAVEVIO.Robotics.RobotStudio.ProjectObject pattern = body.Parent as DRAVEVIO.Robotics.RobotStudio.Stations.Part;
            // Climbs the Parent chain until it reaches ModelUserMove or runs out. For a body in
            // Part P inside group G, with ModelUserMove set to G, the climb goes P then G and
            // returns the body.
            while (pattern != gc)
            {
                if (pattern == null)
                {
                    break;
                }
                pattern = pattern.Parent;
            }
            if (pattern == gc)
            {
                return body;
            }
            else
            {
                return null;
            }
        }
    }
    /// <summary>
    /// correct uv
    /// </summary>
    public class CorrectUV : CorrectBase
    {
        public CorrectUV(List<CorrectCutAreaLink> links, GeometryGroup resgroup, GeometryGroup clonegroup, ModelOffset moffset) : base(links, resgroup, clonegroup, moffset)
        {

        }
        public override void Correct()
        {
        }

    }
}
