/*
 * Exposes the employee entity set as a collection for binding, and starts loading it on first
 * access.
 */
using Self_ReferenceHierarchy_TotalCount.Web;
using System.Collections.Generic;

using Telerik.Windows.Controls;
namespace Self_ReferenceHierarchy_TotalCount
{
    public class MyViewModel : ViewModelBase
    {
        private readonly DomainService1 context;
        private IEnumerable<Employee> employees;
        public MyViewModel()
        {
            context = new DomainService1();
        }
        public System.Collections.IEnumerable Employees
        {
            get
            {
                // On the first read the set is returned at once while the asynchronous load fills
                // it later; later reads skip the load.
                if (this.employees == null)
                {
                    this.employees = context.Employees;
                    context.Load(context.GetEmployeesQuery());
                }
                return employees;
            }
        }
    }
}
