using LoggerService.Interface;
using Microsoft.AspNetCore.Mvc;
using OfficeOpenXml;
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// The members of the customer controller that its pieces call and none of them holds.
    /// </summary>
    public partial class MasterCustomerController
    {
        // UpdateCustomer names the customer service by these names.
        private IMasterCustomerService _services => _masterCustomerService;
        private IMasterCustomerService _global => _masterCustomerService;
        private IMasterCustomerService _globalService => _masterCustomerService;
        private IMasterCustomerService _globalAttachmentService => _masterCustomerService;
        private AutoMapper.IMapper Mapper => _mapper;
        private ILoggerManager _logger => HttpContext.RequestServices.GetRequiredService<ILoggerManager>();

        /// <summary>The address the request came to, up to the program's path.</summary>
        private static string url(HttpRequest request) => $"{request.Scheme}://{request.Host}{request.PathBase}";

        private int SuccessedRecord(BulkMasterCustomerResponseVM responseVm, int rowNumber, CreateMasterCustomerVM createCustomerVM, string successMessage)
        {
            var row = _mapper.Map<CreateMasterCustomerVM, BulkMasterCustomerVM>(createCustomerVM);
            (row.StatusMessage, row.RowNumber) = (successMessage, rowNumber);
            responseVm.SuccessList.Add(row);
            return rowNumber + 1;
        }

        private int FailedRecord(BulkMasterCustomerResponseVM responseVm, int rowNumber, CreateMasterCustomerVM createCustomerVM, string validationMessage)
        {
            var row = _mapper.Map<CreateMasterCustomerVM, BulkMasterCustomerVM>(createCustomerVM);
            (row.StatusMessage, row.RowNumber) = (validationMessage, rowNumber);
            responseVm.FailedList.Add(row);
            return rowNumber + 1;
        }

        /// <summary>
        /// Records where Add stored a file: in the attachment of that place in the customer's attachments (or in
        /// its supporting documents), under FilePath, with the sub-attachment type that the form's id names. The
        /// path is the file's folder or the file itself.
        /// </summary>
        private void SetDataOfMasterAttachment(string attachmentId, string fileName, string path, CreateMasterCustomerVM createCustomerVM, bool isUpdate, int index, bool isSupportingDocument = false)
        {
            var attachments = isSupportingDocument ? createCustomerVM.SupportedDocuments : createCustomerVM.CustomerAttachment;
            if (attachments == null || index >= attachments.Count)
            {
                return;
            }
            string file = Path.GetFileName(path) == fileName ? path : Path.Combine(path, fileName);
            attachments[index].FileName = fileName;
            attachments[index].FilePath = Path.GetRelativePath(_appSettings.FilePath, file);
            attachments[index].MasterSubAttachmentTypeId = int.TryParse(attachmentId, out int type) ? type : null;
        }

        /// <summary>
        /// Fills the credit approval form ("SEW CRF"): the customer, its payment terms and credit, and its latest
        /// approver with the date.
        /// </summary>
        private void setCustomerMasterApprovalValues(MasterCustomerVM result, string destinationFilePath)
        {
            using (ExcelPackage package = new ExcelPackage(new FileInfo(destinationFilePath)))
            {
                ExcelWorksheet ws = package.Workbook.Worksheets["SEW CRF"];
                var latest = result.ApprovalHistory.OrderByDescending(e => e.CreatedDate).FirstOrDefault();
                ws.Cells[7, 4].Value = result.Name;
                ws.Cells[9, 4].Value = SplitName(result.BillingAddress).Item1;
                ws.Cells[20, 4].Value = result.GstNo;
                ws.Cells[30, 4].Value = result.DesiredCreditLimit;
                ws.Cells[31, 4].Value = result.CreditLimit;
                ws.Cells[34, 4].Value = string.IsNullOrEmpty(result.MasterPaymentTermSapCode) ? result.MasterPaymentTerm : result.MasterPaymentTermSapCode + " - " + result.MasterPaymentTerm;
                ws.Cells[43, 9].Value = latest?.FromEmployee;
                ws.Cells[46, 9].Value = "Date: " + latest?.CreatedDate;
                package.Save();
            }
        }
    }
}
