using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A plant, known by its name and address.
    /// </summary>
    public class MasterPlant : BaseMasterEntity
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string SapCode { get; set; }
    }
}
