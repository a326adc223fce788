using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// The technical data of a motor (MotorId, the main group 3), a row for each brake variant.
    /// </summary>
    public class DIBMotorData : BaseMasterEntity
    {
        /// <summary>
        /// Nullable, so a row can be stored with no motor id.
        /// </summary>
        public int? MotorId { get; set; }
        public string MotorType { get; set; }
        /// <summary>
        /// MotorPower is the only numeric column here; the other ratings are kept as the text
        /// given.
        /// </summary>
        public decimal? MotorPower { get; set; }
        public string MotorFrequency { get; set; }
        public string MotorSpeed { get; set; }
        public string MotorVoltage { get; set; }
        public string CyclicDurationFactor { get; set; }
        public string IEClass { get; set; }
        public string ThermalClass { get; set; }
        public string Enclosure { get; set; }
        public string WiringDiagram { get; set; }
        public string PinionSize { get; set; }
        public string RatedCurrent { get; set; }
        public string COS { get; set; }
        public string BrakeSize { get; set; }
        public string BrakeVoltage { get; set; }
        public string BrakeTorque { get; set; }
        public string BrakeRectifier { get; set; }
        public string BrakeReleasePosition { get; set; }
        public string TBCableEntry { get; set; }
        public string ForceCoolingFan { get; set; }
        public string BackStopTorque { get; set; }
        public string LiftOffSpeed { get; set; }
    }
}
