/*
 * Collects the program's enumerations as types nested in one class, so callers name them as
 * EnumList.ApiResponseEnum and so on. The first two enums carry System.ComponentModel Description
 * attributes, which hold text that reflection can read beside each numeric value; the rest are
 * plain codes. Most are column layouts whose numbers come from declaration order, so each layout
 * depends on the order of its members and not only on their names. Nothing here holds state or
 * runs code.
 */
using System.ComponentModel;

namespace PeldaTec.PeldaTec.WebApi.Helpers
{
    /// <summary>
    /// A plain class that only contains the nested enums; it has no other members.
    /// </summary>
    public class EnumList
    {
        /// <summary>
        /// The explicit values equal the HTTP status codes 200 OK, 204 No Content and 400 Bad
        /// Request, so casting a member to int gives the status number directly.
        /// </summary>
        public enum ApiResponseEnum
        {
            [Description("Successfully")]
            Success = 200,
            [Description("No Data")]
            NoData = 204,
            [Description("Bad Request")]
            BadRequest = 400
        }

        /// <summary>
        /// Numbering starts at 1, so the implicit values run COPS = 2, Flow = 3 and so on up to
        /// Master = 10; default(ModuleEnum), which is 0, matches no member.
        /// </summary>
        public enum ModuleEnum
        {
            [Description("Quotation")]
            Quotation = 1,
            [Description("COPS")]
            COPS,
            [Description("Flow")]
            Flow,
            [Description("Complaint")]
            Complaint,
            [Description("Customer")]
            Customer,
            [Description("Reports")]
            Reports,
            [Description("Disassembly")]
            Disassembly,
            [Description("Amendment")]
            Amendment,
            [Description("FOC")]
            FOC,
            /// <summary>
            /// LinkMaster below reuses this value, 10, so the two names compare equal and a stored
            /// 10 cannot tell them apart; when 10 is turned back into text, .NET does not define
            /// which of the two names it returns.
            /// </summary>
            [Description("Master")]
            Master,
            /// <summary>The links are a master list: their mails use the Master module's templates.</summary>
            [Description("Master")]
            LinkMaster = Master
        }

        /// <summary>The codes of the SeedingLinkType and SeedingLinkCategory lists.</summary>
        public enum SeedingLinkTypeEnum
        {
            /// <summary>
            /// Indian is 0 and Global is 1 by declaration order.
            /// </summary>
            Indian,
            Global
        }

        /// <summary>
        /// File is 0 and URL is 1 by declaration order.
        /// </summary>
        public enum SeedingLinkCategoryEnum
        {
            File,
            URL
        }
        /// <summary>
        /// TermsAndCondition is fixed at 0, which is also the default value of any Tags variable.
        /// </summary>
        public enum Tags
        {
            TermsAndCondition = 0
        }

        /// <summary>
        /// This is the only column enum here that starts at 1, running MotorId = 1 through C = 16.
        /// Every other column enum starts at 0.
        /// </summary>
        public enum DIBMOExcelColumns
        {
            MotorId = 1,
            FrameSize,
            KW,
            BrakeSize,
            Description,
            BrakePrice,
            HRHF,
            TFPrice,
            VFan,
            RSPrice,
            IndianCode,
            GST,
            IP,
            FKM,
            TwoW,
            C
        }
        /// <summary>
        /// Zero-based, so PartNumber = 0 and Source = 19. The spaces before some commas have no
        /// effect on the values.
        /// </summary>
        public enum SparePartExcelColumns
        {
            PartNumber = 0,
            PartPrice,
            SparePartPrice,
            MaterialStatus ,
            MaterialGroup,
            Currency,
            ProductStatus,
            SpareStatus ,
            Status2,
            Description,
            PartNumber1,
            GrossWeight,
            NetWeight ,
            EuroPrice,
            Consideration,
            ItemGroup,
            SEWSAPHSNNew,
            Revised,
            FinalGst ,  
            Source  
        }

        /// <summary>
        /// ORId = 0 through MountingPosition = 11.
        /// </summary>
        public enum DIBORExcelColumns
        {
            ORId = 0,
            GBRR,
            TypeR,
            Price1,
            SpecialityGB,
            Price2,
            GBRR1,
            Shaft,
            Flange,
            Paint,
            Lubricant,
            MountingPosition
        }

        public enum DIBFlangePriceExcelColumns
        {
            FrameSize = 0,
            B5FlangeRingOD,
            B5FlangeRingTanNo ,
            NonBrakePrice
        }

        public enum MasterHSNCodesXMLExcelColumns
        {
            IndianCode = 0,
            GermanCode,
            GST
        }

        /// <summary>
        /// FrameSize = 0 and PowerKW = 1. The ten MotorFlange members take 5 to 14, and ExtraPrice
        /// is 15.
        /// </summary>
        public enum DIBMotorPriceExcelColumns
        {
            FrameSize = 0,
            PowerKW,
            NonBrake,
            BrakeOption,
            BrakeOptionPrice,
            MotorFlange105,
            MotorFlange120,
            MotorFlange160,
            MotorFlange200,
            MotorFlange250,
            MotorFlange300,
            MotorFlange350,
            MotorFlange400,
            MotorFlange450,
            MotorFlange550,
            ExtraPrice
        }

        /// <summary>
        /// MotorId = 0 through LiftOffSpeed = 22. Inserting a member anywhere shifts every later
        /// value by one.
        /// </summary>
        public enum DIBMotorDataExcelColumns
        {
            MotorId = 0,
            MotorType,
            MotorPower,
            MotorFrequency,
            MotorSpeed,
            MotorVoltage,
            CyclicDurationFactor,
            IEClass,
            ThermalClass,
            Enclosure,
            WiringDiagram,
            PinionSize,
            RatedCurrent,
            COS,
            BrakeSize,
            BrakeVoltage,
            BrakeTorque,
            BrakeRectifier,
            BrakeReleasePosition,
            TBCableEntry,
            ForceCoolingFan,
            BackStopTorque,
            LiftOffSpeed
        }

        /// <summary>
        /// GBCombination = 0 through FinalPrice = 3.
        /// </summary>
        public enum DIBGBRRAndStageExcelColumns
        {
            GBCombination = 0,
            Price,
            PercentageIncrease,
            FinalPrice
        }
        /// <summary>
        /// Only RId is set explicitly, to 0. The rest follow in order up to SEWFB = 23.
        /// </summary>
        public enum DIBRExcelColumns
        {
            RId=0,
            PM,
	        DIBSNA,
            DIBSMA,
            I,
            Fran,
            DIBSPRM,
            MAMAX,
            EFF,
            Description,
            DescValue,
            DIBES,
            DIBESNo,
            DRGMWT,
            DRMotorWT,
            DIBMotorWT,
            F20,
            Stage1,
            Stage2,
            DescriptionStage12,
            LIAFlange,
            Pinion,
            DIBSSEWFB,
            SEWFB
        }
        /// <summary>
        /// MaterialGroup = 0 through Percentage = 5.
        /// </summary>
        public enum MaterialGroupExcelColumns
        {
            MaterialGroup = 0,
            Detail,
            Description,
            Type,
            Factor,
            Percentage
        }
        /// <summary>
        /// PartMasterId = 0 through NonBrakeMotorWeight = 40. Renaming a member keeps its number
        /// but changes its ToString text and what Enum.Parse accepts.
        /// </summary>
        public enum DIBPartMasterExcelColumns
        {
	        PartMasterId=0,
            Motor,
            Flange,
            MC,
            MotorCode,
            BrakeMotor,
	        BrakeMotorFlange,
            MotorType,
            MotorPower,
            MotorFequency,
            MotorSpeed,
            MotorVoltage,
            CyclicDurationFactor,
            IEClass,
            ThermalClass,
            Enclausore,
            ElectricalStandard,
            MotorProtection,
            BrakeSize,
            BrakeTorque,
            MotorWeight,
            RatedCurrent,
            Cos,
            BrakeRectifier,
            BrakeWiringDiagram,
            BrakeWindingCalculation,
            BrakeKITPartNo,
            HF,
            HR,
            FrameSize,
            PinionSize,
            StandardDiscription,
            Brake,
            BackStop,
            BackstopPartNo,
            BackstopTorque,
            LiftoffSpeed,
            FFan,
            CCowl,
            SecondShaft,
            NonBrakeMotorWeight
        }
        /// <summary>
        /// Combo = 0 through MotorPinion = 9.
        /// </summary>
        public enum DIBComboRPMAndRatioExcelColumns
        {
            Combo = 0,
            GBRR,
            Motor,
            Stages,
            Brake,
            RS,
            V,
            Price,
            MotorFlange,
            MotorPinion
        }
        /// <summary>
        /// There is no explicit start, so LauffMasterId takes the default first value 0. This enum
        /// is zero-based like the ones that set 0 explicitly, ending at BC = 20.
        /// </summary>
        public enum DIBLauffMasterExcelColumns
        {
            LauffMasterId,
            FrameSize,
            UniqueKit,
            LauffNo,
            UniqueID,
            PartNO,
            PartDescription,
            Qty,
            Type,
            Voltage550,
            Rectifier136,
            UniqueID2200,
            TerminalBox,
            HRPosition,
            CableEntry,
            TF,
            TW,
            Flange,
            IP,
            C,
            BC
        }

        /// <summary>
        /// OverWrite is 0 and DiscountUnit is 12. Here CountryFactorSpare (9) comes before
        /// CountryFactorUnits (10), which is the reverse of their order in the customer layout.
        /// </summary>
        public enum ContainerExcelColumns
        {
            OverWrite,
            Name,
            Number,
            CustomerType,
            PaymentTermType,
            DeliveryTerm,
            FrieghtTerm,
            PF,
            Remark,
            CountryFactorSpare,
            CountryFactorUnits,
            DiscountSpare,
            DiscountUnit
        }

        /// <summary>
        /// Zero-based, with OverWrite = 0, Name = 3 and ACPayableContactNumber = 64. Members that
        /// share names with ContainerExcelColumns, such as PF = 44 and CountryFactorUnits = 45, are
        /// unrelated values of a separate type.
        /// </summary>
        public enum CustomerExcelColumns
        {
            OverWrite,
            MasterType,
            SAPNo,
            Name,
            BillingAddress,
            ShippingAddress,
            Address2,
            Country,
            State,
            District,
            City,
            Pincode,
            CustomerType,
            Region,
            Branch,
            SalesOffice,
            OAEmail,
            CustomerCategory,
            Phone,
            WEB,
            CompanyType,
            ApproximateTurnOver,
            MachineManufactured,
            BuyingFrom,
            ShortVisitReport,
            CustomerCompetitor,
            ContainerNumber,
            Note,
            ContactPersonName,
            ContactPersonEmail,
            ContactPersonMobile,
            IndustryType,
            Application,
            PaymentTermsType,
            PaymentTerm,
            GstNo,
            PanNo,
            TaxClass,
            TaxInvoice,
            DispatchPlant,
            DeliveryTerms,
            TransporterTerms,
            GSTTerms,
            FreightTerms,
            PF,
            CountryFactorUnits,
            CountryFactorSpare,
            DiscountSpare,
            DiscountUnit,
            LegalStatus,
            AnnualSalesLastYear,
            AnnualSalesCurrentYear,
            ProposedPaymentTerm,
            CurrentPaymentTerm,
            PaymentTermChangeReason,
            NoOfYearInBusiness,
            BankReference,
            AuthorisedSignName,
            AuthorisedSignEmail,
            AuthorisedSignDesignation,
            AuthorisedSignContactNumber,
            ACPayableName,
            ACPayableEmail,
            ACPayableDesignation,
            ACPayableContactNumber
        }
        
        /// <summary>
        /// OverWrite = 0 through PriorityOtherBranch = 19. Like the customer and container layouts,
        /// it puts OverWrite first.
        /// </summary>
        public enum EmployeExcelColumns
        {
            OverWrite,
            EmpName,
            Department,
            Designation,
            Region,
            Branch,
            SalesOffice,
            Mobile,
            Email,
            UserName,
            COPSNextUser,
            OutofOfficeUser,
            QuotationApprovalUser,
            CustomerApprovalUser,
            PaymentApprovalUser,
            DisassemblyApprovalUser,
            FOCApprovalUser,
            MaxLoadOwnBranch,
            MaxLoadOtherBranch,
            PriorityOtherBranch
        }
    }
}
