/*
 * Tests the histogram dialog. One end-to-end test opens a CT study, clicks the Histogram feature
 * and reads the dialog's labels through a dialog hook. The others give a view built directly a
 * fixed table of counts through Counts, then check the maximum, minimum and average labels for
 * bins of one and of five. Label makes the drawing paint before it reads a label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.Pacs.ImageDisplay;
using Client.Tests.ListArea;
using Xunit;

namespace Client.Tests.ImageArea
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, so these never overlap the other tests
    /// that share the login session.
    /// </summary>
    [Collection("Login session")]
    public class HistogramTests
    {
        /// <summary>A histogram as the viewer hands it over: counts by pixel value.</summary>
        private sealed class Counts : IHistogram
        {
            public bool HasHistogram { get { return true; } }
            /// <summary>
            /// Enumerable.Min and Max throw on an empty dictionary, so every table given here has
            /// at least one value.
            /// </summary>
            public int MinValue { get { return Values.Keys.Min(); } }
            public int MaxValue { get { return Values.Keys.Max(); } }
            public string Units { get { return "HU"; } }
            public Dictionary<int, uint> Values { get; set; }
        }

        /// <summary>
        /// DrawToBitmap forces the drawing control to paint, so the labels hold the values for the
        /// current bin size. The bitmap itself is discarded.
        /// </summary>
        private static string Label(Form view, string name)
        {
            // The labels follow the drawing of the histogram.
            Control drawing = view.Controls.Find("histogramDrawing", true).Single();
            using (var picture = new System.Drawing.Bitmap(drawing.Width, drawing.Height))
                drawing.DrawToBitmap(picture, new System.Drawing.Rectangle(0, 0, drawing.Width, drawing.Height));
            return view.Controls.Find(name, true).Single().Text;
        }

        [Fact]
        public void TheHistogramFeatureShowsTheHistogramOfTheRegionSelectedInTheViewer()
        {
            using (var login = new GrantedLogin())
            {
                var controller = login.OpenMainWindow();
                // Starts as null so PumpUntil below waits until the dialog handler has run.
                string max = null;
                // Starts as true so that, if the handler never runs, the assert on it fails.
                bool unavailable = true;
                // The returned hook is disposed in finally, so it stops catching later dialogs.
                var closer = DisplayTests.OnDialog<HistogramView>(view =>
                {
                    max = Label(view, "maxLabel");
                    unavailable = view.Controls.Find("errLabel", true).Single().Visible;
                    view.Close();
                });
                try
                {
                    var display = DisplayTests.Display(controller);
                    DisplayTests.Open(display, DisplayTests.CtWorkListStudies(controller)[0]);
                    DisplayTests.FeatureClick(display, ImageAreaFeature.Histogram);
                    DisplayTests.PumpUntil(() => max != null);

                    Assert.False(unavailable);
                    // The label reads as a name, a colon and a number. Split(':')[1] takes the
                    // part after the colon, and int.Parse accepts its leading space.
                    Assert.True(int.Parse(max.Split(':')[1]) > 0);
                }
                finally
                {
                    closer.Dispose();
                    controller.MainWindow.Close();
                    controller.ShutDown();
                }
            }
        }

        /// <summary>
        /// Binning sums the counts of each group of values; the lowest and the average frequency leave empty bins out.
        /// </summary>
        [Fact]
        public void BinningSumsTheCountsOfEachGroupAndLeavesEmptyBinsOutOfMinimumAndAverage()
        {
            // With bins of one, the non-empty counts are 4, 2, 6 and 1. The maximum is 6, the
            // minimum is 1 (the 0 of value 11 is left out), and the average is 13 over four bins,
            // 3.25, shown as 3.
            using (var view = new HistogramView { Histogram = new Counts { Values = new Dictionary<int, uint> { { 10, 4 }, { 11, 0 }, { 12, 2 }, { 13, 6 }, { 15, 1 } } } })
            {
                view.Initialize();
                view.Show();
                Assert.Equal(new[] { "LR_MAX: 6", "LR_MIN: 1", "LR_AVG: 3" }, new[] { "maxLabel", "minLabel", "avgLabel" }.Select(l => Label(view, l)));

                ((RadioButton)view.Controls.Find("binSize5", true).Single()).PerformClick();
                // With bins of five, 10 to 14 sum to 4+0+2+6=12 and 15 gives 1. The maximum is 12,
                // the minimum is 1, and the average is 13 over two bins, 6.5, shown as 6.
                Assert.Equal(new[] { "LR_MAX: 12", "LR_MIN: 1", "LR_AVG: 6" }, new[] { "maxLabel", "minLabel", "avgLabel" }.Select(l => Label(view, l)));
                view.Close();
            }
        }

        /// <summary>
        /// A region of one pixel value gives a histogram of a single value; it is drawn like any other.
        /// </summary>
        [Fact]
        public void AHistogramOfASingleValueIsDrawn()
        {
            // MinValue and MaxValue are both 7 here, so the range spans a single value with a
            // count of 3.
            using (var view = new HistogramView { Histogram = new Counts { Values = new Dictionary<int, uint> { { 7, 3 } } } })
            {
                view.Initialize();
                view.Show();
                Assert.Equal(new[] { "LR_MAX: 3", "LR_MIN: 3", "LR_AVG: 3" }, new[] { "maxLabel", "minLabel", "avgLabel" }.Select(l => Label(view, l)));
                view.Close();
            }
        }

        /// <summary>
        /// Values below zero fall in their own bins: with bins of five, -3 and 2 are not counted together.
        /// </summary>
        [Fact]
        public void BinningKeepsValuesBelowZeroApartFromThoseAboveIt()
        {
            // If -3 and 2 shared a bin, it would hold 10. Kept apart, the bins hold 4 and 6,
            // giving 6, 4 and an average of 5.
            using (var view = new HistogramView { Histogram = new Counts { Values = new Dictionary<int, uint> { { -3, 4 }, { 2, 6 } } } })
            {
                view.Initialize();
                view.Show();
                ((RadioButton)view.Controls.Find("binSize5", true).Single()).PerformClick();
                Assert.Equal(new[] { "LR_MAX: 6", "LR_MIN: 4", "LR_AVG: 5" }, new[] { "maxLabel", "minLabel", "avgLabel" }.Select(l => Label(view, l)));
                view.Close();
            }
        }
    }
}
