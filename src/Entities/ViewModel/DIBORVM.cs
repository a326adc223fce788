using System.ComponentModel.DataAnnotations;

namespace Entities.ViewModel
{
    /// <summary>
    /// A gear box row; its names are the sheet's columns (DIBORExcelColumns).
    /// </summary>
    public class CreateDIBORVM
    {
        /// <summary>
        /// As with MotorId, [Required] on an int? rejects a missing ORId instead of accepting 0.
        /// </summary>
        [Required]
        public int? ORId { get; set; }
        public string GBRR { get; set; }
        public string TypeR { get; set; }
        /// <summary>
        /// Price1 and Price2 are nullable, so a row may carry neither price.
        /// </summary>
        public decimal? Price1 { get; set; }
        public string SpecialityGB { get; set; }
        public decimal? Price2 { get; set; }
        public string GBRR1 { get; set; }
        public string Shaft { get; set; }
        public string Flange { get; set; }
        public string Paint { get; set; }
        public string Lubricant { get; set; }
        public string MountingPosition { get; set; }
        /// <summary>
        /// Defaults to true; a row without IsActive comes in active.
        /// </summary>
        public bool IsActive { get; set; } = true;
    }

    public class EditDIBORVM : CreateDIBORVM
    {
        public int Id { get; set; }
        public bool? IsForceEdit { get; set; }
    }

    public class DIBORVM : CreateDIBORVM
    {
        public int Id { get; set; }
        public int? EditingBy { get; set; }
    }

    public class BulkDIBORVM : CreateDIBORVM
    {
        public int RowNumber { get; set; }
        public string StatusMessage { get; set; }
    }

    public class BulkDIBORResponseVM
    {
        /// <summary>
        /// Both lists are null until set.
        /// </summary>
        public List<BulkDIBORVM> SuccessList { get; set; }
        public List<BulkDIBORVM> FailedList { get; set; }
    }

    public class ViewDIBORByFilterVM
    {
        /// <summary>
        /// All nullable, so any filter may be left unset.
        /// </summary>
        public int? ORId { get; set; }
        public string TypeR { get; set; }
        public string GBRR { get; set; }
    }

    /// <summary>
    /// A gear unit: its ORId and TypeR.
    /// </summary>
    public class MainGroup1VM
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A flange.
    /// </summary>
    public class MainGroup2VM
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Holds a row's gear box and price columns, without its other columns.
    /// </summary>
    public class GearBoxVM
    {
        public int Id { get; set; }
        public string GBRR { get; set; }
        public decimal? Price1 { get; set; }
        public string SpecialityGB { get; set; }
        public decimal? Price2 { get; set; }
    }
}
