/*
 * Works out key points for driving a linear track along a path. GetEnvelopLine reduces the target
 * positions, expressed in the track frame, to an x-sorted polyline. It hands that polyline to
 * SplitPolylineEqually for five points evenly spaced in x, then maps both lists back out of the
 * track frame. SplitLineEqually divides a straight segment instead.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process;
using Matrix4 = DRAVEVIO.Robotics.Math.Matrix4;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.App;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class LinearTrackHelper
    {
        public static List<Vector3> GetEnvelopLine(Matrix4 wobjFrame, Matrix4 trackFrame, List<TargetInfo> targets, double planeZ, out List<Vector3> keyPoints)
        {
            List<Vector3> envelopLine = new List<Vector3>();
            List<Vector3> candidates = new List<Vector3>();
            foreach (TargetInfo target in targets)
            {
                // Translations are divided by 1000, then mapped from wobjFrame into trackFrame
                // through the identity frame.
                Vector3 point = target.Mat.Translation / 1000;
                point = point.TransformPoint(wobjFrame, Matrix4.Identity).TransformPoint(Matrix4.Identity, trackFrame);
                candidates.Add(point);
            }
            // Sorting by x and then by y puts the smallest y first among points that share an x.
            // An empty target list makes candidates[0] throw.
            candidates.Sort((v1, v2) =>
                                {
                                    int compareXResult = v1.x.CompareTo(v2.x);
                                    if (compareXResult == 0)
                                    {
                                        compareXResult = v1.y.CompareTo(v2.y);
                                    }
                                    return compareXResult;
                                });

            envelopLine.Add(candidates[0]);
            Vector3 maxPoint = candidates[0];

            for (int i = 1; i < candidates.Count; i++)
            {
                Vector3 point = candidates[i];
                // A point is kept only if its x is more than 0.01 past the last kept point: x
                // values 0, 0.005, 0.02, 0.025 and 0.04 keep 0, 0.02 and 0.04.
                if (System.Math.Abs(point.x - maxPoint.x) > 0.01)
                {
                    envelopLine.Add(point);
                    maxPoint = point;
                }
            }

            keyPoints = SplitPolylineEqually(envelopLine, 5);

            for (int i = 0; i < keyPoints.Count; i++)
            {
                keyPoints[i] = keyPoints[i].TransformPoint(trackFrame, Matrix4.Identity);
            }
            for (int i = 0; i < envelopLine.Count; i++)
            {
                envelopLine[i] = envelopLine[i].TransformPoint(trackFrame, Matrix4.Identity);
            }
            return envelopLine;
        }

        public static List<Vector3> SplitPolylineEqually(List<Vector3> envelopLine, int partNumber)
        {
            List<Vector3> keyPointPositions = new List<Vector3>();
            Vector3 startPt = envelopLine[0];
            Vector3 endPt = envelopLine[envelopLine.Count - 1];
            // partNumber counts points, both ends included. Five points from x 0 to 4 give a step
            // of 1 and interior targets at 1, 2 and 3, each interpolated linearly in x on the
            // first segment that spans it.
            double lengthPerPart = (endPt.x - startPt.x) / (partNumber - 1);
            keyPointPositions.Add(startPt);
            double targetLength = lengthPerPart;
            // A falling line uses strict comparisons instead. A zero step, from a single point or
            // all points at one x, matches nothing and returns just the two ends.
            if (lengthPerPart > 0)
            {
                for (int i = 1; i < partNumber - 1; i++)
                {
                    for (int j = 1; j < envelopLine.Count; j++)
                    {
                        Vector3 prev = envelopLine[j - 1];
                        Vector3 next = envelopLine[j];
                        // Comparisons are inclusive, so a target x that falls exactly on a vertex
                        // is matched by the first segment that touches it.
                        if (prev.x - startPt.x <= targetLength && next.x - startPt.x >= targetLength)
                        {
                            Vector3 v = next - prev;
                            keyPointPositions.Add(prev + v * ((startPt.x + targetLength - prev.x) / v.x));
                            // An interior target that no segment spans is skipped without
                            // advancing, so fewer than partNumber points can come back.
                            targetLength += lengthPerPart;
                            break;
                        }
                    }
                }
            }
            else
            {
                //has differ with above.
                for (int i = 1; i < partNumber - 1; i++)
                {
                    for (int j = 1; j < envelopLine.Count; j++)
                    {
                        Vector3 prev = envelopLine[j - 1];
                        Vector3 next = envelopLine[j];
                        if (prev.x - startPt.x > targetLength && next.x - startPt.x < targetLength)
                        {
                            Vector3 v = next - prev;
                            keyPointPositions.Add(prev + v * ((startPt.x + targetLength - prev.x) / v.x));
                            targetLength += lengthPerPart;
                            break;
                        }
                    }
                }
            }
            keyPointPositions.Add(endPt);
            return keyPointPositions;
        }

        public static List<Vector3> SplitLineEqually(Vector3 first, Vector3 end, int partNumber)
        {
            List<Vector3> keyPointPositions = new List<Vector3>();
            Vector3 v = end - first;
            double length = v.Length();
            // Here partNumber counts segments, not points: 4 gives five points at 0, 1/4, 1/2, 3/4
            // and 1 of the way.
            double lengthPerPart = length / partNumber;
            keyPointPositions.Add(first);
            for (int i = 1; i < partNumber; i++)
            {
                keyPointPositions.Add(first + v * (i * lengthPerPart / length));
            }
            keyPointPositions.Add(end);
            return keyPointPositions;
        }

    }
}
