/*
 * Tests the client Employee entity without a service or dispatcher. Name validation throws on an
 * empty or over-long value and keeps the old value. PropertyChanged fires only when a value
 * actually changes. Whichever side a test changes, the parent reference Employee1, the key
 * ReportsTo and the parent's Employees1 collection are checked to agree.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Self_ReferenceHierarchy_TotalCount.Web;
using Xunit;

// Application.Current and the dispatcher are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class EmployeeTests
    {
        [Fact]
        public void InvalidValuesAreRefusedAndTheOldValueStays()
        {
            Employee employee = new Employee { FirstName = "Nancy", LastName = "Davolio" };

            // An empty FirstName and a 21-character LastName both throw, and each assignment
            // leaves the earlier value in place.
            Assert.Throws<ValidationException>(() => employee.FirstName = "");
            Assert.Throws<ValidationException>(() => employee.LastName = new string('x', 21));

            Assert.Equal("Nancy", employee.FirstName);
            Assert.Equal("Davolio", employee.LastName);
            // Twenty characters is the longest LastName accepted, one short of the value refused
            // above.
            employee.LastName = new string('x', 20);
            Assert.Equal(new string('x', 20), employee.LastName);
        }

        [Fact]
        public void SubordinatesAndDataMembersNotifyOnlyANewValue()
        {
            Employee employee = new Employee();
            List<string> raised = new List<string>();
            ((INotifyPropertyChanged)employee).PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            employee.Subordinates = 5;
            // Assigning the same value 5 again raises nothing, so "Subordinates" appears only once
            // in the list of raised names.
            employee.Subordinates = 5;
            employee.City = "Seattle";

            Assert.Equal(new[] { "Subordinates", "City" }, raised);
        }

        [Fact]
        public void ParentChildrenAndReportsToStayInStep()
        {
            Employee a = new Employee { EmployeeID = 1 };
            Employee b = new Employee { EmployeeID = 2 };

            // Setting the parent with EmployeeID 1 copies 1 into ReportsTo and adds b to the
            // parent's Employees1.
            b.Employee1 = a;
            Assert.Equal(1, b.ReportsTo);
            Assert.Contains(b, a.Employees1);

            b.Employee1 = null;
            Assert.Null(b.ReportsTo);
            Assert.DoesNotContain(b, a.Employees1);

            // Changing the collection side also updates the reference and the key, and removing b
            // clears both.
            a.Employees1.Add(b);
            Assert.Same(a, b.Employee1);
            Assert.Equal(1, b.ReportsTo);

            a.Employees1.Remove(b);
            Assert.Null(b.Employee1);
            Assert.Null(b.ReportsTo);
            Assert.Empty(a.Employees1);
        }
    }
}
