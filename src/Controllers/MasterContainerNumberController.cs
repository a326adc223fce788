using AutoMapper;
using PeldaTec.PeldaTec.WebApi.Helpers;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;
using Microsoft.Extensions.Options;
using Entities.ViewModel;
using System.Linq.Expressions;
using System.Net;
using Contract.Common;
using Contracts.Common;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// CRUD endpoints for master container numbers, plus an Excel bulk import. Every action
    /// requires TokenVerify.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class MasterContainerNumberController : BaseController<IMasterContainerNumberService>
    {
        private IMasterContainerNumberService _masterContainerNumberService;
        private readonly IRepository<MasterFreightTerm> _masterFreightTerm;
        private readonly IRepository<MasterDeliveryTerm> _masterDeliveryTerm;
        private ITokenService _tokenService;
        private IMapper _mapper;
        private readonly AppSettings _appSettings;

        public MasterContainerNumberController(IUnitOfWork unitOfWork, IMasterContainerNumberService masterContainerNumberService
            , IMapper mapper, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            // The freight and delivery term repositories are used only by the bulk import, to
            // resolve or create terms by name.
            _appSettings = appSettings.Value;
            _masterContainerNumberService = masterContainerNumberService;
            _mapper = mapper;
            _tokenService = tokenService;
            _masterDeliveryTerm = unitOfWork.GetRepository<MasterDeliveryTerm>();
            _masterFreightTerm = unitOfWork.GetRepository<MasterFreightTerm>();
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {

            ResponseHelper responseHelper = new ResponseHelper();
            var data = await _masterContainerNumberService.GetAllData();
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (editable != null && (bool)editable)
            {
                int? editBy = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterContainerNumberService.GetDataById(id, editBy);
            }
            else
            {
                responseHelper.Data = await _masterContainerNumberService.GetDataById(id, null);
            }
            // NoContent sends no body, so the status and message set on responseHelper here never
            // reach the client.
            if (responseHelper.Data == null)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            #region ResponseHelper
            var responseHelper = new ResponseHelper();
            #endregion

            // The cast throws if the token yields no user id.
            await _masterContainerNumberService.CancelEditingById(id, (int)GetUserIdFromAccessToken());
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterContainerNumberVM> data = new();
            // The role must equal AdminRoleText exactly for the unfiltered list. Any other role
            // gets results scoped to its own user id.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                data = await _masterContainerNumberService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                data = await _masterContainerNumberService.GetAllDataByPagination(PageNumber, PageSize);
            }
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterContainerNumberVM masterContainerNumberVM)
        {
            #region ResponseHelper
            var responseHelper = new ResponseHelper();
            #endregion

            if (!ModelState.IsValid)
            {
                responseHelper.Status = (int)HttpStatusCode.ExpectationFailed;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            // The duplicate check considers only active, non-deleted records, so an inactive
            // record with the same Name and Number does not block creation.
            bool dataExist = await _masterContainerNumberService.Exists(x => x.Name == masterContainerNumberVM.Name
            && x.Number == masterContainerNumberVM.Number
                        && !x.IsDelete
                        && x.IsActive);
            if (dataExist)
            {
                responseHelper.Status = (int)HttpStatusCode.Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = masterContainerNumberVM;
                return Conflict(responseHelper);
            }
            else
            {
                // Create alone does not persist the record; the Save call after it does.
                await _masterContainerNumberService.Create(masterContainerNumberVM, GetUserIdFromAccessToken());
                await _masterContainerNumberService.Save();

                responseHelper.Status = (int)HttpStatusCode.OK;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = masterContainerNumberVM;

                return Ok(responseHelper);
            }
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterContainerNumberVM masterContainerNumberVM)
        {
            #region ResponseHelper
            var responseHelper = new ResponseHelper();
            #endregion

            // Unlike Add, this check ignores IsActive, so an inactive record with the same Name
            // and Number also blocks the edit. The record being edited is excluded by Id.
            bool dataExist = await _masterContainerNumberService.Exists(x => x.Name == masterContainerNumberVM.Name
            && x.Id != masterContainerNumberVM.Id
            && x.Number == masterContainerNumberVM.Number
            && !x.IsDelete);
            if (dataExist)
            {
                responseHelper.Status = (int)HttpStatusCode.Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = masterContainerNumberVM;
                return Conflict(responseHelper);
            }
            else
            {
                var contanier = await _masterContainerNumberService.GetDataById(masterContainerNumberVM.Id);
                // The change is allowed when the caller holds the editing lock, or when
                // IsForceEdit overrides it. A missing record therefore falls to the refusal branch
                // unless IsForceEdit is set.
                if ((contanier != null && contanier.EditingBy == GetUserIdFromAccessToken()) || masterContainerNumberVM.IsForceEdit == true)
                {
                    await _masterContainerNumberService.Modify(masterContainerNumberVM, GetUserIdFromAccessToken());
                    responseHelper.Status = (int)HttpStatusCode.OK;
                    responseHelper.Message = "Record successfully edited";
                    responseHelper.Data = masterContainerNumberVM;
                    return Ok(responseHelper);
                }
                else
                {
                    // A refused edit still returns 200. Clients must read the message to tell it
                    // apart from success.
                    responseHelper.Status = (int)HttpStatusCode.OK;
                    responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                    responseHelper.Data = masterContainerNumberVM;
                    return Ok(responseHelper);
                }
            }
        }


        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            #region ResponseHelper
            var responseHelper = new ResponseHelper();
            #endregion

            // The result of the toggle is not checked, so this always reports success.
            await _masterContainerNumberService.ToogleStatus(id, isActive);

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            #region ResponseHelper
            var responseHelper = new ResponseHelper();
            #endregion
            bool? isDeleted = await _masterContainerNumberService.Delete(id);

            // A null from the service yields 204 and false yields 400. Only true reaches the
            // success response.
            if (isDeleted == null)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else
            {
                if (!(bool)isDeleted)
                {
                    responseHelper.Status = (int)HttpStatusCode.BadRequest;
                    responseHelper.Message = "Active record cannot be deleted";
                    return BadRequest(responseHelper);
                }

            }
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }



        [HttpPost("BulkAddContainerNumber")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkAddContainerNumber(IFormFile file)
        {
            #region ResponseHelper
            ResponseHelper responseHelper = new ResponseHelper();
            #endregion
            BulkMasterContainerResponseVM responseVm = new BulkMasterContainerResponseVM();
            responseVm.SuccessList = new List<BulkMasterContainerNumberVM>();
            responseVm.FailedList = new List<BulkMasterContainerNumberVM>();
            int? userId = GetUserIdFromAccessToken();
            String json = null;
            try
            {
                // The names of ContainerExcelColumns are the header keys the sheet must carry. An
                // InvalidExpressionException reports the offending keys in its message; any other
                // read failure becomes "Invalid File".
                var containerExcelHeaderKey = EnumList.ContainerExcelColumns.Name.GetType().GetEnumNames().Select(x => x.ToString()).ToArray<string>();
                json = ReadExcelasJSON(file, containerExcelHeaderKey);
            }
            catch (System.Data.InvalidExpressionException invalidExp)
            {
                responseHelper.Status = (int)HttpStatusCode.BadRequest;

                responseHelper.Message = "Excel format is invalid with keys " + invalidExp.Message;
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            catch (Exception)
            {
                responseHelper.Status = (int)HttpStatusCode.BadRequest;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            // Each sheet row becomes a BulkMasterContainerNumberVM, which is then mapped to the
            // create model used for validation and saving.
            var containers = Newtonsoft.Json.JsonConvert.DeserializeObject<List<BulkMasterContainerNumberVM>>(json);
            var createContainerNumberVms = _mapper.Map<List<BulkMasterContainerNumberVM>, List<CreateMasterContainerNumberVM>>(containers);
            int rowNumber = 1;
            foreach (var createContainerNumberVM in createContainerNumberVms)
            {
                try
                {
                    // A row whose string properties are all null or empty ends the whole import
                    // with break, not continue. Rows after the first blank row are never read, so
                    // a blank row in the middle silently drops the rest of the sheet.
                    var areAllEmpty = createContainerNumberVM.GetType().GetProperties().Where(pi => pi.PropertyType == typeof(string)).Select(pi => (string)pi.GetValue(createContainerNumberVM)).All(value => string.IsNullOrEmpty(value));
                    if (areAllEmpty)
                    {
                        break;
                    }
                    var validationMessage = String.Empty;

                    // The literal text "null", in any case, counts as missing, the same as an
                    // empty cell. Each missing field adds to the message. For example, an empty
                    // Number and an unknown FrieghtTerm "FOB" give "Data not found, Number :,
                    // FrieghtTerm :FOB".
                    if (String.IsNullOrEmpty(createContainerNumberVM.Name) || createContainerNumberVM.Name.ToLower() == "null") { validationMessage += " Name :" + createContainerNumberVM.Name; }
                    if (String.IsNullOrEmpty(createContainerNumberVM.Number) || createContainerNumberVM.Number.ToLower() == "null") { validationMessage += ", Number :" + createContainerNumberVM.Number; }
                    if (String.IsNullOrEmpty(createContainerNumberVM.SeedingPaymentTermTypeValue) || createContainerNumberVM.SeedingPaymentTermTypeValue.ToLower() == "null") { validationMessage += ", PaymentTermType :" + createContainerNumberVM.SeedingPaymentTermTypeValue; }
                    if (String.IsNullOrEmpty(createContainerNumberVM.SeedingCustomerTypeValue) || createContainerNumberVM.SeedingCustomerTypeValue.ToLower() == "null") { validationMessage += ", CustomerType :" + createContainerNumberVM.SeedingCustomerTypeValue; }
                    else if (createContainerNumberVM.SeedingCustomerTypeValue.ToLower() == "regular")
                    {
                        createContainerNumberVM.CountryFactorUnits = null;
                        createContainerNumberVM.CountryFactorSpare = string.Empty;
                        createContainerNumberVM.DiscountSpare = string.Empty;
                        createContainerNumberVM.DiscountUnit = string.Empty;
                    }
                    // Term lookup trims and ignores case on both sides, so " fob " matches a
                    // stored "FOB".
                    if (!string.IsNullOrEmpty(createContainerNumberVM.FrieghtTerm) && createContainerNumberVM.FrieghtTerm.ToLower() != "null")
                    {
                        createContainerNumberVM.FrieghtTerm = createContainerNumberVM.FrieghtTerm.Trim();
                        var term = _masterFreightTerm.Find(x => x.Term.Trim().ToLower() == createContainerNumberVM.FrieghtTerm.ToLower());
                        if (term == null)
                        {
                            // An IsOverWrite of "null" or "2" creates a missing term. Any other
                            // value records the term as not found. The new term is saved right
                            // away and re-read for its Id, so it stays even if this row fails a
                            // later check.
                            if(createContainerNumberVM.IsOverWrite.ToLower() != "null" && createContainerNumberVM.IsOverWrite.ToLower() != "2"){
                                validationMessage += ", FrieghtTerm :" + createContainerNumberVM.FrieghtTerm;
                            } else {
                                _masterFreightTerm.Add(new MasterFreightTerm()
                                {
                                    Term = createContainerNumberVM.FrieghtTerm,
                                    CreatedBy = userId,
                                    CreatedDate = DateTime.Now
                                });
                                _masterFreightTerm.Save();
                                createContainerNumberVM.MasterFrieghtTermId = _masterFreightTerm.Find(x => x.Term.Trim().ToLower() == createContainerNumberVM.FrieghtTerm.ToLower()).Id;
                            }
                            
                        }
                        else
                        {
                            createContainerNumberVM.MasterFrieghtTermId = term.Id;
                        }
                    }
                    if (!string.IsNullOrEmpty(createContainerNumberVM.DeliveryTerm) && createContainerNumberVM.DeliveryTerm.ToLower() != "null")
                    {
                        createContainerNumberVM.DeliveryTerm = createContainerNumberVM.DeliveryTerm.Trim();
                        var term = _masterDeliveryTerm.Find(x => x.Term.Trim().ToLower() == createContainerNumberVM.DeliveryTerm.ToLower());
                        if (term == null)
                        {
                            // Same rule as the freight term: only an IsOverWrite of "null" or "2"
                            // creates a missing delivery term.
                            if(createContainerNumberVM.IsOverWrite.ToLower() != "null" && createContainerNumberVM.IsOverWrite.ToLower() != "2"){
                                validationMessage += ", DeliveryTerm :" + createContainerNumberVM.DeliveryTerm;
                            } else {
                                _masterDeliveryTerm.Add(new MasterDeliveryTerm()
                                {
                                    Term = createContainerNumberVM.DeliveryTerm,
                                    CreatedBy = userId,
                                    CreatedDate = DateTime.Now
                                });
                                _masterDeliveryTerm.Save();
                                createContainerNumberVM.MasterDeliveryTermId = _masterDeliveryTerm.Find(x => x.Term.Trim().ToLower() == createContainerNumberVM.DeliveryTerm.ToLower()).Id;
                            }
                        }
                        else
                        {
                            createContainerNumberVM.MasterDeliveryTermId = term.Id;
                        }
                    }

                    if (!string.IsNullOrEmpty(validationMessage))
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createContainerNumberVM, "Data not found" + validationMessage);
                        continue;
                    }

                    #region validation
                    // ModelState reflects the binding of the uploaded request, not this row, so
                    // this check gives the same result for every row.
                    if (!ModelState.IsValid)
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createContainerNumberVM, "Failed request");
                        continue;
                    }

                    bool dataExist = await _masterContainerNumberService.Exists(x => x.Name == createContainerNumberVM.Name
                    && x.Number == createContainerNumberVM.Number
                    && !x.IsDelete
                    && x.IsActive);

                    #endregion

                    #region CreateContainer
                    // A row matching an active, non-deleted Name and Number is a duplicate. With
                    // IsOverWrite "0" it fails. With any other value it overwrites the existing
                    // record.
                    if (dataExist)
                    {
                        if (createContainerNumberVM.IsOverWrite.ToLower() != "null" && createContainerNumberVM.IsOverWrite.ToLower() == "0")
                        {
                            rowNumber = FailedRecord(responseVm, rowNumber, createContainerNumberVM, "Data already exist");
                            continue;
                        }
                        EditMasterContainerNumberVM editcontainerVM = _mapper.Map<CreateMasterContainerNumberVM, EditMasterContainerNumberVM>(createContainerNumberVM);

                        var container = await _masterContainerNumberService.FindByCondition(x => x.Name == editcontainerVM.Name
                                                                                        && x.Number == editcontainerVM.Number
                                                                                        && !x.IsDelete
                                                                                        && x.IsActive);
                        // The edit targets the matched record, reactivates it and sets
                        // IsForceEdit. The second check below rejects the row if another active
                        // record with the same Name and Number exists under a different Id.
                        editcontainerVM.Id = container.Id;
                        editcontainerVM.IsActive = true;
                        editcontainerVM.IsForceEdit = true;
                        bool editDataExist = await _masterContainerNumberService.Exists(x => x.Name == editcontainerVM.Name
                            && x.Number == editcontainerVM.Number
                            && x.Id != container.Id
                            && !x.IsDelete
                            && x.IsActive);
                        if (editDataExist)
                        {
                            rowNumber = FailedRecord(responseVm, rowNumber, createContainerNumberVM, "Data already exist");
                            continue;
                        }
                        await _masterContainerNumberService.Modify(editcontainerVM, GetUserIdFromAccessToken());
                        await _masterContainerNumberService.Save();

                        rowNumber = SuccessedRecord(responseVm, rowNumber, createContainerNumberVM, "Record successfully edited");
                    }
                    else
                    {
                        await _masterContainerNumberService.Create(createContainerNumberVM, GetUserIdFromAccessToken());
                        await _masterContainerNumberService.Save();

                        rowNumber = SuccessedRecord(responseVm, rowNumber, createContainerNumberVM, "Record successfully created");
                    }
                    #endregion
                }
                catch (Exception e)
                {
                    // Any exception inside a row, including one from a null field, is recorded
                    // against that row, and the import goes on with the next one.
                    rowNumber = FailedRecord(responseVm, rowNumber, createContainerNumberVM, e.Message);
                }
            }
            #region return response
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Success";
            responseHelper.Data = responseVm;
            return Ok(responseHelper);
            #endregion
        }
        /// <summary>
        /// Returns rowNumber plus one, so callers must assign the result back. For example, rows
        /// failing, succeeding and failing get RowNumber 1, 2 and 3 across the two lists. Blank
        /// rows that end the loop get no number.
        /// </summary>
        private int SuccessedRecord(BulkMasterContainerResponseVM responseVm, int rowNumber, CreateMasterContainerNumberVM createContainerNumberVM,
            String SuccessMessage)
        {
            var successContainer = _mapper.Map<CreateMasterContainerNumberVM, BulkMasterContainerNumberVM>(createContainerNumberVM);
            successContainer.StatusMessage = SuccessMessage;
            successContainer.RowNumber = rowNumber;
            responseVm.SuccessList.Add(successContainer);
            rowNumber++;
            return rowNumber;
        }
        /// <summary>
        /// Mirrors SuccessedRecord but adds to FailedList. The shared counter keeps row numbers
        /// unique across both lists.
        /// </summary>
        private int FailedRecord(BulkMasterContainerResponseVM responseVm, int rowNumber, CreateMasterContainerNumberVM createContainerNumberVM,
            String validationMessage)
        {
            var failedContainer = _mapper.Map<CreateMasterContainerNumberVM, BulkMasterContainerNumberVM>(createContainerNumberVM);
            failedContainer.StatusMessage = validationMessage;
            failedContainer.RowNumber = rowNumber;
            responseVm.FailedList.Add(failedContainer);
            rowNumber++;
            return rowNumber;
        }
    }
}
