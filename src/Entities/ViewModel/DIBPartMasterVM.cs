using System.Collections.Generic;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// The columns as the Excel sheet gives them, as text; stored, they take the entity's types.
    /// </summary>
    public class CreateDIBPartMasterVM
    {
        /// <summary>
        /// PartMasterId is text here, while the edit and view models add an int Id beside it.
        /// </summary>
        public string PartMasterId { get; set; }
        public string Motor { get; set; }
        public string Flange { get; set; }
        public string MC { get; set; }
        public string MotorCode { get; set; }
        public string BrakeMotor { get; set; }
        public string BrakeMotorFlange { get; set; }
        public string MotorType { get; set; }
        public string MotorPower { get; set; }
        /// <summary>
        /// Property names are the bound field names, spelling included; renaming one changes what
        /// clients must send.
        /// </summary>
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
        public string MotorWeight { get; set; }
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
        public string NonBrakeMotorWeight { get; set; }
        /// <summary>
        /// Defaults to true, so a row that leaves IsActive out comes in active.
        /// </summary>
        public bool IsActive { get; set; } = true;
    }

    public class EditDIBPartMasterVM : CreateDIBPartMasterVM
    {
        public int Id { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }

    public class ViewDIBPartMasterVM : CreateDIBPartMasterVM
    {
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so a record with no editor set reads as null, not 0.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// A row of the uploaded sheet, with its row number and what became of it.
    /// </summary>
    public class BulkDIBPartMasterVM : CreateDIBPartMasterVM
    {
        /// <summary>
        /// StatusMessage is free text; success or failure is told by the list a row lands in, not
        /// by this field.
        /// </summary>
        public string StatusMessage { get; set; }
        public int RowNumber { get; set; }
    }

    public class BulkDIBPartMasterResponseVM
    {
        /// <summary>
        /// Both lists are null until set; a caller should not assume empty lists.
        /// </summary>
        public List<BulkDIBPartMasterVM> SuccessList { get; set; }
        public List<BulkDIBPartMasterVM> FailedList { get; set; }
    }

    /// <summary>
    /// A page of the list holds the records whose columns hold these values.
    /// </summary>
    public class ViewDIBPartMasterByFilterVM
    {
        public string Motor { get; set; }
        public string MotorCode { get; set; }
        public string MotorType { get; set; }
        public string FrameSize { get; set; }
    }
}
