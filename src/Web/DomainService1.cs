namespace Self_ReferenceHierarchy_TotalCount.Web
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.DomainServices.Client;
    using System.ServiceModel.DomainServices.Client.ApplicationServices;
    using System.ServiceModel.Web;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The 'DomainService1' DomainContext.
    /// </summary>
    public sealed partial class DomainService1 : DomainContext
    {

        #region Extensibility Method Definitions

        /// <summary>
        /// This method is invoked from the constructor once initialization is complete and
        /// can be used for further object setup.
        /// </summary>
        partial void OnCreated();

        #endregion
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DomainService1"/> class.
        /// </summary>
        public DomainService1() : 
                this(new WebDomainClient<Self_ReferenceHierarchy_TotalCount.Web.DomainService1.IDomainService1Contract>(new Uri("Self_ReferenceHierarchy_TotalCount" + "-Web-DomainService1.svc", UriKind.Relative)))
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DomainService1"/> class.
        /// </summary>
        /// <param name="serviceUri">The URI of the service.</param>
        public DomainService1(Uri serviceUri) : 
                this(new WebDomainClient<Self_ReferenceHierarchy_TotalCount.Web.DomainService1.IDomainService1Contract>(serviceUri))
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DomainService1"/> class.
        /// </summary>
        /// <param name="domainClient">DomainClient instance used to communicate with the remote service.</param>
        public DomainService1(DomainClient domainClient) : 
                base(domainClient)
        {
            // Runs after the base has set up the domain client. If OnCreated has no
            // implementation, the compiler removes the call.
            this.OnCreated();
        }
        
        /// <summary>
        /// Gets the registered instance of <see cref="EntitySet{T}"/> of type <see cref="Employee"/>.
        /// </summary>
        public EntitySet<Employee> Employees
        {
            get
            {
                // Each DomainService1 has its own container. The MainPage and MyViewModel contexts
                // therefore hold separate Employee sets and never share entities.
                return base.EntityContainer.GetEntitySet<Employee>();
            }
        }
        
        /// <summary>
        /// Gets the <see cref="EntityQuery{Employee}"/> instance that, when loaded, invokes the 'Self_ReferenceHierarchy_TotalCount.Web.GetEmployees' operation defined on the 'DomainService1' DomainService.
        /// </summary>
        /// <returns>The <see cref="EntityQuery{Employee}"/> instance that, when loaded, executes the 'GetEmployees' operation on the service and returns an 'IEnumerable&lt;Employee&gt;' from the result.</returns>
        public EntityQuery<Employee> GetEmployeesQuery()
        {
            this.ValidateMethod("GetEmployeesQuery", null);
            // No parameters, no side effects, composable. Callers may add LINQ clauses before
            // loading. Because the query has no side effects and GetEmployees carries WebGet, the
            // request goes out as an HTTP GET; SubmitChanges has no WebGet.
            return base.CreateQuery<Employee>("GetEmployees", null, false, true);
        }
        
        /// <summary>
        /// Creates the real instance of the <see cref="EntityContainer"/> with the name of "DomainService1Entities" to be returned by the 'EntityContainer' property.
        /// </summary>
        /// <returns>The created <see cref="EntityContainer"/> instance.</returns>
        protected override EntityContainer CreateEntityContainer()
        {
            // The base calls this when it first needs the container. The set registered here is
            // the one Employees returns.
            return new DomainService1EntityContainer();
        }
        
        /// <summary>
        /// Contains the service contract for the DomainService1 DomainService.
        /// </summary>
        [ServiceContractAttribute()]
        public interface IDomainService1Contract
        {
            
            /// <summary>
            /// </summary>
            /// <param name="callback">The callback.</param>
            /// <param name="asyncState">The async state.</param>
            [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DomainService1/GetEmployees", ReplyAction="http://tempuri.org/DomainService1/GetEmployeesResponse")]
            [FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/DomainService1/GetEmployeesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [WebGetAttribute()]
            IAsyncResult BeginGetEmployees(AsyncCallback callback, object asyncState);
            
            /// <summary>
            /// </summary>
            /// <param name="result">The result.</param>
            QueryResult<Employee> EndGetEmployees(IAsyncResult result);
            
            /// <summary>
            /// </summary>
            /// <param name="changeSet">
            /// The change set.
            /// </param>
            /// <param name="callback">
            /// The callback.
            /// </param>
            /// <param name="asyncState">
            /// The async state.
            /// </param>
            [OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DomainService1/SubmitChanges", ReplyAction="http://tempuri.org/DomainService1/SubmitChangesResponse")]
            [FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/DomainService1/SubmitChangesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            IAsyncResult BeginSubmitChanges(IEnumerable<ChangeSetEntry> changeSet, AsyncCallback callback, object asyncState);
            
            /// <summary>
            /// </summary>
            /// <param name="result">The result.</param>
            IEnumerable<ChangeSetEntry> EndSubmitChanges(IAsyncResult result);
        }
        
        /// <summary>
        /// Represents the DomainService1 domain service's 'DomainService1Entities' entity container.
        /// </summary>
        internal sealed partial class DomainService1EntityContainer : EntityContainer
        {
            
            /// <summary>
            /// Initializes a new instance of the <see cref="DomainService1EntityContainer"/> class.
            /// </summary>
            public DomainService1EntityContainer()
            {
                // All lets the client add, edit and remove Employees, and those changes are sent
                // through SubmitChanges.
                this.CreateEntitySet<Employee>(EntitySetOperations.All);
            }
        }
    }
}
