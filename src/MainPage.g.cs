namespace Self_ReferenceHierarchy_TotalCount
{
    using System;
    using System.Windows;
    using System.Windows.Controls;


    public partial class MainPage : System.Windows.Controls.UserControl
    {

        internal System.Windows.Controls.Grid LayoutRoot;

        internal Telerik.Windows.Controls.RadGridView RadGridView1;

        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Self_ReferenceHierarchy_TotalCount;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.RadGridView1 = ((Telerik.Windows.Controls.RadGridView)(this.FindName("RadGridView1")));
        }
    }
}
