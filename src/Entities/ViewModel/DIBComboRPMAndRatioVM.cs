using System.Collections.Generic;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// The columns as the Excel sheet gives them, as text; stored, they take the entity's types.
    /// </summary>
    public class CreateDIBComboRPMAndRatioVM
    {
        public string Combo { get; set; }
        public string GBRR { get; set; }
        public string Motor { get; set; }
        public string Stages { get; set; }
        public string Brake { get; set; }
        public string RS { get; set; }
        public string V { get; set; }
        public string Price { get; set; }
        public string MotorFlange { get; set; }
        public string MotorPinion { get; set; }
        public bool IsActive { get; set; } = true;
    }

    public class EditDIBComboRPMAndRatioVM : CreateDIBComboRPMAndRatioVM
    {
        public int Id { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }

    public class DIBComboRPMAndRatioByIdVM : CreateDIBComboRPMAndRatioVM
    {
        public int Id { get; set; }
        public int? EditingBy { get; set; }
    }

    public class DIBComboRPMAndRatioVM : DIBComboRPMAndRatioByIdVM
    {
    }

    /// <summary>
    /// A row of the uploaded sheet, with its row number and what became of it.
    /// </summary>
    public class BulkDIBComboRPMAndRatioVM : CreateDIBComboRPMAndRatioVM
    {
        public string StatusMessage { get; set; }
        public int RowNumber { get; set; }
    }

    public class BulkDIBComboRPMAndRatioResponseVM
    {
        public List<BulkDIBComboRPMAndRatioVM> SuccessList { get; set; }
        public List<BulkDIBComboRPMAndRatioVM> FailedList { get; set; }
    }

    /// <summary>
    /// A page of the list holds the records whose columns hold these values.
    /// </summary>
    public class DIBComboRPMAndRatioByFilterVM
    {
        public string Combo { get; set; }
        public string GBRR { get; set; }
        public string Motor { get; set; }
    }
}
