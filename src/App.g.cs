namespace Self_ReferenceHierarchy_TotalCount
{
    using System;
    using System.Windows;


    public partial class App : System.Windows.Application
    {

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
            System.Windows.Application.LoadComponent(this, new System.Uri("/Self_ReferenceHierarchy_TotalCount;component/App.xaml", System.UriKind.Relative));
        }
    }
}
