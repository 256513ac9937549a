/*
 * Tests DomainService1 loading employees over HTTP from the stub web server that Server starts.
 * Load only queues the request, and the entity set fills when the dispatcher runs. A repeated load
 * adds no duplicates, and loaded entities are linked through ReportsTo. A load from a port where
 * nothing listens fails as an InvalidOperationException thrown out of the dispatcher's run.
 */
using System;
using System.Linq;
using System.Windows;
using Self_ReferenceHierarchy_TotalCount.Web;
using Xunit;

namespace Tests
{
    public class LoadTests
    {
        private const string Service = "Self_ReferenceHierarchy_TotalCount-Web-DomainService1.svc";

        [Fact]
        public void LoadFillsTheSetOnceTheDispatcherRuns()
        {
            using (Server server = new Server())
            {
                DomainService1 context = new DomainService1(new Uri(server.Address + Service));

                context.Load(context.GetEmployeesQuery());
                // Load returns before any reply arrives, so the set stays empty until
                // Dispatcher.Run processes it.
                Assert.Empty(context.Employees);
                Deployment.Current.Dispatcher.Run();
                Assert.Equal(Enumerable.Range(1, 9), context.Employees.Select(e => e.EmployeeID));

                context.Load(context.GetEmployeesQuery());
                Deployment.Current.Dispatcher.Run();
                // The second load of the same nine keys still leaves nine entities.
                Assert.Equal(9, context.Employees.Count());

                Employee nancy = context.Employees.Single(e => e.EmployeeID == 1);
                // Employee1 is resolved from Nancy's ReportsTo. Her manager's Employees1 lists IDs
                // 1, 3, 4, 5 and 8 in ID order.
                Employee fuller = nancy.Employee1;
                Assert.Equal("Fuller", fuller.LastName);
                Assert.Equal(new[] { 1, 3, 4, 5, 8 }, fuller.Employees1.Select(e => e.EmployeeID));
            }
        }

        [Fact]
        public void LoadFromNoServerFailsNamingTheQuery()
        {
            // An application with no handler: the failure leaves the dispatcher's run.
            new Application();
            // FreePort stops its probe before returning, so no server listens on this port.
            DomainService1 context = new DomainService1(new Uri("http://127.0.0.1:" + Server.FreePort() + "/" + Service));

            context.Load(context.GetEmployeesQuery());

            Exception failure = Assert.Throws<InvalidOperationException>(() => Deployment.Current.Dispatcher.Run());
            Assert.Contains("GetEmployees", failure.Message);
        }
    }
}
