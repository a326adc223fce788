using System.ComponentModel.DataAnnotations;

namespace Entities.ViewModel
{
    /// <summary>
    /// A motor data row; its names are the sheet's columns (DIBMotorDataExcelColumns).
    /// </summary>
    public class CreateDIBMotorDataVM
    {
        /// <summary>
        /// [Required] on an int? rejects a missing MotorId; on a plain int the default 0 would
        /// pass.
        /// </summary>
        [Required]
        public int? MotorId { get; set; }
        public string MotorType { get; set; }
        /// <summary>
        /// MotorPower is the one decimal column here; the rest bind as text.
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
        /// <summary>
        /// Defaults to true, so a row that leaves IsActive out comes in active.
        /// </summary>
        public bool IsActive { get; set; } = true;
    }

    /// <summary>
    /// Inherits every column from CreateDIBMotorDataVM, so a column added there reaches the edit,
    /// view and bulk rows too.
    /// </summary>
    public class EditDIBMotorDataVM : CreateDIBMotorDataVM
    {
        public int Id { get; set; }
        public bool? IsForceEdit { get; set; }
    }

    public class DIBMotorDataVM : CreateDIBMotorDataVM
    {
        public int Id { get; set; }
        public int? EditingBy { get; set; }
    }

    public class BulkDIBMotorDataVM : CreateDIBMotorDataVM
    {
        /// <summary>
        /// RowNumber ties a result back to its row in the uploaded sheet.
        /// </summary>
        public int RowNumber { get; set; }
        public string StatusMessage { get; set; }
    }

    public class BulkDIBMotorDataResponseVM
    {
        /// <summary>
        /// Neither list is initialised; both are null until set.
        /// </summary>
        public List<BulkDIBMotorDataVM> SuccessList { get; set; }
        public List<BulkDIBMotorDataVM> FailedList { get; set; }
    }

    public class ViewDIBMotorDataByFilterVM
    {
        /// <summary>
        /// All three are nullable, so a filter may leave any of them unset.
        /// </summary>
        public int? MotorId { get; set; }
        public string MotorType { get; set; }
        public string BrakeSize { get; set; }
    }

    /// <summary>
    /// A motor (main group 3) by its MotorId.
    /// </summary>
    public class MainGroup3VM
    {
        public int Id { get; set; }
        public string MotorType { get; set; }
        public decimal? MotorPower { get; set; }
    }
}
