/*
 * Holds one vehicle sale row, read through DbFieldMap column tags, for binding in WPF views. Most
 * properties are plain auto-properties that raise no change notifications. Only the three CIT
 * alert flags have backing fields and raise PropertyChanged through the base class, each also
 * raising it for the computed HasNoAlerts so a binding to it refreshes. Totals such as
 * GrossProfitTotal and GrossProfitFinanceTotal are stored values, not sums worked out here.
 */
using System;
using Docmo_Common.Infrastructure.Components;
using Docmo_Common.Wpf.Infrastructure;

namespace RalleVik.SalesManagement
{
    /// <summary>
    /// One vehicle sale: the deal, its salespersons' shares, gross profit and F&amp;I figures, and the
    /// three CIT alert flags with their comments.
    /// </summary>
    public class VehicleSalesEntry : NotifierEntityBase
    {
        /// <summary>
        /// Backing fields for the three alert flags; only the property setters below change them,
        /// which keeps the HasNoAlerts notifications in step.
        /// </summary>
        private bool citHasAlertFunding;
        private bool citHasAlertTitlework;
        private bool citHasAlertTradeTitlework;

        [DbFieldMap("id")]
        public int Id { get; set; }

        [DbFieldMap("store_id")]
        public int StoreId { get; set; }

        [DbFieldMap("store_name")]
        public string StoreName { get; set; }

        [DbFieldMap("entry_date")]
        public DateTime Date { get; set; }

        /// <summary>
        /// The primary and secondary salesperson each have their own name, units and gross profit
        /// total columns, read and written independently.
        /// </summary>
        [DbFieldMap("sales_person1")]
        public string PrimarySalesPerson { get; set; }

        [DbFieldMap("sales_person2")]
        public string SecondarySalesPerson { get; set; }

        [DbFieldMap("sales_person1_units")]
        public double PrimarySalesPersonUnits { get; set; }

        [DbFieldMap("sales_person2_units")]
        public double SecondarySalesPersonUnits { get; set; }

        [DbFieldMap("sales_person1_gp_total")]
        public double PrimarySalesPersonGrossProfitTotal { get; set; }

        [DbFieldMap("sales_person2_gp_total")]
        public double SecondarySalesPersonGrossProfitTotal { get; set; }

        [DbFieldMap("customer_name")]
        public string CustomerName { get; set; }

        [DbFieldMap("sale_type")]
        public string SaleType { get; set; }

        [DbFieldMap("stock_num")]
        public string StockNumber { get; set; }

        [DbFieldMap("unit_desc")]
        public string UnitDescription { get; set; }

        [DbFieldMap("trade_in_desc")]
        public string TradeUnitDescription { get; set; }

        [DbFieldMap("spiff_amnt")]
        public double SpiffAmount { get; set; }

        [DbFieldMap("flat_amnt")]
        public double FlatAmount { get; set; }

        [DbFieldMap("vehicle_gp_base")]
        public double GrossProfitBase { get; set; }

        [DbFieldMap("vehicle_gp_promo")]
        public double GrossProfitPromo { get; set; }

        /// <summary>
        /// Read from its own column, not computed from base, promo, fees or HD promo; editing one
        /// of those does not change it.
        /// </summary>
        [DbFieldMap("vehicle_gp_total")]
        public double GrossProfitTotal { get; set; }

        [DbFieldMap("vehicle_gp_fees")]
        public double GrossProfitFees { get; set; }

        [DbFieldMap("vehicle_gp_hd_promo")]
        public double GrossProfitHDPromo { get; set; }

        [DbFieldMap("vehicle_gp_notes")]
        public string GrossProfitNotes { get; set; }

        [DbFieldMap("fi_vip_gp")]
        public double GrossProfitVip { get; set; }

        [DbFieldMap("fi_esp_gp")]
        public double GrossProfitEsp { get; set; }

        [DbFieldMap("fi_gap_gp")]
        public double GrossProfitGap { get; set; }

        [DbFieldMap("fi_tire_wheel_gp")]
        public double GrossProfitTireWheel { get; set; }

        [DbFieldMap("fi_reserve_profit")]
        public double ReserveProfit { get; set; }

        [DbFieldMap("fi_other1_gp")]
        public double GrossProfitOther { get; set; }

        [DbFieldMap("fi_total_gp")]
        public double GrossProfitFinanceTotal { get; set; }

        [DbFieldMap("fi_vin")]
        public string FinanceVin { get; set; }

        [DbFieldMap("fi_vip")]
        public bool FinanceVip { get; set; }

        [DbFieldMap("fi_esp")]
        public bool FinanceEsp { get; set; }

        [DbFieldMap("fi_gap")]
        public bool FinanceGap { get; set; }

        [DbFieldMap("fi_tire_wheel")]
        public bool FinanceTireWheel { get; set; }

        [DbFieldMap("fi_other1")]
        public bool FinanceOther { get; set; }

        [DbFieldMap("fi_max_approval")]
        public double MaxApprovalAmount { get; set; }

        [DbFieldMap("fi_financed_amnt")]
        public double FinancedAmount { get; set; }

        [DbFieldMap("fi_deal_type")]
        public string FinanceDealType { get; set; }

        [DbFieldMap("fi_person")]
        public string FinancePerson { get; set; }

        /// <summary>
        /// Setting this flag raises PropertyChanged for itself and for HasNoAlerts, even when the
        /// value is unchanged. For example, setting it to true while the other two flags are false
        /// turns HasNoAlerts from true to false.
        /// </summary>
        [DbFieldMap("cit_alert_funding")]
        public bool CitHasAlertFunding
        {
            get => citHasAlertFunding;
            set
            {
                citHasAlertFunding = value;
                OnPropertyChanged(nameof(CitHasAlertFunding));
                OnPropertyChanged(nameof(HasNoAlerts));
            }
        }

        /// <summary>
        /// Alert comments are plain properties and raise no change notification when set.
        /// </summary>
        [DbFieldMap("cit_alert_funding_comments")]
        public string CitAlertFundingComments { get; set; }

        /// <summary>
        /// Same pattern as the funding flag: store the value, then notify for this property and for
        /// HasNoAlerts.
        /// </summary>
        [DbFieldMap("cit_alert_titlework")]
        public bool CitHasAlertTitlework
        {
            get => citHasAlertTitlework;
            set
            {
                citHasAlertTitlework = value;
                OnPropertyChanged(nameof(CitHasAlertTitlework));
                OnPropertyChanged(nameof(HasNoAlerts));
            }
        }

        [DbFieldMap("cit_alert_titlework_comments")]
        public string CitAlertTitleworkComments { get; set; }

        /// <summary>
        /// Third flag in the pattern; a new alert flag would need the same double notification and
        /// a term in HasNoAlerts.
        /// </summary>
        [DbFieldMap("cit_alert_trade_titlework")]
        public bool CitHasAlertTradeTitlework
        {
            get => citHasAlertTradeTitlework;
            set
            {
                citHasAlertTradeTitlework = value;
                OnPropertyChanged(nameof(CitHasAlertTradeTitlework));
                OnPropertyChanged(nameof(HasNoAlerts));
            }
        }

        [DbFieldMap("cit_alert_trade_titlework_comments")]
        public string CitAlertTradeTitleworkComments { get; set; }

        /// <summary>
        /// True while none of the three alert flags is set.
        /// </summary>
        public bool HasNoAlerts => !CitHasAlertFunding && !CitHasAlertTitlework && !CitHasAlertTradeTitlework;
    }
}
