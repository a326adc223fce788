/*
 * Sets up the ASP.NET Core web API host: the runtime calls ConfigureServices first to fill the
 * dependency-injection container, then Configure to build the HTTP request pipeline. Configuration
 * is read from two sources. The injected IConfiguration supplies the AppSettings and
 * ConnectionStrings sections, while a separate configuration built from appsettings.json in the
 * app's base directory picks the database provider and connection string. JWT bearer tokens signed
 * with the AppSettings secret key authenticate requests, and one AutoMapper instance is shared by
 * everything. Application services and the pooled database context are resolved per request.
 */
using AutoMapper;
using PeldaTec.Contracts;
using PeldaTec.Contracts.Common;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using PeldaTec.Services;
using PeldaTec.Services.Common;
using LoggerService;
using LoggerService.Interface;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Contracts;
using Contracts.Common;
using Contract.Common;
using Services;
using Services.Common;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Text;
using PeldaTec.Entities.Common;

namespace WebApi
{
    /// <summary>
    /// The host creates this class, passes the app configuration to the constructor, and then calls
    /// its two public methods by convention.
    /// </summary>
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        /// <summary>
        /// Host configuration, used below only for the AppSettings and ConnectionStrings sections;
        /// the database choice comes from objConfig instead.
        /// </summary>
        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            // Only registers CORS services; the actual policy (any origin, method and header) is
            // applied in Configure through UseCors, with no named policy.
            services.AddCors();
            services.AddControllers();
            // Makes IOptions<T> available, so the Configure<AppSettings> and
            // Configure<ConnectionStrings> bindings below can be injected into services.
            services.AddOptions();
            // Register the Swagger generator, defining 1 or more Swagger documents
            services.AddSwaggerGen(c =>
            {
                // The document name "v1" must match the "/swagger/v1/swagger.json" path given to
                // UseSwaggerUI in Configure; if only one of them changes, the UI can't load the
                // document.
                c.SwaggerDoc("v1", new Microsoft.OpenApi.Models.OpenApiInfo { Title = "WebAPI", Version = "v1" });

                // Define the BearerAuth scheme that's in use
                c.AddSecurityDefinition("Bearer", new Microsoft.OpenApi.Models.OpenApiSecurityScheme()
                {
                    In = Microsoft.OpenApi.Models.ParameterLocation.Header,
                    Name = "Authorization",
                    Type = Microsoft.OpenApi.Models.SecuritySchemeType.Http,
                    Scheme = "Bearer"
                });
                // Applies the Bearer scheme to every operation, so once a token is entered in
                // Swagger UI, it is sent in the Authorization header on all calls. The empty array
                // is the scope list, which an HTTP bearer scheme doesn't use.
                c.AddSecurityRequirement(new Microsoft.OpenApi.Models.OpenApiSecurityRequirement
                    {
                        {
                            new Microsoft.OpenApi.Models.OpenApiSecurityScheme
                            {
                                // This reference resolves only because its Id equals the name
                                // given to AddSecurityDefinition above; with any other Id it would
                                // point at no scheme.
                                Reference = new Microsoft.OpenApi.Models.OpenApiReference
                                {
                                    Type = Microsoft.OpenApi.Models.ReferenceType.SecurityScheme,
                                    Id = "Bearer" //The name of the previously defined security scheme.
                            }
                            },
                            new string[] {}
                        }
                    });
            });

            // Reads appsettings.json directly from the app's base directory, not through the host
            // configuration. Environment-specific files, environment variables and command-line
            // values therefore have no effect on the database type or connection string chosen
            // below. The file isn't marked optional, so Build throws if it is missing.
            IConfigurationRoot objConfig = new ConfigurationBuilder()
            .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
            .AddJsonFile("appsettings.json")
            .Build();
            // This call and the next AddMvc call configure the same MVC services; the second only
            // adds the model-binder options.
            services.AddMvc().SetCompatibilityVersion(CompatibilityVersion.Latest);
            // The setting is both the provider switch and the connection-string name. "PostgreSQL"
            // selects Npgsql with ConnectionStrings:PostgreSQL, while a value such as "SqlServer"
            // selects SQL Server with ConnectionStrings:SqlServer.
            var strDbType = objConfig.GetValue<string>("DataBase:ConnectionType");

            services.AddMvc(options =>
            {
                // Binder providers are tried in order and the first one that returns a binder
                // wins, so inserting at index 0 lets DateTimeModelBinderProvider handle parameters
                // before the built-in DateTime binding can claim them.
                options.ModelBinderProviders.Insert(0, new DateTimeModelBinderProvider());

            });
            // ===========================================================================
            // configure Database
            // ===========================================================================
            services.AddDbContextPool<Entities.RepositoryContext>((serviceProvider, optionsBuilder) =>
            {
                // The string comparison is ordinal and case-sensitive, so "postgresql" or any
                // other value falls through to the SQL Server branch.
                if (strDbType == "PostgreSQL")
                {
                    // Connection-string lookups use objConfig, so ConnectionStrings overrides in
                    // the host configuration are not seen here.
                    optionsBuilder.UseNpgsql(objConfig.GetConnectionString(strDbType));
                }
                else
                {
                    // Retries an operation up to 5 times on SQL Server's built-in list of
                    // transient errors, with waits capped at 10 seconds. The null argument adds no
                    // extra error numbers. The PostgreSQL branch gets no retry policy.
                    optionsBuilder.UseSqlServer(objConfig.GetConnectionString(strDbType), builder =>
                    builder.EnableRetryOnFailure(5, TimeSpan.FromSeconds(10), null));
                }
                // Lets EF Core resolve services from the application container. This whole lambda
                // builds options that every pooled context shares, and up to 1024 context
                // instances, the trailing argument, are kept for reuse. Nothing here can vary per
                // request.
                optionsBuilder.UseApplicationServiceProvider(serviceProvider);
                // Queries return untracked entities by default, so code that changes loaded
                // entities must attach them or query with AsTracking before SaveChanges will see
                // the changes.
                optionsBuilder.UseQueryTrackingBehavior(QueryTrackingBehavior.NoTracking);
                // Keeps parameter values out of EF Core log messages and exception text.
                optionsBuilder.EnableSensitiveDataLogging(false);
            }, 1024);

            IConfigurationSection objappSetting = Configuration.GetSection("AppSettings");
            IConfigurationSection objconnection = Configuration.GetSection("ConnectionStrings");

            //add value from appsettings to method
            var fromFormMaxSize = objappSetting.GetSection("FromFormMaxSize").Value;
            // Binds the section to IOptions<AppSettings> for injection. The values come from the
            // host configuration, not from objConfig.
            services.Configure<AppSettings>(objappSetting);
            services.Configure<ConnectionStrings>(objconnection);

            // configure jwt authentication
            var appSettings = objappSetting.Get<AppSettings>();
            // If the AppSettings section or its SecretKey is absent, startup fails with an
            // exception here. Tokens must be signed with the same bytes, produced by the same
            // ASCII encoding, to pass validation.
            var key = Encoding.ASCII.GetBytes(appSettings.SecretKey);
            services.AddAuthentication(x =>
            {
                // "Bearer" is the scheme name AddJwtBearer registers by default, so [Authorize]
                // without a named scheme uses JWT validation.
                x.DefaultAuthenticateScheme = "Bearer";
                // Unauthenticated requests to protected endpoints are challenged by the JWT
                // handler, which answers 401.
                x.DefaultChallengeScheme = "Bearer";
            }).AddJwtBearer(x =>
            {
                // This only governs fetching signing metadata from an authority; none is
                // configured, because the key is supplied directly below.
                x.RequireHttpsMetadata = false;
                // Keeps the raw token in the authentication properties, so request code can read
                // it back with GetTokenAsync("access_token").
                x.SaveToken = true;
                // The signature is checked against the symmetric key and the expiry is enforced
                // with the default five-minute clock skew. Issuer and audience claims are not
                // checked, so a token needs only a valid signature and an unexpired lifetime.
                x.TokenValidationParameters = new TokenValidationParameters
                {
                    ValidateIssuerSigningKey = true,
                    IssuerSigningKey = new SymmetricSecurityKey(key),
                    ValidateIssuer = false,
                    ValidateAudience = false,
                    ValidateLifetime = true
                };
            });

            // mapper configuration
            var config = new MapperConfiguration(mc =>
            {
                // All mappings come from MappingProfile; a map not defined there fails when it is
                // first used, not at startup.
                mc.AddProfile(new MappingProfile());
            });
            IMapper mapper = config.CreateMapper();
            // The mapper is built once and registered as an instance, so every consumer receives
            // this same IMapper.
            services.AddSingleton(mapper);

            services.Configure<FormOptions>(options =>
            {
                // Caps the number of form entries, not bytes; for example, a setting of "5000"
                // rejects a form with 5001 fields. The lambda runs when the options are first
                // resolved, so a missing setting becomes 0 and non-numeric text throws at that
                // point.
                options.ValueCountLimit = Convert.ToInt32(fromFormMaxSize); // The default is 1024.
            });

            // configure logger service
            services.AddSingleton<ILoggerManager, LoggerManager>();

            // configure DI for application services
            services.AddScoped<IUserService, UserService>();
            // Scoped services are created once per HTTP request and shared by every consumer that
            // resolves them within that request.
            services.AddScoped<IRoleService, RoleService>();
            services.AddScoped<ILayoutService, LayoutService>();
            services.AddScoped<ITokenService, TokenService>();
            services.AddScoped<IMenuService, MenuService>();
            // Registered by its concrete type, so consumers must request TokenVerify itself rather
            // than an interface.
            services.AddScoped<TokenVerify>();
            // Every service resolved in the same request that takes IUnitOfWork receives this same
            // instance, and through it the same pooled context.
            services.AddScoped<IUnitOfWork, UnitOfWork>();
            services.AddScoped<IMasterIndustryTypeService, MasterIndustryTypeService>();
            services.AddScoped<IMasterApplicationService, MasterApplicationService>();
            services.AddScoped<IMasterRegionService, MasterRegionService>();
            services.AddScoped<IMasterDepartmentService, MasterDepartmentService>();
            services.AddScoped<IMasterSubDepartmentService, MasterSubDepartmentService>();
            services.AddScoped<IMasterBranchService, MasterBranchService>();
            services.AddScoped<IMasterWarrantyTypeService, MasterWarrantyTypeService>();
            services.AddScoped<IMasterPlantService, MasterPlantService>();
            services.AddScoped<IMasterTransporterTermsService, MasterTransporterTermsService>();
            services.AddScoped<IMasterFreightTermService, MasterFreightTermService>();
            services.AddScoped<IMasterDeliveryTermsService, MasterDeliveryTermsService>();
            services.AddScoped<IMasterDiscountService, MasterDiscountService>();
            services.AddScoped<IMasterXMLInfoService, MasterXMLInfoService>();
            services.AddScoped<IMasterGSTTermsService, MasterGSTTermsService>();
            services.AddScoped<IMasterSalesOfficeService, MasterSalesOfficeService>();
            services.AddScoped<IMasterCurrencyService, MasterCurrencyService>();
            services.AddScoped<IMasterHSNCodesXMLService, MasterHSNCodesXMLService>();
            services.AddScoped<IMappingDriveFlowEmployeeService, MappingDriveFlowEmployeeService>();
            services.AddScoped<IMasterXMLParametersService, MasterXMLParametersService>();
            services.AddScoped<IMasterSalesTaxService, MasterSalesTaxService>();
            services.AddScoped<IMasterPaymentTermsService, MasterPaymentTermsService>();
            services.AddScoped<IMasterCustomerCategoryService, MasterCustomerCategoryService>();
            services.AddScoped<IMasterDocumentFinalApproverService, MasterDocumentFinalApproverService>();
            services.AddScoped<IMasterCurrencyService, MasterCurrencyService>();
            services.AddScoped<IMasterHSNCodesXMLService, MasterHSNCodesXMLService>();
            services.AddScoped<IMasterPaymentTermBindingService, MasterPaymentTermBindingService>();
            services.AddScoped<IMasterAmendmentTypeService, MasterAmendmentTypeService>();
            services.AddScoped<IMasterBackupTypeService, MasterBackupTypeService>();
            services.AddScoped<IMasterCustomerService, MasterCustomerService>();
            services.AddScoped<IMasterEmployeeService, MasterEmployeeService>();
            services.AddScoped<IMasterRejectionService, MasterRejectionService>();
            services.AddScoped<IMasterCostOfDisassemblyService, MasterCostOfDisassemblyService>();
            services.AddScoped<IQuotationHeaderService, QuotationHeaderService>();
            services.AddScoped<IMasterStatusService, MasterStatusService>();
            services.AddScoped<IMasterDesignationService, MasterDesignationService>();
            services.AddScoped<IMasterCountryService, MasterCountryService>();
            services.AddScoped<IMasterStateService, MasterStateService>();
            services.AddScoped<IMasterCityService, MasterCityService>();
            services.AddScoped<IMasterDocumentTypeService, MasterDocumentTypeService>();
            services.AddScoped<IMasterPriorityService, MasterPriorityService>();
            services.AddScoped<IMasterShipmentModeService, MasterShipmentModeService>();
            services.AddScoped<IMasterCategoryService, MasterCategoryService>();
            services.AddScoped<IMasterPriorityOrderTypeService, MasterPriorityOrderTypeService>();
            services.AddScoped<IMasterAmendmentTypeDetailService, MasterAmendmentTypeDetailService>();
            services.AddScoped<ICopsService, CopsService>();
            services.AddScoped<IDriveFlowService, DriveFlowService>();
            services.AddScoped<IComplaintService, ComplaintService>();
            services.AddScoped<IMasterComplaintTypeService, MasterComplaintTypeService>();
            services.AddScoped<IMasterTaxClassService, MasterTaxClassService>();
            services.AddScoped<IMasterLinkService, MasterLinkService>();
            services.AddScoped<IAmendmentService, AmendmentService>();
            services.AddScoped<IDisassemblyService, DisassemblyService>();
            services.AddScoped<ISeedingCustomerTypeService, SeedingCustomerTypeService>();
            services.AddScoped<ISeedingLinkCategoryService, SeedingLinkCategoryService>();
            services.AddScoped<ISeedingLinkTypeService, SeedingLinkTypeService>();
            services.AddScoped<ISeedingMasterTypeService, SeedingMasterTypeService>();
            services.AddScoped<ISeedingPaymentTermTypeService, SeedingPaymentTermTypeService>();
            services.AddScoped<ISeedingQuotationTypeService, SeedingQuotationTypeService>();
            services.AddScoped<ISeedingTextRequiredOnInvoiceService, SeedingTextRequiredOnInvoiceService>();
            services.AddScoped<ISeedingOEFTypeService, SeedingOEFTypeService>();
            services.AddScoped<IMasterFOCReasonService, MasterFOCReasonService>();
            services.AddScoped<ISeedingDataService, SeedingDataService>();
            services.AddScoped<IFOCService, FOCService>();
            services.AddScoped<IMasterAttachmentTypeService, MasterAttachmentTypeService>();
            services.AddScoped<IMasterSubAttachmentTypeService, MasterSubAttachmentTypeService>();
            services.AddScoped<IMasterOAFailureService, MasterOAFailureService>();
            services.AddScoped<IMasterAutoGeneratedNumberService, MasterAutoGeneratedNumberService>();
            services.AddScoped<IMasterDistrictService, MasterDistrictService>();
            services.AddScoped<ICommonService, CommonService>();
            services.AddScoped<IConfigureFinalApprovalService, ConfigureFinalApprovalService>();
            services.AddScoped<IMasterApprovalLimitService, MasterApprovalLimitService>();
            services.AddScoped<IMasterAnnexureService, MasterAnnexureService>();
            services.AddScoped<IMasterCoverLetterService, MasterCoverLetterService>();
            services.AddScoped<IQuotationApprovalService, QuotationApprovalService>();
            services.AddScoped<IMailService, MailService>();
            services.AddScoped<IConfigureEmailTemplateService, ConfigureEmailTemplateService>();
            services.AddScoped<IMasterComplaintAdministratorService, MasterComplaintAdministratorService>();
            services.AddScoped<IMasterMaterialTypeService, MasterMaterialTypeService>();
            services.AddScoped<IMasterContainerNumberService, MasterContainerNumberService>();
            services.AddScoped<IPerformaInvoiceHeaderService, PerformaInvoiceHeaderService>();
            services.AddScoped<ITemplateService, TemplateService>();
            services.AddScoped<IUserRightService, UserRightService>();
            services.AddScoped<INotificationService, NotificationService>();
            services.AddScoped<IMasterComplaintCodeForCauseService, MasterComplaintCodeForCauseService>();
            services.AddScoped<IQuotationXMLTechDataService, QuotationXMLTechDataService>();
            #region "DIB"
            // The container returns the last registration for an interface, so registering a
            // second implementation of one of these interfaces later would replace it for
            // single-instance injection.
            services.AddScoped<IDIBMOService, DIBMOService>();
            services.AddScoped<IDIBORService, DIBORService>();
            services.AddScoped<IDIBRService, DIBRService>();
            services.AddScoped<IDIBMotorDataService, DIBMotorDataService>();
            #endregion
            services.AddScoped<IMasterAnnouncementService, MasterAnnouncementService>();
            services.AddScoped<IMasterLREndorsedService, MasterLREndorsedService>();
            services.AddScoped<IMasterSEWFOCSupplyService, MasterSEWFOCSupplyService>();
            services.AddScoped<IMasterUnitDamageService, MasterUnitDamageService>();
            services.AddScoped<IMasterClosingRemarkService, MasterClosingRemarkService>();
            services.AddScoped<IModuleService, ModuleService>();
            services.AddScoped<IConfigureLoginImageService, ConfigureLoginImageService>();
            services.AddScoped<IReportService, ReportService>();
            services.AddScoped<IDIBLauffMasterService, DIBLauffMasterService>();
            services.AddScoped<ILockDataService, LockDataService>();
            services.AddScoped<IMailLogCOPSService, MailLogCOPSService>();
            services.AddScoped<IFirstFreeNoService, FirstFreeNoService>();
            services.AddScoped<IConfigureTagContentService, ConfigureTagContentService>();
            services.AddScoped<IMasterMaterialGroupService, MasterMaterialGroupService>();
            services.AddScoped<IMasterSparePartListService, MasterSparePartListService>();
            services.AddScoped<IDIBPartMasterService, DIBPartMasterService>();
            services.AddScoped<IMasterNatureRootCauseService, MasterNatureRootCauseService>();
            services.AddScoped<IMasterCodeofNatureService, MasterCodeofNatureService>();
            services.AddScoped<IMasterComplaintDocumentTypeService, MasterComplaintDocumentTypeService>();
            services.AddScoped<IMasterBoxTypeService, MasterBoxTypeService>();
            services.AddScoped<IDriveFlowReminderService, DriveFlowReminderService>();
            services.AddScoped<IDIBComboRPMAndRatioService, DIBComboRPMAndRatioService>();
            services.AddScoped<IDIBFlangePriceService, DIBFlangePriceService>();
            services.AddScoped<IDIBGBRRAndStageService, DIBGBRRAndStageService>();
            services.AddScoped<IDIBMotorPriceService, DIBMotorPriceService>();
            services.AddScoped<ISeedingCustomerCategoryService, SeedingCustomerCategoryService>();
            services.AddScoped<IConfigureDIBTagService, ConfigureDIBTagService>();
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            // The developer exception page shows stack traces and is added only in Development.
            // Because it comes first, it wraps every later middleware.
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            // Swagger is served in Development and Production, but not in other environments such
            // as Staging.
            if (env.IsDevelopment() || env.IsProduction())
            {
                // Enable middleware to serve generated Swagger as a JSON endpoint
                app.UseSwagger();

                // Enable middleware to serve swagger-ui (HTML, JS, CSS, etc.), specifying the
                // Swagger JSON endpoint.
                app.UseSwaggerUI(c => c.SwaggerEndpoint("/swagger/v1/swagger.json", "WebAPI v1"));
            }

            // Added after Swagger and before routing, so exceptions from routing, authentication
            // and controllers pass through it.
            app.ConfigureCustomExceptionMiddleware();

            // Routing has to come before CORS and authorization so that those middlewares can see
            // the matched endpoint and its metadata.
            app.UseRouting();

            // This sits between UseRouting and UseEndpoints and ahead of authentication, so
            // preflight OPTIONS requests get CORS headers without a token. AllowAnyOrigin can't be
            // combined with AllowCredentials.
            app.UseCors(x => x.AllowAnyOrigin().AllowAnyMethod().AllowAnyHeader());

            // Authentication must come before authorization, so that the user from the bearer
            // token is known when [Authorize] is evaluated.
            app.UseAuthentication();

            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                // Conventional routes need a controller and an action segment; for example,
                // /User/GetAll selects UserController's GetAll action. Attribute-routed
                // controllers are not affected by this pattern.
                endpoints.MapControllerRoute(
                    name: "api",
                    pattern: "{controller=values}/{action}");
            });

            // This comes after UseEndpoints, which passes a request on only when no endpoint
            // matched it, so a file is served only for a path that no controller route takes.
            app.UseStaticFiles();
            var webFolder = env.ContentRootPath;

            // Points Rotativa at a folder named Rotativa under the web root, where the library
            // looks for the tool it runs to render pages.
            Rotativa.AspNetCore.RotativaConfiguration.Setup(env.WebRootPath, "Rotativa");

        }
    }
}
