/*
 * Holds the Cit fields of a vehicle sale on top of VehicleSalesEntry: financing amounts, seven
 * step flags, comments, a holdcheck, a registration check and mail tracking. Each stored property
 * is tagged with a DbFieldMap column name. Every setter stores its value, then calls
 * OnPropertyChanged for itself and for any computed property that reads it. IsAllStepsCompleted,
 * IsCitCompleted and NetCashAmount store nothing and are derived on every read from the flags and
 * amounts. Nullable dates are filled through write-only Db properties that turn DateTime.MinValue
 * into null.
 */
using System;
using Docmo_Common.Infrastructure.Components;

namespace RalleVik.SalesManagement
{
    public class CitSalesEntry : VehicleSalesEntry
    {
        /// <summary>
        /// Money figures for the sale; NetCashAmount reads the financed, floorplan and trade payoff
        /// amounts but not the others.
        /// </summary>
        private string citFinanceSource;
        private double citFinancedAmount;
        private double citFloorplanAmount;
        private double citTradePayoff;

        /// <summary>
        /// Seven of these flags are checked by IsAllStepsCompleted and set together by SetAllSteps;
        /// citCompleteEverything is stored separately and feeds neither.
        /// </summary>
        private bool citReceivedInAccounting;
        private bool citPaidInFull;
        private bool citPaidFloorplan;
        private bool citPaidTradeLien;
        private bool citCompleteTitlework;
        private bool citCompleteTradeTitlework;
        private bool citConfirmedRegistration;
        private bool citCompleteEverything;

        private string citComments;

        private double citHoldcheckAmount;
        /// <summary>
        /// Nullable so an unset date is null rather than DateTime.MinValue; see the Db setters
        /// below.
        /// </summary>
        private DateTime? citHoldcheckDepositDate;

        private DateTime? citRegCheckDate;
        private int citRegCheckNumber;
        private double citRegCheckAmount;
        private bool citRegCheckCleared;
        private string citRegState;

        private string citTrackingNumber;
        private DateTime? citTrackingMailedDate;
        private DateTime? citTrackingDeliveredDate;

        [DbFieldMap("cit_finance_source")]
        public string CitFinanceSource
        {
            get => citFinanceSource;
            set
            {
                citFinanceSource = value;
                OnPropertyChanged(nameof(CitFinanceSource));
            }
        }

        [DbFieldMap("cit_financed_amount")]
        public double CitFinancedAmount
        {
            get => citFinancedAmount;
            // Also raises NetCashAmount, because the net figure adds this amount whenever
            // CitPaidInFull is true.
            set
            {
                citFinancedAmount = value;
                OnPropertyChanged(nameof(CitFinancedAmount));
                OnPropertyChanged(nameof(NetCashAmount));
            }
        }

        [DbFieldMap("cit_floorplan_amount")]
        public double CitFloorplanAmount
        {
            get => citFloorplanAmount;
            // Also raises NetCashAmount, because the net figure subtracts this amount whenever
            // CitPaidFloorplan is true.
            set
            {
                citFloorplanAmount = value;
                OnPropertyChanged(nameof(CitFloorplanAmount));
                OnPropertyChanged(nameof(NetCashAmount));
            }
        }

        [DbFieldMap("cit_trade_payoff")]
        public double CitTradePayoff
        {
            get => citTradePayoff;
            set
            {
                citTradePayoff = value;
                OnPropertyChanged(nameof(CitTradePayoff));
                OnPropertyChanged(nameof(NetCashAmount));
                OnPropertyChanged(nameof(NetCashAmount));
            }
        }

        [DbFieldMap("cit_is_received_in_accounting")]
        public bool CitReceivedInAccounting
        {
            get => citReceivedInAccounting;
            // Each step flag raises IsAllStepsCompleted and IsCitCompleted as well, since both
            // read it and would otherwise change without a notification.
            set
            {
                citReceivedInAccounting = value;
                OnPropertyChanged(nameof(CitReceivedInAccounting));
                OnPropertyChanged(nameof(IsAllStepsCompleted));
                OnPropertyChanged(nameof(IsCitCompleted));
            }
        }

        [DbFieldMap("cit_is_paid_in_full")]
        public bool CitPaidInFull
        {
            get => citPaidInFull;
            // Payment flags also raise NetCashAmount, because each one switches its amount in or
            // out of the net figure.
            set
            {
                citPaidInFull = value;
                OnPropertyChanged(nameof(CitPaidInFull));
                OnPropertyChanged(nameof(IsAllStepsCompleted));
                OnPropertyChanged(nameof(IsCitCompleted));
                OnPropertyChanged(nameof(NetCashAmount));
            }
        }

        [DbFieldMap("cit_is_paid_floorplan")]
        public bool CitPaidFloorplan
        {
            get => citPaidFloorplan;
            set
            {
                citPaidFloorplan = value;
                OnPropertyChanged(nameof(CitPaidFloorplan));
                OnPropertyChanged(nameof(IsAllStepsCompleted));
                OnPropertyChanged(nameof(IsCitCompleted));
                OnPropertyChanged(nameof(NetCashAmount));
            }
        }

        [DbFieldMap("cit_is_paid_trade_lien")]
        public bool CitPaidTradeLien
        {
            get => citPaidTradeLien;
            set
            {
                citPaidTradeLien = value;
                OnPropertyChanged(nameof(CitPaidTradeLien));
                OnPropertyChanged(nameof(IsAllStepsCompleted));
                OnPropertyChanged(nameof(IsCitCompleted));
                OnPropertyChanged(nameof(NetCashAmount));
            }
        }

        [DbFieldMap("cit_is_complete_titlework")]
        public bool CitCompleteTitlework
        {
            get => citCompleteTitlework;
            set
            {
                citCompleteTitlework = value;
                OnPropertyChanged(nameof(CitCompleteTitlework));
                OnPropertyChanged(nameof(IsAllStepsCompleted));
                OnPropertyChanged(nameof(IsCitCompleted));
            }
        }

        [DbFieldMap("cit_is_complete_trade_titlework")]
        public bool CitCompleteTradeTitlework
        {
            get => citCompleteTradeTitlework;
            set
            {
                citCompleteTradeTitlework = value;
                OnPropertyChanged(nameof(CitCompleteTradeTitlework));
                OnPropertyChanged(nameof(IsAllStepsCompleted));
                OnPropertyChanged(nameof(IsCitCompleted));
            }
        }

        [DbFieldMap("cit_is_confirmed_registration")]
        public bool CitConfirmedRegistration
        {
            get => citConfirmedRegistration;
            set
            {
                citConfirmedRegistration = value;
                OnPropertyChanged(nameof(CitConfirmedRegistration));
                OnPropertyChanged(nameof(IsAllStepsCompleted));
                OnPropertyChanged(nameof(IsCitCompleted));
            }
        }

        [DbFieldMap("cit_is_complete_everything")]
        public bool CitCompleteEverything
        {
            get => citCompleteEverything;
            // Not read by IsAllStepsCompleted or SetAllSteps, so it raises only its own change.
            set
            {
                citCompleteEverything = value;
                OnPropertyChanged(nameof(CitCompleteEverything));
            }
        }

        [DbFieldMap("cit_comments")]
        public string CitComments
        {
            get => citComments;
            set
            {
                citComments = value;
                OnPropertyChanged(nameof(CitComments));
            }
        }

        [DbFieldMap("cit_holdcheck_amount")]
        public double CitHoldcheckAmount
        {
            get => citHoldcheckAmount;
            set
            {
                citHoldcheckAmount = value;
                OnPropertyChanged(nameof(CitHoldcheckAmount));
            }
        }

        [DbFieldMap("cit_holdcheck_deposit_date")]
        public DateTime HoldCheckDepositDateDb
        {
            set => CitHoldcheckDepositDate = (value == DateTime.MinValue) ? null : (DateTime?)value;
        }

        /// <summary>
        /// Carries no DbFieldMap; the column reaches it only through HoldCheckDepositDateDb.
        /// </summary>
        public DateTime? CitHoldcheckDepositDate
        {
            get => citHoldcheckDepositDate;
            set
            {
                citHoldcheckDepositDate = value;
                OnPropertyChanged(nameof(CitHoldcheckDepositDate));
            }
        }

        [DbFieldMap("cit_reg_check_date")]
        public DateTime CitRegCheckDateDb
        {
            set => CitRegCheckDate = (value == DateTime.MinValue) ? null : (DateTime?)value;
        }

        public DateTime? CitRegCheckDate
        {
            get => citRegCheckDate;
            set
            {
                citRegCheckDate = value;
                OnPropertyChanged(nameof(CitRegCheckDate));
            }
        }

        [DbFieldMap("cit_reg_check_number")]
        public int CitRegCheckNumber
        {
            get => citRegCheckNumber;
            set
            {
                citRegCheckNumber = value;
                OnPropertyChanged(nameof(CitRegCheckNumber));
            }
        }

        [DbFieldMap("cit_reg_check_amount")]
        public double CitRegCheckAmount
        {
            get => citRegCheckAmount;
            set
            {
                citRegCheckAmount = value;
                OnPropertyChanged(nameof(CitRegCheckAmount));
            }
        }

        [DbFieldMap("cit_reg_check_cleared")]
        public bool IsCitRegCheckCleared
        {
            get => citRegCheckCleared;
            set
            {
                citRegCheckCleared = value;
                OnPropertyChanged(nameof(IsCitRegCheckCleared));
            }
        }

        [DbFieldMap("cit_reg_state")]
        public string CitRegState
        {
            get => citRegState;
            set
            {
                citRegState = value;
                OnPropertyChanged(nameof(CitRegState));
            }
        }

        [DbFieldMap("cit_tracking_number")]
        public string CitTrackingNumber
        {
            get => citTrackingNumber;
            set
            {
                citTrackingNumber = value;
                OnPropertyChanged(nameof(CitTrackingNumber));
            }
        }

        [DbFieldMap("cit_tracking_mailed_date")]
        public DateTime CitTrackingMailedDateDb
        {
            set => CitTrackingMailedDate = (value == DateTime.MinValue) ? null : (DateTime?)value;
        }

        public DateTime? CitTrackingMailedDate
        {
            get => citTrackingMailedDate;
            set
            {
                citTrackingMailedDate = value;
                OnPropertyChanged(nameof(CitTrackingMailedDate));
            }
        }

        [DbFieldMap("cit_tracking_delivered_date")]
        public DateTime CitTrackingDeliveredDateDb
        {
            set => CitTrackingDeliveredDate = (value == DateTime.MinValue) ? null : (DateTime?)value;
        }

        public DateTime? CitTrackingDeliveredDate
        {
            get => citTrackingDeliveredDate;
            set
            {
                citTrackingDeliveredDate = value;
                OnPropertyChanged(nameof(CitTrackingDeliveredDate));
            }
        }

        /// <summary>
        /// True only when all seven step flags are true; CitCompleteEverything is not part of the
        /// check. It is recomputed on each read, so any single false flag, including one left at
        /// its default, makes it false.
        /// </summary>
        public bool IsAllStepsCompleted => CitPaidFloorplan && CitPaidInFull && CitPaidTradeLien && CitReceivedInAccounting &&
                                           CitCompleteTitlework && CitCompleteTradeTitlework && CitConfirmedRegistration;

        /// <summary>
        /// Also requires HasNoAlerts from the base class, so a row with every step done still reads
        /// false while HasNoAlerts is false. No setter in this class raises it when HasNoAlerts
        /// changes.
        /// </summary>
        public bool IsCitCompleted => HasNoAlerts && IsAllStepsCompleted;

        /// <summary>
        /// Each amount counts only when its paid flag is set: the financed amount is added, and the
        /// floorplan and trade payoff are subtracted. For example, financed 20000, floorplan 15000
        /// and payoff 3000 with all three flags true gives 20000 - 15000 - 3000 = 2000. With
        /// CitPaidFloorplan false it gives 17000, and with only CitPaidFloorplan true it gives
        /// -15000, so the result can be negative.
        /// </summary>
        public double NetCashAmount => (CitPaidInFull ? CitFinancedAmount : 0) -
                                       (CitPaidFloorplan ? CitFloorplanAmount : 0) -
                                       (CitPaidTradeLien ? CitTradePayoff : 0);

        /// <summary>
        /// Assigns complete to the seven step flags in one chained assignment. Each property
        /// receives complete itself, and each setter raises its own notifications, so one call
        /// fires several change events. CitCompleteEverything is left unchanged.
        /// </summary>
        public void SetAllSteps(bool complete)
        {
            CitPaidFloorplan = CitPaidInFull = CitPaidTradeLien = CitReceivedInAccounting =
                                            CitCompleteTitlework = CitCompleteTradeTitlework = CitConfirmedRegistration = complete;
        }
    }
}
