using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// The cover letter text of quotations, in effect from a date.
    /// </summary>
    public class MasterCoverLetter : BaseMasterEntity, IEffectiveFrom
    {
        public string Description { get; set; }
        public DateTime EffectiveFrom { get; set; }
    }
}
