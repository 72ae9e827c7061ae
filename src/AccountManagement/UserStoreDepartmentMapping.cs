/*
 * Holds one user's assignment to one store: a manager flag, the assigned departments, and a
 * checkbox list covering all departments. The two Sync methods copy state between Departments and
 * DepartmentSelections in either direction.
 */
using Docmo_Common.Infrastructure;
using Docmo_Common.Wpf.Infrastructure;
using Docmo_Common.Wpf.Lib;
using RalleVik.DepartmentManagement;
using RalleVik.StoreManagement;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace RalleVik.AccountManagement
{
    public class UserStoreDepartmentMapping : NotifierEntityBase
    {
        #region Private store

        private int userId;
        private Store store;
        private bool isStoreManager;
        private List<Department> departments;
        private ObservableCollection<EntitySelection<Department>> departmentSelections;

        #endregion
        #region Public properties

        public int UserId
        {
            get
            {
                return this.userId;
            }
            set
            {
                this.userId = value;
                OnPropertyChanged("UserId");
            }
        }

        /// <summary>
        /// Every mapping has a distinct store.
        /// </summary>
        public Store Store
        {
            get
            {
                return this.store;
            }
            set
            {
                this.store = value;
                OnPropertyChanged("Store");
            }
        }

        public bool IsStoreManager
        {
            get
            {
                return this.isStoreManager;
            }
            set
            {
                this.isStoreManager = value;
                OnPropertyChanged("IsStoreManager");
            }
        }

        public List<Department> Departments
        {
            get
            {
                return this.departments;
            }
            set
            {
                // Setting the list also raises a change for IsStoreManager, so bindings on that
                // flag re-read it.
                this.departments = value;
                OnPropertyChanged("Departments");
                OnPropertyChanged("IsStoreManager");
            }
        }

        /// <summary>
        /// One entry per department with an IsSelected flag, which the view binds to.
        /// </summary>
        public ObservableCollection<EntitySelection<Department>> DepartmentSelections
        {
            get
            {
                return this.departmentSelections;
            }
            set
            {
                this.departmentSelections = value;
                OnPropertyChanged("DepartmentSelections");
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Checks each selection whose department Id appears among the non-null entries of
        /// Departments. It does nothing when DepartmentSelections is null.
        /// </summary>
        public void SyncDepartmentSelectionsFromDepartments()
        {
            if (DepartmentSelections != null)
            {
                foreach (var entitySelection in this.DepartmentSelections)
                    entitySelection.IsSelected = Departments.Any(d => (d != null) && d.Id == entitySelection.Entity.Id);
            }
        }

        /// <summary>
        /// Refills the same Departments list in place with clones of the checked departments. For a
        /// store manager it then appends a single null entry, which the readers in this code skip.
        /// For example, checked A and C with the manager flag set gives [A, C, null].
        /// </summary>
        public void SyncDepartmentsFromDepartmentSelections()
        {
            this.Departments.Clear();
            foreach (EntitySelection<Department> departmentSelection in this.DepartmentSelections.Where(ds => ds.IsSelected))
            {
                this.Departments.Add(departmentSelection.Entity.Clone());
            }

            if (this.IsStoreManager && !this.Departments.Any(d => d == null))
                this.Departments.Add(null);
        }

        #endregion
    }
}
