using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A shipment mode.
    /// </summary>
    public class MasterShipmentMode : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
