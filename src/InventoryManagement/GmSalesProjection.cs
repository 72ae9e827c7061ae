/*
 * Holds one stored projection row for a category within a sales record and period, with columns
 * mapped by the names in the DbFieldMap attributes. Each row carries a single
 * ProjectionFieldName/ProjectionValue pair, and the computed properties fan that pair out. Only
 * the property whose name string matches returns ProjectionValue; the rest return 0 or a Constants
 * default. InventoryDataAccess.SaveInventoryProjectionDataAsync reads all six computed properties
 * for every row.
 */
using Docmo_Common.Infrastructure.Components;

namespace RalleVik.InventoryManagement
{
    public class GmSalesProjection
    {
        [DbFieldMap("sales_id")]
        public int SalesId { get; set; }

        [DbFieldMap("category_id")]
        public int CategoryId { get; set; }

        [DbFieldMap("projection_value")]
        public double ProjectionValue { get; set; }

        [DbFieldMap("projection_field_name")]
        public string ProjectionFieldName { get; set; }

        [DbFieldMap("month")]
        public int Month { get; set; }

        [DbFieldMap("year")]
        public int Year { get; set; }

        /// <summary>
        /// Matching is an exact, case-sensitive string comparison, so a null or unknown name makes
        /// every property here fall back. Example: name "projected_margin" with value 0.4 gives
        /// ProjectedMargin 0.4 and OrderExpected 0.
        /// </summary>
        public double OrderExpected
        {
            get
            {
                return ProjectionFieldName == "future_order_expected" ? ProjectionValue : 0;
            }
        }

        public double ProjectedIncrease
        {
            get
            {
                return ProjectionFieldName == "projected_increase" ? ProjectionValue : Constants.OTB_PROJECTED_INCREASE_DEFAULT;
            }
        }

        public double ProjectedMargin
        {
            get
            {
                return ProjectionFieldName == "projected_margin" ? ProjectionValue : Constants.OTB_PROJECTED_MARGIN_DEFAULT;
            }
        }

        public double ProjectedTurns
        {
            get
            {
                return ProjectionFieldName == "projected_turns" ? ProjectionValue : Constants.OTB_PROJECTED_TURNS_DEFAULT;
            }
        }

        public double ProjectedSalesOverride
        {
            get
            {
                return ProjectionFieldName == "projected_sales_override" ? ProjectionValue : 0;
            }
        }

        public double ProjectedCogsOverride
        {
            get
            {
                return ProjectionFieldName == "projected_cogs_override" ? ProjectionValue : 0;
            }
        }

        public bool IsModified { get; set; }
    }
}
