using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Self_ReferenceHierarchy_TotalCount;
using Telerik.Windows.Controls;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsMainPageAndRegistersTheWebContext()
        {
            App app = new App();

            app.Start();

            MainPage page = Assert.IsType<MainPage>(app.RootVisual);
            Grid layoutRoot = Assert.IsType<Grid>(page.Content);
            Assert.Same(layoutRoot.Children[0], Assert.IsType<RadGridView>(page.FindName("RadGridView1")));
            Assert.Same(Assert.Single(app.ApplicationLifetimeObjects), WebContext.Current);
        }

        [Fact]
        public void AnUnhandledExceptionIsReportedToThePageAndTheRunGoesOn()
        {
            new App();
            bool ranAfter = false;
            Deployment.Current.Dispatcher.BeginInvoke(() => { throw new InvalidOperationException("a\\b \"q\"\r\nc"); });
            Deployment.Current.Dispatcher.BeginInvoke(() => ranAfter = true);
            StringWriter error = new StringWriter();
            TextWriter standardError = Console.Error;
            Console.SetError(error);
            try
            {
                Deployment.Current.Dispatcher.Run();
            }
            finally
            {
                Console.SetError(standardError);
            }

            Assert.True(ranAfter);
            string line = Assert.Single(error.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application a\\\\b 'q'\\nc   at ", line);
            Assert.EndsWith("\");", line);
        }
    }
}
