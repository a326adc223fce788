using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Helpers;

namespace PeldaTec.Contracts
{
    /// <summary>
    /// Customers with their contacts, attachments and two approvals (the customer master and its payment terms).
    /// A user id, where given, narrows a list to the customers that user created or that wait for their employee.
    /// </summary>
    public interface IMasterCustomerService : IBaseService<MasterCustomer>
    {
        /// <summary>With a user id: isEmployeerWise, that user's customers; employeeBranchOnly, those of their customers' branches.</summary>
        List<ViewMasterCustomerVM> GetAllData(bool isEmployeerWise, bool employeeBranchOnly, int? userId = null);
        Task<PaginationResult<ViewMasterCustomerVM>> GetAllDataByPagination(bool isEmployeerWise, bool employeeBranchOnly, int pageNumber, int pageSize, int? userId = null);
        /// <summary>With the names of what it points at, its contacts, attachments and approval history; with editedBy, it is marked as edited by that user.</summary>
        Task<MasterCustomerVM> GetDataById(int id, int? editedBy = null);
        /// <summary>The customers whose approval of that type (Customer or Payment, by name or number) waits.</summary>
        Task<List<ViewMasterCustomerVM>> GetPendingApproval(string customerAprovalTypeValue, int? userId = null);
        List<SelectionDataVM> GetDataForDDSelection();
        List<SelectionDataVM> GetDataBySalesOfficeId(int salesOfficeId);
        Task<List<ViewMasterCustomerVM>> GetByFilter(ViewCustomerByFilterVM filter, int? userId = null);
        Task<PaginationResult<ViewMasterCustomerVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewCustomerByFilterVM filter, int? userId = null);
        Task<List<ViewAttachmentVM>> GetAttachment(int masterCustomerId);
        /// <summary>Stores a new customer with its credit bureau data and attachments, and saves.</summary>
        Task<MasterCustomerVM> Add(MasterCustomerVM customerVM, string creditBureauJson);
        /// <summary>Adds a customer with its contacts and attachments; Save stores it.</summary>
        Task<ViewMasterCustomerVM> Create(CreateMasterCustomerVM createVM, List<CustomerContactInformationVM> contacts, List<CustomerAttachmentVM> attachments, int? userId);
        /// <summary>Changes a customer, adds the contacts and attachments given, ends the editing and saves.</summary>
        Task Modify(EditMasterCustomerVM editVM, List<CustomerContactInformationVM> contacts, List<CustomerAttachmentVM> attachments, int? userId);
        /// <summary>One step (an ApprovalEvent) of the approval that the history names, with its remarks; saved.</summary>
        Task<ApprovalResponseVM> UpdateApprovalStatus(ApprovalHistoryVM approvalHistoryVM, int userId);
        /// <summary>One step of the customer's approval that waits for the user (the customer master's first).</summary>
        Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int? userId, string seedingApprovalEventValue);
        /// <summary>Mails the employee that the customer's approval of that type waits for (with the filled customer
        /// form where one was made), and createdByEmail, under the ...Create template of the type.</summary>
        void SendMail(int customerId, string customerAprovalTypeValue, int? userId, string createdByEmail, string message = null);
        MasterCustomer FindByCustomerById(int id);
        /// <summary>A customer needs a name, and no other customer may have its name, sales office and addresses.</summary>
        CustomerValidationVM FindByCustomerValidation(CreateMasterCustomerVM customerVM);
        /// <summary>Another contact of the customer with the same name and e-mail, if there is one.</summary>
        MasterCustomerContactInformation FindCustomerContactBeforUpdateValidation(int masterCustomerId, CustomerContactInformationVM contact);
        /// <summary>Adds the new contacts (no id) to the customer and changes the others.</summary>
        void UpdateCustomerContactInformations(int masterCustomerId, List<CustomerContactInformationVM> contacts);
        /// <summary>Stores the customer: a new one, or the one of its id changed to it.</summary>
        ServiceResultVM CreateCustomer(CreateMasterCustomerVM customerVM);
        /// <summary>The employee that the latest waiting customer of that billing or shipping address waits for.</summary>
        ResponseHelper<ApprovalResponseVM> FindCustomerApprovalRequiredEmployee(string useAddress);
        /// <summary>Stores the files of the attachments under the module's folder.</summary>
        ServiceResultVM UpdateCustomerAttachment(List<CustomerAttachmentVM> attachments, int masterCustomerId, int? userId, string moduleName);
        /// <summary>Mails the employees that the customer's approvals wait for, with the note.</summary>
        void SendCustomerEmail(CustomerEmailInforesmation emailInformation);
    }
}
