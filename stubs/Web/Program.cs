// Stand-in for the web server that hosts DomainService1 (Self_ReferenceHierarchy_TotalCount-Web-
// DomainService1.svc): it answers the GetEmployees query over HTTP with the employees of its store,
// Employees.xml, on the one address it is given.
namespace Web
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Runtime.Serialization;
    using System.Threading;
    using System.Xml.Linq;

    public static class Program
    {
        public static void Main(string[] args)
        {
            Program.Start(args[0]);
            Console.WriteLine("Listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        // Listens on the address (such as http://127.0.0.1:8080/) until the listener is stopped.
        public static HttpListener Start(string address)
        {
            List<Employee> employees = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Employees.xml")).Root.Elements().Select(e => new Employee
            {
                EmployeeID = (int)e.Attribute("EmployeeID"),
                FirstName = (string)e.Attribute("FirstName"),
                LastName = (string)e.Attribute("LastName"),
                Title = (string)e.Attribute("Title"),
                ReportsTo = (int?)e.Attribute("ReportsTo")
            }).ToList();
            string query = new Uri(address).AbsolutePath + "Self_ReferenceHierarchy_TotalCount-Web-DomainService1.svc/GetEmployees";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (HttpListenerException)
                    {
                        return;
                    }
                    using (HttpListenerResponse response = context.Response)
                    {
                        if (context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath == query)
                        {
                            response.ContentType = "application/xml";
                            new DataContractSerializer(typeof(List<Employee>)).WriteObject(response.OutputStream, employees);
                        }
                        else
                        {
                            response.StatusCode = 404;
                        }
                    }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }
    }

    // The client Employee's data contract, with the members that the store holds.
    [DataContract(Name = "Employee", Namespace = "http://schemas.datacontract.org/2004/07/Self_ReferenceHierarchy_TotalCount.Web")]
    public sealed class Employee
    {
        [DataMember]
        public int EmployeeID { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public int? ReportsTo { get; set; }

        [DataMember]
        public string Title { get; set; }
    }
}
