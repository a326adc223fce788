using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A spare part with its prices and weights. Loaded in full from an Excel sheet.
    /// </summary>
    public class MasterSparePartList : BaseMasterEntity
    {
        public string PartNumber { get; set; }
        /// <summary>
        /// Prices and weights are nullable, so a row can lack any of them; every other column stays
        /// text.
        /// </summary>
        public decimal? PartPrice { get; set; }
        public decimal? SparePartPrice { get; set; }
        public string MaterialStatus { get; set; }
        public string MaterialGroup { get; set; }
        public string Currency { get; set; }
        public string ProductStatus { get; set; }
        public string SpareStatus { get; set; }
        public string Status2 { get; set; }
        public string Description { get; set; }
        public string PartNumber1 { get; set; }
        public decimal? GrossWeight { get; set; }
        public decimal? NetWeight { get; set; }
        public decimal? EuroPrice { get; set; }
        public string Consideration { get; set; }
        public string ItemGroup { get; set; }
        public string SEWSAPHSNNew { get; set; }
        public string Revised { get; set; }
        public string FinalGst { get; set; }
        public string Source { get; set; }
    }
}
