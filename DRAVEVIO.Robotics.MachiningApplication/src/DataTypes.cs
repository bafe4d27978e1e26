using System.Xml.Schema;
using System.Xml.Serialization;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;


namespace DRAVEVIO.Robotics.MachiningApplication
{
    //define the approach types
    public enum ApproachType
    {
        Linear, 
        Arc,
        Select_Template, 
        None
    };

    //define the departing types
    public enum DepartingType 
    {
        Linear, 
        Arc,
        Select_Template,
        Same_as_Approach,
        None
    };

    //define the template types
    public enum TempType
    {
        Approach,
        Departing
    };

    //define the safe path types
    public enum SafePathType
    {
        None,
        Auto,
        Manual
    };
}
