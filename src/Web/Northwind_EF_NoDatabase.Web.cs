/*
 * Client-side employee entity with change tracking, validation and a self-referencing manager
 * relationship. Each data-member setter does nothing when the value is unchanged. Otherwise it
 * raises a changing notification, validates the value against the property's attributes, stores
 * it, and raises a changed notification. The relationship is keyed on ReportsTo: Employee1
 * resolves the manager whose EmployeeID equals this ReportsTo, and Employees1 collects the loaded
 * employees whose ReportsTo equals this EmployeeID. The two sides keep each other in step through
 * attach and detach callbacks. Subordinates is a client-only count that is not a data member, and
 * it raises change notification both through this class's own event and through the entity's
 * notification.
 */
namespace Self_ReferenceHierarchy_TotalCount.Web
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ServiceModel.DomainServices.Client;
    using System.Xml.Serialization;


    /// <summary>
    /// The 'Employee' entity class.
    /// </summary>
    [DataContract(Namespace="http://schemas.datacontract.org/2004/07/Self_ReferenceHierarchy_TotalCount.Web")]
    public sealed partial class Employee : Entity
    {
        private string _address;
        private Nullable<System.DateTime> _birthDate;
        private string _city;
        private string _country;
        /// <summary>
        /// Created on first read of Employee1, so it stays null until then.
        /// </summary>
        private EntityRef<Employee> _employee1;
        private int _employeeID;
        /// <summary>
        /// Created on first read of Employees1, so it stays null until then.
        /// </summary>
        private EntityCollection<Employee> _employees1;
        private string _extension;
        private string _firstName;
        private Nullable<System.DateTime> _hireDate;
        private string _homePhone;
        private string _lastName;
        private string _notes;
        /// <summary>
        /// Compared by reference in the setter, so assigning a new array with the same bytes still
        /// counts as a change.
        /// </summary>
        private byte[] _photo;
        private string _photoPath;
        private string _postalCode;
        private string _region;
        /// <summary>
        /// Null means no manager; both relationship filters require a value here.
        /// </summary>
        private Nullable<int> _reportsTo;
        private string _title;
        private string _titleOfCourtesy;

        #region Extensibility Method Definitions

        /// <summary>
        /// This method is invoked from the constructor once initialization is complete and
        /// can be used for further object setup.
        /// </summary>
        partial void OnCreated();

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Employee"/> class.
        /// </summary>
        public Employee()
        {
            // If no other part of the partial class implements OnCreated, this call is removed at
            // compile time.
            this.OnCreated();
        }

        /// <summary>
        /// Gets or sets the 'Address' value.
        /// </summary>
        [DataMember()]
        [StringLength(60)]
        public string Address
        {
            get
            {
                return this._address;
            }
            set
            {
                // String inequality compares values, so reassigning an equal string skips
                // validation and raises no notifications.
                if ((this._address != value))
                {
                    this.RaiseDataMemberChanging("Address");
                    // Validated against the StringLength(60) attribute before the field is
                    // written, so a 61-character address fails validation.
                    this.ValidateProperty("Address", value);
                    this._address = value;
                    this.RaiseDataMemberChanged("Address");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'BirthDate' value.
        /// </summary>
        [DataMember()]
        public Nullable<System.DateTime> BirthDate
        {
            get
            {
                return this._birthDate;
            }
            set
            {
                // Lifted nullable comparison: two nulls count as equal, and null against a date
                // counts as different.
                if ((this._birthDate != value))
                {
                    this.RaiseDataMemberChanging("BirthDate");
                    this.ValidateProperty("BirthDate", value);
                    this._birthDate = value;
                    this.RaiseDataMemberChanged("BirthDate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'City' value.
        /// </summary>
        [DataMember()]
        [StringLength(15)]
        public string City
        {
            get
            {
                return this._city;
            }
            set
            {
                if ((this._city != value))
                {
                    this.RaiseDataMemberChanging("City");
                    this.ValidateProperty("City", value);
                    this._city = value;
                    this.RaiseDataMemberChanged("City");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'Country' value.
        /// </summary>
        [DataMember()]
        [StringLength(15)]
        public string Country
        {
            get
            {
                return this._country;
            }
            set
            {
                if ((this._country != value))
                {
                    this.RaiseDataMemberChanging("Country");
                    this.ValidateProperty("Country", value);
                    this._country = value;
                    this.RaiseDataMemberChanged("Country");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'Employee1' value.
        /// </summary>
        [Association("Employee_Employee", "ReportsTo", "EmployeeID", IsForeignKey=true)]
        [XmlIgnore()]
        public Employee Employee1
        {
            get
            {
                if ((this._employee1 == null))
                {
                    // The filter picks, from the loaded Employee entities, the one whose
                    // EmployeeID equals this ReportsTo.
                    this._employee1 = new EntityRef<Employee>(this, "Employee1", this.FilterEmployee1);
                }
                return this._employee1.Entity;
            }
            set
            {
                // Reading through the getter also creates _employee1, which the code below writes
                // to.
                Employee previousValue = this.Employee1;
                if ((previousValue != value))
                {
                    this.ValidateProperty("Employee1", value);
                    if ((previousValue != null))
                    {
                        // The reference is cleared before removing this entity from the old
                        // manager's collection. The removal calls DetachEmployees1, which sets
                        // Employee1 to null; because the reference is already null, that nested
                        // call sees no change and returns.
                        this._employee1.Entity = null;
                        previousValue.Employees1.Remove(this);
                    }
                    if ((value != null))
                    {
                        // The foreign key follows the new manager: a manager with EmployeeID 2
                        // sets ReportsTo to 2, and a null manager clears ReportsTo to null.
                        this.ReportsTo = value.EmployeeID;
                    }
                    else
                    {
                        this.ReportsTo = default(Nullable<int>);
                    }
                    // The reference must be set before the Add below. The Add calls
                    // AttachEmployees1, which assigns Employee1 again; that nested assignment then
                    // finds the same value and stops instead of recursing.
                    this._employee1.Entity = value;
                    if ((value != null))
                    {
                        value.Employees1.Add(this);
                    }
                    // Only PropertyChanged is raised, since Employee1 is an association and not a
                    // data member.
                    this.RaisePropertyChanged("Employee1");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'EmployeeID' value.
        /// </summary>
        [DataMember()]
        [Editable(false, AllowInitialValue=true)]
        [Key()]
        [RoundtripOriginal()]
        public int EmployeeID
        {
            get
            {
                return this._employeeID;
            }
            set
            {
                if ((this._employeeID != value))
                {
                    // Unlike the other data members, this key raises no changing or changed pair,
                    // only PropertyChanged. Its Editable attribute permits only an initial value,
                    // and GetIdentity returns this field.
                    this.ValidateProperty("EmployeeID", value);
                    this._employeeID = value;
                    this.RaisePropertyChanged("EmployeeID");
                }
            }
        }

        /// <summary>
        /// Gets the 'Employees1' value.
        /// </summary>
        [Association("Employee_Employee", "EmployeeID", "ReportsTo")]
        [XmlIgnore()]
        public EntityCollection<Employee> Employees1
        {
            get
            {
                if ((this._employees1 == null))
                {
                    // The filter selects loaded employees whose ReportsTo equals this EmployeeID.
                    // The attach and detach callbacks rewrite each added or removed employee's
                    // Employee1 so that both sides agree.
                    this._employees1 = new EntityCollection<Employee>(this, "Employees1", this.FilterEmployees1, this.AttachEmployees1, this.DetachEmployees1);
                }
                return this._employees1;
            }
        }

        /// <summary>
        /// Gets or sets the 'Extension' value.
        /// </summary>
        [DataMember()]
        [StringLength(4)]
        public string Extension
        {
            get
            {
                return this._extension;
            }
            set
            {
                if ((this._extension != value))
                {
                    this.RaiseDataMemberChanging("Extension");
                    this.ValidateProperty("Extension", value);
                    this._extension = value;
                    this.RaiseDataMemberChanged("Extension");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'FirstName' value.
        /// </summary>
        [DataMember()]
        [Required()]
        [StringLength(10)]
        public string FirstName
        {
            get
            {
                return this._firstName;
            }
            set
            {
                if ((this._firstName != value))
                {
                    this.RaiseDataMemberChanging("FirstName");
                    // Required together with StringLength(10) means a null or empty first name
                    // fails validation, and so does an 11-character name.
                    this.ValidateProperty("FirstName", value);
                    this._firstName = value;
                    this.RaiseDataMemberChanged("FirstName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'HireDate' value.
        /// </summary>
        [DataMember()]
        public Nullable<System.DateTime> HireDate
        {
            get
            {
                return this._hireDate;
            }
            set
            {
                if ((this._hireDate != value))
                {
                    this.RaiseDataMemberChanging("HireDate");
                    this.ValidateProperty("HireDate", value);
                    this._hireDate = value;
                    this.RaiseDataMemberChanged("HireDate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'HomePhone' value.
        /// </summary>
        [DataMember()]
        [StringLength(24)]
        public string HomePhone
        {
            get
            {
                return this._homePhone;
            }
            set
            {
                if ((this._homePhone != value))
                {
                    this.RaiseDataMemberChanging("HomePhone");
                    this.ValidateProperty("HomePhone", value);
                    this._homePhone = value;
                    this.RaiseDataMemberChanged("HomePhone");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'LastName' value.
        /// </summary>
        [DataMember()]
        [Required()]
        [StringLength(20)]
        public string LastName
        {
            get
            {
                return this._lastName;
            }
            set
            {
                if ((this._lastName != value))
                {
                    this.RaiseDataMemberChanging("LastName");
                    this.ValidateProperty("LastName", value);
                    this._lastName = value;
                    this.RaiseDataMemberChanged("LastName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'Notes' value.
        /// </summary>
        [DataMember()]
        public string Notes
        {
            get
            {
                return this._notes;
            }
            set
            {
                if ((this._notes != value))
                {
                    this.RaiseDataMemberChanging("Notes");
                    this.ValidateProperty("Notes", value);
                    this._notes = value;
                    this.RaiseDataMemberChanged("Notes");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'Photo' value.
        /// </summary>
        [DataMember()]
        public byte[] Photo
        {
            get
            {
                return this._photo;
            }
            set
            {
                // Reference comparison: only assigning a different array object, or null, passes
                // this check.
                if ((this._photo != value))
                {
                    this.RaiseDataMemberChanging("Photo");
                    this.ValidateProperty("Photo", value);
                    this._photo = value;
                    this.RaiseDataMemberChanged("Photo");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'PhotoPath' value.
        /// </summary>
        [DataMember()]
        [StringLength(255)]
        public string PhotoPath
        {
            get
            {
                return this._photoPath;
            }
            set
            {
                if ((this._photoPath != value))
                {
                    this.RaiseDataMemberChanging("PhotoPath");
                    this.ValidateProperty("PhotoPath", value);
                    this._photoPath = value;
                    this.RaiseDataMemberChanged("PhotoPath");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'PostalCode' value.
        /// </summary>
        [DataMember()]
        [StringLength(10)]
        public string PostalCode
        {
            get
            {
                return this._postalCode;
            }
            set
            {
                if ((this._postalCode != value))
                {
                    this.RaiseDataMemberChanging("PostalCode");
                    this.ValidateProperty("PostalCode", value);
                    this._postalCode = value;
                    this.RaiseDataMemberChanged("PostalCode");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'Region' value.
        /// </summary>
        [DataMember()]
        [StringLength(15)]
        public string Region
        {
            get
            {
                return this._region;
            }
            set
            {
                if ((this._region != value))
                {
                    this.RaiseDataMemberChanging("Region");
                    this.ValidateProperty("Region", value);
                    this._region = value;
                    this.RaiseDataMemberChanged("Region");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'ReportsTo' value.
        /// </summary>
        [DataMember()]
        [RoundtripOriginal()]
        public Nullable<int> ReportsTo
        {
            get
            {
                return this._reportsTo;
            }
            set
            {
                // The Employee1 setter also routes through here, so changing the manager always
                // updates this key and raises its notifications.
                if ((this._reportsTo != value))
                {
                    this.RaiseDataMemberChanging("ReportsTo");
                    this.ValidateProperty("ReportsTo", value);
                    this._reportsTo = value;
                    this.RaiseDataMemberChanged("ReportsTo");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'Title' value.
        /// </summary>
        [DataMember()]
        [StringLength(30)]
        public string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                if ((this._title != value))
                {
                    this.RaiseDataMemberChanging("Title");
                    this.ValidateProperty("Title", value);
                    this._title = value;
                    this.RaiseDataMemberChanged("Title");
                }
            }
        }

        /// <summary>
        /// Gets or sets the 'TitleOfCourtesy' value.
        /// </summary>
        [DataMember()]
        [StringLength(25)]
        public string TitleOfCourtesy
        {
            get
            {
                return this._titleOfCourtesy;
            }
            set
            {
                if ((this._titleOfCourtesy != value))
                {
                    this.RaiseDataMemberChanging("TitleOfCourtesy");
                    this.ValidateProperty("TitleOfCourtesy", value);
                    this._titleOfCourtesy = value;
                    this.RaiseDataMemberChanged("TitleOfCourtesy");
                }
            }
        }

        /// <summary>
        /// Called when a relationship filter property has changed.
        /// </summary>
        /// <param name="entity">The entity.</param>
        private bool FilterEmployee1(Employee entity)
        {
            // With ReportsTo 2, only the entity with EmployeeID 2 matches. With ReportsTo null,
            // the HasValue check excludes every entity.
            return ((entity.EmployeeID == this.ReportsTo) 
                        && this.ReportsTo.HasValue);
        }

        /// <summary>
        /// Called when a filtered entity has been attached.
        /// </summary>
        /// <param name="entity">The entity.</param>
        private void AttachEmployees1(Employee entity)
        {
            // Goes through the Employee1 setter, which sets this entity's ReportsTo to this
            // employee's EmployeeID and links the reference.
            entity.Employee1 = this;
        }

        /// <summary>
        /// Called when a filtered entity has been detached.
        /// </summary>
        /// <param name="entity">The entity.</param>
        private void DetachEmployees1(Employee entity)
        {
            // Clearing the reference through the setter also resets the detached employee's
            // ReportsTo to null.
            entity.Employee1 = null;
        }

        /// <summary>
        /// Called when a relationship filter property has changed.
        /// </summary>
        /// <param name="entity">The entity.</param>
        private bool FilterEmployees1(Employee entity)
        {
            // With EmployeeID 5, employees with ReportsTo 5 match and employees with a null
            // ReportsTo never do.
            return ((entity.ReportsTo == this.EmployeeID) 
                        && entity.ReportsTo.HasValue);
        }

        /// <summary>
        /// Called during an explicit call to 'GetIdentity' in order to determine
        /// the value of an entity's primary key, if it has one.
        /// </summary>
        /// <returns>The primary key value.</returns>
        public override object GetIdentity()
        {
            // Returns the boxed key, which is the same value the Key attribute marks on
            // EmployeeID.
            return this._employeeID;
        }

        /// <summary>
        /// Listeners on this event get the Subordinates notification raised by OnPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds the number of direct reports computed when the row loads; it has no DataMember
        /// attribute, so it is neither serialized nor tracked as entity data.
        /// </summary>
        private int subordinates;
        /// <summary>
        /// Holds a count that is valid only for the items present in the grid source when it was
        /// computed; it is not updated when the relationship changes.
        /// </summary>
        public int Subordinates
        {
            get
            {
                return this.subordinates;
            }
            set 
            {
                // Assigning the same count raises nothing, so repeated row loads with an unchanged
                // count cause no rebinding.
                if (value != this.subordinates)
                {
                    this.subordinates = value;
                    this.OnPropertyChanged("Subordinates");
                }
            }
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            // The handler is copied to a local so that a listener removed between the null check
            // and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, args);
            // The change is also raised through the entity's own notification, so listeners
            // attached through the base class see Subordinates change too.
            this.RaisePropertyChanged(args.PropertyName);
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Wraps the property name in event arguments and passes them to the overload above.
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
