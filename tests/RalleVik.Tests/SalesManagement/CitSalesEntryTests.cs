/*
 * Unit tests for CitSalesEntry's derived IsCitCompleted and NetCashAmount, run on in-memory
 * objects with no database.
 */
using RalleVik.SalesManagement;
using Xunit;

namespace RalleVik.Tests.SalesManagement
{
    public class CitSalesEntryTests
    {
        [Fact]
        public void IsCitCompletedNeedsEveryStepAndNoAlert()
        {
            var entry = new CitSalesEntry();
            entry.SetAllSteps(true);
            Assert.True(entry.IsCitCompleted);

            // One alert makes completion false even with every step done; clearing the alert and
            // unsetting one step shows that a missing step does too.
            entry.CitHasAlertTitlework = true;
            Assert.False(entry.IsCitCompleted);

            entry.CitHasAlertTitlework = false;
            entry.CitConfirmedRegistration = false;
            Assert.False(entry.IsCitCompleted);
        }

        [Fact]
        public void NetCashAmountCountsOnlyPaidAmounts()
        {
            // Only amounts marked paid count: none paid gives 0, paid financed and floorplan gives
            // 12000 - 8000 = 4000, and a paid trade lien takes 2500 more for 1500.
            var entry = new CitSalesEntry { CitFinancedAmount = 12000, CitFloorplanAmount = 8000, CitTradePayoff = 2500 };
            Assert.Equal(0, entry.NetCashAmount);

            entry.CitPaidInFull = true;
            entry.CitPaidFloorplan = true;
            Assert.Equal(4000, entry.NetCashAmount);

            entry.CitPaidTradeLien = true;
            Assert.Equal(1500, entry.NetCashAmount);
        }
    }
}
