/*
 * Checks the tool-window manager's callbacks and bookkeeping, and the clamping rules of the two
 * slider controls, on a fresh station with an empty window list. The Editor control counts show
 * and hide calls and removes its own window when hidden. That lets the first test see when the
 * manager calls the control and what is left in UIEnvironment.Windows. The slider tests set values
 * and limits in fixed sequences and trace the results.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using ExampleHost;
using Xunit;

namespace DRAVEVIO.Robotics.Tests
{
    /// <summary>
    /// The UIControls part: tool windows and the sliders' rules.
    /// </summary>
    public class UIControlsTests
    {
        public UIControlsTests()
        {
            ExampleStation.Open();
            UIEnvironment.Windows.Clear();
        }

        /// <summary>
        /// Removes its window when hidden, as the part's editors do.
        /// </summary>
        private class Editor : UserControl, IToolWindowCtrl
        {
            /// <summary>
            /// Counters incremented only by the interface callbacks below.
            /// </summary>
            public int Shown;
            public int Hidden;

            void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
            {
                Shown++;
            }

            void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
            {
                Hidden++;
                // This removal is why SearchToolWindow returns null for the id afterwards.
                UIEnvironment.Windows.Remove(tw);
            }
        }

        [Fact]
        public void ToolWindowsTellTheirControlAndAreFoundById()
        {
            Editor editor = new Editor();
            ToolWindow tw = ToolWindowManager.Add("Editor", "Editor", editor, DockStyle.Left, null);
            Assert.Equal(1, editor.Shown);
            Assert.Same(tw, ToolWindowManager.SearchToolWindow("Editor"));
            Assert.Null(ToolWindowManager.SearchToolWindow("Unknown"));

            ToolWindowManager.Hide(tw);
            Assert.Equal(1, editor.Hidden);
            Assert.DoesNotContain(tw, UIEnvironment.Windows);
            Assert.Null(ToolWindowManager.SearchToolWindow("Editor"));

            // A second window under a live id replaces the first; Close tells the control once.
            Editor first = new Editor();
            Editor second = new Editor();
            // Adding the second window under the same id hides the first, so first.Hidden becomes
            // 1 and one window remains.
            ToolWindowManager.Add("Editor", "Editor", first, DockStyle.Left, null);
            ToolWindow secondWindow = ToolWindowManager.Add("Editor", "Editor", second, DockStyle.Left, null);
            Assert.Equal(1, first.Hidden);
            Assert.Single(UIEnvironment.Windows);
            secondWindow.Close();
            Assert.Equal(1, second.Hidden);
            Assert.Empty(UIEnvironment.Windows);
        }

        [Fact]
        public void SliderKeepsValueInsideItsLimitsAndReportsEachChange()
        {
            SliderEx slider = new SliderEx();
            int changes = 0;
            slider.ValueChanged += (sender, e) => changes++;
            slider.InnerMinLimit = -180;
            slider.InnerMaxLimit = 180;
            slider.OuterMinLimit = -180;
            slider.OuterMaxLimit = 180;

            // 200 is clamped to 180, which is one change. Setting 180 again raises no event. −30
            // is the second change. Raising InnerMinLimit to 0 pulls −30 up to 0, the third
            // change.
            slider.Value = 200;
            Assert.Equal(180, slider.Value);
            slider.Value = 180;
            Assert.Equal(1, changes);
            slider.Value = -30;
            Assert.Equal(2, changes);
            slider.InnerMinLimit = 0;
            Assert.Equal(0, slider.Value);
            Assert.Equal(3, changes);
        }

        [Fact]
        public void RangeSliderKeepsTheGapWhateverTheOrder()
        {
            // The order of the work-envelope editor's designer, then of its robot change.
            RangeSlider slider = new RangeSlider();
            slider.MaxLimit = 180;
            slider.MaxValue = 60;
            slider.MinGap = 40;
            slider.MinLimit = -180;
            slider.MinValue = -60;
            Assert.Equal(new[] { -60.0, 60.0 }, new[] { slider.MinValue, slider.MaxValue });
            slider.MinLimit = 100;
            slider.MinValue = 100;
            slider.MaxLimit = 200;
            slider.MaxValue = 200;
            Assert.Equal(new[] { 100.0, 200.0 }, new[] { slider.MinValue, slider.MaxValue });

            // With a gap of 40, MinValue 190 stops at 200 − 40 = 160. MaxValue 110 pushes the
            // minimum down to the limit of 100, and the maximum stops at 100 + 40 = 140.
            slider.MinValue = 190;
            Assert.Equal(new[] { 160.0, 200.0 }, new[] { slider.MinValue, slider.MaxValue });
            slider.MaxValue = 110;
            Assert.Equal(new[] { 100.0, 140.0 }, new[] { slider.MinValue, slider.MaxValue });
        }
    }
}
