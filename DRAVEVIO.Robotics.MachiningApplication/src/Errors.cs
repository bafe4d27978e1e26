namespace DRAVEVIO.Robotics.MachiningApplication
{
    public class Errors
    {
        public const int ERROR_NONE = 0;

        #region Geometry error code
        public const int ERROR_GEOMETRY_BASE = 1000;

        /// <summary>
        /// When creating a PROJECT geome and the project curve is null
        /// </summary>
        public const int ERROR_GEOMETRY_PROJECT_NO_PROJECT_CURVE = 1001;

        /// <summary>
        /// If the cutting area is null
        /// </summary>
        public const int ERROR_GEOMETRY_NO_CUT_AREA = 1002;

        /// <summary>
        /// If the param of a UVISO is invalid
        /// 
        /// e.g. 
        /// PointInSurface(500,0)      -> PointInSurface(0,0)
        /// PointInSurface(0,500)      -> PointInSurface(0,0)
        /// PointInSurface(500,500)    -> PointInSurface(0,0)
        /// PointInSurface(-500,0)     -> PointInSurface(0,0)
        /// PointInSurface(0,-500)     -> PointInSurface(0,0)
        /// PointInSurface(-500,-500)  -> PointInSurface(0,0)
        /// </summary>
        public const int ERROR_GEOMETRY_UV_INVALID_PARAMETER = 1003;

        /// <summary>
        /// If the UVISO has a cutting area but the limits are not correct
        /// </summary>
        public const int ERROR_GEOMETRY_UV_INVALID_INTERVAL = 1004;

        /// <summary>
        /// If the EDGE doesn't has edge defined yet
        /// </summary>
        public const int ERROR_GEOMETRY_EDGE_NO_EDGE_DEFINED = 1005;

        /// <summary>
        /// If the customized point has invalid point
        /// </summary>
        public const int ERROR_GEOMETRY_CUSTOMIZED_INVALID_POINT = 1006;

        /// <summary>
        /// If the GEOMETRY has no workobject assigned at all
        /// </summary>
        public const int ERROR_GEOMETRY_NO_WORKOBJECT = 1007;

        /// <summary>
        /// If the interval is not valid in PROJECT geometry
        /// </summary>
        public const int ERROR_GEOMETRY_PROJECTION_INVALID_INTERVAL = 1008;

        /// <summary>
        /// If the extend length is not valid
        /// </summary>
        public const int ERROR_GEOMETRY_PROJECTION_INVALID_LENGTH = 1009;

        /// <summary>
        /// If the project curve didn't defined yet
        /// </summary>
        public const int ERROR_GEOMETRY_PROJECTION_NO_PROJECT_CURVE = 1010;

        /// <summary>
        /// If the project vector not defined
        /// </summary>
        public const int ERROR_GEOMETRY_PROJECTION_INVALID_VECTOR = 1011;

        /// <summary>
        /// If the angle is not valid
        /// </summary>
        public const int ERROR_GEOMETRY_PROJECTION_INVALID_ANGLE = 1012;

        /// <summary>
        /// If the plane is non existent 
        /// </summary>
        public const int ERROR_GEOMETRY_INTERSECTION_NO_PLANE = 1013;

        /// <summary>
        /// If the interval is invalid
        /// </summary>
        public const int ERROR_GEOMETRY_INTERSECTION_INVALID_INTERVAL = 1014;

        /// <summary>
        /// If the angle is invalid
        /// </summary>
        public const int ERROR_GEOMETRY_INTERSECTION_INVALID_ANGLE = 1015;

        /// <summary>
        /// If there is no point
        /// </summary>
        public const int ERROR_GEOMETRY_CUSTOMIZED_NO_POINT_DEFINED = 1016;

        /// <summary>
        /// If there is no point
        /// </summary>
        public const int ERROR_GEOMETRY_POINT_NO_POINT_DEFINED = 1017;
        #endregion

        #region Operation error code
        public const int ERROR_OPERATION_BASE = 1100;

        /// <summary>
        /// If there is no geometry found for the operation
        /// </summary>
        public const int ERROR_OPERATION_NO_GEOMETRY_PARENT = 1101;

        /// <summary>
        /// If there is no tool found for the operation
        /// </summary>                              
        public const int ERROR_OPERATION_NO_TOOL_PARENT = 1102;

        /// <summary>
        /// If there is no program existing
        /// </summary>                              
        public const int ERROR_OPERATION_NO_PROGRAM_PARENT = 1103;

        /// <summary>
        /// If the geometry entity is null
        /// </summary>
        public const int ERROR_OPERATION_NO_GEOMETRY_ENTITY = 1104;

        /// <summary>
        /// If the workobject is robot holding and the tool is also robot holding
        /// </summary>
        public const int ERROR_OPERATION_TOOL_AND_WORKOBJECT_CANNOT_BOTH_ROBOTHOLD = 1105;

        /// <summary>
        /// If the workobject is fixed and the tool is also fixed
        /// </summary>
        public const int ERROR_OPERATION_TOOL_AND_WORKOBJECT_CANNOT_BOTH_FIXED = 1106;

        /// <summary>
        /// If the lead and tilt angle is not correct so the lead angle can be achived
        /// </summary>
        public const int ERROR_OPERATION_APPROACH_ANGLE_IS_INVALID = 1107;
        public const int ERROR_OPERATION_DEPARTING_ANGLE_IS_INVALID = 1108;
        public const int ERROR_OPERATION_NOT_EXPECTED_RANGE = 1109;
        public const int ERROR_OPERATION_INVALID_TORLERANCE = 1110;
        public const int ERROR_OPERATION_INVALID_INTERPOLATE_ANGLE = 1111;
        public const int ERROR_OPERATION_INVALID_INTERPOLATE_DISTANCE = 1112;
        public const int ERROR_OPERATION_INVALID_TILT_ANGLE = 1113;
        public const int ERROR_OPERATION_INVALID_LEAD_ANGLE = 1114;
        public const int ERROR_OPERATION_INVALID_CYCLE_TARGET = 1115;
        public const int ERROR_OPERATION_INVALID_APPROACH_LENGTH = 1116;
        public const int ERROR_OPERATION_INVALID_APPROACH_X_ANGLE = 1117;
        public const int ERROR_OPERATION_INVALID_APPROACH_Y_ANGLE = 1118;
        public const int ERROR_OPERATION_INVALID_DEPART_LENGTH = 1119;
        public const int ERROR_OPERATION_INVALID_DEPART_X_ANGLE = 1120;
        public const int ERROR_OPERATION_INVALID_DEPART_Y_ANGLE = 1121;

        /// <summary>
        /// If the distance is not valid
        /// </summary>
        public const int ERROR_OPERATION_INVALID_BUFFER_DISTANCE = 1122;
        public const int ERROR_OPERATION_NONPROCESS_LENGTH_SMALLER_THAN_BUFFER = 1123;
        public const int ERROR_OPERATION_INVALID_CONTACT_AREA_HEIGHT = 1124;
        public const int ERROR_OPERATION_INVALID_TOOL_AXIS_VECTOR = 1125;
        public const int ERROR_OPERATION_INVALID_SAFE_HEIGHT = 1126;
        public const int ERROR_OPERATION_INVALID_BUFFER_DISTANCE_2 = 1127;
        public const int ERROR_OPERATION_INVALID_APPROACH_ARC_ANGLE = 1128;
        public const int ERROR_OPERATION_INVALID_DEPART_ARC_ANGLE = 1129;
        #endregion

        #region Camera error code
        public const int ERROR_CAM_BASE = 1200;

        /// <summary>
        /// If the camera name is not unique
        /// </summary>
        public const int ERROR_CAM_OBJECT_DUPLICATED_NAME = 1201;

        /// <summary>
        /// If the camera name is invalid
        /// </summary>
        public const int ERROR_CAM_OBJECT_INVALID_NAME = 1202;

        /// <summary>
        /// If the approach length is invalid from the camera general teach dialog
        /// </summary>
        public const int ERROR_CAM_OBJECT_INVALID_APRLENGTH = 1203;

        /// <summary>
        /// If the departing length is invalid from the camera general teach dialog
        /// </summary>
        public const int ERROR_CAM_OBJECT_INVALID_DEPLENGTH = 1204;
        #endregion

        #region Tool error code
        public const int ERROR_TOOL_BASE = 1300;

        /// <summary>
        /// If the height of the shaft is smaller than 0
        /// </summary>
        public const int ERROR_TOOL_HOLDER_HEIGHT_SMALLER_THAN_ZERO = 1301;

        /// <summary>
        /// If the diameter of the shaft is smaller than 0
        /// </summary>
        public const int ERROR_TOOL_HOLDER_DIAMETER_SMALLER_THAN_ZERO = 1302;

        /// <summary>
        /// If the height of the tool tip is smaller than 0
        /// </summary>
        public const int ERROR_TOOL_TIP_HEIGHT_SMALLER_THAN_ZERO = 1303;

        /// <summary>
        /// If the diameter of the tool tip is smaller than 0
        /// </summary>
        public const int ERROR_TOOL_TIP_DIAMETER_SMALLER_THAN_ZERO = 1304;

        /// <summary>
        /// If the height of the contact area is smaller than 0
        /// </summary>
        public const int ERROR_TOOL_CONTACT_HEIGHT_SMALLER_THAN_ZERO = 1305;

        /// <summary>
        /// If the tool tip diameter is bigger than the holder's diameter
        /// </summary>
        public const int ERROR_TOOL_TIP_DIAMETER_BIGGER_THAN_HOLDER_DIAMETER = 1306;

        /// <summary>
        /// If the contact area height is bigger than the tip height
        /// </summary>
        public const int ERROR_TOOL_CONTACT_HEIGHT_BIGGER_THAN_TIP_LENGTH = 1307;

        /// <summary>
        /// If the bottom diameter of the contact area is bigger than the tool tip at the bottom
        /// </summary>
        public const int ERROR_TOOL_CONTACT_DIAMETER_BIGGER_THAN_BOTTOM_DIAMETER = 1308;

        /// <summary>
        /// If the diameter of the contact area is smaller than 0
        /// </summary>
        public const int ERROR_TOOL_CONTACT_DIAMETER_LESS_THAN_ZERO = 1309;

        public const int ERROR_TOOL_MAX_CONTACT_DIAMETER_BIGGER_THAN_BOTTOM_DIAMETER = 1310;
        public const int ERROR_TOOL_MAX_CONTACT_DIAMETER_LESS_THAN_ZERO = 1311;
        public const int ERROR_TOOL_MAX_CONTACT_DIAMETER_SMALLER_THAN_MIN_CONTACT_DIAMETER = 1312;
        public const int ERROR_TOOL_MAX_CONTACT_HEIGHT_BIGGER_THAN_TIP_LENGTH = 1313;
        public const int ERROR_TOOL_MAX_CONTACT_HEIGHT_LESS_THAN_ZERO = 1314;
        public const int ERROR_TOOL_MAX_CONTACT_HEIGHT_SMALLER_THAN_MIN_CONTACT_HEIGHT = 1315;
        public const int ERROR_TOOL_CANNOT_BE_FACE_MACHINING = 1316;
        public const int ERROR_TOOL_TIP_DIAMETER_TOO_SMALL = 1317;
        public const int ERROR_TOOL_TIP_DIAMETER_LESS_THAN_HOLDER_DIAMETER = 1318;
        public const int ERROR_TOOL_CONTACT_HEIGHT_BIGGER_THAN_TIP_RADIUS = 1319;
        #endregion
    }
}
