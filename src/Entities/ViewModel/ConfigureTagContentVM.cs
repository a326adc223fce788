namespace PeldaTec.Entities.ViewModel
{
    public class ConfigureTagContentByIdVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Content { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// Nullable, so a record with no editor set reads as null rather than 0.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    public class EditConfigureTagContentVM
    {
        public int Id { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// Null when the request posts no file.
        /// </summary>
        public IFormFile UploadFile { get; set; }
        public bool? IsForceEdit { get; set; }
    }
}
