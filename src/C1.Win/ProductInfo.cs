namespace C1.Win 
{
	using System;
	using System.Reflection;
	using System.ComponentModel;
	using System.Security.Cryptography;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	// my constants (this category, only ours)
	internal class LicenseConstants
	{
		// general
		internal const string	EvalValue						= "eval";
		internal const string	IntValue						= "int";
		internal const string	CompanyName						= "VelteNor LLC";
		internal const string	UnknownValue					= "(unknown)";
        // installations
        internal const string	VisualStudioConfigFile			= "devenv.exe.config";
        internal const string	WebMatrixConfigFile				= "webmatrix.exe.config";
        internal const string	BdsConfigFile					= "bds.exe.config";
        // mail
        internal const string	LegacyProductGuid				= "724E8A91-AF12-4a3b-9AEB-EF89612E692E";
        // licensing
        internal const string	ProductCode						= "1";
		// ClickOnce mailto
		internal const string	MailSubjectQuery				= "?subject=";
		// links
		internal const string	LicensesPageName				= "Licenses";
		internal const string	HomeUrl							= "http://www.vendor.example/default.aspx";
        internal const string	DownloadUrl						= "http://www.vendor.example/Download.aspx?DownloadCode=1";
        internal const string	AboutPageUrl					= "http://www.vendor.example/pages.aspx?pagesid=52";
        internal const string	StoreUrl						= "http://www.store.yahoo.com/vendor-store/";
        internal const string	ResellersUrl					= "http://www.vendor.example/resellers.aspx?ResellerCode=1";
        internal const string	ProductPageUrl					= "http://www.vendor.example/pages.aspx?pagesID=31";
        internal const string	SupportUrl						= "http://www.vendor.example/Support.aspx?SupportCode=1";
        internal const string	UserDesktopUrl					= "http://www.vendor.example/userpage/DesktopDefault.aspx?tabindex=0&tabsubindex=2&tabid=9";
		internal const string	PricingPageUrl					= "http://www.vendor.example/pages.aspx?pagesid=60";
		internal const string	UserDownloadsUrl				= "http://www.vendor.example/userpage/DesktopDefault.aspx?tabindex=0&tabsubindex=3&tabid=9";
		// studio guids
        internal const string	VisualStudioGuid				= "21B11D57-9478-420e-A2B2-4C6AAEF98E46";
        internal const string	WebMatrixGuid					= "08F7D405-7096-4b5f-A288-F749B8C83E6A";
        internal const string	BdsGuid							= "5C114645-719C-4545-891F-1DE9152952A4";
        // VS string names
        internal const string	NetPlatformName					= ".NET";
        internal const string	AspNetPlatformName				= "ASP.NET";
        internal const string	MobileDevicesName				= "Mobile Devices";
	}
	

	// attributes

	/// <summary>
	/// Attribute used to specify product information for licensing.
	/// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
    class LicensedProductAttribute : Attribute
	{
		#region Ctors

		/// <summary>
		/// Class constructor a product information attribute using the specified product code.
		/// </summary>
		/// <param name="productCode">Product code.</param>
		/// <param name="productGUID">Product GUID.</param>
		public LicensedProductAttribute(string productCode, string productGUID)
		{
			_productCode = productCode;
			_productGUID = productGUID;
		}

		/// <summary>
		/// Class constructor a product information attribute using the specified product code.
		/// </summary>
		/// <param name="productCode">Product code.</param>
		/// <param name="productGUID">Product GUID.</param>
		/// <param name="alwaysDesignTime">If True, the design time license is always used.</param>
		public LicensedProductAttribute(string productCode, string productGUID, bool alwaysDesignTime) : this(productCode, productGUID)
		{
			// The two-argument constructor leaves this false.
			_alwaysDesignTime = alwaysDesignTime;
		}
		
		#endregion

		#region Internal properties
		
		/// <summary>
		/// Gets this assembly product code.
		/// </summary>
		internal string ProductCode 
		{
			get { return _productCode; }
		}

		/// <summary>
		/// Gets the assembly product GUID.
		/// </summary>
		internal string ProductGuid 
		{
			get { return _productGUID; }
		}

		/// <summary>
		/// Returns True if design time license is always used.
		/// </summary>
		internal bool AlwaysDesignTime 
		{
			get { return _alwaysDesignTime; }
		}

		#endregion

		#region Fields

		private string _productCode;
		private string _productGUID;
		/// <summary>
		/// Stays false unless the three-argument constructor is used.
		/// </summary>
		private bool _alwaysDesignTime = false;

		#endregion

	} // LicensedProductAttribute
	


	/// <summary>
	/// Attribute class used to specify Studio type (one or more) for this component.
	/// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	class StudioLicenseAttribute : Attribute
	{
		#region Ctors

		/// <summary>
		/// Class constructor using the Studio types to be considered.
		/// </summary>
		/// <param name="studioGUIDs">One or more GUIDs representing Studio
		/// types to be considered, separated by commas, spaces or semicolons.</param>
		public StudioLicenseAttribute(string studioGUIDs)
		{
			if (studioGUIDs != null)
			{
				// Empty entries are kept, so "a, b" yields "a", "" and "b". An empty entry matches
				// no studio flag.
				_studioGUIDs = studioGUIDs.Split(new char[]{',',' ',';'});
				foreach (string sg in _studioGUIDs)
				{
					// The comparison is ordinal and case-sensitive, so a GUID must match the
					// constant's casing exactly to set a flag.
					if (sg.Equals(LicenseConstants.VisualStudioGuid))
					{
						IsVisualStudio = true;
					}
					else if (sg.Equals(LicenseConstants.WebMatrixGuid))
					{
						IsWebMatrix = true;
					}
					else if (sg.Equals(LicenseConstants.BdsGuid))
					{
						IsBds = true;
					}
				}
			}
        }

        #endregion // Ctors

        #region Public methods

        /// <summary>
        /// Returns True if the provided guid matches one of the supported guids.
        /// </summary>
        /// <param name="guid">The guid to check for valid values.</param>
        /// <returns>True if the guid is one of the supported studio guids.</returns>
        internal static bool IsStudioGuid(string guid)
        {
            // Uses the same case-sensitive ordinal comparison as the constructor, and null is
            // never a studio GUID.
            return guid != null &&
                (guid.Equals(LicenseConstants.VisualStudioGuid) ||
                guid.Equals(LicenseConstants.WebMatrixGuid) ||
                guid.Equals(LicenseConstants.BdsGuid));
        }

        internal bool ContainsStudioGuid()
        {
            // Requires that the constructor received a non-null string; otherwise _studioGUIDs is
            // null here.
            foreach (string guid in _studioGUIDs)
            {
                if (IsStudioGuid(guid))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion // public methods

        #region Private methods

        private bool isEmptyGuidOrValid(string guid)
        {
            return (guid.Length == 0 || IsStudioGuid(guid));
        }

        #endregion // Private methods

        #region Properties

		/// <summary>
		/// Gets the first GUID specified, or null if none specified.
		/// </summary>
		internal string FirstStudioGuid 
		{
			// Split always returns at least one element, so index 0 exists whenever a string was
			// passed to the constructor.
			get { return _studioGUIDs == null ? null : _studioGUIDs[0]; }
		}

		/// <summary>
		/// Returns all GUIDs specified.
		/// </summary>
		internal string[] StudioGuids 
		{
            // Returns a copy so callers cannot change the stored entries. Like ContainsStudioGuid,
            // it needs a non-null constructor argument.
            get { return (string[])_studioGUIDs.Clone(); }
		}

		#endregion

		#region Fields

		private string[] _studioGUIDs = null;
		internal bool IsVisualStudio = false;
		internal bool IsWebMatrix = false;
		internal bool IsBds = false;
		
		#endregion

	} // StudioLicenseAttribute
	


	/// <summary>
	/// Marker attribute without parameters.
	/// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	class MarkerAttribute : Attribute
	{
		/// <summary>
		/// Class constructor using no parameters.
		/// </summary>
		public MarkerAttribute() {}
	} // MarkerAttribute
	

	
	/// <summary>
	/// Attribute class used to specify additional products (code - guid).
	/// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=true)]
	class ProductIdAttribute : Attribute
	{
		#region Ctors

		/// <summary>
		/// Specifies an additional product.
		/// </summary>
		/// <param name="code">Product code.</param>
		/// <param name="guid">Product guid.</param>
		public ProductIdAttribute(string code, string guid)
		{
			_code = code;
			_guid = guid;
		}

		#endregion // Ctors

		#region Properties

        /// <summary>
        /// Code for the product.
        /// </summary>
        internal string ProductCode
		{
			get { return _code; }
		}

		/// <summary>
		/// GUID for the product.
		/// </summary>
		internal string ProductGuid
		{
			get { return _guid; }
		}

		#endregion

		#region Fields

		private string _code;
		private string _guid;

		#endregion
	} // ProductIdAttribute
	


	/// <summary>
	/// Attribute used to specify product urls.
	/// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	class SupportInfoAttribute : Attribute
	{
		#region Ctors

		/// <summary>
		/// Specifies the various URLs of the product.
		/// </summary>
		/// <param name="supportURL">The regular help URL</param>
		/// <param name="newsgroupURL">The news group URL</param>
		/// <param name="updatesURL">The updates URL.</param>
		public SupportInfoAttribute(string supportURL, string newsgroupURL, string updatesURL)
		{
			// Nulls are stored as empty strings, so none of the URL properties ever return null.
			_supportURL = (supportURL != null)? supportURL: "";
			_newsgroupURL = (newsgroupURL != null)? newsgroupURL: "";
			_updatesURL = (updatesURL != null)? updatesURL: "";
		}
		#endregion // Ctors

		#region Properties

		/// <summary>
		/// Product documentation (support) url.
		/// </summary>
		internal string SupportUrl 
		{
			get { return _supportURL; }
		}
		
		/// <summary>
		/// Product newsgroup url.
		/// </summary>
		internal string NewsgroupUrl 
		{
			get { return _newsgroupURL; }
		}

		/// <summary>
		/// Product update (support) url.
		/// </summary>
		internal string UpdatesUrl 
		{
			get { return _updatesURL; }
		}

		#endregion
	
		#region Fields

		private string _supportURL;
		private string _newsgroupURL;
		private string _updatesURL;

		#endregion

	} // class SupportInfoAttribute
	

	#region License and Provider classes (LicenseInfo, ProviderInfo, ParsedLicense)

	/// <summary>
	/// Defines license information required by a control.
	/// </summary>
	internal class LicenseInfo : License
	{
		#region Ctors
		/// <summary>
		/// Creates new instance of LicenseInfo
		/// </summary>
		/// <param name="licenseKey">License key</param>
		internal LicenseInfo(string licenseKey)
		{
			_licenseKey = licenseKey;
		}
		
		/// <summary>
		/// Creates new instance of LicenseInfo, including valid year and quarter from license validated.
		/// </summary>
		/// <param name="licenseKey">License key.</param>
		/// <param name="year">Year license is valid until.</param>
		/// <param name="quarter">Quarter license is valid until.</param>
		internal LicenseInfo(string licenseKey, int year, int quarter)
		{
			_licenseKey = licenseKey;
            _year = year;
            _quarter = quarter;
            // Only this constructor sets the flag. With the one-argument constructor HasDate is
            // false and Year and Quarter stay 0.
            _validYearQuarter = true;
		}
		#endregion // Ctors

		#region Overrides

		/// <summary>
		/// Disposes of our LicenseInfo instance. 
		/// </summary>
		public override void Dispose()
		{}

		/// <summary>
		/// Returns the licensing key.
		/// </summary>
		public override string LicenseKey
		{
			get {return _licenseKey;}
		}

		#endregion

		#region Public properties

        /// <summary>
        /// Check this before reading Year or Quarter, because 0 there can mean that no date was
        /// supplied.
        /// </summary>
        public bool HasDate
        {
            get { return _validYearQuarter; }
        }
        public int Year 
        {
            get { return _year; }
        }
        public int Quarter 
        {
            get { return _quarter; }
        }
		#endregion

		#region Data members

		private string _licenseKey;
        private int _year;
        private int _quarter;
        private bool _validYearQuarter = false;
		#endregion

	} // LicenseInfo



	/// <summary>
	/// Helper class, a LicenseProvider for our use.
	/// </summary>
	internal class ProviderInfo : LicenseProvider 
	{
		#region Overrides

	    public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
	    {
	        // The context and allowExceptions arguments are not passed on.
	        // LicenseManager.CurrentContext and the executing assembly are always used instead.
	        return LicenseChecker.GetLicense(Assembly.GetExecutingAssembly(),
	            LicenseManager.CurrentContext,
	            type,
	            instance,
	            null);
        }

		#endregion

        internal static ParsedLicense ParseLicenseKey(string licenseKey)
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			LicensedProductAttribute productInfo = (LicensedProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(LicensedProductAttribute));
			// Validation is run-time or design-time according to the current license context and
			// the product attribute of this assembly.
			bool runTimeLicenseValidation = LicenseChecker.IsRunTimeLicense(assembly, LicenseManager.CurrentContext, productInfo);
            ParsedLicense lvd = LicenseChecker.ParseLicenseKey(licenseKey, assembly, null, runTimeLicenseValidation);
            // Assigned after parsing, so it replaces any value the parser set. It is true only for
            // design-time validation when there is no managed entry assembly, as happens when the
            // process was started from unmanaged code.
            lvd.IsEntryAssemblyMissing = !runTimeLicenseValidation && Assembly.GetEntryAssembly() == null;
            return lvd;
        }

        /// <summary>
        /// Gets the license validation data for a specific type.
        /// </summary>
        /// <param name="type">The type to validate.</param>
        /// <param name="instance">The instance to valid.</param>
        /// <returns>The validation data for the license.</returns>
        internal static ParsedLicense Validate(Type type, object instance)
        {
            return LicenseChecker.GetLicense(type, instance, null);
        }

		/// <summary>
		/// Gets the license validation data for a specific type using the internal license string.
		/// </summary>
		/// <param name="type">The type to validate.</param>
		/// <param name="instance">The instance to valid.</param>
        /// <param name="internalLicenseString">The license string to use for the license validation.</param>
        /// <returns>The validation data for the license.</returns>
		internal static ParsedLicense Validate(Type type, object instance, string internalLicenseString)
		{
			return LicenseChecker.GetLicense(type, instance, internalLicenseString);
		}

		/// <summary>
		/// Shows the about dialog for the instance passed.
		/// </summary>
		/// <param name="instance">The instance to show the about dialog for.</param>
		internal static void ShowAboutBox(object instance)
		{
			LicenseChecker.ShowAbout(instance);
		}

        internal static string ChangeString(string s, Control c)
        {
            // A null string or control gives an empty string rather than an exception.
            if (s == null || c == null)
            {
                return "";
            }
            // The four values are packed 8 bits apart with no masking, so values above 255 spill
            // into the next slot. For Height=1, Y=2, Width=3, X=4 this gives 0x01020304.
            long num3 = ((((long)c.Size.Height * 256) + c.Location.Y) * 256 + c.Size.Width) * 0x100 + c.Location.X;
            byte[] buffer = (byte[])Array.CreateInstance(typeof(byte), 8);
            // Takes the low 32 bits of num3 as eight 4-bit values, lowest first, so every key byte
            // is in 0..15. For 0x01020304 the buffer is 4,0,3,0,2,0,1,0.
            for (int i = 0; i < 8; i++)
            {
                buffer[i] = (byte)(num3 & 15);
                num3 = num3 / 0x10;
            }
            // Each UTF-16 character becomes two bytes, low byte first, so the Base64 result
            // encodes exactly twice s.Length bytes.
            byte[] inArray = (byte[])Array.CreateInstance(typeof(byte), s.Length * 2);
            int index = 0;
            for (int j = 0; j < s.Length; j++)
            {
                // Byte positions cycle through the 8 key bytes, so character j uses key bytes 2j%8
                // and (2j+1)%8. XOR-ing again with a control of the same size and location
                // restores the original bytes.
                inArray[index] = (byte)((s[j] & 0xff) ^ buffer[index % 8]);
                index++;
                inArray[index] = (byte)((s[j] >> 8) ^ buffer[index % 8]);
                index++;
            }
            return Convert.ToBase64String(inArray);
        }// ChangeString

    } // ProviderInfo

	/// <summary>
	/// Internal class holding the result of a license check.
	/// </summary>
	internal sealed class ParsedLicense
	{
        public ParsedLicense() {}
        public ColorSchemeEnum Source;
		/// <summary>
		/// Left false by the constructor, so it is set only where the result is filled in.
		/// </summary>
		public bool IsLicensed;
        public string Key;
        public string Owner;
		/// <summary>
		/// Every flag and counter starts at false or 0, so a new instance reads as unlicensed until
		/// the checker fills it in.
		/// </summary>
		public bool IsEvaluation = false;
        public int DaysRemaining = 0;
        public int UsageCount = 0;
		public bool IsExpired = false;
		public bool IsEntryAssemblyMissing = false;
	}

	#endregion

} // namespace
