using System.ComponentModel.DataAnnotations;

namespace Entities.ViewModel
{
    /// <summary>
    /// A motor option row; its names are the sheet's columns (DIBMOExcelColumns).
    /// </summary>
    public class CreateDIBMOVM
    {
        [Required]
        public int? MotorId { get; set; }
        public string FrameSize { get; set; }
        public decimal? KW { get; set; }
        public string BrakeSize { get; set; }
        public string Description { get; set; }
        public decimal? BrakePrice { get; set; }
        public decimal? HRHF { get; set; }
        public decimal? TFPrice { get; set; }
        public decimal? VFan { get; set; }
        public decimal? RSPrice { get; set; }
        public string IndianCode { get; set; }
        public string GST { get; set; }
        public decimal? IP { get; set; }
        public decimal? FKM { get; set; }
        public decimal? TwoW { get; set; }
        public decimal? C { get; set; }
        public bool IsActive { get; set; } = true;
    }

    public class EditDIBMOVM : CreateDIBMOVM
    {
        public int Id { get; set; }
        public bool? IsForceEdit { get; set; }
    }

    public class ViewDIBMOVM : CreateDIBMOVM
    {
        public int Id { get; set; }
        public int? EditingBy { get; set; }
    }

    public class BulkDIBMOVM : CreateDIBMOVM
    {
        public int RowNumber { get; set; }
        public string StatusMessage { get; set; }
    }

    public class BulkDIBMOResponseVM
    {
        public List<BulkDIBMOVM> SuccessList { get; set; }
        public List<BulkDIBMOVM> FailedList { get; set; }
    }

    /// <summary>
    /// Each field that is given narrows the list: text to the rows that contain it.
    /// </summary>
    public class ViewDIBMOByFilterVM
    {
        public int? MotorId { get; set; }
        public string FrameSize { get; set; }
        public string BrakeSize { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// A choice of a DIB list: the row that holds it, its text and, where it has one, its price.
    /// </summary>
    public class DIBOptionVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal? Price { get; set; }
    }
}
