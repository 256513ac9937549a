// Stand-in for the WCF RIA Services client (System.ServiceModel.DomainServices.Client and its
// ApplicationServices) and for System.ServiceModel.Web.WebGetAttribute: only what src/ calls or names.
// A load really asks the web service over HTTP; change tracking and SubmitChanges are left out.
namespace System.ServiceModel.DomainServices.Client
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Net.Http;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.ServiceModel.Web;
    using System.Windows;

    public abstract class DomainContext
    {
        private readonly DomainClient domainClient;
        private EntityContainer entityContainer;

        protected DomainContext(DomainClient domainClient)
        {
            this.domainClient = domainClient;
        }

        protected EntityContainer EntityContainer
        {
            get
            {
                if (this.entityContainer == null)
                {
                    this.entityContainer = this.CreateEntityContainer();
                }
                return this.entityContainer;
            }
        }

        protected abstract EntityContainer CreateEntityContainer();

        protected void ValidateMethod(string methodName, IDictionary<string, object> parameters)
        {
            foreach (ParameterInfo parameter in this.GetType().GetMethod(methodName).GetParameters())
            {
                Validator.ValidateValue(parameters[parameter.Name], new ValidationContext(this) { MemberName = parameter.Name }, parameter.GetCustomAttributes<ValidationAttribute>());
            }
        }

        protected EntityQuery<TEntity> CreateQuery<TEntity>(string queryName, IDictionary<string, object> parameters, bool hasSideEffects, bool isComposable) where TEntity : Entity
        {
            // The parameters and both flags are dropped here, and the query keeps only its name,
            // so a query's arguments never reach the service; in RIA Services the query carries
            // its parameters to the server.
            return new EntityQuery<TEntity>(queryName);
        }

        // The load is queued on the dispatcher and the call returns at once: the set fills when it runs.
        public void Load<TEntity>(EntityQuery<TEntity> query) where TEntity : Entity
        {
            // Nothing is returned here, whereas RIA Services returns a LoadOperation that reports
            // completion and errors. A failed load therefore shows only as an exception while the
            // dispatcher runs.
            Deployment.Current.Dispatcher.BeginInvoke(() => this.EntityContainer.GetEntitySet<TEntity>().Load(this.domainClient.Query(query)));
        }
    }

    public abstract class DomainClient
    {
        public abstract IEnumerable<TEntity> Query<TEntity>(EntityQuery<TEntity> query) where TEntity : Entity;
    }

    public sealed class WebDomainClient<TContract> : DomainClient
    {
        private readonly Uri serviceUri;

        public WebDomainClient(Uri serviceUri)
        {
            this.serviceUri = serviceUri;
        }

        // A relative service address resolves against the page. The query goes out as GET where the
        // contract's Begin method carries WebGet, else as POST, and the answer is a list of entities.
        public override IEnumerable<TEntity> Query<TEntity>(EntityQuery<TEntity> query)
        {
            Uri service = this.serviceUri.IsAbsoluteUri ? this.serviceUri : new Uri(Application.Current.Host.Source, this.serviceUri);
            Uri address = new Uri(service + "/" + query.QueryName);
            bool isGet = typeof(TContract).GetMethod("Begin" + query.QueryName).IsDefined(typeof(WebGetAttribute), false);
            try
            {
                // The request blocks until the answer arrives, while the RIA Services client sends
                // its queries asynchronously.
                using (HttpClient client = new HttpClient())
                using (HttpResponseMessage response = client.Send(new HttpRequestMessage(isGet ? HttpMethod.Get : HttpMethod.Post, address)))
                {
                    response.EnsureSuccessStatusCode();
                    return (List<TEntity>)new DataContractSerializer(typeof(List<TEntity>)).ReadObject(response.Content.ReadAsStream());
                }
            }
            catch (Exception exception) when (exception is HttpRequestException || exception is SerializationException)
            {
                throw new InvalidOperationException("Load operation failed for query '" + query.QueryName + "'. " + exception.Message, exception);
            }
        }
    }

    public sealed class EntityQuery<TEntity> where TEntity : Entity
    {
        internal EntityQuery(string queryName)
        {
            this.QueryName = queryName;
        }

        public string QueryName { get; private set; }
    }

    // QueryResult, ChangeSetEntry and DomainServiceFault are only named by the service contract.
    public sealed class QueryResult<T>
    {
    }

    public sealed class ChangeSetEntry
    {
    }

    public sealed class DomainServiceFault
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RoundtripOriginalAttribute : Attribute
    {
    }

    public enum EntitySetOperations
    {
        All
    }

    public abstract class EntityContainer
    {
        private readonly Dictionary<Type, object> entitySets = new Dictionary<Type, object>();

        protected void CreateEntitySet<TEntity>(EntitySetOperations supportedOperations) where TEntity : Entity
        {
            // The supportedOperations argument is ignored here; in RIA Services it decides which
            // edits the set accepts.
            this.entitySets.Add(typeof(TEntity), new EntitySet<TEntity>());
        }

        public EntitySet<TEntity> GetEntitySet<TEntity>() where TEntity : Entity
        {
            return (EntitySet<TEntity>)this.entitySets[typeof(TEntity)];
        }
    }

    public sealed class EntitySet<TEntity> : IEnumerable<TEntity>, INotifyCollectionChanged where TEntity : Entity
    {
        private readonly List<TEntity> entities = new List<TEntity>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        // An entity whose identity the set already holds is skipped; each new one becomes the set's own,
        // where its associations find their relatives.
        internal void Load(IEnumerable<TEntity> loaded)
        {
            foreach (TEntity entity in loaded)
            {
                if (!this.entities.Any(held => object.Equals(held.GetIdentity(), entity.GetIdentity())))
                {
                    entity.EntitySet = this;
                    this.entities.Add(entity);
                }
            }
            if (this.CollectionChanged != null)
            {
                this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return this.entities.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    [DataContract]
    public abstract class Entity : INotifyPropertyChanged
    {
        private PropertyChangedEventHandler propertyChanged;

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                this.propertyChanged += value;
            }
            remove
            {
                this.propertyChanged -= value;
            }
        }

        internal IEnumerable EntitySet { get; set; }

        public virtual object GetIdentity()
        {
            return null;
        }

        protected void ValidateProperty(string propertyName, object value)
        {
            Validator.ValidateProperty(value, new ValidationContext(this) { MemberName = propertyName });
        }

        // The state before a change only serves SubmitChanges, which no job calls: nothing is recorded.
        protected void RaiseDataMemberChanging(string propertyName)
        {
        }

        protected void RaiseDataMemberChanged(string propertyName)
        {
            this.RaisePropertyChanged(propertyName);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            if (this.propertyChanged != null)
            {
                this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public sealed class EntityRef<TEntity> where TEntity : Entity
    {
        private readonly Entity parent;
        private readonly Func<TEntity, bool> filter;
        private TEntity entity;
        private bool isAssigned;

        public EntityRef(Entity parent, string memberName, Func<TEntity, bool> filter)
        {
            this.parent = parent;
            this.filter = filter;
        }

        // Until an entity is assigned, the related one is the entity of the parent's set that the filter picks.
        public TEntity Entity
        {
            get
            {
                if (!this.isAssigned && this.parent.EntitySet != null)
                {
                    // Only the parent's own set is searched, so a relative is found only when it
                    // sits in the same set as the parent; RIA Services looks it up in the
                    // container's set for TEntity. The memberName given to the constructor is
                    // unused here.
                    return this.parent.EntitySet.OfType<TEntity>().FirstOrDefault(this.filter);
                }
                return this.entity;
            }
            set
            {
                this.entity = value;
                this.isAssigned = true;
            }
        }
    }

    public sealed class EntityCollection<TEntity> : IEnumerable<TEntity> where TEntity : Entity
    {
        private readonly Entity parent;
        private readonly Func<TEntity, bool> filter;
        private readonly Action<TEntity> attach;
        private readonly Action<TEntity> detach;
        private readonly List<TEntity> added = new List<TEntity>();

        public EntityCollection(Entity parent, string memberName, Func<TEntity, bool> filter, Action<TEntity> attach, Action<TEntity> detach)
        {
            this.parent = parent;
            this.filter = filter;
            this.attach = attach;
            this.detach = detach;
        }

        public void Add(TEntity entity)
        {
            if (!this.Contains(entity))
            {
                this.added.Add(entity);
                this.attach(entity);
            }
        }

        public void Remove(TEntity entity)
        {
            if (this.Contains(entity))
            {
                this.added.Remove(entity);
                this.detach(entity);
            }
        }

        // The members: those added and those of the parent's set, as far as the filter takes them.
        public IEnumerator<TEntity> GetEnumerator()
        {
            // As with EntityRef, only the parent's own set is searched; in RIA Services the
            // collection draws on the container's set for TEntity.
            IEnumerable<TEntity> candidates = this.parent.EntitySet == null ? this.added : this.added.Union(this.parent.EntitySet.OfType<TEntity>());
            return candidates.Where(this.filter).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}

namespace System.ServiceModel.DomainServices.Client.ApplicationServices
{
    using System.Windows;

    public abstract class WebContextBase : IApplicationService
    {
        public static WebContextBase Current { get; private set; }

        void IApplicationService.StartService()
        {
            WebContextBase.Current = this;
        }

        void IApplicationService.StopService()
        {
            WebContextBase.Current = null;
        }
    }
}

namespace System.ServiceModel.Web
{
    using System;

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class WebGetAttribute : Attribute
    {
    }
}
