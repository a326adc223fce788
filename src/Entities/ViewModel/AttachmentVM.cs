using Microsoft.AspNetCore.Http;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// The fields that the attachments of every module share: the file (FilePath under AppSettings:FilePath), the
    /// validity given to it and its sub-attachment type.
    /// </summary>
    public class AttachmentVM
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string SeedingValidityTypeValue { get; set; }
        public string SystemName { get; set; }
        public DateTime? Date { get; set; }
        public int? MasterSubAttachmentTypeId { get; set; }
    }

    /// <summary>An attachment as an add or edit sends it: a file (Attachment), or the id of a stored one.</summary>
    public class AttachmentModelVM : AttachmentVM
    {
        public int? Id { get; set; }
        public IFormFile Attachment { get; set; }
    }

    /// <summary>An attachment as it is stored, with who stored it and when.</summary>
    public class StoredAttachmentVM : AttachmentVM
    {
        public int? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
    }

    /// <summary>An attachment of a document: as an add or edit sends it, and who stored it and when.</summary>
    public class DocumentAttachmentVM : AttachmentModelVM
    {
        public int? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
    }
}
