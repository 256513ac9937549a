/*
 * Tests the application started the way the plug-in starts it: App with Host.Source set to the
 * server address, Start, then one dispatcher run. The checks cover MainPage's layout and its
 * single lifetime object, WebContext.Current. Rows with subordinates expand into a read-only child
 * grid of their reports, and a row without subordinates does not. An unhandled exception from a
 * queued action is written to standard error as one script line, and later queued actions still
 * run.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Self_ReferenceHierarchy_TotalCount;
using Self_ReferenceHierarchy_TotalCount.Web;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Xunit;

namespace Tests
{
    public class PageTests
    {
        // Starts the program as the plug-in does, for a page on the server's address.
        private static App Start(Server server)
        {
            App app = new App();
            app.Host.Source = new Uri(server.Address);
            app.Start();
            // The run lets the page's queued work, including the employees load, finish before
            // callers read RootVisual or the grid's rows.
            Deployment.Current.Dispatcher.Run();
            return app;
        }

        [Fact]
        public void StartShowsMainPageAndRegistersTheWebContext()
        {
            using (Server server = new Server())
            {
                App app = Start(server);

                MainPage page = Assert.IsType<MainPage>(app.RootVisual);
                Grid layoutRoot = Assert.IsType<Grid>(page.Content);
                Assert.Same(layoutRoot.Children[0], Assert.IsType<RadGridView>(page.FindName("RadGridView1")));
                Assert.Same(Assert.Single(app.ApplicationLifetimeObjects), WebContext.Current);
            }
        }

        [Fact]
        public void RowsWithReportsExpandIntoAChildGridOfThem()
        {
            using (Server server = new Server())
            {
                RadGridView grid = (RadGridView)Start(server).RootVisual.FindName("RadGridView1");

                Assert.Equal(9, grid.Rows.Count);
                // Rows follow the loaded order, so rows 0, 1 and 4 are the employees with 0, 5 and
                // 3 subordinates.
                GridViewRow nancy = grid.Rows[0], fuller = grid.Rows[1], buchanan = grid.Rows[4];
                Assert.True(fuller.IsExpandable);
                Assert.Equal(5, ((Employee)fuller.Item).Subordinates);
                Assert.True(buchanan.IsExpandable);
                Assert.Equal(3, ((Employee)buchanan.Item).Subordinates);
                // IsExpandable follows Subordinates, so a row with zero cannot expand and
                // expanding nancy below still leaves her ChildGrid null.
                Assert.False(nancy.IsExpandable);
                Assert.Equal(0, ((Employee)nancy.Item).Subordinates);

                fuller.IsExpanded = true;
                nancy.IsExpanded = true;

                GridViewDataControl child = fuller.ChildGrid;
                Assert.Same(fuller, child.ParentRow);
                // The child grid takes its four columns from the parent's one child table
                // definition and has no definitions of its own, so its rows offer no further
                // level.
                Assert.Equal(new[] { "EmployeeID", "FirstName", "LastName", "Title" }, child.Columns.Select(c => c.DataMemberBinding.Path));
                Assert.True(child.IsReadOnly);
                Assert.False(child.ShowGroupPanel || child.AutoGenerateColumns || child.CanUserFreezeColumns);
                Assert.Empty(child.ChildTableDefinitions);
                Assert.Equal(new[] { 1, 3, 4, 5, 8 }, child.Rows.Select(r => ((Employee)r.Item).EmployeeID));
                // The parent grid keeps its own editable, grouped, auto-column settings,
                // unaffected by the child's.
                Assert.True(grid.ShowGroupPanel && grid.AutoGenerateColumns && grid.CanUserFreezeColumns && !grid.IsReadOnly);
                Assert.Single(grid.ChildTableDefinitions);
                Assert.Null(nancy.ChildGrid);
            }
        }

        [Fact]
        public void AnUnhandledExceptionIsReportedToThePageAndTheRunGoesOn()
        {
            new App();
            bool ranAfter = false;
            // The message holds a backslash, double quotes and CRLF. The expected report doubles
            // the backslash, turns the quotes into single quotes and writes CRLF as the two
            // characters \n.
            Deployment.Current.Dispatcher.BeginInvoke(() => { throw new InvalidOperationException("a\\b \"q\"\r\nc"); });
            Deployment.Current.Dispatcher.BeginInvoke(() => ranAfter = true);
            StringWriter error = new StringWriter();
            TextWriter standardError = Console.Error;
            // Standard error is captured here and restored in finally, so a failing run does not
            // leave later tests writing into this buffer.
            Console.SetError(error);
            try
            {
                Deployment.Current.Dispatcher.Run();
            }
            finally
            {
                Console.SetError(standardError);
            }

            // ranAfter proves the second queued action ran after the first threw. Single proves
            // the report is exactly one non-empty line.
            Assert.True(ranAfter);
            string line = Assert.Single(error.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application a\\\\b 'q'\\nc   at ", line);
            Assert.EndsWith("\");", line);
        }
    }
}
