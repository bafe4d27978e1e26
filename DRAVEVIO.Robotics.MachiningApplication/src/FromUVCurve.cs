/*
 * Builds machining feature curves by slicing the cut-area faces of a UV-curve geometry group at
 * evenly spaced parameter values. For each value, every face yields an iso-parameter curve, placed
 * in its face's frame and merged into one feature curve; an exception while slicing is logged and
 * yields null.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.MachiningApplication
{
  internal class FromUVCurve : GeomGenerateStrategy
  {
    public FromUVCurve() { }

    public static void RecommendUVParameter(UVCurveGeometry geom) {
      // Selects V-direction slicing and leaves the group's other settings unchanged.
      geom.IsUCurve = false;
    }

    public override FeatureCurve[] GenerateGeometries(GeometryGroup geomGrp)
    {
      UVCurveGeometry par = geomGrp as UVCurveGeometry;
      if (par == null)
        return null;
      List<FeatureCurve> featureCurveList = new List<FeatureCurve>();

      List<Face> faces = par.GetCutAreaConsiderBoundary();
      if (faces.Count==0)
        return null;

      if (faces == null || faces.Count == 0)
        return null;
      
      try
      {
		int repeatNbr = par.Repeat;
        if (repeatNbr>0)
        {
          double spacing = 0;
          double currValue = par.Start;
          // The range is split into Repeat + 1 gaps and the endpoints are skipped: Start 0, End 1,
          // Repeat 3 gives spacing 0.25 and values 0.25, 0.5, 0.75.
          spacing = (par.End - par.Start) / (repeatNbr + 1);
          currValue = par.Start + spacing;
          for (int i = 0; i < repeatNbr; i++)
          {
            FeatureCurve curve = new FeatureCurve();
            foreach (Face face in faces) {
              Body body = null;
              if (par.IsUCurve)
                body = Body.CreateParametricCurveU(face, currValue + i * spacing);
              else
                body = Body.CreateParametricCurveV(face, currValue + i * spacing);
              // Faces that give no curve at this value are skipped, so a feature curve may hold
              // wires from only some faces.
              if (body == null)
                continue;
              // The new body takes the face body's global placement so its wires line up with the
              // face.
              body.Transform.GlobalMatrix = face.Body.Transform.GlobalMatrix;
              foreach (Wire wire in body.Wires) {
                curve.WireFaces.Add(new WireFace(wire, face));
              }
            }
            curve.MergeWires(true, 0d);
            featureCurveList.Add(curve);
          }
        }
      }
      catch
      {
        Logger.AddMessage("Machining PowerPac: Failed to generate UV curves!");
        return null;
      }
      return featureCurveList.ToArray();
    }
  }
}
