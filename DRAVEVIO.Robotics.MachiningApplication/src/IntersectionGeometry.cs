/*
 * Holds the settings for building curves by cutting surfaces with planes: a plane layout type, an
 * interval, an angle and a repeat count. The curve generation itself is handed to
 * IntersectSurfaceByPlane through the strategy hook. Check validates these settings after the base
 * checks, CopyParam copies them from another instance, and Clone creates a new group under the
 * same parent and fills it through CopyParam.
 */
using DRAVEVIO.Robotics.RobotStudio;
using System;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.MachiningApplication
{
    [XmlRoot("IntersectionGeometry", Namespace = "", IsNullable = false)]
    public class IntersectionGeometry : GeometryGroup
    {
        public IntersectionGeometry() : base() { }

        public IntersectionGeometry(CAMGroup parent) : base(parent) { }

        public PlaneCreationType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public double PlaneInterval
        {
            get { return _planeInterval; }
            set
            {
                _planeInterval = value;
            }
        }

        public double AngleFromX
        {
            get { return _angleX; }
            set
            {
                _angleX = value;
            }
        }

        public int PlaneRepeat
        {
            get { return _planeRepeat; }
            set
            {
                _planeRepeat = value;
            }
        }

        /// <summary>
        /// Returns a new IntersectSurfaceByPlane on every call, so no strategy state is kept
        /// between calls.
        /// </summary>
        protected override GeomGenerateStrategy _getStrategy()
        {
            return new IntersectSurfaceByPlane();
        }

        /// <summary>
        /// Returns the first failing code, with base errors taking priority; 0 means valid. For
        /// example, ThroughPoints with AngleFromX equal to Math.PI returns 1015, because the
        /// accepted range is [0, π).
        /// </summary>
        public override int Check()
        {
            int err = base.Check();
            if (err != 0)
                return err;
            
            // This applies to every layout type; because _planeRepeat starts at 0, a new instance
            // fails here until PlaneRepeat is set.
            if (PlaneRepeat <= 0)
                return 1013;

            if (Type == PlaneCreationType.ThroughCenterline)
                if (AngleFromX >= System.Math.PI || AngleFromX < 0)
                    return 1015;

            // The interval is only checked for this layout, so a zero or negative interval passes
            // under ThroughPoints.
            if (Type == PlaneCreationType.AlongVectorAsNormal)
                if (PlaneInterval <= 0)
                    return 1014;

            return 0;
        }

        public override void CopyParam(CAMObject obj)
        {
            base.CopyParam(obj);
            IntersectionGeometry ig = obj as IntersectionGeometry;
            // When the source is some other CAMObject, only the base parameters are copied.
            if (ig == null)
                return;
            Type = ig.Type;
            PlaneInterval = ig.PlaneInterval;
            PlaneRepeat = ig.PlaneRepeat;
            AngleFromX = ig.AngleFromX;
        }

        public override CAMObject Clone()
        {
            IntersectionGeometry ig = new IntersectionGeometry(Parent);
            ig.CopyParam(this);
            return ig;
        }

        private PlaneCreationType _type;
        private double _planeInterval = 0;
        private int _planeRepeat = 0;
        private double _angleX;
    }
}
