using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A customer's industry type.
    /// </summary>
    public class MasterIndustryType : BaseMasterEntity
    {
        public string Type { get; set; }
        public string SapCode { get; set; }
    }
}
