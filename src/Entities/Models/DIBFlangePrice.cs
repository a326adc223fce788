using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// The B5 flange ring and non-brake price of a frame size. Loaded in full from an Excel sheet.
    /// </summary>
    public class DIBFlangePrice : BaseMasterEntity
    {
        public string FrameSize { get; set; }
        public decimal? B5FlangeRingOD { get; set; }
        public string B5FlangeRingTanNo { get; set; }
        public decimal? NonBrakePrice { get; set; }
    }
}
