using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A GST term.
    /// </summary>
    public class MasterGSTTerm : BaseMasterEntity
    {
        public string Term { get; set; }
    }
}
