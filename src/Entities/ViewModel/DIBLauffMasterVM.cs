/*
 * Carry the rows of the part configuration sheet through create, edit, view, bulk upload and
 * filtering, plus the part list of a chosen drive. The create shape is the base: edit adds the
 * record's id and a force flag, view adds the id and who is editing, and a bulk row adds its sheet
 * row number and outcome. An upload's rows come back split into successful and failed lists.
 * DIBLauffMasterVM is a separate, flatter line shape for a drive's part list, not a subclass.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.ViewModel
{
    /// <summary>
    /// A part row of the configurations; its names are the sheet's columns (DIBLauffMasterExcelColumns).
    /// </summary>
    public class CreateDIBLauffMasterVM
    {
        public int? LauffMasterId { get; set; }
        /// <summary>
        /// Model validation rejects a row without FrameSize, or with it empty, since Required
        /// refuses empty strings by default; PartNO below is held to the same rule.
        /// </summary>
        [Required]
        public string FrameSize { get; set; }
        public string UniqueKit { get; set; }
        public string LauffNo { get; set; }
        public string UniqueID { get; set; }
        [Required]
        public string PartNO { get; set; }
        public string PartDescription { get; set; }
        public decimal? Qty { get; set; }
        public string Type { get; set; }
        public string Voltage550 { get; set; }
        public string Rectifier136 { get; set; }
        public string UniqueID2200 { get; set; }
        public string TerminalBox { get; set; }
        public string HRPosition { get; set; }
        public string CableEntry { get; set; }
        public string TF { get; set; }
        public string TW { get; set; }
        public string Flange { get; set; }
        public string IP { get; set; }
        public string C { get; set; }
        public string BC { get; set; }
        /// <summary>
        /// Defaults to true, so a row that never sets it is created active.
        /// </summary>
        public bool IsActive { get; set; } = true;
    }

    public class EditDIBLauffMasterVM : CreateDIBLauffMasterVM
    {
        public int Id { get; set; }
        public bool? IsForceEdit { get; set; }
    }

    public class ViewDIBLauffMasterVM : CreateDIBLauffMasterVM
    {
        public int Id { get; set; }
        public int? EditingBy { get; set; }
    }

    public class BulkDIBLauffMasterVM : CreateDIBLauffMasterVM
    {
        /// <summary>
        /// The sheet row the data came from, so a row in FailedList can be traced back to its line.
        /// </summary>
        public int RowNumber { get; set; }
        public string StatusMessage { get; set; }
    }

    public class BulkDIBLauffMasterResponseVM
    {
        public List<BulkDIBLauffMasterVM> SuccessList { get; set; }
        public List<BulkDIBLauffMasterVM> FailedList { get; set; }
    }

    public class ViewDIBLauffMasterByFilterVM
    {
        public string FrameSize { get; set; }
        public string LauffNo { get; set; }
        public string PartNO { get; set; }
    }

    /// <summary>
    /// The parts of a chosen drive, for a quantity of drives built at a plant.
    /// </summary>
    public class DIBViewDetailsPartListVM : DIBViewDetailsVM
    {
        public decimal Qty { get; set; }
        public string Plant { get; set; }
    }

    /// <summary>
    /// A line of a drive's part list; the sheet gives no unit, category, operation, sequence or
    /// storage location, so these stay empty.
    /// </summary>
    public class DIBLauffMasterVM
    {
        public string FrameSize { get; set; }
        public string LauffNo { get; set; }
        public string PartNO { get; set; }
        public string PartDescription { get; set; }
        /// <summary>
        /// Not nullable, unlike the input rows' Qty, so a line here always carries a number.
        /// </summary>
        public decimal Qty { get; set; }
        public string UnitOfMeasure { get; set; }
        public string ItemCategory { get; set; }
        public string Operation { get; set; }
        public string Sequenc { get; set; }
        public string StorageLocation { get; set; }
    }
}
