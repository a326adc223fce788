using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A material group with its factor and percentage. Loaded in full from an Excel sheet.
    /// </summary>
    public class MasterMaterialGroup : BaseMasterEntity
    {
        public string MaterialGroup { get; set; }
        public string Detail { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public decimal? Factor { get; set; }
        public decimal? Percentage { get; set; }
    }
}
