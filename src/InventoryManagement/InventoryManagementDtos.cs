using Docmo_Common.Infrastructure.Components;

namespace RalleVik.InventoryManagement
{
    /// <summary>
    /// A projection column of the monthly sales data with the value it takes where no row exists.
    /// </summary>
    public class ProjectionField
    {
        [DbFieldMap("field_name")]
        public string FieldName { get; set; }

        [DbFieldMap("default_value")]
        public double DefaultValue { get; set; }
    }

    /// <summary>
    /// Inputs for reading one projection field over NumberOfMonths months from Month and Year.
    /// </summary>
    public class ProjectionRetrievalDto
    {
        public int StoreId { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public int NumberOfMonths { get; set; }
        public string ProjectionFieldName { get; set; }
        public double DefaultProjectionValue { get; set; }
    }

    /// <summary>
    /// Inputs for reading OTB data of a category or a group over NumberOfMonths months.
    /// </summary>
    public class OtbDataRetrievalDto
    {
        public int StoreId { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public int NumberOfMonths { get; set; }
        public int CategoryOrGroupId { get; set; }
        public double ProjectedIncreaseDefault { get; set; }
        public double ProjectedMarginDefault { get; set; }
        public double ProjectedTurnsDefault { get; set; }
    }
}
