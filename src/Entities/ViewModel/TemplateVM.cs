namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// One template per employee and module, with its content held as a single string.
    /// </summary>
    public class DefaultTemplateVM
    {
        public int Id { get; set; }
        public int MasterEmployeeId { get; set; }
        public string TemplateName { get; set; }
        public string ModuleName { get; set; }
        public bool IsDefault { get; set; }
        public string TemplateData { get; set; }
        public bool IsActive { get; set; }
    }

    public class CreateDefaultTemplateVM
    {
        public int MasterEmployeeId { get; set; }
        public string TemplateName { get; set; }
        public string ModuleName { get; set; }
        public bool IsDefault { get; set; }
        public string TemplateData { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Carries no IsDefault or IsActive, so neither can change through this model.
    /// </summary>
    public class EditDefaultTemplateVM
    {
        public int Id { get; set; }
        public int MasterEmployeeId { get; set; }
        public string TemplateName { get; set; }
        public string ModuleName { get; set; }
        public string TemplateData { get; set; }
    }
}
