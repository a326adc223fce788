namespace PeldaTec.Entities.ViewModel
{
    /// <summary>The attachments (FilePath under AppSettings:FilePath) to put in one .zip, named ZipName (or by the time).</summary>
    public class ZipAttachmentVM
    {
        public string ZipName { get; set; }
        public List<COPSAttachmentVM> COPSAttachments { get; set; }
    }
}
