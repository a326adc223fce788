using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// The price of a motor of a frame size and power: without brake, its brake option and flanges. Loaded in full from an Excel sheet.
    /// </summary>
    public class DIBMotorPrice : BaseMasterEntity
    {
        public string FrameSize { get; set; }
        public string PowerKW { get; set; }
        public decimal? NonBrake { get; set; }
        public string BrakeOption { get; set; }
        public decimal? BrakeOptionPrice { get; set; }
        public decimal? MotorFlange105 { get; set; }
        public decimal? MotorFlange120 { get; set; }
        public decimal? MotorFlange160 { get; set; }
        public decimal? MotorFlange200 { get; set; }
        public decimal? MotorFlange250 { get; set; }
        public decimal? MotorFlange300 { get; set; }
        public decimal? MotorFlange350 { get; set; }
        public decimal? MotorFlange400 { get; set; }
        public decimal? MotorFlange450 { get; set; }
        public decimal? MotorFlange550 { get; set; }
        public decimal? ExtraPrice { get; set; }
    }
}
