/*
 * A geometry group holding a list of CAMPoint values, with copy and clone support. Check runs the
 * base checks and then rejects an empty list, and GenerateGeometry does nothing beyond Check.
 */
using System.Xml;
using System.Collections.Generic;
using System.Xml.Serialization;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.App;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [System.Xml.Serialization.XmlRootAttribute("PointGeometry", Namespace = "", IsNullable = false)]
    public class PointGeometry : GeometryGroup
    {
        #region Parameters
        public List<CAMPoint> PointList
        {
            get { return _vPointList; }
            set { _vPointList = value; }
        }
        #endregion

        private List<CAMPoint> _vPointList;

        #region Construct/Clone functions
        public PointGeometry()
            : base()
        {
            PointList = new List<CAMPoint>();
        }
        public PointGeometry(CAMGroup parent)
            : base(parent)
        {
            PointList = new List<CAMPoint>();
        }
        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);

            PointGeometry tmp = obj as PointGeometry;
            // A source of another type copies only the base parameters and leaves this point list
            // as it was.
            if (tmp == null)
                return;

            // The list is refilled in place rather than taking the source's list object, so adding
            // to or removing from either list later does not change the other.
            this.PointList.Clear();
            this.PointList.AddRange(tmp.PointList);
        }
        public override CAMObject Clone()
        {
            // The clone gets the same parent, then copies the base parameters and the points
            // through CopyParam.
            PointGeometry obj = new PointGeometry(this.Parent);
            obj.CopyParam(this);
            return obj;
        }
        #endregion

        #region Command functions: generateGeometry/check

        public override int GenerateGeometry()
        {
            int returnCode = Check();
            if (returnCode != AppException.RETURN_OK)
                return returnCode;

            return returnCode;
        }
        public override int Check()
        {
            int retCode = base.Check();
            if (retCode != AppException.RETURN_OK)
                return retCode;
            // Returns 1017 when there are no points. Any non-OK code from the base check is
            // returned before this test.
            if (!(this.PointList.Count > 0))
                return 1017;
            return AppException.RETURN_OK;
        }
        #endregion
    }
}
