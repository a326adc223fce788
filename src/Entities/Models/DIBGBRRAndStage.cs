using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// The price of a gear unit ratio and stage combination, and its increase. Loaded in full from an Excel sheet.
    /// </summary>
    public class DIBGBRRAndStage : BaseMasterEntity
    {
        public string GBCombination { get; set; }
        public decimal? Price { get; set; }
        public decimal? PercentageIncrease { get; set; }
        public decimal? FinalPrice { get; set; }
    }
}
