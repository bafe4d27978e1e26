using System.Windows;
using System.Runtime.CompilerServices;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{ 
}
