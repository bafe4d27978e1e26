/*
 * Tests the CAM trees built on the example station's box: geometry groups, tools and programs,
 * with operations that belong to all three at once. The constructor opens the station, clears the
 * UI lists and resets CAMSetup's static state so that MachiningAddin.Initialize builds a fresh
 * setup, then finds the box's top face. OnTop and TopEdges prepare geometry on that face, and
 * Wires, Start and End read the generated curves back in world coordinates. The tests cover
 * copying, deleting with undo, which tree accepts which kind, the feature curves of each geometry
 * kind, error codes, and the cutter models and their template library.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using ExampleHost;
using Xunit;

namespace DRAVEVIO.Robotics.Tests
{
    /// <summary>
    /// The CAM model on the example station's box after the start: the trees, feature curves made
    /// from the box's top face, the cutters and their templates.
    /// </summary>
    public class CamTreeTests
    {
        /// <summary>
        /// Fresh for each test, since xUnit builds a new instance per test and the constructor
        /// reopens the station.
        /// </summary>
        private readonly Station _station;
        private readonly CAMSetup _setup;
        private readonly Face _top;

        public CamTreeTests()
        {
            _station = ExampleStation.Open();
            UIEnvironment.RibbonTabs.Clear();
            UIEnvironment.Windows.Clear();
            // Both static fields are cleared before Initialize so that no setup or directory left
            // by an earlier test is reused.
            CAMSetup.AppDir = null;
            CAMSetup.Instance = null;
            MachiningAddin.Initialize();
            _setup = CAMSetup.Instance;
            Part box = (Part)_station.GraphicComponents["Box"];
            // Ordering by the z of each face's centre and taking the last picks the face that sits
            // highest, the top face at z 0.5 m.
            _top = box.Bodies[0].Faces.OrderBy(face =>
            {
                Vector3 center = Vector3.ZeroVector;
                face.GetCenterPoint(ref center);
                return center.z;
            }).Last();
        }

        /// <summary>
        /// A geometry group working on the box's top face (0.3 m by 0.2 m at z 0.5 m, from x 0.9 m
        /// and y -0.3 m).
        /// </summary>
        private T OnTop<T>(T geometry) where T : GeometryGroup
        {
            // Both the area and the cut area must be set: GeometryWithNothingSelectedFailsCheck
            // shows that generation without a cut area returns ERROR_GEOMETRY_NO_CUT_AREA.
            geometry.Area.BuildArea(new List<Face> { _top });
            geometry.Boundary.CutArea.BuildArea(new List<Face> { _top });
            return geometry;
        }

        /// <summary>
        /// Builds an edge geometry on the top face, chains all of that face's edges, and fails the
        /// test unless generation returns 0.
        /// </summary>
        private EdgeGeometry TopEdges(CAMWorkobject wobj)
        {
            EdgeGeometry geometry = OnTop(new EdgeGeometry(wobj));
            geometry.SelectedEdges.BuildChain(_top.GetEdges().ToList());
            Assert.Equal(0, geometry.GenerateGeometry());
            return geometry;
        }

        /// <summary>
        /// The one wire of each feature curve of a generated geometry.
        /// </summary>
        private static Wire[] Wires(GeometryGroup geometry)
        {
            // Single throws if a curve has no wire or several, so this also asserts one wire per
            // curve.
            return geometry.Entity.GeomCurves.Select(curve => curve.WireFaces.GetWires().Single()).ToArray();
        }

        /// <summary>
        /// Vertex positions are local to the wire's body, so they are mapped through the body's
        /// global matrix to get world coordinates.
        /// </summary>
        private static Vector3 Start(Wire wire)
        {
            return wire.Body.Transform.GlobalMatrix.MultiplyPoint(wire.StartVertex.Position);
        }

        private static Vector3 End(Wire wire)
        {
            return wire.Body.Transform.GlobalMatrix.MultiplyPoint(wire.EndVertex.Position);
        }

        /// <summary>
        /// One operation is linked to a geometry, a tool and a program at once; this test checks
        /// that all three parents list the same children in the same order.
        /// </summary>
        [Fact]
        public void TreeCopiesAnOperationAndUndoesTheDeleteOfItsGeometry()
        {
            CAMWorkobject wobj = new CAMWorkobject(_setup.GeomRoot);
            EdgeGeometry geometry = TopEdges(wobj);
            TCutter tool = new TCutter(_setup.ToolRoot);
            CAMProgramGroup program = new CAMProgramGroup(_setup.ProgramRoot);
            program.AcceptAdd();
            CAMOperation operation = new CAMOperation(geometry, tool, program);
            operation.AcceptAdd();
            // Order matters: each parent's Children must match this list exactly, with the copy
            // added last.
            List<CAMObject> operations = new List<CAMObject> { operation, new FCOperation(geometry, tool, program),
                new FixedContactPointOperation(geometry, tool, program), new FlexibleContactPointOperation(geometry, tool, program),
                new SoftOperation(geometry, tool, program) };

            operation.ApproachArcAngle = 0.5;
            operation.UserFields.Add(new UserField { key = "Coolant", value = "On" });
            // The copy is expected to be named with the suffix _Copy1, to keep ApproachArcAngle,
            // and to get a new OperationID.
            CAMOperation copy = (CAMOperation)CAMObject.copyObject(operation, program);
            // Changing the copy's user field must leave the original's value "On", so the copy
            // needs its own UserField objects.
            copy.UserFields[0].value = "Off";

            // A new CAM work object is expected to wrap the task's active work object.
            Assert.Same(_station.ActiveTask.ActiveWorkObject, wobj.WorkObj);
            Assert.Equal(operation.Name + "_Copy1", copy.Name);
            Assert.Equal(0.5, copy.ApproachArcAngle);
            Assert.Equal("On", operation.UserFields[0].value);
            Assert.NotEqual(operation.OperationID, copy.OperationID);
            operations.Add(copy);
            foreach (CAMGroup parent in new CAMGroup[] { geometry, tool, program })
            {
                Assert.Equal(operations, parent.Children);
            }

            // The undo info is taken before Delete, because it has to capture the group and its
            // operations while they are still linked.
            CAMGroupUndoInfo undo = new CAMGroupUndoInfo(geometry);
            geometry.Delete();
            // Deleting the geometry is expected to remove every operation from the tool and the
            // program as well, not only the geometry from the work object.
            Assert.Empty(wobj.Children.Concat(tool.Children).Concat(program.Children));
            undo.Undo();

            // After Undo the same geometry object is back, and every parent has its operations
            // again in their earlier order.
            Assert.Same(geometry, wobj.Children.Single());
            foreach (CAMGroup parent in new CAMGroup[] { geometry, tool, program })
            {
                Assert.Equal(operations, parent.Children);
            }
        }

        /// <summary>
        /// Copying a geometry group into the same work object must leave the original's wire body
        /// and operation where they were, while the copy gets an operation of its own.
        /// </summary>
        [Fact]
        public void CopiedGeometryGroupHasItsOwnWiresAndOperations()
        {
            CAMWorkobject wobj = new CAMWorkobject(_setup.GeomRoot);
            EdgeGeometry geometry = TopEdges(wobj);
            TCutter tool = new TCutter(_setup.ToolRoot);
            CAMOperation operation = new CAMOperation(geometry, tool, new CAMProgramGroup(_setup.ProgramRoot));
            Body wires = geometry.GetGeomContainer().Bodies.Single();

            EdgeGeometry copy = (EdgeGeometry)CAMObject.copyObject(geometry, wobj);

            Assert.Equal(0, copy.GenerateGeometry());
            // The original's container still holds the same body after the copy generates, so the
            // copy does not replace or share it.
            Assert.Same(wires, geometry.GetGeomContainer().Bodies.Single());
            Assert.Same(operation, geometry.Children.Single());
            Assert.NotSame(operation, copy.Children.Single());
            // A cloned tool group starts with no children; operations are not carried over.
            Assert.Empty(((CAMGroup)tool.Clone()).Children);
        }

        /// <summary>
        /// Each tree has its own chain: geometry root, then work object, then geometry, then
        /// operation; tool root, then tool, then operation; program root, then program, then
        /// operation. Every other pairing is refused.
        /// </summary>
        [Fact]
        public void EachTreeTakesOnlyItsOwnKinds()
        {
            CAMWorkobject wobj = new CAMWorkobject(_setup.GeomRoot);
            EdgeGeometry geometry = new EdgeGeometry(wobj);
            TCutter tool = new TCutter(_setup.ToolRoot);
            CAMProgramGroup program = new CAMProgramGroup(_setup.ProgramRoot);
            CAMOperation operation = new CAMOperation(geometry, tool, program);

            Assert.True(_setup.GeomRoot.CanAccept(wobj) && wobj.CanAccept(geometry) && geometry.CanAccept(operation));
            Assert.True(_setup.ToolRoot.CanAccept(tool) && tool.CanAccept(operation));
            Assert.True(_setup.ProgramRoot.CanAccept(program) && program.CanAccept(operation));
            Assert.False(_setup.GeomRoot.CanAccept(geometry) || wobj.CanAccept(operation) || geometry.CanAccept(tool));
            Assert.False(_setup.ToolRoot.CanAccept(operation) || _setup.ProgramRoot.CanAccept(operation) || program.CanAccept(geometry));
            // AppendChild reports a refused child with false and leaves the child list unchanged.
            Assert.False(program.AppendChild(tool));
            Assert.DoesNotContain(tool, program.Children);
        }

        /// <summary>
        /// The work object is the active one at (0.9, -0.3, 0.4) m with no rotation, so a point in
        /// work object coordinates moves by that offset to reach the world.
        /// </summary>
        [Fact]
        public void FeatureCurvesOfEachKindLieOnTheTopFace()
        {
            CAMWorkobject wobj = new CAMWorkobject(_setup.GeomRoot);
            EdgeGeometry edges = TopEdges(wobj);
            Wire loop = Wires(edges).Single();
            Assert.Same(loop.Body, edges.GetGeomContainer().Bodies.Single());
            Assert.True(loop.Closed);
            Assert.Equal(4, loop.GetEdges().Length);
            // The top face measures 0.3 by 0.2 m, so the closed loop of its 4 edges is 2 × (0.3 +
            // 0.2) = 1.0 m long.
            Assert.Equal(1.0, loop.Length, 9);

            UVCurveGeometry uv = OnTop(new UVCurveGeometry(wobj) { IsUCurve = true, Start = 0, End = 0.2, Repeat = 3 });
            Assert.Equal(0, uv.GenerateGeometry());
            // Three U curves, 0.05 m apart, are expected at y -0.25, -0.2 and -0.15; each spans
            // the face's full 0.3 m in x.
            Assert.Equal(new[] { -0.25, -0.2, -0.15 }, Wires(uv).Select(wire => System.Math.Round(Start(wire).y, 9)));
            Assert.All(Wires(uv), wire => Assert.Equal(0.3, wire.Length, 9));

            Matrix4 alongX = Matrix4.Identity;
            // Turning the frame a quarter turn about Y points its Z axis along X, so the cutting
            // planes, which take that axis as their normal, stand across the x direction.
            alongX.Rotate(Vector3.YVector, System.Math.PI / 2);
            alongX.Translation = new Vector3(0.1, 0, 0);
            IntersectionGeometry cuts = OnTop(new IntersectionGeometry(wobj)
            {
                Type = PlaneCreationType.AlongVectorAsNormal, PlaneInterval = 0.1, PlaneRepeat = 2, FrameInWobj = alongX
            });
            Assert.Equal(0, cuts.GenerateGeometry());
            // The frame origin at work object x 0.1 lies at world x 0.9 + 0.1 = 1.0; the second
            // plane, 0.1 further on, lies at 1.1. Each cut crosses the face's 0.2 m width.
            Assert.Equal(new[] { 1.0, 1.1 }, Wires(cuts).Select(wire => System.Math.Round(Start(wire).x, 9)));
            Assert.All(Wires(cuts), wire => Assert.Equal(0.2, wire.Length, 9));

            ProjectionGeometry projection = OnTop(new ProjectionGeometry(wobj)
            {
                Type = CreateCurveType.LinearArray, LineLength = 1, Interval = 0.1, Repeat = 1, AngleFromX = 90,
                ProjectVector = new Vector3(0, 0, -1), FrameInWobj = new Matrix4(new Vector3(0.15, 0.1, 0.3))
            });
            Assert.Equal(0, projection.GenerateGeometry());
            Wire projected = Wires(projection).Single();
            // The frame sits at world (1.05, -0.2, 0.7). AngleFromX 90 runs the 1 m line along y,
            // and projecting it down onto the face trims it to the face's y range, -0.3 to -0.1,
            // at z 0.5.
            Assert.True(Start(projected).AlmostEquals(new Vector3(1.05, -0.3, 0.5)) && End(projected).AlmostEquals(new Vector3(1.05, -0.1, 0.5)));

            CustomizedGeometry spline = OnTop(new CustomizedGeometry(wobj));
            spline.PointSets.Add(new PointSet(new Vector3(0.05, 0.05, 0.2), new Vector3(0.25, 0.15, 0.2)));
            Assert.Equal(0, spline.GenerateGeometry());
            Wire onFace = Wires(spline).Single();
            // The spline points at work object z 0.2 (world 0.6) land on the face at z 0.5. For
            // example, (0.05, 0.05) becomes world (0.95, -0.25).
            Assert.True(Start(onFace).AlmostEquals(new Vector3(0.95, -0.25, 0.5)) && End(onFace).AlmostEquals(new Vector3(1.15, -0.15, 0.5)));

            PointGeometry points = OnTop(new PointGeometry(wobj));
            points.PointList.Add(new CAMPoint("p1", new Vector3(0.1, 0.1, 0.1), Vector3.ZeroVector));
            Assert.Equal(0, points.GenerateGeometry());
        }

        /// <summary>
        /// A second part, a 0.1 m plate at z 0.2, is added so that one chain holds edges from two
        /// parts at different heights.
        /// </summary>
        [Fact]
        public void EdgesOfTwoPartsStayWhereTheirPartsAre()
        {
            Part plate = new Part { Name = "Plate" };
            plate.Bodies.Add(Body.CreateSurfaceRectangle(Matrix4.Identity, 0.1, 0.1));
            plate.Transform.GlobalMatrix = new Matrix4(new Vector3(0.5, 0.5, 0.2));
            _station.GraphicComponents.Add(plate);
            Face face = plate.Bodies[0].Faces[0];
            EdgeGeometry geometry = OnTop(new EdgeGeometry(new CAMWorkobject(_setup.GeomRoot)));
            geometry.Area.BuildArea(new List<Face> { _top, face });
            geometry.SelectedEdges.BuildChain(new List<Edge> { _top.GetEdges()[0], face.GetEdges()[0] });

            Assert.Equal(0, geometry.GenerateGeometry());

            Wire[] wires = geometry.Entity.GeomCurves.Single().WireFaces.GetWires();
            // The single feature curve carries two wires, and each must start at its own part's
            // height, 0.2 and 0.5. Sorting makes the check independent of wire order.
            Assert.Equal(new[] { 0.2, 0.5 }, wires.Select(wire => System.Math.Round(Start(wire).z, 9)).OrderBy(z => z));
        }

        /// <summary>
        /// Each kind of missing input has its own error code. The first case also marks the group's
        /// status as Wrong.
        /// </summary>
        [Fact]
        public void GeometryWithNothingSelectedFailsCheck()
        {
            CAMWorkobject wobj = new CAMWorkobject(_setup.GeomRoot);
            EdgeGeometry edges = new EdgeGeometry(wobj);

            Assert.Equal(Errors.ERROR_GEOMETRY_NO_CUT_AREA, edges.GenerateGeometry());
            Assert.Equal(CAMStatus.Wrong, edges.Status);
            Assert.Equal(Errors.ERROR_GEOMETRY_EDGE_NO_EDGE_DEFINED, OnTop(edges).Check());
            Assert.Equal(Errors.ERROR_GEOMETRY_POINT_NO_POINT_DEFINED, OnTop(new PointGeometry(wobj)).Check());
            // The first child of the geometry root is the uncategorized group, not a work object,
            // so a geometry placed under it reports that no work object is set.
            Assert.Equal(Errors.ERROR_GEOMETRY_NO_WORKOBJECT, OnTop(new UVCurveGeometry(_setup.GeomRoot.Children[0] as CAMGroup)).Check());
        }

        /// <summary>
        /// The six tool kinds are each modelled, checked and stored as templates. The library is
        /// then saved and loaded, and each template is rebuilt into a tool that must match its
        /// source.
        /// </summary>
        [Fact]
        public void EachCutterBuildsItsModelOnTheFlangeAndRoundTripsThroughTheUserLibrary()
        {
            CAMTool[] tools =
            {
                new TCutter(_setup.ToolRoot), new BallCutter(_setup.ToolRoot), new ChamferCutter(_setup.ToolRoot),
                new FlameCutter(_setup.ToolRoot), new SwallowCutter(_setup.ToolRoot), new None(_setup.ToolRoot)
            };
            string file = ToolTemplateLibrary.UserDatabaseFile;
            // The user library file is saved before the test runs; the finally block restores it,
            // or deletes it if it did not exist before.
            string kept = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                foreach (CAMTool tool in tools)
                {
                    Assert.NotEmpty(tool.GetPartModel(true).Bodies);
                    Assert.Equal(0, tool.Check());
                    ToolTemplate template = ToolTemplate.Create(tool);
                    // GetValidName with suffix "_" and start 1 names the first template Name_1.
                    // After it is added, the same call returns Name_2, as checked below.
                    template.Name = _setup.ToolLib.GetValidName(tool.Name, "_", 1);
                    _setup.ToolLib.ToolTemplateCol.Add(template);
                }
                Assert.Equal(tools[0].Name + "_2", _setup.ToolLib.GetValidName(tools[0].Name, "_", 1));
                _setup.ToolLib.Save();
                ToolTemplateLibrary loaded = ToolTemplateLibrary.Load();
                // The robot is moved after the models are built, so the next checks show that each
                // part model follows its tool frame rather than keeping its old place.
                _station.ActiveTask.Mechanism.SetJointValues(new[] { 0.3, 0.2, -0.1, 0.4, 0.5, 0.6 }, false);

                foreach (CAMTool tool in tools)
                {
                    Assert.True(tool.PartModel.Transform.GlobalMatrix.AlmostEquals(tool.ToolData.Frame.GlobalMatrix));
                    Assert.Equal(tool.MaxContactHValue, loaded.FindTemplate(tool.Name + "_1").MCH);
                    CAMTool back = CAMTool.Create(loaded.FindTemplate(tool.Name + "_1"));
                    Assert.IsType(tool.GetType(), back);
                    Assert.Same(tool.ToolData, back.ToolData);
                    Assert.Equal(new[] { tool.HolderLength, tool.HolderDiameter, tool.Tiplength, tool.TipDiameter, tool.ContactHValue },
                        new[] { back.HolderLength, back.HolderDiameter, back.Tiplength, back.TipDiameter, back.ContactHValue });
                    Assert.True(back.PartModel.Transform.GlobalMatrix.AlmostEquals(back.ToolData.Frame.GlobalMatrix));
                }
                // A holder diameter of zero must make Check return a nonzero error code.
                tools[0].HolderDiameter = 0;
                Assert.Equal(1302, tools[0].Check());
            }
            finally
            {
                if (kept == null)
                    File.Delete(file);
                else
                    File.WriteAllText(file, kept);
            }
        }
    }
}
