using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A gear box of a gear unit: ORId and TypeR name the gear unit (the main group 1), Flange is
    /// a main group 2.
    /// </summary>
    public class DIBOR : BaseMasterEntity
    {
        public int? ORId { get; set; }
        public string GBRR { get; set; }
        public string TypeR { get; set; }
        public decimal? Price1 { get; set; }
        public string SpecialityGB { get; set; }
        public decimal? Price2 { get; set; }
        public string GBRR1 { get; set; }
        public string Shaft { get; set; }
        public string Flange { get; set; }
        public string Paint { get; set; }
        public string Lubricant { get; set; }
        public string MountingPosition { get; set; }
    }
}
