using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// An amendment type with its short name; its details refer to it by id.
    /// </summary>
    public class MasterAmendmentType : BaseMasterEntity
    {
        public string Type { get; set; }
        public string ShortName { get; set; }
    }
}
