using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A gear motor of a gear unit (RId, the main group 1) with a flange (LIAFlange, the main
    /// group 2), a motor power (PM) and its output speed (DIBSNA).
    /// </summary>
    public class DIBR : BaseMasterEntity
    {
        public int? RId { get; set; }
        public decimal? PM { get; set; }
        public decimal? DIBSNA { get; set; }
        public string DIBSMA { get; set; }
        public string I { get; set; }
        public string Fran { get; set; }
        public string DIBSPRM { get; set; }
        public string MAMAX { get; set; }
        public string EFF { get; set; }
        public string Description { get; set; }
        public string DescValue { get; set; }
        public string DIBES { get; set; }
        public string DIBESNo { get; set; }
        public string DRGMWT { get; set; }
        public string DRMotorWT { get; set; }
        public string DIBMotorWT { get; set; }
        public string F20 { get; set; }
        public string Stage1 { get; set; }
        public string Stage2 { get; set; }
        public string DescriptionStage12 { get; set; }
        public string LIAFlange { get; set; }
        public string Pinion { get; set; }
        public string DIBSSEWFB { get; set; }
        public string SEWFB { get; set; }
    }
}
