using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using PeldaTec.Contracts;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Helpers;

namespace PeldaTec.Services.Common
{
    /// <summary>
    /// The members that the document services share: documents that their employees make and wait for, with
    /// attachments of the type TAttachment, and the settings and mail services of those that mail.
    /// </summary>
    public abstract class DocumentService<TEntity, TAttachment, TViewVM, TCreateVM, TEditVM> : BaseService<TEntity, TViewVM, TCreateVM, TEditVM>
        where TEntity : BaseMasterEntity
        where TAttachment : class
    {
        protected static readonly string Waiting = ApprovalStatus.Waiting.ToString();
        protected readonly IRepository<TAttachment> _attachments;
        protected readonly IRepository<MasterEmployee> _employees;
        protected readonly IMailService _mailService;
        protected readonly IConfigureEmailTemplateService _configureEmailTemplateService;
        protected readonly AppSettings _appSettings;

        /// <summary>
        /// The settings and the mail services are given by the services that use them.
        /// </summary>
        protected DocumentService(IUnitOfWork unitOfWork, IMapper mapper, IOptions<AppSettings> appSettings = null, IMailService mailService = null,
            IConfigureEmailTemplateService configureEmailTemplateService = null) : base(unitOfWork, mapper)
        {
            _attachments = unitOfWork.GetRepository<TAttachment>();
            _employees = unitOfWork.GetRepository<MasterEmployee>();
            _mailService = mailService;
            _configureEmailTemplateService = configureEmailTemplateService;
            _appSettings = appSettings?.Value;
        }

        protected MasterEmployee Employee(int? id) => id == null ? null : _employees.GetById(id.Value);

        protected T Of<T>(int? id) where T : class => id == null ? null : _unitOfWork.GetRepository<T>().GetById(id.Value);

        /// <summary>
        /// The documents of the user: made by them, or waiting for their employee (the document's WaitingEmployeeId).
        /// Without a user (the admin), every document.
        /// </summary>
        protected IQueryable<TEntity> Owned(int? userId)
        {
            int? employeeId = EmployeeOfUser(userId);
            return Read().Where(x => !x.IsDelete && (userId == null || x.CreatedBy == userId
                || (employeeId != null && EF.Property<int?>(x, "WaitingEmployeeId") == employeeId)));
        }

        /// <summary>The documents that wait for approval: for the user's employee, or without a user (the admin), every one.</summary>
        protected IQueryable<TEntity> Inbox(int? userId)
        {
            int? employeeId = EmployeeOfUser(userId);
            return Read().Where(x => !x.IsDelete && EF.Property<string>(x, "SeedingApprovalStatusValue") == Waiting
                && (userId == null || (employeeId != null && EF.Property<int?>(x, "WaitingEmployeeId") == employeeId)));
        }

        /// <summary>
        /// The documents of the query that wait for approval (for the employee, where one is given) as notifications
        /// to the employees they wait for, with the days each has waited since the date that since gives.
        /// </summary>
        protected static List<PendingApprovalNotificationVM> Notifications<TDocument>(IQueryable<TDocument> query, int? employeeId, Func<TDocument, DateTime> since)
            where TDocument : BaseMasterEntity, IWaitingDocument
        {
            return query.Where(x => !x.IsDelete && x.SeedingApprovalStatusValue == Waiting && (employeeId == null || x.WaitingEmployeeId == employeeId))
                .OrderBy(x => x.Id).ToList().Select(x => new PendingApprovalNotificationVM
                {
                    DocumentNo = x.DocumentNo, WaitingEmployeeId = x.WaitingEmployeeId, WaitingEmployee = x.WaitingEmployee?.Name,
                    WaitingEmployeeEmail = x.WaitingEmployee?.Email, WaitingFromDays = (DateTime.Now - since(x)).Days
                }).ToList();
        }

        /// <summary>
        /// The history row of one approval step, of what was done and where it left the document, from the employee
        /// to the one that the answer names.
        /// </summary>
        protected static THistory HistoryRow<THistory>(THistory row, string seedingApprovalEventValue, string seedingApprovalStatusValue, int? fromEmployeeId,
            ApprovalResponseVM result, string remarks) where THistory : ApprovalHistory
        {
            (row.SeedingApprovalEventValue, row.SeedingApprovalStatusValue, row.FromEmployeeId) = (seedingApprovalEventValue, seedingApprovalStatusValue, fromEmployeeId);
            (row.ToEmployeeId, row.Remarks, row.CreatedDate) = (result.ToEmployeeIdList.FirstOrDefault()?.ToEmployeeId, remarks, DateTime.Now);
            return row;
        }

        /// <summary>
        /// The history rows as the document's view shows them, in the order they were written; a row that names no
        /// employee who acted shows the name that writer gives, where one is given.
        /// </summary>
        protected List<ViewApprovalHistoryVM> History<THistory>(IEnumerable<THistory> rows, Func<THistory, string> writer = null) where THistory : ApprovalHistory
        {
            return rows.OrderBy(x => x.Id).Select(x => new ViewApprovalHistoryVM
            {
                SeedingApprovalEventValue = x.SeedingApprovalEventValue,
                SeedingApprovalStatusValue = x.SeedingApprovalStatusValue,
                FromEmployee = Employee(x.FromEmployeeId)?.Name ?? writer?.Invoke(x),
                ToEmployee = Employee(x.ToEmployeeId)?.Name,
                Remarks = x.Remarks,
                CreatedDate = x.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss")
            }).ToList();
        }

        /// <summary>Deletes the attachment's record (its file stays); false where there is none.</summary>
        protected async Task<bool> DeleteAttachment(int id)
        {
            return await _attachments.Query().Where(x => EF.Property<int>(x, "Id") == id).ExecuteDeleteAsync() > 0;
        }

        /// <summary>
        /// Mails the request with the subject and body of the template that the body names, through the mail server
        /// of AppSettings.
        /// </summary>
        protected async Task Mail(MailRequest mail, MailRequestBody body)
        {
            mail.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(body);
            mail.Body = await _configureEmailTemplateService.GetBodyByModuleId(body);
            var settings = new MailSettingsVM
            {
                Server = _appSettings.Server, Port = _appSettings.Port, SenderEmail = _appSettings.SenderEmail, UserName = _appSettings.UserName,
                Password = _appSettings.Password, AttachmentSize = _appSettings.AttachmentSize, DomainVerify = _appSettings.DomainVerify
            };
            await _mailService.SendEmailAsync(mail, settings, body);
        }
    }
}
