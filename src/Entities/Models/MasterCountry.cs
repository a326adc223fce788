using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A country.
    /// </summary>
    public class MasterCountry : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
