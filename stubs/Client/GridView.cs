// Replacement of the grid library's members that the page uses (namespaces Telerik.Windows.Controls
// and Telerik.Windows.Controls.GridView). The grid really makes its columns, rows and child grids
// from its source; it writes itself as text.
namespace Telerik.Windows.Controls
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Data;
    using Telerik.Windows.Controls.GridView;

    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class RadGridView : GridViewDataControl
    {
    }

    public class GridViewDataColumn
    {
        public Binding DataMemberBinding { get; set; }
    }

    public class GridViewTableDefinition
    {
        public TableRelation Relation { get; set; }
    }

    public class TableRelation
    {
        public TableRelation()
        {
            this.FieldNames = new List<FieldDescriptorNamePair>();
        }

        public bool IsSelfReference { get; set; }

        public List<FieldDescriptorNamePair> FieldNames { get; private set; }
    }

    public class FieldDescriptorNamePair
    {
        public string ParentFieldDescriptorName { get; set; }

        public string ChildFieldDescriptorName { get; set; }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Data;

    public class GridViewDataControl : FrameworkElement
    {
        private IEnumerable itemsSource;

        public GridViewDataControl()
        {
            this.ShowGroupPanel = true;
            this.AutoGenerateColumns = true;
            this.CanUserFreezeColumns = true;
            this.Columns = new List<GridViewDataColumn>();
            this.ChildTableDefinitions = new List<GridViewTableDefinition>();
            this.Rows = new List<GridViewRow>();
        }

        public event EventHandler<RowLoadedEventArgs> RowLoaded;

        public event EventHandler<GridViewDataLoadingEventArgs> DataLoading;

        public bool ShowGroupPanel { get; set; }

        public bool AutoGenerateColumns { get; set; }

        public bool CanUserFreezeColumns { get; set; }

        public bool IsReadOnly { get; set; }

        public GridViewRow ParentRow { get; private set; }

        public List<GridViewDataColumn> Columns { get; private set; }

        public List<GridViewTableDefinition> ChildTableDefinitions { get; private set; }

        public List<GridViewRow> Rows { get; private set; }

        // The grid loads its rows again whenever its source changes.
        public IEnumerable ItemsSource
        {
            get
            {
                return this.itemsSource;
            }
            set
            {
                if (this.itemsSource is INotifyCollectionChanged)
                {
                    ((INotifyCollectionChanged)this.itemsSource).CollectionChanged -= this.OnSourceChanged;
                }
                this.itemsSource = value;
                if (value is INotifyCollectionChanged)
                {
                    ((INotifyCollectionChanged)value).CollectionChanged += this.OnSourceChanged;
                }
                this.LoadRows();
            }
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.LoadRows();
        }

        private void LoadRows()
        {
            if (this.DataLoading != null)
            {
                this.DataLoading(this, new GridViewDataLoadingEventArgs());
            }
            List<object> items = this.itemsSource.Cast<object>().ToList();
            if (this.AutoGenerateColumns && this.Columns.Count == 0 && items.Count > 0)
            {
                foreach (PropertyInfo property in items[0].GetType().GetProperties())
                {
                    this.Columns.Add(new GridViewDataColumn { DataMemberBinding = new Binding(property.Name) });
                }
            }
            this.OnRowLoaded(new GridViewRowItem(), null);
            this.Rows = new List<GridViewRow>();
            foreach (object item in items)
            {
                GridViewRow row = new GridViewRow(this, item);
                this.Rows.Add(row);
                // RowLoaded is raised here for every row as soon as the row is made. The real grid
                // raises it when a row's container is loaded on screen, which with virtualization
                // may not happen for rows out of view.
                this.OnRowLoaded(row, item);
            }
        }

        private void OnRowLoaded(GridViewRowItem row, object dataElement)
        {
            if (this.RowLoaded != null)
            {
                this.RowLoaded(this, new RowLoadedEventArgs(row, dataElement));
            }
        }

        // The child grid's items are those of this grid's source whose child fields equal the row item's
        // parent fields.
        internal GridViewDataControl CreateChildGrid(GridViewRow row)
        {
            // Only the first child table definition is used here; the real grid can show a child
            // table for each definition in the list.
            GridViewTableDefinition definition = this.ChildTableDefinitions[0];
            RadGridView child = new RadGridView();
            child.ParentRow = row;
            child.RowLoaded = this.RowLoaded;
            child.DataLoading = this.DataLoading;
            if (definition.Relation.IsSelfReference)
            {
                child.ChildTableDefinitions.Add(definition);
            }
            child.ItemsSource = this.itemsSource.Cast<object>().Where(item => definition.Relation.FieldNames.All(
                pair => object.Equals(ValueOf(item, pair.ChildFieldDescriptorName), ValueOf(row.Item, pair.ParentFieldDescriptorName)))).ToList();
            return child;
        }

        private static object ValueOf(object item, string member)
        {
            return item.GetType().GetProperty(member).GetValue(item);
        }

        // A line of the column names, then a line a row: expander mark, number, cells; an expanded row's
        // child grid indented beneath it.
        public override string ToString()
        {
            StringBuilder text = new StringBuilder("   " + string.Join(" | ", this.Columns.Select(c => c.DataMemberBinding.Path)));
            for (int i = 0; i < this.Rows.Count; i++)
            {
                GridViewRow row = this.Rows[i];
                string mark = !row.IsExpandable || this.ChildTableDefinitions.Count == 0 ? " " : row.IsExpanded ? "-" : "+";
                text.AppendLine().Append(mark + (i + 1) + " " + string.Join(" | ", this.Columns.Select(c => ValueOf(row.Item, c.DataMemberBinding.Path))));
                if (row.ChildGrid != null)
                {
                    text.AppendLine().Append("    " + row.ChildGrid.ToString().Replace(Environment.NewLine, Environment.NewLine + "    "));
                }
            }
            return text.ToString();
        }
    }

    public class GridViewRowItem : FrameworkElement
    {
    }

    public class GridViewRow : GridViewRowItem
    {
        private readonly GridViewDataControl grid;

        internal GridViewRow(GridViewDataControl grid, object item)
        {
            this.grid = grid;
            this.Item = item;
        }

        public object Item { get; private set; }

        public bool IsExpandable { get; set; }

        public GridViewDataControl ChildGrid { get; private set; }

        // Expanding a row that may expand, in a grid with a child table definition, opens its child grid;
        // collapsing drops it.
        public bool IsExpanded
        {
            get
            {
                return this.ChildGrid != null;
            }
            set
            {
                this.ChildGrid = value && this.IsExpandable && this.grid.ChildTableDefinitions.Count > 0 ? this.grid.CreateChildGrid(this) : null;
            }
        }
    }

    public class RowLoadedEventArgs : EventArgs
    {
        internal RowLoadedEventArgs(GridViewRowItem row, object dataElement)
        {
            this.Row = row;
            this.DataElement = dataElement;
        }

        public GridViewRowItem Row { get; private set; }

        public object DataElement { get; private set; }
    }

    public class GridViewDataLoadingEventArgs : EventArgs
    {
    }
}
