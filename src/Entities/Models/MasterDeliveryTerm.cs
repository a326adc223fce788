using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A term by name. Step 4 owns this master; container numbers add the terms they name.
    /// </summary>
    public class MasterDeliveryTerm : BaseMasterEntity
    {
        public string Term { get; set; }
    }
}
