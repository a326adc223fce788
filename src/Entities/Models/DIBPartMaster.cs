using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A DIB motor part: its motor, flange, brake and backstop data. Loaded in full from an Excel sheet.
    /// </summary>
    public class DIBPartMaster : BaseMasterEntity
    {
        /// <summary>
        /// Nullable, so a part row can be stored with no part master id.
        /// </summary>
        public int? PartMasterId { get; set; }
        public string Motor { get; set; }
        public string Flange { get; set; }
        public string MC { get; set; }
        public string MotorCode { get; set; }
        public string BrakeMotor { get; set; }
        public string BrakeMotorFlange { get; set; }
        public string MotorType { get; set; }
        /// <summary>
        /// MotorPower, MotorWeight and NonBrakeMotorWeight are the only numeric columns; every
        /// other value stays text as read.
        /// </summary>
        public decimal? MotorPower { get; set; }
        public string MotorFequency { get; set; }
        public string MotorSpeed { get; set; }
        public string MotorVoltage { get; set; }
        public string CyclicDurationFactor { get; set; }
        public string IEClass { get; set; }
        public string ThermalClass { get; set; }
        public string Enclausore { get; set; }
        public string ElectricalStandard { get; set; }
        public string MotorProtection { get; set; }
        public string BrakeSize { get; set; }
        public string BrakeTorque { get; set; }
        public decimal? MotorWeight { get; set; }
        public string RatedCurrent { get; set; }
        public string Cos { get; set; }
        public string BrakeRectifier { get; set; }
        public string BrakeWiringDiagram { get; set; }
        public string BrakeWindingCalculation { get; set; }
        public string BrakeKITPartNo { get; set; }
        public string HF { get; set; }
        public string HR { get; set; }
        public string FrameSize { get; set; }
        public string PinionSize { get; set; }
        public string StandardDiscription { get; set; }
        public string Brake { get; set; }
        public string BackStop { get; set; }
        public string BackstopPartNo { get; set; }
        public string BackstopTorque { get; set; }
        public string LiftoffSpeed { get; set; }
        public string FFan { get; set; }
        public string CCowl { get; set; }
        public string SecondShaft { get; set; }
        /// <summary>
        /// Kept separate from MotorWeight, so both weights can be held on one row.
        /// </summary>
        public decimal? NonBrakeMotorWeight { get; set; }
    }
}
