/*
 * A plain data row of one day's sales, gross profit, labor, parts and hours figures for an
 * employee at a store and department. Each auto-property is tagged with its DbFieldMap column
 * name, several of which contain spaces. It has no logic and raises no change events.
 */
using System;
using Docmo_Common.Infrastructure.Components;

namespace RalleVik.SalesManagement
{
    public class DailySalesEntry
    {
        /// <summary>
        /// Besides the name, the row carries two separate employee identifiers: a string from the
        /// ID column and an integer from the EmployeeId column.
        /// </summary>
        [DbFieldMap("Name")]
        public string EmployeeName { get; set; }

        //employee given id
        [DbFieldMap("ID")]
        public string EmployeeGivenId { get; set; }

        [DbFieldMap("Item of Month")]
        public int ItemOfMonthCount { get; set; }

        [DbFieldMap("Sales")]
        public double SalesAmount { get; set; }

        [DbFieldMap("GP")]
        public double GrossProfitAmount { get; set; }

        [DbFieldMap("Labor Sales")]
        public double LaborSalesAmount { get; set; }

        [DbFieldMap("Parts to WO Sales")]
        public double PartsWorkOrderSalesAmount { get; set; }

        //employee id
        [DbFieldMap("EmployeeId")]
        public int EmployeeId { get; set; }

        [DbFieldMap("StoreId")] 
        public int StoreId { get; set; }

        [DbFieldMap("Store")]
        public string StoreName { get; set; }

        [DbFieldMap("DepartmentId")] 
        public int DepartmentId { get; set; }

        [DbFieldMap("Department")]
        public string DepartmentName { get; set; }

        [DbFieldMap("Date")]
        public DateTime SalesDate { get; set; }


        [DbFieldMap("Billed Hours")]
        public double BilledHours { get; set; }

        [DbFieldMap("Clocked Hours")]
        public double ClockedHours { get; set; }
    }
}
