/*
 * Stores a state with its name and SAP code, linked to its country through MasterCountryId and the
 * MasterCountry reference.
 */
using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A state of a country.
    /// </summary>
    public class MasterState : BaseMasterEntity, INamed
    {
        public string Name { get; set; }
        public string SapCode { get; set; }
        public int MasterCountryId { get; set; }
        public MasterCountry MasterCountry { get; set; }
    }
}
