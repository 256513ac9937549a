namespace Self_ReferenceHierarchy_TotalCount
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel.DomainServices.Client.ApplicationServices;
    
    
    /// <summary>
    /// Context for the application.
    /// </summary>
    [SuppressMessageAttribute("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification="Generated code.")]
    public sealed class WebContext : WebContextBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebContext"/> class.
        /// </summary>
        public WebContext()
        {
        }

        /// <summary>
        /// Gets the instance of <see cref="WebContext"/> that was added to the application's lifetime objects.
        /// </summary>
        public new static WebContext Current
        {
            get
            {
                // The cast yields null if the base returns null. It throws if the registered
                // instance is some other WebContextBase type.
                return ((WebContext)(WebContextBase.Current));
            }
        }
    }
}
