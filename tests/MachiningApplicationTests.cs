/*
 * Checks that starting the machining add-in, after its static setup is cleared, builds each of the
 * three trees with an uncategorized group first and loads the tool, approach and depart libraries
 * with their shipped templates.
 */
using DRAVEVIO.Robotics.MachiningApplication;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using ExampleHost;
using Xunit;

namespace DRAVEVIO.Robotics.Tests
{
    /// <summary>
    /// The MachiningApplication part: the machining setup the start sets going.
    /// </summary>
    public class MachiningApplicationTests
    {
        /// <summary>
        /// The statics are cleared so that Initialize builds a new CAMSetup.Instance for this test.
        /// </summary>
        public MachiningApplicationTests()
        {
            ExampleStation.Open();
            UIEnvironment.RibbonTabs.Clear();
            UIEnvironment.Windows.Clear();
            CAMSetup.AppDir = null;
            CAMSetup.Instance = null;
            MachiningAddin.Initialize();
        }

        [Fact]
        public void SetupComesUpWithItsRootsAndLibraries()
        {
            CAMSetup setup = CAMSetup.Instance;

            Assert.IsType<CAMUncategorized>(setup.GeomRoot.Children[0]);
            Assert.IsType<CAMUncategorized>(setup.ToolRoot.Children[0]);
            Assert.IsType<CAMUncategorized>(setup.ProgramRoot.Children[0]);
            Assert.Equal(CAMToolTypes.T_Cutter, setup.ToolLib.FindTemplate("TCutter_D10").Type);
            Assert.NotEmpty(setup.TempLib.ApproachCol.FindTemplate("Vertical_50").posList);
            Assert.NotEmpty(setup.TempLib.DepartCol.FindTemplate("Vertical_50").posList);
        }
    }
}
