namespace RalleVik.Common
{
    #region [ Enums ]
    /// <summary>
    /// The members are numbered explicitly from 1, and none has the value 0. A
    /// default(CitAlertType), or an uninitialized field of this type, therefore matches no named
    /// member and should be treated as unset.
    /// </summary>
    public enum CitAlertType
    {
        /// <summary>
        /// Keep these numeric values fixed when adding or reordering members. A cast to or from int
        /// maps a stored number straight to a member, so renumbering would change what existing
        /// values mean.
        /// </summary>
        Funding = 1,
        Titlework= 2,
        /// <summary>
        /// New alert kinds should take the next unused number rather than reuse one, so that older
        /// stored values keep their meaning.
        /// </summary>
        TradeTitlework = 3,
    }
    #endregion
}

namespace RalleVik
{
    #region [ Constants ]
    /// <summary>
    /// Class to hold constants used across application.
    /// </summary>
    public static class Constants
    {
        #region [ General ]
        /// <summary>
        /// Initialization Hashing component with a salt
        /// </summary>
        public const string HASH_INIT_UN = "HASHING_SALT_PLACEHOLDER";

        /// <summary>
        /// Initialization Hashing component with a salt
        /// </summary>
        public const string HASH_INIT_PASSWORD = "PASSWORD_SALT_PLACEHOLDER";

        /// <summary>
        /// Constant to hold login page name.
        /// </summary>
        public const string LOGIN_TITLE = "Login";

        /// <summary>
        /// Constant to hold user management page name.
        /// </summary>
        public const string USER_MANAGEMENT_TITLE = "User Management";

        /// <summary>
        /// Constant to hold change password page name.
        /// </summary>
        public const string CHANGE_PASSWORD_TITLE = "Change Password";

        /// <summary>
        /// Department name and code for VHS department
        /// </summary>
        public const string VEHICLE_DEPARTMENT_NAME = "Vehicle";
        /// <summary>
        /// Each department has a display name and a short code. The code is the compact key and is
        /// kept separate from the name, which can contain characters such as '&amp;'. Codes must
        /// stay unique across departments, or lookups by code become ambiguous.
        /// </summary>
        public const string VEHICLE_DEPARTMENT_CODE = "VHS";

        /// <summary>
        /// Department name and code for Finance department
        /// </summary>
        public const string FINANCE_DEPARTMENT_NAME = "F&I";
        /// <summary>
        /// The display name contains '&amp;'. Markup such as XAML or XML needs that character
        /// escaped, so code should match on this short code rather than on the name.
        /// </summary>
        public const string FINANCE_DEPARTMENT_CODE = "FI";

        /// <summary>
        /// Department name and code for Accounting department
        /// </summary>
        public const string ACCOUNTING_DEPARTMENT_NAME = "Accounting";
        /// <summary>
        /// These are const fields, so each value is copied into every calling assembly at compile
        /// time. Changing a code means rebuilding every project that uses it, or the old code stays
        /// in effect there.
        /// </summary>
        public const string ACCOUNTING_DEPARTMENT_CODE = "ACT";

        /// <summary>
        /// Department name and code for CIT department
        /// </summary>
        public const string CIT_DEPARTMENT_NAME = "CIT";
        /// <summary>
        /// For this department the name and the code are the same string. Code must not assume that
        /// name and code always differ.
        /// </summary>
        public const string CIT_DEPARTMENT_CODE = "CIT";

        /// <summary>
        /// Department name and code for Payroll department
        /// </summary>
        public const string PAYROLL_DEPARTMENT_NAME = "Payroll";
        /// <summary>
        /// Codes vary in length, from two letters here to four for Parts OTC. Code must not assume
        /// a fixed code width.
        /// </summary>
        public const string PAYROLL_DEPARTMENT_CODE = "PR";

        /// <summary>
        /// Department name and code for GM Department
        /// </summary>
        public const string INVENTORY_DEPARTMENT_NAME = "General Merchandise";
        /// <summary>
        /// Here the name is spelled out while the code is two letters. Matching should use this
        /// code rather than try to derive it from the name.
        /// </summary>
        public const string INVENTORY_DEPARTMENT_CODE = "GM";

        /// <summary>
        /// Department name and code for Service Department
        /// </summary>
        public const string SERVICE_DEPARTMENT_NAME = "Service";
        /// <summary>
        /// The codes appear in upper case. A comparison that is case sensitive needs stored values
        /// in the same case.
        /// </summary>
        public const string SERVICE_DEPARTMENT_CODE = "SRV";

        /// <summary>
        /// Department name and code for PO Department
        /// </summary>
        public const string PARTS_OTC_DEPARTMENT_NAME = "Parts OTC";
        /// <summary>
        /// This four-letter code matches the prefix of PARTS_OTC_VIEW_PERMISSION_NAME. Keep the two
        /// in step if either is renamed.
        /// </summary>
        public const string PARTS_OTC_DEPARTMENT_CODE = "POTC";

        /// <summary>
        /// Department name and code for Online department
        /// </summary>
        public const string ONLINE_DEPARTMENT_NAME = "Online";
        /// <summary>
        /// This code matches the prefix of ONLINE_VIEW_PERMISSION_NAME. Renaming one without the
        /// other breaks that visible pairing.
        /// </summary>
        public const string ONLINE_DEPARTMENT_CODE = "ONL";

        /// <summary>
        /// Department name and code for Technician Department
        /// </summary>
        public const string TECHNICIAN_DEPARTMENT_NAME = "Technician";
        /// <summary>
        /// No permission or role constant here uses this code. Adding a new department needs a
        /// unique name and code pair like the others.
        /// </summary>
        public const string TECHNICIAN_DEPARTMENT_CODE = "TCH";

        #endregion

        #region [ Role Constants ]
        /// <summary>
        /// Constant to hold the admin role name.
        /// </summary>
        public const string ADMIN_ROLE_NAME = "Admin";

        /// <summary>
        /// Constant to hold the store manager role name.
        /// </summary>
        public const string STORE_MANAGER_ROLE_NAME = "StoreManager";

        /// <summary>
        /// Constant to hold the leaderboard view role name.
        /// </summary>
        public const string LEADERBOARD_VIEWER_ROLE_NAME = "LeaderboardViewer";

        /// <summary>
        /// Constant to hold the vehicle sales manager role name.
        /// </summary>
        public const string VEHICLE_SALES_MANAGER_ROLE_NAME = "VehicleSalesManager";

        /// <summary>
        /// Constant to hold the CIT view role name.
        /// </summary>
        public const string CIT_VIEWER_ROLE_NAME = "CITViewer";

        /// <summary>
        /// Constant to hold commission view role name.
        /// </summary>
        public const string COMMISSION_VIEWER_ROLE_NAME = "CommissionViewer";

        /// <summary>
        /// Constant to hold commission mgmt role name.
        /// </summary>
        public const string VEHICLE_SALES_COMMISSION_MANAGER_ROLE_NAME = "SalesCommissionManager";

        /// <summary>
        /// Constant to hold commission mgmt role name.
        /// </summary>
        public const string FINANCE_COMMISSION_MANAGER_ROLE_NAME = "FinanceCommissionManager";

        /// <summary>
        /// Constant to hold inventory manager role name.
        /// </summary>
        public const string INVENTORY_MANAGER_ROLE_NAME = "InventoryManager";

        /// <summary>
        /// Constant to hold accounting viewer role name.
        /// </summary>
        public const string ACCOUNTING_VIEWER_ROLE_NAME = "AccountingViewer";

        /// <summary>
        /// Constant to hold CIT editor role name.
        /// </summary>
        public const string CIT_EDITOR_ROLE_NAME = "CITEditor";

        /// <summary>
        /// Constant to hold service viewer role name.
        /// </summary>
        public const string SERVICE_VIEWER_ROLE_NAME = "ServiceViewer";

        /// <summary>
        /// Constant to hold parts viewer role name.
        /// </summary>
        public const string PARTS_OCT_VIEWER_ROLE_NAME = "PartsViewer";

        /// <summary>
        /// Constant to hold online viewer role name.
        /// </summary>
        public const string ONLINE_VIEWER_ROLE_NAME = "OnlineViewer";

        #endregion

        #region [ Permission Constants ]
        /// <summary>
        /// Constant to hold user management view permission name.
        /// </summary>
        public const string USER_MANAGEMENT_VIEW_PERMISSION_NAME = "UM_CanView";

        /// <summary>
        /// Constant to hold user management department permission name.
        /// </summary>
        public const string USER_MANAGEMENT_DEPARTMENT_PERMISSION_NAME = "UM_CanAssignDept";

        /// <summary>
        /// Constant to hold employee management view permission.
        /// </summary>
        public const string EMPLOYEE_MANAGEMENT_VIEW_PERMISSION_NAME = "EM_CanView";

        /// <summary>
        /// Constant to hold employee management sales commission permission.
        /// </summary>
        public const string EMPLOYEE_MANAGEMENT_SALES_COMMISSION_PERMISSION_NAME = "EM_CanManageSalesCommissions";

        /// <summary>
        /// Constant to hold employee management finance commission permission.
        /// </summary>
        public const string EMPLOYEE_MANAGEMENT_FINANCE_COMMISSION_PERMISSION_NAME = "EM_CanManageFinanceCommissions";

        /// <summary>
        /// Constant to hold daily sales entry view permission.
        /// </summary>
        public const string DAILY_SALES_LEADERBOARD_VIEW_PERMISSION_NAME = "DS_CanViewLeaderboard";

        /// <summary>
        /// Constant to hold daily sales update view permission.
        /// </summary>
        public const string DAILY_SALES_UPDATE_VIEW_PERMISSION_NAME = "DS_CanViewUpdate";

        /// <summary>
        /// Constant to hold vehicle sales entry view permission.
        /// </summary>
        public const string VEHICLE_SALES_SALES_ENTRY_VIEW_PERMISSION_NAME = "VHS_CanViewSalesEntry";

        /// <summary>
        /// Constant to hold vehicle sales manager report view permission.
        /// </summary>
        public const string VEHICLE_SALES_MANAGER_REPORT_VIEW_PERMISSION_NAME = "VHS_CanViewManagerReport";

        /// <summary>
        /// Constant to hold vehicle sales leaderboard view permission.
        /// </summary>
        public const string VEHICLE_SALES_LEADERBOARD_VIEW_PERMISSION_NAME = "VHS_CanViewSalesLeaderboard";

        /// <summary>
        /// Constant to hold vehicle finance leaderboard view permission.
        /// </summary>
        public const string VEHICLE_SALES_FINANCE_LEADERBOARD_VIEW_PERMISSION_NAME = "VHS_CanViewFinanceLeaderboard";

        /// <summary>
        /// Constant to hold vehicle sales gp details view permission.
        /// </summary>
        public const string VEHICLE_SALES_GP_DETAILS_VIEW_PERMISSION_NAME = "VHS_CanViewGPDetails";

        /// <summary>
        /// Constant to hold vehicle sales gp details edit permission.
        /// </summary>
        public const string VEHICLE_SALES_GP_DETAILS_EDIT_PERMISSION_NAME = "VHS_CanEditGPDetails";

        /// <summary>
        /// Constant to hold CIT Updates view permission.
        /// </summary>
        public const string CIT_VIEW_PERMISSION_NAME = "CIT_CanView";

        /// <summary>
        /// Constant to edit CIT.
        /// </summary>
        public const string CIT_EDIT_PERMISSION_NAME = "CIT_CanEdit";

        /// <summary>
        /// Constant to hold commission report view permission.
        /// </summary>
        public const string COMMISSION_REPORT_VIEW_PERMISSION_NAME = "COMM_CanViewReport";

        /// <summary>
        /// Constant to hold commission summary round table drilldown view permission.
        /// </summary>
        public const string COMMISSION_DRILLDOWN_VIEW_PERMISSION_NAME = "COMM_CanViewDrilldown";

        /// <summary>
        /// Constant to hold release notes view permission.
        /// </summary>
        public const string RELEASE_NOTES_VIEW_PERMISSION_NAME = "RN_CanView";

        /// <summary>
        /// Constant to hold Inventory reports view permission.
        /// </summary>
        public const string INVENTORY_VIEW_PERMISSION_NAME = "INV_CanView";

        /// <summary>
        /// Constant to hold Inventory MTD entry view permissions.
        /// </summary>
        public const string INVENTORY_MTD_ENTRY_VIEW_PERMISSION_NAME = "INV_CanViewMTDEntry";

        /// <summary>
        /// Constant to hold Inventory MTD edit permissions.
        /// </summary>
        public const string INVENTORY_MTD_ENTRY_EDIT_PERMISSION_NAME = "INV_CanEditMTDEntry";

        /// <summary>
        /// Constant to hold inventory Batch entry category management permission name.
        /// </summary>
        public const string INVENTORY_CATETORY_MANAGEMENT_PERMISSION_NAME = "INV_CanManageCategory";

        /// <summary>
        /// Constant to hold Inventory Batch Data view entry permissions.
        /// </summary>
        public const string INVENTORY_BATCH_ENTRY_VIEW_PERMISSION_NAME = "INV_CanViewBatchEntry";

        /// <summary>
        /// Constant to hold Inventory Batch Data entry permissions.
        /// </summary>
        public const string INVENTORY_BATCH_ENTRY_EDIT_PERMISSION_NAME = "INV_CanEditBatchEntry";

        /// <summary>
        /// Constant to hold Inventory DEFCON view permissions.
        /// </summary>
        public const string INVENTORY_DEFCON_VIEW_PERMISSION_NAME = "INV_CanViewDEFCON";

        /// <summary>
        /// Constant to hold OTB Category Report view permissions.
        /// </summary>
        public const string OTB_CATETORY_REPORT_VIEW_PERMISSION_NAME = "OTB_CanViewCategoryReport";

        /// <summary>
        /// Constant to hold OTB Group Report view permissions.
        /// </summary>
        public const string OTB_GROUP_REPORT_VIEW_PERMISSION_NAME = "OTB_CanViewGroupReport";

        /// <summary>
        /// Constant to hold OTB Summary Report view permissions.
        /// </summary>
        public const string OTB_SUMMARY_REPORT_VIEW_PERMISSION_NAME = "OTB_CanViewSummaryReport";

        /// <summary>
        /// Constant to hold Accounting View permission.
        /// </summary>
        public const string ACCOUNTING_VIEW_PERMISSION_NAME = "ACT_CanView";

        /// <summary>
        /// Constant to hold Service View permission.
        /// </summary>
        public const string SERVICE_VIEW_PERMISSION_NAME = "SRV_CanView";

        /// <summary>
        /// Constant to hold Parts OTC View permission.
        /// </summary>
        public const string PARTS_OTC_VIEW_PERMISSION_NAME = "POTC_CanView";

        /// <summary>
        /// Constant to hold Online View permission.
        /// </summary>
        public const string ONLINE_VIEW_PERMISSION_NAME = "ONL_CanView";

        #endregion

        #region [ OTB ]

        /// <summary>
        /// Constant field to hold default projected sales increase
        /// </summary>
        public const double OTB_PROJECTED_INCREASE_DEFAULT = 0.001;

        /// <summary>
        /// Constant field to hold default projected margin
        /// </summary>
        public const double OTB_PROJECTED_MARGIN_DEFAULT = .465;

        /// <summary>
        /// Constant field to hold default projected turns
        /// </summary>
        public const double OTB_PROJECTED_TURNS_DEFAULT = 3.5;

        /// <summary>
        /// Constant to hold months count
        /// </summary>
        public const int OTB_MONTHS_COUNT = 18;

        #endregion

        #region [ Projection Field Names ]

        /// <summary>
        /// Constant to hold increase projection field name
        /// </summary>
        public const string INCREASE_PROJECTION_FIELD_NAME = "projected_increase";

        /// <summary>
        /// Constant to hold margin projection field name
        /// </summary>
        public const string MARGIN_PROJECTION_FIELD_NAME = "projected_margin";

        /// <summary>
        /// Constant to hold turns projection field name
        /// </summary>
        public const string TURNS_PROJECTION_FIELD_NAME = "projected_turns";

        /// <summary>
        /// Constant to hold expected order projection field name
        /// </summary>
        public const string EXPECTED_ORDER_PROJECTION_FIELD_NAME = "future_order_expected";

        /// <summary>
        /// Constant to hold sales projection field name
        /// </summary>
        public const string SALES_PROJECTION_FIELD_NAME = "projected_sales_override";

        /// <summary>
        /// Constant to hold cogs projection field name
        /// </summary>
        public const string COGS_PROJECTION_FIELD_NAME = "projected_cogs_override";

        #endregion

        #region [ Excel Formats ]

        /// <summary>
        /// Constant to hold accounting cell format code.
        /// </summary>
        public const string ACCT_FORMAT_CODE = "Acct";

        /// <summary>
        /// Constant to hold accounting cell format.
        /// </summary>
        public const string ACCT_FORMAT = @"_($* #,##0.00_);_($* (#,##0.00);_($* ""-""??_);_(@_)";

        /// <summary>
        /// Constant to hold percent cell format code.
        /// </summary>
        public const string PERCENT_FORMAT_CODE = "Percent";
        
        /// <summary>
        /// Constant to hold percent cell format.
        /// </summary>
        public const string PERCENT_FORMAT = @"0.0%";

        /// <summary>
        /// Constant to hold regular cell format code.
        /// </summary>
        public const string NUMBER_FORMAT_CODE = "Number";

        /// <summary>
        /// Constant to hold regular cell format.
        /// </summary>
        public const string NUMBER_FORMAT = @"0.0";

        #endregion

        #region [ DEFCON ]

        /// <summary>
        /// DEFCON report type for current month in current year.
        /// </summary>
        public const string DEFCON_CURRENT_MONTH_REPORT_TYPE = "Current_Year_Current_Month";

        /// <summary>
        /// DEFCON report type for next month in current year.
        /// </summary>
        public const string DEFCON_NEXT_MONTH_REPORT_TYPE = "Current_Year_Next_Month";

        /// <summary>
        /// DEFCON report type for current month in previous year.
        /// </summary>
        public const string DEFCON_PREV_YEAR_CURRENT_MONTH_REPORT_TYPE = "Prev_Year_Current_Month";

        /// <summary>
        /// DEFCON report type for next month in previous year.
        /// </summary>
        public const string DEFCON_PREV_YEAR_NEXT_MONTH_REPORT_TYPE = "Prev_Year_Next_Month";


        /// <summary>
        /// Summary report eetrieval type for current month data.
        /// </summary>
        public const string SUMMARY_CURRENT_MONTH_REPORT_TYPE = "current_month_summary";

        /// <summary>
        /// Summary report eetrieval type for next month data.
        /// </summary>
        public const string SUMMARY_NEXT_MONTH_REPORT_TYPE = "next_month_summary";

        /// <summary>
        /// Summary report eetrieval type for previous year's sales.
        /// </summary>
        public const string SUMMARY_PREV_YEAR_SALES_REPORT_TYPE = "previous_year_sales";

        #endregion
    }
    #endregion
}
