using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A gear unit and motor combination with its ratio, speed and price. Loaded in full from an Excel sheet.
    /// </summary>
    public class DIBComboRPMAndRatio : BaseMasterEntity
    {
        public string Combo { get; set; }
        public string GBRR { get; set; }
        public string Motor { get; set; }
        public string Stages { get; set; }
        public string Brake { get; set; }
        public string RS { get; set; }
        public string V { get; set; }
        public decimal? Price { get; set; }
        public string MotorFlange { get; set; }
        public string MotorPinion { get; set; }
    }
}
