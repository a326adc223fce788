using System;
using System.Linq;

namespace PeldaTec.WebApi.Helpers
{
    /// <summary>
    /// Common status messages
    /// </summary>
    public static class StatusMessages
    {
        #region Status Common
        /// <summary>
        /// Reply texts shared across controllers. Being const, they are copied into each calling
        /// assembly when it is compiled, so an edit only takes effect after those assemblies are
        /// rebuilt.
        /// </summary>
        public const string Success = "Success";
        public const string Created = "Record successfully created";
        public const string Deleted = "Record successfully deleted";
        public const string ValidationOnDeleted = "Active record cannot be deleted";
        public const string Edited = "Record successfully edited";
        public const string Fail = "Failed request";

        public const string Warning = "Warning: Please check the record";

        public const string Error = "Error is generated";
        /// <summary>
        /// The trailing space is part of the value, so exact string comparisons must include it.
        /// </summary>
        public const string Abort = "Operation is aborted ";
        public const string NotFound = "Data not found";
        public const string GetData = "Get Data Successfully";
        #endregion

        #region Validation Messages
        /// <summary>
        /// If data exist
        /// </summary>
        public const string Exist = "Data already exist";
        /// <summary>
        /// SAP Code exist
        /// </summary>
        public const string SapExist = "Sap Code already exist";
        /// <summary>
        /// UserName exist
        /// </summary>
        public const string UserExist = "UserName already exist";
        /// <summary>
        /// No Content
        /// </summary>
        public const string NoContent = "No Content";
        /// <summary>
        /// Record Transferred
        /// </summary>
        public const string Transferred = "Record successfully transferred";

        /// <summary>
        /// Order Number required in COP-FLOW 
        /// </summary>
        public const string COPSToFlow = "OrderNumber is required while converting Cops to flow";

        /// <summary>
        /// Order Number required in Amemndment-FLOW 
        /// </summary>
        public const string AmemndmentToFlow = "OrderNumber is required while converting Amemndment to flow";

        /// <summary>
        /// Order Number required in Disassembly-FLOW 
        /// </summary>
        public const string DisassemblyToFlow = "OrderNumber is required while converting Disassembly to flow";

        /// <summary>
        /// Attachment Required Before Flow Conversion
        /// </summary>
        public const string COPSToFlowConversionAttachment = "Attachment Status Should be valid";

        /// <summary>
        /// Crediotiality Validation
        /// </summary>
        public const string OldPasswordNotMatch = "Old password does not match";

        /// <summary>
        /// Validation for Password and Old password same
        /// </summary>
        public const string SamePassword = "Old password and new password cannot be same";

        /// <summary>
        /// password change Successfully
        /// </summary>
        public const string SuccessPassword = "Password is changed successfully";


        /// <summary>
        /// Container Number details does not match 
        /// </summary>
        public const string ContainerValidation = "Container Number properties does not match";

        /// <summary>
        /// Customer Exist
        /// </summary>
        public const string CustomerInfoValidation = "Customer contact already exist ";
        /// <summary>
        /// All Order Numbers must be converted to flow before approval
        /// </summary>
        public const string COPsAprovedValidation = "Status can not be approved till all order numbers converted to flow";
        /// <summary>
        /// At least one Order Number required
        /// </summary>
        public const string COPsOrderNumberValidation = "You must add atleast one oder number in this status";
        /// <summary>
        /// ZC Documents Must be validated
        /// </summary>
        public const string COPsZCValidation = "You must validate documents attached";
        /// <summary>
        /// Status Setting Default Check At least ones
        /// </summary>
        public const string DefaultStatusSettingValidation = "You have to mention atleast one status as default status.";
        /// <summary>
        /// Status Setting Close Status Check
        /// </summary>
        public const string ClosedStatusSettingValidation = "You have to mention atleast one status as closing status.";
        /// <summary>
        /// Order Number Exist
        /// </summary>
        public const string OrderValidation = "OrderNumber already exist ";

        /// <summary>
        /// Drive and FLow location mapping missing 
        /// </summary>
        public const string DriveFlowMappingMissing = "You are not mapped with drive flow.Please add mapping before create flow";

        /// <summary>
        /// Clear Data in the flow
        /// </summary>
        public const string ClearDataInFlow = "Please clear data from Department,Subdepartment,Branch,ToUser to save in this status";

        /// <summary>
        /// Priority already used by another user
        /// </summary>
        public const string PriorityExist = "Priority already exists for other user";

        /// <summary>
        /// Complaint Belongs to other complaint type 
        /// </summary>
        public const string ComplaintNotTransferValidation = "You can not send complaint any other user as you have changed the complaint type";

        /// <summary>
        /// Complaint Completed before Acceptance
        /// </summary>
        public const string ComplaintCompleteStatusValidation = "You can not Complete complaint without accepted status";

        /// <summary>
        /// Customer Contact Phone and Email Unique validation
        /// </summary>
        public const string CustomerInfoUniqueValidation = "Customer contact must be unique";

        /// <summary>
        /// Try again - at the trme of current status and approved status mismatch
        /// </summary>
        public const string TryAgainMessage = "Approval failed Please try again";

        /// <summary>
        /// Validation for administartor not available for plant and complaint type
        /// </summary>
        public const string ComplaintAdministratorValidation = "Administrator is not available for this Plant and complaint type";

        /// <summary>
        /// Validation for pp quotations
        /// </summary>
        public const string PPQuotationType = "You should select PP quotation type";

        /// <summary>
        /// Validation for sd quotations
        /// </summary>
        public const string SDQuotationType = "You should select SD quotation type";

        /// <summary>
        /// Validation for complaint verified can process further
        /// </summary>
        public const string Complaintverified = "Complaint is verified successfully";

        /// <summary>
        /// If complaint is closed
        /// </summary>
        public const string ComplaintClosed = "Complaint is closed successfully";
        /// <summary>
        /// If image is updated
        /// </summary>
        public const string ProfilePic = "Profile Photo updated successfully";

        /// <summary>
        /// In case of wip present in COPS or Flow
        /// </summary>
        public const string ClearWIP = "Kindly clear your WIP of ";

        /// <summary>
        /// In case of print or portal does not mention any Quotation type
        /// </summary>
        public const string PrintQuotationType = "Print Type should contain quotation type value";

        /// <summary>
        /// Editing by Validation If another user is editing the same record
        /// </summary>
        public const string EditingByValidation = "Sorry, You cannot perform action as already other user is editing the same record";
        
        
        /// <summary>
        /// If user doesnt have capacity, then COPS can't be transferred.
        /// </summary>
        public const string COPSTransferNoCapacity = "You cannot transfer COPS to the user as assigned user has full of capacity";

        /// <summary>
        /// Returned when a part list request carries no selected combination.
        /// </summary>
        public const string PartListNoCombination = "No Combination Selected";

        /// <summary>
        /// Ends with a space so that the offending keys can be appended straight after it.
        /// </summary>
        public const string InvalidExcel = "Excel format is invalid with keys ";

        /// <summary>
        /// A generic upload rejection that does not say which check failed.
        /// </summary>
        public const string InvalidFile = "Invalid File";
        #endregion
    }
}
