namespace PeldaTec.Entities.ViewModel
{
    public class MasterLinkByIdVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string SeedingLinkTypeValue { get; set; }
        public string SeedingLinkCategoryValue { get; set; }
        public string ReferenceLink { get; set; }
        /// <summary>
        /// Neither FileName nor FilePath is on the create or edit forms, so input can't set them.
        /// </summary>
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Null when not set.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    /// <summary>A row of the list of links: the same fields as one link.</summary>
    public class MasterLinkVM : MasterLinkByIdVM
    {
    }

    public class CreateMasterLinkVM
    {
        public string Name { get; set; }
        public string SeedingLinkTypeValue { get; set; }
        public string SeedingLinkCategoryValue { get; set; }
        public string ReferenceLink { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// The uploaded file itself, which is null when the request posts no file.
        /// </summary>
        public IFormFile UploadFile { get; set; }
    }

    public class EditMasterLinkVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string SeedingLinkTypeValue { get; set; }
        public string SeedingLinkCategoryValue { get; set; }
        public string ReferenceLink { get; set; }
        public IFormFile UploadFile { get; set; }
        /// <summary>
        /// Edit even where another user has the record open; null when not sent.
        /// </summary>
        public bool? IsForceEdit { get; set; }
    }

    /// <summary>The stored file of a link: its name and its path under FilePath.</summary>
    public class MasterLinkFileVM
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}
