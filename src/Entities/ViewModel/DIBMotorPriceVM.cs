using System.Collections.Generic;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// The columns as the Excel sheet gives them, as text; stored, they take the entity's types.
    /// </summary>
    public class CreateDIBMotorPriceVM
    {
        public string FrameSize { get; set; }
        public string PowerKW { get; set; }
        public string NonBrake { get; set; }
        public string BrakeOption { get; set; }
        public string BrakeOptionPrice { get; set; }
        public string MotorFlange105 { get; set; }
        public string MotorFlange120 { get; set; }
        public string MotorFlange160 { get; set; }
        public string MotorFlange200 { get; set; }
        public string MotorFlange250 { get; set; }
        public string MotorFlange300 { get; set; }
        public string MotorFlange350 { get; set; }
        public string MotorFlange400 { get; set; }
        public string MotorFlange450 { get; set; }
        public string MotorFlange550 { get; set; }
        public string ExtraPrice { get; set; }
        public bool IsActive { get; set; } = true;
    }

    public class EditDIBMotorPriceVM : CreateDIBMotorPriceVM
    {
        public int Id { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }

    public class DIBMotorPriceVM : CreateDIBMotorPriceVM
    {
        public int Id { get; set; }
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// A row of the uploaded sheet, with its row number and what became of it.
    /// </summary>
    public class BulkDIBMotorPriceVM : CreateDIBMotorPriceVM
    {
        public string StatusMessage { get; set; }
        public int RowNumber { get; set; }
    }

    public class BulkDIBMotorPriceResponseVM
    {
        public List<BulkDIBMotorPriceVM> SuccessList { get; set; }
        public List<BulkDIBMotorPriceVM> FailedList { get; set; }
    }

    /// <summary>
    /// A page of the list holds the records whose columns hold these values.
    /// </summary>
    public class DIBMotorPriceByFilterVM
    {
        public string FrameSize { get; set; }
        public string PowerKW { get; set; }
        public string BrakeOption { get; set; }
    }

    /// <summary>
    /// The price of a motor without its brake, and what its brake option adds.
    /// </summary>
    public class BrakeMotorWithoutBrakePriceVM
    {
        public int Id { get; set; }
        public string FrameSize { get; set; }
        public string PowerKW { get; set; }
        public decimal? NonBrake { get; set; }
        public string BrakeOption { get; set; }
        public decimal? BrakeOptionPrice { get; set; }
    }
}
