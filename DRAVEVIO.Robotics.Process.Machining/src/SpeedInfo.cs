/*
 * Holds speed and zone settings and renders each one as a program variable declaration. A
 * Speedinfo is filled from a constructor with fixed external-axis defaults, from a grid row, or
 * from a system name. ToString formats with en-US culture, so decimals always use a period.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class Speedinfo
    {
        public string Name;
        public double TCP;
        public double Ori;
        public double Leax;
        public double Reax;
        public bool isSystem;

        public Speedinfo()
        {}
        public Speedinfo(string name, double tcp, double ori)
        {
            Name = name;
            TCP = tcp;
            Ori = ori;
            // These are defaults for the last two speed fields; the parameterless constructor
            // leaves all four numbers at 0 and isSystem false.
            Leax = 5000;
            Reax = 50;
            isSystem = false;
        }
        public void SetData(System.Windows.Forms.DataGridViewRow row)
        {
            // Cells are read by position 0 to 4 and parsed with the current culture, so a null
            // cell value or unparseable text throws.
            Name = row.Cells[0].Value.ToString();
            TCP = double.Parse(row.Cells[1].Value.ToString());
            Ori = double.Parse(row.Cells[2].Value.ToString());
            Leax = double.Parse(row.Cells[3].Value.ToString());
            Reax = double.Parse(row.Cells[4].Value.ToString());
        }
        public static Speedinfo CreateSystemSpeedInfo(string name)
        {
            Speedinfo info = new Speedinfo();
            info.Name = name;
            // For example, "v100" gives a TCP of 100, while Ori, Leax and Reax stay 0. An empty or
            // one-character name throws.
            info.TCP = double.Parse(name.Substring(1));
            info.isSystem = true;
            return info;
        }
        public override string ToString()
        {
            string temp = String.Format(new CultureInfo("en-US"),
     "VAR speeddata {0} := [{1},{2},{3},{4}];",Name,  TCP, Ori, Leax, Reax);
            return temp;
        }
    }
    [Serializable]
    public class Zoneinfo
    {
        public string Name;
        public double PathTcpPath;
        public double PathOrientation;
        public double PathExiAxis;
        public double Orientation;
        public double LinearAxis;
        public double RotatingAxis;

        public override string ToString()
        {
            // Emits a leading FALSE followed by the six numeric fields in declaration order, each
            // formatted with en-US culture.
            string temp = "VAR zonedata " + Name +" := " ;
            temp+= "[ FALSE, " ;
            temp+= PathTcpPath.ToString( new CultureInfo("en-US") )+ ", ";
            temp+= PathOrientation.ToString( new CultureInfo("en-US") )+ ", ";
            temp+= PathExiAxis.ToString(new CultureInfo("en-US"))+ ", ";
            temp+= Orientation.ToString(new CultureInfo("en-US"))+ ", ";
            temp+= LinearAxis.ToString(new CultureInfo("en-US"))+ ", ";
            temp+= RotatingAxis.ToString(new CultureInfo("en-US")) +" ];";
            return temp;
        }
    }
}
