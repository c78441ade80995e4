/*
 * Runs each job of the I/O panel through PanelDriver against the controller's 16 signals, three of
 * which are saved as most common. In edit mode the list shows every signal, sorted, with ticks;
 * buttons 0 to 2 are All, None and Result. Result switches to a preview of the saved order, where
 * button 2 reads Edit and buttons 0 and 1 become arrows that move the selected row up and down.
 * Button 3 is Apply and button 4 closes. Each test opens a fresh driver, so no state written by
 * one test reaches another.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Tps.Controls;
using DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime;
using Xunit;

using TabControl = DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TpsControlPanelIO.Tests
{
    /// <summary>
    /// The jobs of the IO panel, run from the example host on the shipped virtual controller's signals.
    /// </summary>
    public class PanelTests
    {
        /// <summary>
        /// Each row joins the name and the type subitems, and names sort alphabetically, so
        /// aiPressure is row 0 and aiTemperature is row 1.
        /// </summary>
        private static readonly string[] _sortedSignals =
        {
            "aiPressure AI", "aiTemperature AI", "aoConveyorSpeed AO", "aoWeldCurrent AO", "diAirPressureOk DI",
            "diCycleStart DI", "diDoorClosed DI", "diPartPresent DI", "doConveyorRun DO", "doGripperClose DO",
            "doGripperOpen DO", "doLampGreen DO", "giPartType GI", "giProgramNumber GI", "goErrorCode GO", "goRobotState GO",
        };
        /// <summary>
        /// The saved order is not alphabetical, which lets the tests tell the preview order apart
        /// from the edit order.
        /// </summary>
        private static readonly string[] _savedOrder = { "doGripperClose", "diPartPresent", "aoConveyorSpeed" };

        [Fact]
        public void Open_ShowsProgressOverDisabledTab_ThenAllSignalsSortedWithMostCommonTicked()
        {
            using (PanelDriver panel = new PanelDriver())
            {
                string whileLoading = null;
                TabControl tab = PanelDriver.Find<TabControl>(panel.Host).Single();
                // The first paint falls inside the load, and the ?? keeps only that first capture.
                panel.Host.Panel.MainPanel.Paint += delegate
                {
                    TpsCtrlProgressWnd progress = PanelDriver.Find<TpsCtrlProgressWnd>(panel.Host).Single();
                    whileLoading = whileLoading ?? string.Join("|", progress.Text, progress.ActionText, progress.WaitText,
                        tab.TabPages[0].Text, tab.Enabled, TafReflector.CloseButtonActive);
                };
                panel.WaitLoaded();

                Assert.Equal("I/O|Loading the I/O configuration.|Please wait...|Loading...|False|False", whileLoading);
                Assert.Equal("Most Common I/O", tab.TabPages[0].Text);
                Assert.True(tab.Enabled && TafReflector.CloseButtonActive);
                Assert.Equal(_sortedSignals, panel.List.Items.Select(i => string.Join(" ", i.SubItems)));
                // Edit mode ticks follow the sorted list, so the saved names are compared in
                // sorted order.
                Assert.Equal(_savedOrder.OrderBy(n => n), panel.Ticked);
            }
        }

        [Fact]
        public void AllAndNone_TickAndUntickEverySignalAndEnableApply()
        {
            using (PanelDriver panel = new PanelDriver())
            {
                panel.WaitLoaded();
                Assert.False(panel.Apply.Enabled);
                // All ticks all 16 signals, and any change enables Apply.
                panel.Press(0);
                Assert.Equal(16, panel.Ticked.Count);
                Assert.True(panel.Apply.Enabled);
                panel.Press(1);
                Assert.Empty(panel.Ticked);
            }
        }

        [Fact]
        public void ActivatingARow_TogglesItsTickAndEnablesApply()
        {
            using (PanelDriver panel = new PanelDriver())
            {
                panel.WaitLoaded();
                panel.ClickRow(0);
                Assert.Contains("aiPressure", panel.Ticked);
                Assert.True(panel.Apply.Enabled);
                panel.ClickRow(0);
                Assert.DoesNotContain("aiPressure", panel.Ticked);
            }
        }

        [Fact]
        public void Result_ShowsTheSavedOrderWithArrows_Edit_BringsBackTheFullList()
        {
            using (PanelDriver panel = new PanelDriver())
            {
                panel.WaitLoaded();
                // Result shows the saved order; with no row selected, buttons 0 and 1 are disabled
                // arrows that show an image and no text.
                panel.Press(2);
                Assert.Equal(_savedOrder, panel.Names);
                Assert.Equal("Edit", panel.Button(2).Text);
                for (int i = 0; i < 2; i++)
                {
                    Assert.True(panel.Button(i).Text == "" && panel.Button(i).Image != null && !panel.Button(i).Enabled);
                }

                panel.Press(2);
                Assert.Equal(16, panel.Names.Count);
                Assert.Equal(_savedOrder.OrderBy(n => n), panel.Ticked);
                Assert.Equal(new[] { "All", "None", "Result" }, Enumerable.Range(0, 3).Select(i => panel.Button(i).Text));
            }
        }

        [Fact]
        public void Result_AfterAnApplyInEditMode_ShowsTheTickedSet()
        {
            using (PanelDriver panel = new PanelDriver())
            {
                panel.WaitLoaded();
                panel.ClickRow(0);
                // Apply from edit mode stores the ticked set, and the preview then lists it in the
                // edit list's sorted order.
                panel.Press(3);
                panel.Press(2);
                Assert.Equal(new[] { "aiPressure", "aoConveyorSpeed", "diPartPresent", "doGripperClose" }, panel.Names);

                // After an Apply in preview, a signal ticked and then unticked again leaves the list.
                panel.ClickRow(0);
                // Down moves aiPressure below aoConveyorSpeed, and this Apply stores that order.
                panel.Press(1);
                panel.Press(3);
                panel.Press(2);
                // Ticks aiTemperature, which the preview then appends after the stored names.
                panel.ClickRow(1);
                panel.Press(2);
                Assert.Equal("aiTemperature", panel.Names.Last());
                panel.Press(2);
                // Unticks aiTemperature, so the preview returns to the stored order from the Apply
                // above.
                panel.ClickRow(1);
                panel.Press(2);
                Assert.Equal(new[] { "aoConveyorSpeed", "aiPressure", "diPartPresent", "doGripperClose" }, panel.Names);
            }
        }

        [Fact]
        public void UpAndDown_MoveTheSelectedRow_NotPastTheEnds()
        {
            using (PanelDriver panel = new PanelDriver())
            {
                panel.WaitLoaded();
                panel.Press(2);
                panel.ClickRow(1);
                // Up moves diPartPresent from row 1 to the top and counts as a change.
                panel.Press(0);
                Assert.Equal(new[] { "diPartPresent", "doGripperClose", "aoConveyorSpeed" }, panel.Names);
                Assert.True(panel.Apply.Enabled);
                // On the top row, Up is still enabled, but the order stays the same.
                panel.Press(0);
                Assert.Equal("diPartPresent", panel.Names[0]);

                panel.ClickRow(2);
                // Down on the last row, aoConveyorSpeed, changes nothing.
                panel.Press(1);
                Assert.Equal(new[] { "diPartPresent", "doGripperClose", "aoConveyorSpeed" }, panel.Names);
                panel.ClickRow(0);
                panel.Press(1);
                Assert.Equal(new[] { "doGripperClose", "diPartPresent", "aoConveyorSpeed" }, panel.Names);
            }
        }

        [Fact]
        public void ApplyInPreview_WritesThePreviewedOrder_AndTellsTheHost()
        {
            using (PanelDriver panel = new PanelDriver())
            {
                List<string> messages = new List<string>();
                // The event is static, so the handler is removed in finally; otherwise later tests
                // would keep adding to this list.
                System.Action<TafReflectionMessage> listen = m => messages.Add(m.ToString());
                TafReflector.MessageReceived += listen;
                try
                {
                    panel.WaitLoaded();
                    panel.Press(2);
                    panel.ClickRow(2);
                    // Moves aoConveyorSpeed above diPartPresent, and Apply then writes exactly
                    // this order and disables itself.
                    panel.Press(0);
                    panel.Press(3);
                }
                finally
                {
                    TafReflector.MessageReceived -= listen;
                }
                Assert.Equal(new[] { "doGripperClose", "aoConveyorSpeed", "diPartPresent" }, panel.MostCommon);
                Assert.False(panel.Apply.Enabled);
                Assert.Equal(new[] { "IO_MOST_COMMON / CHANGED" }, messages);
            }
        }

        [Fact]
        public void ApplyInEdit_WritesTheTickedSet_WhichTheNextPanelShows()
        {
            using (PanelDriver panel = new PanelDriver())
            {
                panel.WaitLoaded();
                panel.ClickRow(0);
                panel.ClickRow(1);
                panel.Press(3);
                string[] ticked = { "aiPressure", "aiTemperature", "aoConveyorSpeed", "diPartPresent", "doGripperClose" };
                // The written order is not checked here, so the names are sorted before they are
                // compared.
                Assert.Equal(ticked, panel.MostCommon.OrderBy(n => n));

                // With nothing pending, Close disposes the host at once; Open then builds a new
                // host that reads the same controller file.
                panel.Press(4);
                Assert.True(panel.Host.IsDisposed);
                panel.Open();
                panel.WaitLoaded();
                Assert.Equal(ticked, panel.Ticked);
            }
        }

        [Fact]
        public void Close_WithNothingToApply_ClosesTheWindowAndDisposesThePanel()
        {
            using (PanelDriver panel = new PanelDriver())
            {
                panel.WaitLoaded();
                panel.Press(4);
                Assert.True(panel.Host.IsDisposed && panel.Host.Panel.IsDisposed);
                Assert.Null(panel.Box);
            }
        }

        [Theory]
        [InlineData("Yes")]
        [InlineData("No")]
        public void Close_WithApplyEnabled_AsksFirst_YesAppliesNoDoesNot(string answer)
        {
            using (PanelDriver panel = new PanelDriver())
            {
                panel.WaitLoaded();
                panel.ClickRow(0);
                // The tick leaves Apply enabled, so Close asks first, and the host stays open
                // until the box is answered.
                panel.Press(4);
                Assert.False(panel.Host.IsDisposed);
                Assert.Equal("Most Common I/O", panel.Box.Text);

                panel.Answer(answer);
                Assert.True(panel.Host.IsDisposed);
                Assert.Equal(answer == "Yes", panel.MostCommon.Contains("aiPressure"));
            }
        }

        [Fact]
        public void WithoutTheGrant_ReadAndWrite_EveryChangeIsDeniedAndNothingWritten()
        {
            using (PanelDriver panel = new PanelDriver(grant: false))
            {
                panel.WaitLoaded();
                List<string> ticked = panel.Ticked;
                // All, None, Result and a row click each raise the denial box. Afterwards the
                // ticks are the same, the full list is still shown, and the file keeps the saved
                // order.
                foreach (System.Action act in new System.Action[] { () => panel.Press(0), () => panel.Press(1), () => panel.Press(2), () => panel.ClickRow(0) })
                {
                    act();
                    Assert.Equal("Access Denied", panel.Box.Text);
                    panel.Answer("OK");
                    Assert.Null(panel.Box);
                }
                Assert.Equal(ticked, panel.Ticked);
                Assert.Equal(16, panel.Names.Count);
                Assert.Equal(_savedOrder, panel.MostCommon);
                panel.Press(4);
                Assert.True(panel.Host.IsDisposed);
            }
        }

        [Fact]
        public void WithoutTheGrant_OtherViewLevel_ListDisabledAndButtonsBlank()
        {
            // Under another view level, the list is disabled and the first four buttons show no
            // text.
            using (PanelDriver panel = new PanelDriver(grant: false, viewLevel: "READONLY"))
            {
                panel.WaitLoaded();
                Assert.False(panel.List.Enabled);
                Assert.All(Enumerable.Range(0, 4), i => Assert.Equal("", panel.Button(i).Text));
                panel.Press(4);
                Assert.True(panel.Host.IsDisposed);
            }
        }

        [Fact]
        public void ActivateAndDeactivate_DoNothingBeforeTheLoad_AndReachThePageAfter()
        {
            using (PanelDriver panel = new PanelDriver())
            {
                // Activate and Deactivate are called before the load has finished; neither may
                // throw, and the panel must be enabled after the load.
                panel.Host.Panel.Activate();
                panel.Host.Panel.Deactivate();
                panel.WaitLoaded();
                panel.Host.Panel.Deactivate();
                panel.Host.Panel.Activate();
                Assert.True(panel.Host.Panel.Enabled);
            }
        }
    }
}
