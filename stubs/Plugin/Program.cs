// Stand-in for the Silverlight browser plug-in: it starts the application for the page at the address
// given, shows the page as text, and takes a row's number on standard input as a click on that row's
// expander.
namespace Plugin
{
    using System;
    using System.Windows;
    using Self_ReferenceHierarchy_TotalCount;
    using Telerik.Windows.Controls.GridView;

    public static class Program
    {
        public static void Main(string[] args)
        {
            App app = new App();
            app.Host.Source = new Uri(args[0]);
            app.Start();
            Deployment.Current.Dispatcher.Run();
            Console.WriteLine(app.RootVisual);
            GridViewDataControl grid = (GridViewDataControl)app.RootVisual.FindName("RadGridView1");
            string line;
            int number;
            while ((line = Console.ReadLine()) != null)
            {
                if (int.TryParse(line, out number) && number >= 1 && number <= grid.Rows.Count)
                {
                    GridViewRow row = grid.Rows[number - 1];
                    row.IsExpanded = !row.IsExpanded;
                    Deployment.Current.Dispatcher.Run();
                    Console.WriteLine(app.RootVisual);
                }
            }
            app.Stop();
        }
    }
}
