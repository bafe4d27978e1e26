/*
 * Describes a curve group taken along a surface's U or V direction between the parameters Start
 * and End, with a Repeat count, and checks those values against the faces of its cut area. Clone
 * creates an instance with the same parent and copies the settings through CopyParam, and the
 * FromUVCurve strategy generates the geometry.
 */
using System.Xml.Serialization;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.MachiningApplication
{
	[XmlRoot("UVCurveGeometry", Namespace="", IsNullable = false)]
	public class UVCurveGeometry : GeometryGroup
	{
	    /// <summary>
	    /// The defaults are the V direction (IsUCurve false), the range 0 to 1 and Repeat 10.
	    /// </summary>
	    private bool _isUCurve = false;
        private double _start = 0;
        private double _end = 1;
        private int _repeat = 10;

	    public bool IsUCurve
        {
            get { return _isUCurve; }
            set { _isUCurve = value; }
        }

        public double Start
		{
			get
			{
				return _start;
			}
			set
			{
				_start = value;
			}
		}

		public double End
		{
			get
			{
				return _end;
			}
			set
			{
				_end = value;
			}
		}

		public int Repeat
		{
			get
			{
				return _repeat;
			}
			set
			{
				_repeat = value;
			}
		}

		public UVCurveGeometry()
		{
		}

		public UVCurveGeometry(CAMGroup parent)
			: base(parent)
		{
		}

		public override void CopyParam(CAMObject obj)
		{
			base.CopyParam(obj);
            UVCurveGeometry geom = obj as UVCurveGeometry;
			// When obj is not a UVCurveGeometry, only the base parameters are copied.
			if (geom == null)
			{
				return;
			}
			IsUCurve = geom.IsUCurve;
			Repeat = geom.Repeat;
			Start = geom.Start;
			End = geom.End;
		}

		public override CAMObject Clone()
		{
			UVCurveGeometry uVCurveGeometry = new UVCurveGeometry(Parent);
			uVCurveGeometry.CopyParam(this);
			return uVCurveGeometry;
		}

		protected override GeomGenerateStrategy _getStrategy()
		{
			return new FromUVCurve();
		}
		
		public override int Check()
		{
			int num = 0;
			num = base.Check();
			// An error from the base check is returned as it is, so range errors are reported only
			// for otherwise valid geometry.
			if (num != 0)
			{
				return num;
			}
			// Start greater than End is rejected before any face is read, while Start equal to End
			// passes.
			if (Start > End)
			{
				return 1003;
			}
		    Face[] faces = GetCutArea().ToArray();
		    ParameterRange range = new ParameterRange();
		    foreach (Face face in faces)
		    {
		        // With IsUCurve set, Start and End are checked against the face's V range,
		        // otherwise against its U range.
		        if (IsUCurve)
		            face.GetVRange(ref range);
		        else
		            face.GetURange(ref range);
		        // Every face must contain the whole Start to End interval. For a range of 0 to 2,
		        // Start 0.5 with End 1 passes, but End 2.5 returns 1003.
		        if (Start < range.Start || End > range.End)
		        {
					return 1003;
				}
			}
			return num;
		}
	}
}
