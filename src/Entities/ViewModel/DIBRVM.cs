namespace Entities.ViewModel
{
    /// <summary>
    /// A gear motor row; its names are the sheet's columns (DIBRExcelColumns).
    /// </summary>
    public class CreateDIBRVM
    {
        /// <summary>
        /// No [Required] here, unlike MotorId and ORId, so a gear motor row may come without RId.
        /// </summary>
        public int? RId { get; set; }
        /// <summary>
        /// PM and DIBSNA are the only decimal columns; the rest bind as text.
        /// </summary>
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
        /// <summary>
        /// Defaults to true, so a row that leaves IsActive out comes in active.
        /// </summary>
        public bool IsActive { get; set; } = true;
    }

    public class EditDIBRVM : CreateDIBRVM
    {
        public int Id { get; set; }
        public bool? IsForceEdit { get; set; }
    }

    public class DIBRVM : CreateDIBRVM
    {
        public int Id { get; set; }
        public int? EditingBy { get; set; }
    }

    public class BulkDIBRVM : CreateDIBRVM
    {
        public int RowNumber { get; set; }
        public string StatusMessage { get; set; }
    }

    public class BulkDIBRResponseVM
    {
        /// <summary>
        /// Both lists are null until set.
        /// </summary>
        public List<BulkDIBRVM> SuccessList { get; set; }
        public List<BulkDIBRVM> FailedList { get; set; }
    }

    public class ViewDIBRByFilterVM
    {
        /// <summary>
        /// All nullable, so any filter may be left unset.
        /// </summary>
        public int? RId { get; set; }
        public string Description { get; set; }
        public string LIAFlange { get; set; }
    }

    /// <summary>
    /// A gear motor's output speed and ratio, by the row that holds them.
    /// </summary>
    public class RPMVM
    {
        public int Id { get; set; }
        public decimal? RPM { get; set; }
        public string I { get; set; }
    }

    /// <summary>
    /// A chosen drive: the motor (main group 3), the gear motor row (RPMId) and the options that
    /// pick its parts.
    /// </summary>
    public class DIBViewDetailsVM
    {
        /// <summary>
        /// Both ids are plain ints; one left out of the request reads as 0, not null.
        /// </summary>
        public int MainGroup3Id { get; set; }
        public int RPMId { get; set; }
        public string HRPosition { get; set; }
        public string CableEntry { get; set; }
        public string TF { get; set; }
        public string TW { get; set; }
        public string Flange { get; set; }
        public string IP { get; set; }
        public string C { get; set; }
    }

    public class DIBTechnicalDetailsVM
    {
        /// <summary>
        /// None of these is initialised; each is null until set.
        /// </summary>
        public DIBRVM GearMotor { get; set; }
        public DIBMotorDataVM Motor { get; set; }
        public List<DIBLauffMasterVM> PartList { get; set; }
    }
}
