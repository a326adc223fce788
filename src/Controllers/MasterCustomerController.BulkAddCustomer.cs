/*
 * Imports a spreadsheet of customers and creates or updates one customer per row. The uploaded
 * file is turned into JSON using the CustomerExcelColumns names as headers, then deserialized into
 * rows and mapped to create models. Each row's text values are resolved to master-table Ids in a
 * fixed order, and missing master entries are created when the row's IsOverWrite flag allows it;
 * an entity that another depends on (country before state, branch before sales office, freight and
 * delivery terms before container number) is resolved first so its Id can be stored on the new
 * entry. A row with unresolved values, a failed check or an exception is added to FailedList;
 * otherwise it edits a matching active customer or creates a new one and is added to SuccessList.
 * The request only returns 400 when the file itself cannot be read; otherwise it returns 200 with
 * both lists.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mime;
using System.Threading.Tasks;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Helpers;
using global::Entities.Models;
using LoggerService;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Swashbuckle.AspNetCore.Annotations;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;
namespace PeldaTec.WebApi.Controllers
{
    public partial class MasterCustomerController : BaseController<IMasterCustomerService>

    {
        /// <summary>
        /// POST endpoint for the bulk upload. Problems with individual rows never change the HTTP
        /// status; they are reported per row in the returned lists, while only an unreadable file
        /// produces a BadRequest.
        /// </summary>
        [HttpPost("BulkAddCustomer")]
        public async Task<IActionResult> Post(IFormFile file)
        {
            // The success and failure lists are created before any reading, so even the early 400
            // responses carry a result object with two empty lists instead of nulls.
            ResponseHelper response = new ResponseHelper();
            BulkMasterCustomerResponseVM mlist = new BulkMasterCustomerResponseVM();
            mlist.SuccessList = new List<BulkMasterCustomerVM>();
            mlist.FailedList = new List<BulkMasterCustomerVM>();
            string jsonString = null;
            // The user Id is read once here and stamped as CreatedBy on every master entry created
            // while the file is processed; the customer create call and attachment records read it
            // again from the token.
            var userID = GetUserIdFromAccessToken();
            try
            {
                // Enum.GetNames returns the names of CustomerExcelColumns ordered by their
                // underlying values, and these names become the expected column headers; adding,
                // renaming or reordering enum members changes what the spreadsheet must contain.
                var columnHeader = Enum.GetNames(typeof(CustomerExcelColumns)).Select(x => x.ToString()).ToArray();

                // Any exception thrown while reading the file ends the request here through one of
                // the two handlers below, before any row is touched.
                jsonString = ReadExcelasJSON(file, columnHeader);
            }
            catch (InvalidExpressionException r)
            {

                // An InvalidExpressionException is reported with its message placed after "keys",
                // so whatever the reader puts in that message is shown to the caller as the
                // offending header keys.
                response.Status = 400;
                response.Message = $"Excel format is invalid with keys {r.Message}";
                response.Data = mlist;
                return BadRequest(response);
            }
            catch (Exception)
            {
                // Every other failure while reading, whatever its cause, collapses into the same
                // generic "Invalid File" message with status 400.
                response.Status = 400;
                response.Message = $"Invalid File";
                response.Data = mlist;
                return BadRequest(response);
            }
            // Deserialization and mapping run outside the try block, so a failure here is not
            // turned into one of the 400 responses above.
            var customerlist = JsonConvert.DeserializeObject<List<BulkMasterCustomerVM>>(jsonString);
            // Rows are mapped to CreateMasterCustomerVM through AutoMapper; every check and lookup
            // below works on these mapped objects, not on the raw JSON rows.
            var createcustomerlist = _mapper.Map<List<BulkMasterCustomerVM>, List<CreateMasterCustomerVM>>(customerlist);
            // The running id is passed into FailedRecord and SuccessedRecord for each row, and the
            // value they return is kept for the next row, so every outcome must assign it back.
            int id = 1;
            foreach (var createCustomerVM in createcustomerlist)
            {
                // Each row has its own try block, so an exception in one row (for example calling
                // ToLower on a null IsOverWrite or SAPNo) puts that row in FailedList with the
                // exception message and the loop moves on.
                try
                {
                    #region Validate Record
                    // Reflection collects only the string properties of the mapped row; numeric,
                    // date or list properties are ignored when deciding whether the row is blank.
                    var properties = createCustomerVM.GetType().GetProperties().Where(pi => pi.PropertyType == typeof(string)).Select(pi => (string)pi.GetValue(createCustomerVM));
                    var allValuesAreNullorEmpty = properties.All(value => string.IsNullOrEmpty(value));
                    if (allValuesAreNullorEmpty)
                    {
                        // This is a break, not a continue: the first row whose string values are
                        // all null or empty ends processing, and any rows after it in the file are
                        // never looked at.
                        break;
                    }
                    // Every failed lookup appends " , Field :value" (a few use ",Field :value") to
                    // this string; the row is rejected only after all lookups have run, so one
                    // message lists every unresolved field.
                    string errorMessage = string.Empty;

                    #region MasterCountry
                    // For a customer type of "regular" (any casing), the country factor and
                    // discount fields are cleared before anything else, so a container number
                    // created later for this row copies the cleared values.
                    if (!string.IsNullOrEmpty(createCustomerVM.SeedingCustomerTypeValue) && createCustomerVM.SeedingCustomerTypeValue.ToLower() == "regular")
                    {
                        createCustomerVM.CountryFactorUnits = null; createCustomerVM.CountryFactorSpare = string.Empty;
                        createCustomerVM.DiscountSpare = string.Empty;  createCustomerVM.DiscountUnit = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(createCustomerVM.Country))
                    {
                        // The same pattern repeats for each master field: an empty value or the
                        // literal text "null" counts as missing and is an error, otherwise the
                        // value is matched against existing entries. The stored name is trimmed
                        // and lowercased but the input is only lowercased, so a stored " India "
                        // matches "INDIA", while an input of "India " matches nothing.
                        if ((!string.IsNullOrEmpty(createCustomerVM.Country)) && createCustomerVM.Country.ToLower() != "null")
                        {
                            var masterCountry = _masterCountry.Find(x => x.Name.Trim().ToLower() == createCustomerVM.Country.ToLower());
                            if (masterCountry == null)
                            {
                                // IsOverWrite decides what happens when a value has no master
                                // entry: "2" or "null" (any casing) creates the entry, any other
                                // value records an error. The same rule is used for most master
                                // fields below.
                                if (createCustomerVM.IsOverWrite.ToLower() != "null" && createCustomerVM.IsOverWrite.ToLower() != "2")
                                {
                                    errorMessage = errorMessage + " Country :" + createCustomerVM.Country;
                                }
                                else
                                {
                                    // The new entry is added and SaveAsync is awaited right away,
                                    // before the row's remaining checks, so if the row fails later
                                    // the new entry is not undone by this method.
                                    await this._masterCountry.AddAsync(new MasterCountry
                                    {
                                        Name = createCustomerVM.Country,
                                        CreatedBy = userID,
                                        CreatedDate = DateTime.Now,
                                    });
                                    await this._masterCountry.SaveAsync();
                                    // The generated Id is not taken from the added object; the
                                    // entry is found again by its name, using the same trimmed,
                                    // case-insensitive comparison used for the first lookup.
                                    createCustomerVM.MasterCountryId = this._masterCountry.Find(x => x.Name.Trim().ToLower() == createCustomerVM.Country.ToLower()).Id;
                                }

                            }
                            else
                            {
                                createCustomerVM.MasterCountryId = masterCountry.Id;
                            }
                        }
                        else
                        {
                            errorMessage = errorMessage + " , Country :" + createCustomerVM.Country;
                        }
                    }
                    else
                    {
                        errorMessage = errorMessage + " , Country :" + createCustomerVM.Country;
                    }
                    #endregion MasterCountry

                    #region MasterState
                    // State is resolved after Country because a newly created state is linked to
                    // the MasterCountryId set just above.
                    if (!string.IsNullOrEmpty(createCustomerVM.State))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.State)) && createCustomerVM.State.ToLower() != "null")
                        {
                            var masterState = _masterState.Find(x => x.Name.Trim().ToLower() == createCustomerVM.State.ToLower());
                            if (masterState == null)
                            {
                                if (createCustomerVM.IsOverWrite.ToLower() != "null" && createCustomerVM.IsOverWrite.ToLower() != "2")
                                {
                                    errorMessage = errorMessage + " , State :" + createCustomerVM.State;
                                }
                                else
                                {
                                    // If the country did not resolve, the new state gets whatever
                                    // MasterCountryId the mapped row already held, since nothing
                                    // above assigned a new one.
                                    await this._masterState.AddAsync(new MasterState
                                    {
                                        MasterCountryId = createCustomerVM.MasterCountryId,
                                        Name = createCustomerVM.State,
                                        CreatedBy = userID,
                                        CreatedDate = DateTime.Now,
                                    });
                                    await this._masterState.SaveAsync();
                                    createCustomerVM.MasterStateId = this._masterState.Find(x => x.Name.Trim().ToLower() == createCustomerVM.State.ToLower()).Id;
                                }
                            }
                            else
                            {
                                createCustomerVM.MasterStateId = masterState.Id;
                            }
                        }
                        else
                        {
                            errorMessage = errorMessage + " , State :" + createCustomerVM.State;
                        }
                    }
                    else
                    {
                        errorMessage = errorMessage + " , State :" + createCustomerVM.State;
                    }
                    #endregion MasterState
                    #region MasterDistrict
                    if (!string.IsNullOrEmpty(createCustomerVM.District))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.District)) && createCustomerVM.District.ToLower() != "null")
                        {
                            // District follows State for the same reason: a new district stores
                            // the row's MasterStateId.
                            var masterDistrict = _masterDistrict.Find(x => x.Name.Trim().ToLower() == createCustomerVM.District.ToLower());
                            if (masterDistrict == null)
                            {
                                if (createCustomerVM.IsOverWrite.ToLower() != "null" && createCustomerVM.IsOverWrite.ToLower() != "2")
                                {
                                    errorMessage = errorMessage + " , District :" + createCustomerVM.District;
                                }
                                else
                                {
                                    await this._masterDistrict.AddAsync(new MasterDistrict
                                    {
                                        MasterStateId = createCustomerVM.MasterStateId,
                                        Name = createCustomerVM.District,
                                        CreatedBy = userID,
                                        CreatedDate = DateTime.Now,
                                    });
                                    await this._masterDistrict.SaveAsync();
                                    createCustomerVM.MasterDistrictId = this._masterDistrict.Find(x => x.Name.Trim().ToLower() == createCustomerVM.District.ToLower()).Id;
                                }
                            }
                            else
                            {
                                // For an existing district the Id is found again with the input
                                // trimmed as well, rather than taken from the entry already found.
                                createCustomerVM.MasterDistrictId = (this._masterDistrict.Find(x => x.Name.Trim().ToLower() == createCustomerVM.District.Trim().ToLower())).Id;
                            }
                        }
                        else
                        {
                            errorMessage = errorMessage + " , District :" + createCustomerVM.District;
                        }
                    }
                    else
                    {
                        errorMessage = errorMessage + " , District :" + createCustomerVM.District;
                    }
                    #endregion MasterDistrict

                    #region MasterCity
                    if (!string.IsNullOrEmpty(createCustomerVM.City))
                    {
                        if (!string.IsNullOrEmpty(createCustomerVM.City) && createCustomerVM.City.ToLower() != "null")
                        {
                            var masterCity = _masterCity.Find(x => x.Name.Trim().ToLower() == createCustomerVM.City.ToLower());
                            if (masterCity == null)
                            {
                                // City differs from the other master fields: only an IsOverWrite
                                // of exactly "2" creates a missing city, and "null" records an
                                // error instead of creating one.
                                if (createCustomerVM.IsOverWrite.ToLower() != "2")
                                {
                                    errorMessage = errorMessage + " , City :" + createCustomerVM.City;
                                }
                                else
                                {
                                    // A new city is linked to the MasterDistrictId resolved above,
                                    // so the district must be handled first.
                                    await this._masterCity.AddAsync(new MasterCity
                                    {
                                        MasterDistrictId = createCustomerVM.MasterDistrictId,
                                        Name = createCustomerVM.City,
                                        CreatedBy = userID,
                                        CreatedDate = DateTime.Now,
                                    });
                                    await this._masterCity.SaveAsync();
                                    createCustomerVM.MasterCityId = this._masterCity.Find(x => x.Name.Trim().ToLower() == createCustomerVM.City.ToLower()).Id;
                                }
                            }
                            else
                            {
                                createCustomerVM.MasterCityId = masterCity.Id;
                            }
                        }
                        else
                        {
                            errorMessage = errorMessage + " , City :" + createCustomerVM.City;
                        }
                    }
                    else
                    {
                        errorMessage = errorMessage + " , City :" + createCustomerVM.City;
                    }
                    #endregion MasterCity

                    #region Branch And Region
                    // The branch lookup comes before the sales office because a new sales office
                    // is linked to MasterBranchId.
                    if (!string.IsNullOrEmpty(createCustomerVM.Branch))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.Branch)) && createCustomerVM.Branch.ToLower() != "null")
                        {
                            var masterBranch = _masterBranch.Find(x => x.Name.Trim().ToLower() == createCustomerVM.Branch.ToLower());
                            if (masterBranch == null)
                            {
                                if (createCustomerVM.IsOverWrite.ToLower() != "null" && createCustomerVM.IsOverWrite.ToLower() != "2")
                                {
                                    errorMessage = errorMessage + " , Branch :" + createCustomerVM.Branch;
                                }
                                else
                                {
                                    #region MasterRegion
                                    // Region is only looked at when a branch has to be created. It
                                    // is found or created by name, and a null Region would throw
                                    // on ToLower and fail the row through the catch.
                                    if (_masterRegion.Find(x => x.Name.Trim().ToLower() == createCustomerVM.Region.ToLower()) == null)
                                    {
                                        await this._masterRegion.AddAsync(new MasterRegion
                                        {
                                            Name = createCustomerVM.Region,
                                            CreatedBy = userID,
                                            CreatedDate = DateTime.Now,
                                        });
                                        await this._masterRegion.SaveAsync();
                                    }
                                    // Whether the region was just created or already existed, it
                                    // is found again by name so that its Id can be set on the new
                                    // branch.
                                    var masterRegion = _masterRegion.Find(x => x.Name.Trim().ToLower() == createCustomerVM.Region.ToLower());
                                    #endregion
                                    await this._masterBranch.AddAsync(new MasterBranch
                                    {
                                        MasterRegionId = masterRegion.Id,
                                        Name = createCustomerVM.Branch,
                                        CreatedBy = userID,
                                        CreatedDate = DateTime.Now,
                                    });
                                    await this._masterBranch.SaveAsync();
                                    createCustomerVM.MasterBranchId = this._masterBranch.Find(x => x.Name.Trim().ToLower() == createCustomerVM.Branch.ToLower()).Id;
                                }
                            }
                            else
                            {
                                createCustomerVM.MasterBranchId = masterBranch.Id;
                            }
                        }
                        else
                        {
                            errorMessage = errorMessage + " , Branch :" + createCustomerVM.Branch;
                        }
                    }
                    else
                    {
                        errorMessage = errorMessage + " , Branch :" + createCustomerVM.Branch;
                    }
                    #endregion Branch And Region

                    #region MasterSalesOffice
                    if (!string.IsNullOrEmpty(createCustomerVM.SalesOffice))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.SalesOffice)) && createCustomerVM.SalesOffice.ToLower() != "null")
                        {
                            var masterSalesOffice = _masterSalesOffice.Find(x => x.Name.Trim().ToLower() == createCustomerVM.SalesOffice.ToLower());
                            if (masterSalesOffice == null)
                            {
                                if (createCustomerVM.IsOverWrite.ToLower() != "null" && createCustomerVM.IsOverWrite.ToLower() != "2")
                                {
                                    errorMessage = errorMessage + " , SalesOffice :" + createCustomerVM.SalesOffice;
                                }
                                else
                                {
                                    // A new sales office takes the row's MasterBranchId and uses
                                    // the row's OAEmail as its Email.
                                    await this._masterSalesOffice.AddAsync(new MasterSalesOffice
                                    {
                                        MasterBranchId = createCustomerVM.MasterBranchId,
                                        Name = createCustomerVM.SalesOffice,
                                        Email = createCustomerVM.OAEmail,
                                        CreatedBy = userID,
                                        CreatedDate = DateTime.Now,
                                    });
                                    await this._masterSalesOffice.SaveAsync();
                                    createCustomerVM.MasterSalesOfficeId = this._masterSalesOffice.Find(x => x.Name.Trim().ToLower() == createCustomerVM.SalesOffice.ToLower()).Id;
                                }
                            }
                            else
                            {
                                createCustomerVM.MasterSalesOfficeId = masterSalesOffice.Id;
                            }
                        }
                        else
                        {
                            errorMessage = errorMessage + " , SalesOffice :" + createCustomerVM.SalesOffice;
                        }
                    }
                    else
                    {
                        errorMessage = errorMessage + " , SalesOffice :" + createCustomerVM.SalesOffice;
                    }
                    #endregion MasterSalesOffice

                    #region MasterDeliveryTerm
                    if (!string.IsNullOrEmpty(createCustomerVM.DeliveryTerms))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.DeliveryTerms)) && createCustomerVM.DeliveryTerms.ToLower() != "null")
                        {
                            // Term-type masters (delivery, GST, freight, transporter) are matched
                            // on their Term column rather than Name, with the same trimmed,
                            // case-insensitive rule.
                            var masterDeliveryTerm = _masterDeliveryTerm.Find(x => x.Term.Trim().ToLower() == createCustomerVM.DeliveryTerms.ToLower());
                            if (masterDeliveryTerm == null)
                            {
                                if (createCustomerVM.IsOverWrite.ToLower() != "null" && createCustomerVM.IsOverWrite.ToLower() != "2")
                                {
                                    errorMessage = errorMessage + " , DeliveryTerm :" + createCustomerVM.DeliveryTerms;
                                }
                                else
                                {

                                    await this._masterDeliveryTerm.AddAsync(new MasterDeliveryTerm
                                    {
                                        Term = createCustomerVM.DeliveryTerms,
                                        CreatedBy = userID,
                                        CreatedDate = DateTime.Now,
                                    });
                                    await this._masterDeliveryTerm.SaveAsync();
                                    createCustomerVM.MasterDeliveryTermId = this._masterDeliveryTerm.Find(x => x.Term.Trim().ToLower() == createCustomerVM.DeliveryTerms.ToLower()).Id;
                                }
                            }
                            else
                            {
                                createCustomerVM.MasterDeliveryTermId = masterDeliveryTerm.Id;
                            }
                        }
                        else
                        {
                            errorMessage = errorMessage + " , DeliveryTerms :" + createCustomerVM.DeliveryTerms;
                        }
                    }
                    else
                    {
                        errorMessage = errorMessage + " , DeliveryTerms :" + createCustomerVM.DeliveryTerms;
                    }
                    #endregion MasterDeliveryTerm

                    #region MasterGstTerm
                    if (!string.IsNullOrEmpty(createCustomerVM.GSTTerms))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.GSTTerms)) && createCustomerVM.GSTTerms.ToLower() != "null")
                        {
                            var masterGstTerm = _masterGstTerm.Find(x => x.Term.Trim().ToLower() == createCustomerVM.GSTTerms.ToLower());
                            if (masterGstTerm == null)
                            {
                                if (createCustomerVM.IsOverWrite.ToLower() != "null" && createCustomerVM.IsOverWrite.ToLower() != "2")
                                {
                                    errorMessage = errorMessage + " , GSTTerm :" + createCustomerVM.GSTTerms;
                                }
                                else
                                {
                                    await this._masterGstTerm.AddAsync(new MasterGSTTerm
                                    {
                                        Term = createCustomerVM.GSTTerms,
                                        CreatedBy = userID,
                                        CreatedDate = DateTime.Now,
                                    });
                                    await this._masterGstTerm.SaveAsync();
                                    createCustomerVM.MasterGstTermId = this._masterGstTerm.Find(x => x.Term.Trim().ToLower() == createCustomerVM.GSTTerms.ToLower()).Id;
                                }
                            }
                            else
                            {
                                createCustomerVM.MasterGstTermId = masterGstTerm.Id;
                            }
                        }
                        else
                        {
                            errorMessage = errorMessage + " , GSTTerms :" + createCustomerVM.GSTTerms;
                        }
                    }
                    else
                    {
                        errorMessage = errorMessage + " , GSTTerms :" + createCustomerVM.GSTTerms;
                    }
                    #endregion MasterGstTerm

                    #region MasterFreightTerm
                    if (!string.IsNullOrEmpty(createCustomerVM.FreightTerms))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.FreightTerms)) && createCustomerVM.FreightTerms.ToLower() != "null")
                        {
                            var masterFreightTerm = _masterFreightTerm.Find(x => x.Term.Trim().ToLower() == createCustomerVM.FreightTerms.ToLower());
                            if (masterFreightTerm == null)
                            {
                                if (createCustomerVM.IsOverWrite.ToLower() != "null" && createCustomerVM.IsOverWrite.ToLower() != "2")
                                {
                                    errorMessage = errorMessage + " , FreightTerm :" + createCustomerVM.FreightTerms;
                                }
                                else
                                {
                                    await this._masterFreightTerm.AddAsync(new MasterFreightTerm
                                    {
                                        Term = createCustomerVM.FreightTerms,
                                        CreatedBy = userID,
                                        CreatedDate = DateTime.Now,
                                    });
                                    await this._masterFreightTerm.SaveAsync();
                                    // The freight term Id set here is later copied onto a newly
                                    // created container number and compared against an existing
                                    // one, so freight terms must be resolved before the container
                                    // block.
                                    createCustomerVM.MasterFrieghtTermId = this._masterFreightTerm.Find(x => x.Term.Trim().ToLower() == createCustomerVM.FreightTerms.ToLower()).Id;
                                }
                            }
                            else
                            {
                                createCustomerVM.MasterFrieghtTermId = masterFreightTerm.Id;
                            }
                        }
                        else
                        {
                            errorMessage = errorMessage + " , FreightTerms :" + createCustomerVM.FreightTerms;
                        }
                    }
                    else
                    {
                        errorMessage = errorMessage + " , FreightTerms :" + createCustomerVM.FreightTerms;
                    }
                    #endregion MasterFreightTerm

                    #region MasterPaymentTerm
                    if (!string.IsNullOrEmpty(createCustomerVM.PaymentTerm))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.PaymentTerm)) && createCustomerVM.PaymentTerm.ToLower() != "null")
                        {
                            // A payment term matches on either its Term or its Code, so "Net 30"
                            // or its code both resolve. Payment terms are never created from the
                            // sheet; an unknown value always records an error, whatever
                            // IsOverWrite says.
                            var masterPaymentTerm = _masterPaymentTerm.Find(x => x.Term.Trim().ToLower() == createCustomerVM.PaymentTerm.ToLower() || x.Code.Trim().ToLower() == createCustomerVM.PaymentTerm.ToLower());
                            if (masterPaymentTerm == null)
                            {
                                errorMessage = errorMessage + " , PaymentTerm :" + createCustomerVM.PaymentTerm;
                            }
                            else
                            {
                                createCustomerVM.MasterPaymentTermId = masterPaymentTerm.Id;
                            }
                        }
                        else
                        {
                            errorMessage = errorMessage + " , PaymentTerm :" + createCustomerVM.PaymentTerm;
                        }
                    }
                    else
                    {
                        errorMessage = errorMessage + " , PaymentTerm :" + createCustomerVM.PaymentTerm;
                    }
                    #endregion MasterPaymentTerm

                    #region MasterApplication
                    if (!string.IsNullOrEmpty(createCustomerVM.Application))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.Application)) && createCustomerVM.Application.ToLower() != "null")
                        {
                            // Application follows the standard pattern: required, matched on Name,
                            // and created only when IsOverWrite is "2" or "null".
                            var masterApplication = _masterApplication.Find(x => x.Name.Trim().ToLower() == createCustomerVM.Application.ToLower());
                            if (masterApplication == null)
                            {
                                if (createCustomerVM.IsOverWrite.ToLower() != "null" && createCustomerVM.IsOverWrite.ToLower() != "2")
                                {
                                    errorMessage = errorMessage + " , Application :" + createCustomerVM.Application;
                                }
                                else
                                {
                                    await this._masterApplication.AddAsync(new MasterApplication
                                    {
                                        Name = createCustomerVM.Application,
                                        CreatedBy = userID,
                                        CreatedDate = DateTime.Now,
                                    });
                                    await this._masterApplication.SaveAsync();
                                    createCustomerVM.MasterApplicationId = this._masterApplication.Find(x => x.Name.Trim().ToLower() == createCustomerVM.Application.ToLower()).Id;
                                }
                            }
                            else
                            {
                                createCustomerVM.MasterApplicationId = masterApplication.Id;
                            }
                        }
                        else
                        {
                            errorMessage = errorMessage + " , Application :" + createCustomerVM.Application;
                        }
                    }
                    else
                    {
                        errorMessage = errorMessage + " , Application :" + createCustomerVM.Application;
                    }
                    #endregion MasterApplication

                    #region MasterIndustryType
                    if (!string.IsNullOrEmpty(createCustomerVM.IndustryType))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.IndustryType)) && createCustomerVM.IndustryType.ToLower() != "null")
                        {
                            // Industry type is matched on its Type column and is required like the
                            // fields above.
                            var masterIndustryType = _masterIndustryType.Find(x => x.Type.Trim().ToLower() == createCustomerVM.IndustryType.ToLower());
                            if (masterIndustryType == null)
                            {
                                if (createCustomerVM.IsOverWrite.ToLower() != "null" && createCustomerVM.IsOverWrite.ToLower() != "2")
                                {
                                    errorMessage = errorMessage + ",IndustryType :" + createCustomerVM.IndustryType;
                                }
                                else
                                {

                                    await this._masterIndustryType.AddAsync(new MasterIndustryType
                                    {
                                        Type = createCustomerVM.IndustryType,
                                        CreatedBy = userID,
                                        CreatedDate = DateTime.Now,
                                    });
                                    await this._masterIndustryType.SaveAsync();
                                    createCustomerVM.MasterIndustryTypeId = this._masterIndustryType.Find(x => x.Type.Trim().ToLower() == createCustomerVM.IndustryType.ToLower()).Id;
                                }
                            }
                            else
                            {
                                createCustomerVM.MasterIndustryTypeId = masterIndustryType.Id;
                            }
                        }
                        else
                        {
                            errorMessage = errorMessage + " , IndustryType :" + createCustomerVM.IndustryType;
                        }
                    }
                    else
                    {
                        errorMessage = errorMessage + " , IndustryType :" + createCustomerVM.IndustryType;
                    }
                    #endregion MasterIndustryType

                    #region MasterTransporterTerm
                    if (!string.IsNullOrEmpty(createCustomerVM.TransporterTerms))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.TransporterTerms)) && createCustomerVM.TransporterTerms.ToLower() != "null")
                        {
                            // Transporter terms are required and follow the same create-or-error
                            // rule as the other term masters.
                            var masterTransporterTerm = _masterTransporterTerm.Find(x => x.Term.Trim().ToLower() == createCustomerVM.TransporterTerms.ToLower());

                            if (masterTransporterTerm == null)
                            {
                                if (createCustomerVM.IsOverWrite.ToLower() != "null" && createCustomerVM.IsOverWrite.ToLower() != "2")
                                {
                                    errorMessage = errorMessage + " , TransporterTerm :" + createCustomerVM.TransporterTerms;
                                }
                                else
                                {

                                    await this._masterTransporterTerm.AddAsync(new MasterTransporterTerm
                                    {
                                        Term = createCustomerVM.TransporterTerms,
                                        CreatedBy = userID,
                                        CreatedDate = DateTime.Now,
                                    });
                                    await this._masterTransporterTerm.SaveAsync();
                                    createCustomerVM.MasterTransporterTermId = this._masterTransporterTerm.Find(x => x.Term.Trim().ToLower() == createCustomerVM.TransporterTerms.ToLower()).Id;
                                }
                            }
                            else
                            {
                                createCustomerVM.MasterTransporterTermId = masterTransporterTerm.Id;
                            }
                        }
                        else
                        {
                            errorMessage = errorMessage + " , TransporterTerms :" + createCustomerVM.TransporterTerms;
                        }
                    }
                    else
                    {
                        errorMessage = errorMessage + " , TransporterTerms :" + createCustomerVM.TransporterTerms;
                    }
                    #endregion MasterTransporterTerm

                    #region MasterMasterContainerNumber
                    // Container number is optional: an empty value or "null" adds no error and
                    // leaves MasterContainerNumberId as mapped.
                    if (!string.IsNullOrEmpty(createCustomerVM.ContainerNumber))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.ContainerNumber)) && createCustomerVM.ContainerNumber.ToLower() != "null")
                        {
                            // All container numbers are loaded through GetAllData, waiting on
                            // .Result, and filtered in memory; Number is compared in lowercase
                            // without trimming either side.
                            var masterContainerNumberService = _masterContainerNumberService.GetAllData().Result.FirstOrDefault(x => x.Number.ToLower() == createCustomerVM.ContainerNumber.ToLower());
                            if (masterContainerNumberService == null)
                            {
                                if (createCustomerVM.IsOverWrite.ToLower() != "null" && createCustomerVM.IsOverWrite.ToLower() != "2")
                                {
                                    errorMessage = errorMessage + " , ContainerNumber :" + createCustomerVM.ContainerNumber;
                                }
                                else
                                {
                                    // A new container number copies the freight term, delivery
                                    // term, PF, customer type, payment term type and factor and
                                    // discount values from the row, so the container check later
                                    // in this method finds these fields matching for a container
                                    // created here.
                                    CreateMasterContainerNumberVM createMasterContainerNumberVM = new CreateMasterContainerNumberVM();
                                    createMasterContainerNumberVM.Number = createCustomerVM.ContainerNumber;
                                    createMasterContainerNumberVM.Name = createCustomerVM.ContainerNumber;
                                    createMasterContainerNumberVM.MasterFrieghtTermId = createCustomerVM.MasterFrieghtTermId;
                                    createMasterContainerNumberVM.MasterDeliveryTermId = createCustomerVM.MasterDeliveryTermId;
                                    createMasterContainerNumberVM.SeedingPaymentTermTypeValue = createCustomerVM.SeedingPaymentTermTypeValue;
                                    createMasterContainerNumberVM.SeedingCustomerTypeValue = createCustomerVM.SeedingCustomerTypeValue;
                                    createMasterContainerNumberVM.PF = createCustomerVM.PF;
                                    createMasterContainerNumberVM.CountryFactorSpare = createCustomerVM.CountryFactorSpare;
                                    createMasterContainerNumberVM.CountryFactorUnits = createCustomerVM.CountryFactorUnits;
                                    createMasterContainerNumberVM.DiscountSpare = createCustomerVM.DiscountSpare;
                                    createMasterContainerNumberVM.DiscountUnit = createCustomerVM.DiscountUnit;
                                    await _masterContainerNumberService.Create(createMasterContainerNumberVM, userID);
                                    // After creation the container is looked up again by number;
                                    // the null-conditional leaves MasterContainerNumberId null if
                                    // it cannot be found.
                                    createCustomerVM.MasterContainerNumberId = _masterContainerNumberService.GetAllData().Result.FirstOrDefault(x => x.Number.ToLower() == createCustomerVM.ContainerNumber.ToLower())?.Id;
                                }
                            }
                            else
                            {
                                createCustomerVM.MasterContainerNumberId = masterContainerNumberService?.Id;
                            }
                        }
                    }
                    #endregion MasterMasterContainerNumber

                    #region MasterPlant
                    // Dispatch plant is optional and never created: an empty or "null" value is
                    // skipped, while an unknown plant name records an error.
                    if (!string.IsNullOrEmpty(createCustomerVM.DispatchPlant))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.DispatchPlant)) && createCustomerVM.DispatchPlant.ToLower() != "null")
                        {
                            var masterPlant = _masterPlant.Find(x => x.Name.Trim().ToLower() == createCustomerVM.DispatchPlant.ToLower());
                            if (masterPlant == null)
                            {
                                errorMessage = errorMessage + ",DispatchPlant :" + createCustomerVM.DispatchPlant;
                            }
                            else
                            {
                                createCustomerVM.MasterDispatchPlantId = masterPlant.Id;
                            }
                        }
                    }
                    #endregion MasterPlant

                    #region SeedingCustomerCategory
                    if (!string.IsNullOrEmpty(createCustomerVM.SeedingCustomerCategoryValue))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.SeedingCustomerCategoryValue)) && createCustomerVM.SeedingCustomerCategoryValue.ToLower() != "null")
                        {
                            // Customer category uses a substring match: the first category whose
                            // trimmed, lowercased Value contains the input wins. For example, an
                            // input of "key" would match a Value of "Key Account".
                            var masterCustomerCategory = _seedingCustomerCategory.Query().FirstOrDefault(x => x.Value.Trim().ToLower().Contains(createCustomerVM.SeedingCustomerCategoryValue.ToLower()));
                            if (masterCustomerCategory == null)
                            {
                                errorMessage = errorMessage + ",CustomerCategory :" + createCustomerVM.SeedingCustomerCategoryValue;
                            }
                            else
                            {
                                // A matched category replaces the row's text with the category's
                                // Code, so the value stored on the customer is the code, not the
                                // label from the sheet.
                                createCustomerVM.SeedingCustomerCategoryValue = masterCustomerCategory.Code;
                            }
                        }
                    }
                    #endregion SeedingCustomerCategory

                    #region MasterTaxClass
                    // Tax class is optional; when present and missing from the master table, it is
                    // created or reported using the same IsOverWrite rule as most master fields.
                    if (!string.IsNullOrEmpty(createCustomerVM.TaxClass))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.TaxClass)) && createCustomerVM.TaxClass.ToLower() != "null")
                        {
                            var masterTaxClass = _masterTaxClass.Find(x => x.Name.Trim().ToLower() == createCustomerVM.TaxClass.ToLower());
                            if (masterTaxClass == null)
                            {
                                if (createCustomerVM.IsOverWrite.ToLower() != "null" && createCustomerVM.IsOverWrite.ToLower() != "2")
                                {
                                    errorMessage = errorMessage + ",Taxclass :" + createCustomerVM.TaxClass;
                                }
                                else
                                {
                                    await this._masterTaxClass.AddAsync(new MasterTaxClass
                                    {
                                        Name = createCustomerVM.TaxClass,
                                        CreatedBy = userID,
                                        CreatedDate = DateTime.Now,
                                    });
                                    await this._masterTaxClass.SaveAsync();
                                    createCustomerVM.MasterTaxClassId = this._masterTaxClass.Find(x => x.Name.Trim().ToLower() == createCustomerVM.TaxClass.ToLower()).Id;
                                }
                            }
                            else
                            {
                                createCustomerVM.MasterTaxClassId = masterTaxClass.Id;
                            }
                        }
                    }
                    #endregion MasterTaxClass

                    #region ContactInformation
                    // Contact name, email and mobile are each required; an empty value or the text
                    // "null" in any of them adds its own error segment.
                    if (string.IsNullOrEmpty(createCustomerVM.ContactPersonName) || createCustomerVM.ContactPersonName.ToLower() == "null")
                    {
                        errorMessage = errorMessage + ",ContactPersonName :" + createCustomerVM.ContactPersonName;
                    }
                    if (string.IsNullOrEmpty(createCustomerVM.ContactPersonEmail) || createCustomerVM.ContactPersonEmail.ToLower() == "null")
                    {
                        errorMessage = errorMessage + ",ContactPersonEmail :" + createCustomerVM.ContactPersonEmail;
                    }
                    if (string.IsNullOrEmpty(createCustomerVM.ContactPersonMobile) || createCustomerVM.ContactPersonMobile.ToLower() == "null")
                    {
                        errorMessage = errorMessage + ",ContactPersonMobile :" + createCustomerVM.ContactPersonMobile;
                    }
                    #endregion ContactInformation

                    #region MasterPaymentTerm
                    // Current and proposed payment terms are optional; when present they resolve
                    // by Term or Code like PaymentTerm above and are never created.
                    if (!string.IsNullOrEmpty(createCustomerVM.CurrentPaymentTerm))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.CurrentPaymentTerm)) && createCustomerVM.CurrentPaymentTerm.ToLower() != "null")
                        {
                            var masterPaymentTerm = _masterPaymentTerm.Find(x => x.Term.Trim().ToLower() == createCustomerVM.CurrentPaymentTerm.ToLower() || x.Code.Trim().ToLower() == createCustomerVM.CurrentPaymentTerm.ToLower());
                            if (masterPaymentTerm == null)
                            {
                                errorMessage = errorMessage + " , CurrentPaymentTerm :" + createCustomerVM.CurrentPaymentTerm;
                            }
                            else
                            {
                                createCustomerVM.CurrentMasterPaymentTermId = masterPaymentTerm.Id;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(createCustomerVM.ProposedPaymentTerm))
                    {
                        if ((!string.IsNullOrEmpty(createCustomerVM.ProposedPaymentTerm)) && createCustomerVM.ProposedPaymentTerm.ToLower() != "null")
                        {
                            var masterPaymentTerm = _masterPaymentTerm.Find(x => x.Term.Trim().ToLower() == createCustomerVM.ProposedPaymentTerm.ToLower() || x.Code.Trim().ToLower() == createCustomerVM.ProposedPaymentTerm.ToLower());
                            if (masterPaymentTerm == null)
                            {
                                errorMessage = errorMessage + " , ProposedPaymentTerm :" + createCustomerVM.ProposedPaymentTerm;

                            }
                            else
                            {
                                createCustomerVM.ProposedMasterPaymentTermId = masterPaymentTerm.Id;
                            }
                        }
                    }
                    #endregion MasterPaymentTerm
                    // Any collected segment rejects the row with "Data not found" followed by the
                    // segments, for example "Data not found , Country : , State :x"; the master
                    // entries already created for this row stay in place.
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        id = FailedRecord(mlist, id, createCustomerVM, $"Data not found{errorMessage}");
                        continue;
                    }
                    #endregion Validate Record

                    // The three contact columns become a single contact entry; this list is what
                    // the edit and create paths below check and pass on.
                    createCustomerVM.CustomerContactInformation = new List<CustomerContactInformationVM> { new CustomerContactInformationVM { Name = createCustomerVM.ContactPersonName, Email = createCustomerVM.ContactPersonEmail, Mobile = createCustomerVM.ContactPersonMobile } };
                    // A SAPNo of "null" is stored as empty. A SAPNo that is null throws on ToLower
                    // and the row fails through the catch.
                    if (createCustomerVM.SAPNo.ToLower() == "null")
                    {
                        createCustomerVM.SAPNo = string.Empty;
                    }
                    var customerAttachmentList = new List<CustomerAttachmentVM>();

                    // ModelState belongs to the bound request, not to this row, and nothing in the
                    // loop changes it, so this check gives the same answer for every row.
                    if (!ModelState.IsValid)
                    {
                        id = FailedRecord(mlist, id, createCustomerVM, "Failed request");
                        continue;
                    }
                    #region ContactInformation

                    // Filled only on the create path; the edit path builds its own list of
                    // contacts to add.
                    var customerContactInformationList = new List<CustomerContactInformationVM>();

                    // Attachments are written under FilePath/CustomerFolderName, each under a name of its
                    // own. Only the relative CustomerFolderName/storedFileName is kept as FilePath on the record.
                    if (createCustomerVM.CustomerAttachmentList != null && createCustomerVM.CustomerAttachmentList.Count > 0)
                    {

                        foreach (var item in createCustomerVM.CustomerAttachmentList)
                        {
                            // Path.GetFileName keeps only the name part, so any directory parts in
                            // the uploaded name cannot move the file outside the customer folder.
                            var fileName = Path.GetFileName(item.Attachment.FileName);
                            // The "N" format gives 32 hex digits with no hyphens; as a prefix it
                            // keeps two uploads with the same original name from overwriting each
                            // other.
                            var storedFileName = Guid.NewGuid().ToString("N") + "_" + fileName;
                            var folderpath = Path.Combine(_appSettings.FilePath, _appSettings.CustomerFolderName);
                            var filepath = Path.Combine(_appSettings.CustomerFolderName, storedFileName);
                            // The customer folder is created on first use, so the configured root
                            // path needs no prior setup for this subfolder.
                            if (!Directory.Exists(folderpath))
                            {
                                Directory.CreateDirectory(folderpath);
                            }
                            var fullPath = Path.Combine(folderpath, storedFileName);
                            // FileMode.Create replaces any file already at the path; the GUID
                            // prefix makes such a clash unlikely.
                            using (var stream = new FileStream(fullPath, FileMode.Create))
                            {
                                item.Attachment.CopyTo(stream);
                            }
                            // FileName keeps the original name for display, while FilePath holds
                            // the relative path of the stored copy.
                            var attachements = new CustomerAttachmentVM
                            {
                                FileName = fileName,
                                FilePath = filepath,
                                SeedingValidityTypeValue = item.SeedingValidityTypeValue,
                                SystemName = item.SystemName,
                                Date = item.Date,
                                CreatedDate = DateTime.Now,
                                CreatedBy = GetUserIdFromAccessToken(),
                                MasterSubAttachmentTypeId = item.MasterSubAttachmentTypeId
                            };

                            customerAttachmentList.Add(attachements);
                        }
                    }




                    // A customer counts as existing when Name, sales office, billing address and
                    // shipping address all match an active, non-deleted record; the comparison
                    // uses plain equality, unlike the master lookups above.
                    var record = await _masterCustomerService.Exists(x => x.Name == createCustomerVM.Name && x.MasterSalesOfficeId == createCustomerVM.MasterSalesOfficeId
                    && x.BillingAddress == createCustomerVM.BillingAddress && x.ShippingAddress == createCustomerVM.ShippingAddress && x.IsDelete == false && x.IsActive == true);

                    if (record)
                    {
                        // Only an IsOverWrite of "0" refuses to touch an existing customer; any
                        // other value, including "null", "1" and "2", goes on to edit it.
                        if(createCustomerVM.IsOverWrite.ToLower() != "null" && createCustomerVM.IsOverWrite.ToLower() == "0")
                        {
                            id = FailedRecord(mlist, id, createCustomerVM, "Data already exist");
                            continue;
                        }

                        // The same filter is run again to get the Id; if no record is returned,
                        // customerId.Value throws and the row fails through the catch.
                        int? customerId = _customerRepository.Find(x => x.Name == createCustomerVM.Name && x.MasterSalesOfficeId == createCustomerVM.MasterSalesOfficeId
                        && x.BillingAddress == createCustomerVM.BillingAddress && x.ShippingAddress == createCustomerVM.ShippingAddress && x.IsDelete == false && x.IsActive == true)?.Id;
                        var editCustomerVm = _mapper.Map<CreateMasterCustomerVM, EditMasterCustomerVM>(createCustomerVM);
                        editCustomerVm.IsActive = true;
                        // The edit model is marked active and force-edited, and its Id is set to
                        // the matched customer's Id.
                        editCustomerVm.IsForceEdit = true;
                        editCustomerVm.Id = customerId.Value;
                        List<CustomerContactInformationVM> customerContactVmAdd = new List<CustomerContactInformationVM>();
                        bool customerContactFailed = false;
                        // All contacts in the repository are fetched, not just this customer's, so
                        // the checks below compare against every stored contact.
                        var customerContactInfo = _CustomerContractInfoRepository.GetAll();
                        foreach (var item in createCustomerVM.CustomerContactInformation)
                        {
                            var customerContactId = customerContactInfo.Where(x => x.Name == item.Name && x.Email == item.Email && x.Mobile == item.Mobile)?.FirstOrDefault()?.Id;
                            // A stored contact that shares any one of name, email or mobile
                            // rejects the row, even if it belongs to a different customer.
                            var customerContactExist = customerContactInfo.Where(x => x.Name == item.Name || x.Email == item.Email || x.Mobile == item.Mobile)?.FirstOrDefault();
                            if (customerContactExist != null)
                            {
                                id = FailedRecord(mlist, id, createCustomerVM, "Customer contact already exist ");
                                customerContactFailed = true;
                                // The break only leaves the contact loop; the flag set above is
                                // what skips the rest of the row.
                                break;
                            }
                            // Since any contact that shares even one value has already failed the
                            // row, a contact reaches this point only when nothing matches, so it
                            // is queued to be added as new.
                            if (customerContactId == null || customerContactId == 0)
                            {
                                var customerContactInformationVM = new CustomerContactInformationVM();
                                customerContactInformationVM.Name = item.Name;
                                customerContactInformationVM.Mobile = item.Mobile;
                                customerContactInformationVM.Email = item.Email;
                                customerContactInformationVM.CreatedDate = DateTime.Now;
                                customerContactInformationVM.CreatedBy = userID;
                                customerContactVmAdd.Add(customerContactInformationVM);
                            }
                        }
                        if (customerContactFailed)
                        {
                            continue;
                        }


                        // When the row refers to a container number, the edit is only applied if
                        // that container's freight term, delivery term and PF equal the row's
                        // values.
                        if (editCustomerVm.MasterContainerNumberId != null)
                        {
                            var data = await _masterContainerNumberService.Exists(x => x.Id == editCustomerVm.MasterContainerNumberId && x.MasterFrieghtTermId == editCustomerVm.MasterFrieghtTermId
                            && x.MasterDeliveryTermId == editCustomerVm.MasterDeliveryTermId && x.PF == editCustomerVm.PF);
                            if (data)
                            {
                                // Modify receives the edit model, the new contacts and the
                                // attachments stored above, along with the user Id read at the
                                // start.
                                await this._masterCustomerService.Modify(editCustomerVm, customerContactVmAdd, customerAttachmentList, userID);
                            }
                            else
                            {
                                id = FailedRecord(mlist, id, createCustomerVM, "Container Number properties does not match");
                                continue;
                            }
                        }
                        else
                        {
                            await this._masterCustomerService.Modify(editCustomerVm, customerContactVmAdd, customerAttachmentList, userID);
                        }
                        // An edited customer is recorded as a success with its own message, and
                        // continue skips the create path below.
                        id = SuccessedRecord(mlist, id, createCustomerVM, "Record successfully edited");
                        continue;
                    }
                    else
                    {

                        if (createCustomerVM.CustomerContactInformation != null)
                        {
                            // Contacts are grouped by name and email, and any group with more than
                            // one entry rejects the row. With the single contact built from the
                            // sheet columns, no group can reach two.
                            var duplicate = createCustomerVM.CustomerContactInformation
                              .GroupBy(i => new { i.Name, i.Email })
                              .Where(g => g.Count() > 1)
                              .ToList();
                            if (duplicate.Count > 0)
                            {
                                id = FailedRecord(mlist, id, createCustomerVM, "Customer contact must be unique");
                                continue;
                            }
                            foreach (var item in createCustomerVM.CustomerContactInformation)
                            {
                                var customerContactInformationVM = new CustomerContactInformationVM();
                                customerContactInformationVM.Name = item.Name;
                                customerContactInformationVM.Mobile = item.Mobile;
                                customerContactInformationVM.Email = item.Email;
                                customerContactInformationVM.CreatedDate = DateTime.Now;
                                customerContactInformationVM.CreatedBy = userID;
                                customerContactInformationList.Add(customerContactInformationVM);
                            }



                        }
                        // The creation date is set just before the create call, after all checks
                        // have passed.
                        createCustomerVM.CreationDate = DateTime.Now;

                        // This is the same container consistency check as on the edit path, this
                        // time against the create model.
                        if (createCustomerVM.MasterContainerNumberId != null)
                        {
                            var data = await _masterContainerNumberService.Exists(x => x.Id == createCustomerVM.MasterContainerNumberId && x.MasterFrieghtTermId == createCustomerVM.MasterFrieghtTermId
                            && x.MasterDeliveryTermId == createCustomerVM.MasterDeliveryTermId && x.PF == createCustomerVM.PF);
                            if (data)
                            {
                                // Create is followed by Save here; the row counts as a success
                                // only if both complete without throwing.
                                await this._masterCustomerService.Create(createCustomerVM, customerContactInformationList, customerAttachmentList, GetUserIdFromAccessToken());

                                await this._masterCustomerService.Save();
                            }
                            else
                            {
                                id = FailedRecord(mlist, id, createCustomerVM, "Container Number properties does not match");
                                continue;
                            }
                        }
                        else
                        {
                            await this._masterCustomerService.Create(createCustomerVM, customerContactInformationList, customerAttachmentList, GetUserIdFromAccessToken());

                            await this._masterCustomerService.Save();
                        }

                        // Only a row that got through every check and call reaches this point and
                        // is added to SuccessList.
                        id = SuccessedRecord(mlist, id, createCustomerVM, "Record successfully created");
                    }



                    #endregion ContactInformation


                }
                catch (Exception e)
                {
                    // The exception message becomes the row's failure message, and id is updated
                    // like the other outcomes so the next row gets the correct value.
                    id = FailedRecord(mlist, id, createCustomerVM, e.Message);
                }

            }

            // The response is 200 with "Success" even when every row failed; callers must read
            // FailedList to see which rows were rejected.
            response.Status = 200;
            response.Message = "Success";
            response.Data = mlist;
            return Ok(response);
        }
    }
}
