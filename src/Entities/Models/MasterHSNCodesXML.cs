using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// An HSN code: the Indian code, the German code and the GST rate. Loaded in full from an Excel sheet.
    /// </summary>
    public class MasterHSNCodesXML : BaseMasterEntity
    {
        public string IndianCode { get; set; }
        public string GermanCode { get; set; }
        public decimal? GST { get; set; }
    }
}
