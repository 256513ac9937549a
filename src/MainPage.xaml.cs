/*
 * Drives a hierarchical employee grid in which each expandable row opens a nested grid. When a row
 * loads, the handler scans the whole grid source to decide whether that row can expand, and stores
 * its count of direct reports on the entity. When a nested grid starts loading data, it is set up
 * as a read-only table with four fixed columns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Linq;
using Self_ReferenceHierarchy_TotalCount.Web;

namespace Self_ReferenceHierarchy_TotalCount
{
    public partial class MainPage : UserControl
    {
        private DomainService1 myContext = new DomainService1();

        public MainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs for each loaded row; rows that are not a GridViewRow and items that are not an
        /// Employee are skipped by the null checks.
        /// </summary>
        private void RadGridView1_RowLoaded(object sender, RowLoadedEventArgs e)
        {
            GridViewRow row = e.Row as GridViewRow;
            Employee employee = e.DataElement as Employee;

            if (row != null && employee != null)
            {
                row.IsExpandable = this.HasSubordinates(employee);
                employee.Subordinates = this.GetSubordinates(employee);
            }
        }

        private bool HasSubordinates(Employee employee)
        {
            // Scans every item in the grid source, so each row load costs time in proportion to
            // the source size. For example, an employee with EmployeeID 3 can expand if any item
            // has ReportsTo 3; items with a null ReportsTo never match.
            return ((IEnumerable<Employee>)this.RadGridView1.ItemsSource).Where(emp => emp.ReportsTo == employee.EmployeeID && emp.ReportsTo != null).Any();
        }

        public int GetSubordinates(Employee employee)
        {
            return ((IEnumerable<Employee>)this.RadGridView1.ItemsSource).Where(emp => emp.ReportsTo == employee.EmployeeID && emp.ReportsTo != null).Count();
        }

        private void RadGridView1_DataLoading(object sender, GridViewDataLoadingEventArgs e)
        {
            GridViewDataControl control = (GridViewDataControl)sender;

            // A non-null ParentRow marks a nested grid, so the top-level grid keeps its own
            // settings.
            if (control.ParentRow != null)
            {
                control.ShowGroupPanel = false;
                control.AutoGenerateColumns = false;
                control.CanUserFreezeColumns = false;
                control.IsReadOnly = true;
                control.ChildTableDefinitions.Clear();

                GridViewDataColumn column = new GridViewDataColumn();
                column.DataMemberBinding = new System.Windows.Data.Binding("EmployeeID");
                control.Columns.Add(column);

                column = new GridViewDataColumn();
                column.DataMemberBinding = new System.Windows.Data.Binding("FirstName");
                control.Columns.Add(column);

                column = new GridViewDataColumn();
                column.DataMemberBinding = new System.Windows.Data.Binding("LastName");
                control.Columns.Add(column);

                column = new GridViewDataColumn();
                column.DataMemberBinding = new System.Windows.Data.Binding("Title");
                control.Columns.Add(column);




            }
        }        
    }
}
