using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A motor option row of the DIB motor options sheet: a motor (MotorId, the main group 3) with
    /// one brake size and the prices of its options.
    /// </summary>
    public class DIBMO : BaseMasterEntity
    {
        public int? MotorId { get; set; }
        public string FrameSize { get; set; }
        public decimal? KW { get; set; }
        public string BrakeSize { get; set; }
        public string Description { get; set; }
        public decimal? BrakePrice { get; set; }
        public decimal? HRHF { get; set; }
        public decimal? TFPrice { get; set; }
        public decimal? VFan { get; set; }
        public decimal? RSPrice { get; set; }
        public string IndianCode { get; set; }
        public string GST { get; set; }
        public decimal? IP { get; set; }
        /// <summary>The price of the special lubricant.</summary>
        public decimal? FKM { get; set; }
        public decimal? TwoW { get; set; }
        public decimal? C { get; set; }
    }
}
