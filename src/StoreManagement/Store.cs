/*
 * Store entity filled from database rows: each DbFieldMap attribute names the column its property
 * takes, for example store_name for StoreName.
 */
using Docmo_Common.Infrastructure.Components;

namespace RalleVik.StoreManagement
{
    public class Store
    {
        [DbFieldMap("id")]
        public int Id { get; set; }

        [DbFieldMap("store_name")]
        public string StoreName { get; set; }

        [DbFieldMap("store_description")]
        public string StoreDescription { get; set; }

        [DbFieldMap("store_status")]
        public string StoreStatus { get; set; }
    }
}
