using System.Collections.Generic;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// The columns as the Excel sheet gives them, as text; stored, they take the entity's types.
    /// </summary>
    public class CreateDIBGBRRAndStageVM
    {
        public string GBCombination { get; set; }
        public string Price { get; set; }
        public string PercentageIncrease { get; set; }
        public string FinalPrice { get; set; }
        public bool IsActive { get; set; } = true;
    }

    public class EditDIBGBRRAndStageVM : CreateDIBGBRRAndStageVM
    {
        public int Id { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }

    public class DIBGBRRAndStageVM : CreateDIBGBRRAndStageVM
    {
        public int Id { get; set; }
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// A row of the uploaded sheet, with its row number and what became of it.
    /// </summary>
    public class BulkDIBGBRRAndStageVM : CreateDIBGBRRAndStageVM
    {
        public string StatusMessage { get; set; }
        public int RowNumber { get; set; }
    }

    public class BulkDIBGBRRAndStageResponseVM
    {
        public List<BulkDIBGBRRAndStageVM> SuccessList { get; set; }
        public List<BulkDIBGBRRAndStageVM> FailedList { get; set; }
    }

    /// <summary>
    /// A page of the list holds the records whose columns hold these values.
    /// </summary>
    public class DIBGBRRAndStageByFilterVM
    {
        public string GBCombination { get; set; }
    }

    public class BulkDIBGBRRAndStagePercentageVM
    {
        public decimal PercentageIncrease { get; set; }
    }
}
