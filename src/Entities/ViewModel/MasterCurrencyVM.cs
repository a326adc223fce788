namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterCurrencyVM
    {
        public int Id { get; set; }
        public DateTime EffectiveFrom { get; set; }
        /// <summary>
        /// Each rate is a decimal and reads 0 when not set, never null.
        /// </summary>
        public decimal Dollar { get; set; }
        public decimal Euro { get; set; }
        public decimal EuroPP { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Null when not set rather than 0.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// No Id here, so create input can't pick one.
    /// </summary>
    public class CreateMasterCurrencyVM
    {
        /// <summary>
        /// Not nullable, so it is DateTime.MinValue when the input omits it.
        /// </summary>
        public DateTime EffectiveFrom { get; set; }
        public decimal Dollar { get; set; }
        public decimal Euro { get; set; }
        public decimal EuroPP { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterCurrencyVM
    {
        public int Id { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public decimal Dollar { get; set; }
        public decimal Euro { get; set; }
        public decimal EuroPP { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
