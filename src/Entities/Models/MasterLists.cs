using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A link to a web address or to an uploaded file (FilePath, under FilePath/LinkFolderName).
    /// </summary>
    public class MasterLink : BaseMasterEntity
    {
        public string Name { get; set; }
        public string SeedingLinkTypeValue { get; set; }
        public string SeedingLinkCategoryValue { get; set; }
        public string ReferenceLink { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }

    public class MasterAnnouncement : BaseMasterEntity
    {
        public string Name { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public DateTime? EffectiveTo { get; set; }
    }

    public class MasterXMLInfo : BaseMasterEntity
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    public class MasterXMLParameters : BaseMasterEntity
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// An employee's saved template of a module's page; one of them per module can be the default.
    /// </summary>
    public class Template : BaseMasterEntity
    {
        public int MasterEmployeeId { get; set; }
        public string TemplateName { get; set; }
        public int ModulesId { get; set; }
        public Modules Modules { get; set; }
        public bool IsDefault { get; set; }
        public string TemplateData { get; set; }
    }

    /// <summary>
    /// The content that goes with a tag (EnumList.Tags), with a file where one is uploaded.
    /// </summary>
    public class ConfigureTagContent : BaseMasterEntity
    {
        public string Name { get; set; }
        public string Content { get; set; }
        public string FilePath { get; set; }
    }

    /// <summary>
    /// The last number used for a module's documents.
    /// </summary>
    public class FirstFreeNo
    {
        public int Id { get; set; }
        public int ModulesId { get; set; }
        public int LastNo { get; set; }
    }
}
