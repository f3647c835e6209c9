/*
 * Loads the application's translated interface and message texts from per-language text resources,
 * one string per line. A resource path of the form Languages\<language>\<name>.txt is resolved
 * through Services.getResource, GetFileEncoding picks a decoder from the byte order mark, and
 * loadFormStrings reads every line into an ArrayList. Creating a Language fills the Messages
 * struct from errMsg.txt, with the private ErrorMsgIndices enum giving each field's line position.
 * CurrentLanguage and Messages are public mutable fields, and calling loadGenericStrings again
 * switches both to another language. Right-to-left layout is chosen only for Persian.
 */
namespace MainExe
{
	using System;
    using System.Windows.Forms;
	using System.Collections;
    using System.IO;
    using System.Text;

	/// <summary>
	/// Holds one language's message set; several instances can exist side by side, each with its
	/// own Messages copy and CurrentLanguage.
	/// </summary>
	public class Language
	{
        /// <summary>
        /// Each member name is also the resource folder name, because the paths are built by
        /// concatenating the enum value, whose ToString gives its name. For example,
        /// Languages.German reads Languages\German\errMsg.txt. Renaming a member therefore changes
        /// which folder is looked up.
        /// </summary>
        public enum Languages
        {
            English,
            Italian,
            French,
            Spanish,
            German,
            /// <summary>
            /// The only member that isRightToLeft and MyMsgBoxOptions treat as right to left.
            /// </summary>
            Persian,
            Dutch,
            Polish,
            Greek,
        }

        /// <summary>
        /// English is the first member of Languages, so it is also the enum's zero value, the same
        /// as default(Languages).
        /// </summary>
        public const Languages DEFAULT_LANGUAGE = Languages.English;

        /// <summary>
        /// Returns true if the given language should be laid out from right to left
        /// </summary>
        public static bool isRightToLeft(Languages language)
        {
            //Only the persian language is right to left so far
            return language == Languages.Persian;
        }

        /// <summary>
        /// Returns the correct MessageBoxOptions enums for right-to-left reading if needed, otherwise none
        /// </summary>
        public MessageBoxOptions MyMsgBoxOptions()
        {
            // Checks the instance's CurrentLanguage rather than calling the static isRightToLeft,
            // so both must be updated together if another right-to-left language is added. The
            // else branch yields the zero value, meaning no option flags, which leaves the default
            // left-to-right reading.
            if (CurrentLanguage == Languages.Persian)
                return MessageBoxOptions.RtlReading;
            else
                return default(MessageBoxOptions);
        }
  
        /// <summary>
        /// This enum is used to load the specific error texts with index values
        /// </summary>
        private enum ErrorMsgIndices
        {
            /// <summary>
            /// The ordinal of each member is the zero-based line number of its text in errMsg.txt,
            /// so members must stay in the same order as the file's lines. LanguageName is 0,
            /// InvalidBridgeServerPort is 20 and NoModemInstalled is 30, as the trailing comments
            /// mark. Inserting a member in the middle shifts every later index by one and makes
            /// each later field read its neighbour's line.
            /// </summary>
            LanguageName,           //0
            Exit,
            AreYouSure,
            InvalidUserNameOrPassword,
            UserAlreadyExists,
            NoUserSelected,
            EnterEmailAddress,
            InvalidEmailAddress,
            NoEmailAddressSelected,
            ChooseConnectionType,            
            InvalidPort,            
            PortsShouldBeDifferent,            
            InvalidAccessCode,
            ChooseDialupConnection,
            InvalidSmtpServerName,
            InvalidSmtpUserName,     
            InvalidSmtpPassword,
            InvalidBridgeSystemId,
            InvalidBridgePassword,
            InvalidBridgeServerName,
            InvalidBridgeServerPort,     //20
            DatabaseReadError,
            DatabaseWriteError,
            Exception,
            VideoCapture,
            JpegCodecError,
            DirectShowError,
            Options,
            MiniSentinel,            
            AppFailedToInitialize,
            NoModemInstalled,       //30
            NoDialupConnFound,
            RegistrationWizard,
            InvalidBoxCode,
            EnterRegistrationCode,           
            InvlalidRegistrationCode,
            InvalidName,
            ExitRegistration,
            RegisterSoftware,            
            InitLanguageSettings,
            InitCommunication,            
            ErrInitCommunication,            
            InitVideoCapture,      
            ErrInitVideoCapture,
            InitApplicationSettings,
            InitUserSettings,        
            InitInternetConnSettings,
            InitEmailSettings,              
            BridgeServer,
            InitBridgeServerSettings,
            InitMotionDetectionSettings,
            RegisteringToBridge,
            BridgeServerRegistered,        
            CouldNotRegisterBridge,            
            ErrConnectingToBridge,
            ErrTransmissionToBridge,
            ErrSystemIdOrPassword,            
            ErrBridgeDataFormat,            
            ErrReceiveFromBridgeServer,        
            ConnectingToBridge,
            InitMainGui,
            InitOptionsGui,    
            InitFullScreen,
            InitWebServer,
            AppInitSuccess,        
            Communication,
            ErrCommunicationInRegistration,
            ErrCannotUpdateIndexHtml,
            ErrCannotUpdateConfigXml,            
            Error,
            ApplyChanges,
            ChangeBridgeSettingsRuSure,
            ErrDialupTimeout,        
            ApplicationRegistered,
            Registration,
            Recordings,  
            RecordingsIoError,
            WebcamNotIdentified,
            NoPortsAvailable,
            InvalidWebcamPixelFormat,
            InvalidWebcamResolution,
            NoVideoCaptureDeviceFound,
            InvalidTcpPort,
            InvalidHttpPort,
            InvalidWebPort,
            Minimize,
            FullScreen,
            Help,
            MotionDetected,
            OutOfDiskSpace,            
            SentinelAlarm,
            NumDaysRemaining,
            TrialPeriodOver,
            errBoxCodeOrEvsazoId,
            errPassword,
            errMaximumNumberOfRegistration,
            InvalidPassword,
            MinimumLength,
            InvalidProxyAddress,
            DetectingModems,
            NoVoiceModemFound,
            InvalidRecordingFolder,
            invalidCardsFound,
            neededServer,
            daysElapsed,
            /// <summary>
            /// Last member, ordinal 105, so errMsg.txt must hold at least 106 lines. If it has
            /// fewer, the ArrayList indexer in loadGenericStrings throws
            /// ArgumentOutOfRangeException on the first missing index.
            /// </summary>
            buyOnSite, 
        }
  
        /// <summary>
        /// A value type: reading Language.Messages into a local gives an independent snapshot that
        /// a later loadGenericStrings call does not update. Each field receives the line selected
        /// by the ErrorMsgIndices member used in loadGenericStrings, and the field and member names
        /// do not always match.
        /// </summary>
        public struct ErrorMessages
        {
            //Important: If you add a new string here - don't forget to add it also in the method 'loadGenericStrings()'
            public string languageName;
            public string exit;
            public string areYouSure;
            public string invalidUserNameOrPassword;
            public string userAlreadyExists;
            public string noUserSelected;
            public string enterEmailAddress;
            public string invalidEmailAddress;
            public string noEmailSelected;
            public string chooseConnectionType;
            public string invalidPort;
            public string portsShouldBeDifferent;
            public string invalidAccessCode;
            public string chooseDialupConnection;
            public string invalidSmtpServerName;
            public string invalidSmtpUserName;
            public string invalidSmtpPassword;
            public string invalidBridgeSystemID;
            public string invalidBridgePassword;
            public string invalidServerName;
            public string invalidBridgeServerPort;            
            public string databaseReadError;
            public string databaseWriteError;
            public string exception;
            public string videoCapture;
            public string jpegCodecError;
            public string directShowNetError;
            public string options;
            /// <summary>
            /// Filled from the line at the MiniSentinel index, not from a member named
            /// applicationName.
            /// </summary>
            public string applicationName;
            public string appInitFailed;
            public string noModemInstalled;
            public string noDialupConnFound;
            public string wizard;
            public string invalidBoxCode;
            public string enterRegCode;
            public string invalidRegCode;
            public string invalidName;
            public string existRegistration;
            public string registerTheSoftware;
            public string initLanguageSettings;
            public string initCommunication;
            public string errInitCommunication;
            public string initCapture;
            public string errInitCapture;
            public string initAppSettings;
            public string initUserSettings;
            public string initInternetSettings;
            public string initEmailSettings;
            public string bridge;
            public string loadingBridgeSettings;
            public string loadingMotionSettings;
            public string registeringToBridge;
            public string bridgeRegistered;
            public string errBridgeRegister;
            public string errBridgeConnection;
            public string errBridgeSendingData;
            public string errBridgeSysIdPassword;
            public string errBridgeDataFormat;
            public string errBridgeResponse;
            public string initBridge;
            public string initMainForm;
            public string initOptionsForm;
            public string initFullScreen;
            public string initWebServer;
            public string launchingApplication;
            public string communication;
            public string errRegisteringSoftware;
            public string errUpdateIndexHtml;
            public string errUpdateConfigXml;
            public string Error;
            public string applyChanges;
            public string changeBridgeSettingsRUSure;
            public string dialupTimeout;
            public string softwareRegistered;
            public string registration;
            public string recording;
            public string recordingIoError;
            public string webcamNotIdentified;
            public string noFreePorts;
            public string invalidWebcamPixelFormat;
            public string invalidWebcamResolution;
            public string noCaptureDevFound;
            public string invalidTcpPort;
            public string invalidHttpPort;
            public string invalidWebPort;
            public string minimize;
            public string fullScreen;
            public string help;
            public string motionDetected;
            public string outOfDiskSpace;
            public string SentinelAlarm;
            public string numDaysRemaining;
            public string trialPeriodOver;
            public string errBoxCodeOrEvsazoId;
            public string errPassword;
            public string errMaximumNumberOfRegistration;
            public string InvalidPassword;
            public string MinimumLength;
            public string InvalidProxyAddress;
            public string detectingModems;
            public string noVoiceModemFound;
            public string invalidRecordingFolder;
            public string invalidCardsFound;
            public string neededServer;
            public string daysElapsed;
            public string buyOnSite;
        }

        /// <summary>
        /// Assigned field by field in place by loadGenericStrings. That works because this is a
        /// field, not a property, so no copy of the struct is modified by mistake.
        /// </summary>
        public ErrorMessages Messages;
        /// <summary>
        /// Selects the resource folder for loadGenericStrings and ToString, and decides the
        /// right-to-left result of MyMsgBoxOptions.
        /// </summary>
        public Language.Languages CurrentLanguage;

        /// <summary>
        /// The constructor does all file reading at once. Any failure to read errMsg.txt therefore
        /// surfaces as an exception from the constructor instead of later, when a message is used.
        /// </summary>
        public Language(Languages LanguageName)
        {
            CurrentLanguage = LanguageName;
            // loadGenericStrings assigns CurrentLanguage again itself; the assignment above keeps
            // the field set even before that call runs.
            loadGenericStrings(CurrentLanguage);
        }

        /// <summary>
        /// This method takes a form name(string) and returns a ArrayList of the strings for this form in the current language. 
        /// Note that the first string is the language name
        /// </summary>
        public static ArrayList loadFormStrings(string formName, Languages LNG_Language)
        {
            // Stays null if an exception escapes before the list is created. The catch block
            // returns null in every failing case anyway.
            ArrayList arrLanguage = null;            
            StreamReader sr = null;
            Stream fileStream = null;

            try
            {                
                // Builds a relative path such as Languages\French\options.txt for formName
                // "options". The backslash separators are part of the resource key handed to
                // Services.getResource.
                fileStream = Services.getResource("Languages\\" + LNG_Language + "\\" + formName + ".txt");
                if (fileStream == null)
                    throw new Exception("Language file missing");
                // GetFileEncoding moves the stream position while comparing preamble bytes, so the
                // stream has to be rewound before it is read as text.
                Encoding mEncoding = GetFileEncoding(fileStream);

                //Read out the BOM and reposition
                fileStream.ReadByte();
                // The rewind puts the stream back at byte 0. The StreamReader constructor used
                // below also looks for a byte order mark itself and skips it, so the mark does not
                // appear in the first line.
                fileStream.Seek(0, SeekOrigin.Begin);

                // The encoding found by GetFileEncoding is used when no byte order mark is
                // present. In that case the system default code page applies, so files without a
                // mark depend on the machine's settings.
                sr = new StreamReader(fileStream, mEncoding);                
                arrLanguage = new ArrayList();

                string line;
                int count = 0;
                // Every line is kept, including empty ones, so list positions match file line
                // numbers exactly. For errMsg.txt this keeps index 0 as the language name that
                // ToString returns.
                while ((line = sr.ReadLine()) != null)
                {
                    arrLanguage.Add(line);
                    count++;
                }                
            }
            catch (Exception exc)
            {                
                // Every failure, including a missing file, is written out with its cause and
                // returned as null. Callers must check for null before indexing.
                Main_Parent.MyConsoleWriteLine("Language file " + LNG_Language + "\\" + formName + ": " + exc.Message);
                // Returning from inside the catch still runs the finally block, so the stream is
                // closed before the caller receives null.
                return null;
            }
            finally
            {
                // Both objects are closed whichever path left the try block. Closing the reader
                // after its underlying stream has been closed is tolerated by the framework.
                if (fileStream != null)
                    fileStream.Close();

                if (sr != null)
                    sr.Close();
            }            
            // On success the list has one entry per line. An empty file gives an empty list, not
            // null, so indexing it later fails on range rather than on null.
            return arrLanguage;
        }

        /// <summary>
        /// Given a stream, checks its Byte/Order Mark 
        /// </summary>
        private static Encoding GetFileEncoding(Stream FStream)
        {
            // Stays null until a preamble matches, which lets the finally block tell "no mark
            // found" apart from a match.
            Encoding res = null;
            try
            {

                // Candidates are tested in this order: UTF-16 big endian (FE FF), UTF-16 little
                // endian (FF FE), UTF-8 (EF BB BF). The first full match wins. For a UTF-8 file,
                // the first byte EF fails against FE and then against FF, and the third candidate
                // matches all three bytes.
                Encoding[] EncList = new Encoding[]{System.Text.Encoding.BigEndianUnicode,
                                            System.Text.Encoding.Unicode,
                                            System.Text.Encoding.UTF8};
                // The loop stops as soon as res is set, so a later candidate can never override an
                // earlier match.
                for (int i = 0; (res == null) && (i < EncList.Length); i++)
                {
                    // Each candidate is compared from the start of the stream, which requires a
                    // seekable stream. Setting Position on a stream that cannot seek throws
                    // NotSupportedException; that is not caught here and passes to the caller.
                    FStream.Position = 0;
                    byte[] preamble = EncList[i].GetPreamble();
                    bool found = true;
                    // Stops at the first mismatching byte. Only the bytes up to that point are
                    // consumed before the next candidate rewinds.
                    for (int j = 0; found && (j < preamble.Length); j++)
                    {
                        // ReadByte returns -1 at end of stream, which never equals a byte value.
                        // An empty or very short stream therefore matches no candidate and falls
                        // back to the default encoding.
                        found = (preamble[j] == FStream.ReadByte());
                    }
                    // A match leaves the stream positioned just after the preamble. Callers
                    // reposition the stream before reading text.
                    if (found)
                    {
                        res = EncList[i];
                    }
                }
            }
            catch (System.IO.IOException)
            {
                // Only I/O errors are logged and absorbed here. Detection then ends early and the
                // finally block supplies the fallback encoding.
                Main_Parent.MyConsoleWriteLine("Error detecting file encoding!");
            }
            finally
            {
                // Runs after a normal loop and after a caught IOException, so the method returns a
                // non-null encoding whenever it returns at all.
                if (res == null)
                {
                    // Encoding.Default is the system's active code page on the .NET Framework, so
                    // text without a byte order mark is decoded according to the machine's
                    // regional settings.
                    res = Encoding.Default;
                }
            }

            // Returns the matched encoding, or the fallback when no mark was found or detection
            // was cut short.
            return res;
        }

        /// <summary>
        /// Reads a single message line directly from the resource on each call, without going
        /// through the Messages struct or loadFormStrings.
        /// </summary>
        private static string getString(ErrorMsgIndices errCode, Languages LNG_Language)
        {
            // Uses the same path scheme as loadFormStrings. Here the encoding is passed straight
            // to the StreamReader without rewinding first, so the reader starts wherever
            // GetFileEncoding left the stream.
            Stream fileStream = Services.getResource(@"Languages\" + LNG_Language + @"\errMsg.txt");
            Encoding mEncoding = GetFileEncoding(fileStream);
            StreamReader sr = new StreamReader(fileStream, mEncoding);
            string line = null;

            // Starting at -1 makes the first ReadLine bring count to 0. For example, errCode
            // LanguageName (0) reads one line and returns it, and InvalidUserNameOrPassword (3)
            // reads four lines and returns the fourth.
            int count = -1; //for language name, the first line
            // A do-while is used so at least one line is always read, which covers index 0.
            do
            {
                line = sr.ReadLine();
                count++;
            } while ( (int)errCode != count );

            // Returns the line whose zero-based position equals the enum ordinal.
            return line;
        }


        // This method is used to load all the strings from the language file to the structure
        // from which they will be retrieved. 
        public void loadGenericStrings(Languages LNG_Language)
        {
            // Assigned before the file is read, so if loading throws, CurrentLanguage already
            // names the new language while Messages still holds texts from the previous load.
            this.CurrentLanguage = LNG_Language;

            //Important: If you add a new string here - don't forget to add it also in the class var-declaration
            ArrayList arrMsg = loadFormStrings("errMsg", CurrentLanguage);

            // Each assignment copies one line by its ErrorMsgIndices position. ToString on the
            // stored object gives back the line text read from the file.
            this.Messages.languageName = arrMsg[(int)ErrorMsgIndices.LanguageName].ToString();
            this.Messages.exit = arrMsg[(int)ErrorMsgIndices.Exit].ToString();
            this.Messages.areYouSure = arrMsg[(int)ErrorMsgIndices.AreYouSure].ToString();
            this.Messages.invalidUserNameOrPassword = arrMsg[(int)ErrorMsgIndices.InvalidUserNameOrPassword].ToString();
            this.Messages.userAlreadyExists = arrMsg[(int)ErrorMsgIndices.UserAlreadyExists].ToString();
            this.Messages.noUserSelected = arrMsg[(int)ErrorMsgIndices.NoUserSelected].ToString();
            this.Messages.enterEmailAddress = arrMsg[(int)ErrorMsgIndices.EnterEmailAddress].ToString();
            this.Messages.invalidEmailAddress = arrMsg[(int)ErrorMsgIndices.InvalidEmailAddress].ToString();
            this.Messages.noEmailSelected = arrMsg[(int)ErrorMsgIndices.NoEmailAddressSelected].ToString();
            this.Messages.chooseConnectionType = arrMsg[(int)ErrorMsgIndices.ChooseConnectionType].ToString();
            this.Messages.invalidPort = arrMsg[(int)ErrorMsgIndices.InvalidPort].ToString();
            this.Messages.portsShouldBeDifferent = arrMsg[(int)ErrorMsgIndices.PortsShouldBeDifferent].ToString();
            this.Messages.invalidAccessCode = arrMsg[(int)ErrorMsgIndices.InvalidAccessCode].ToString();
            this.Messages.chooseDialupConnection = arrMsg[(int)ErrorMsgIndices.ChooseDialupConnection].ToString();
            this.Messages.invalidSmtpServerName = arrMsg[(int)ErrorMsgIndices.InvalidSmtpServerName].ToString();
            this.Messages.invalidSmtpUserName = arrMsg[(int)ErrorMsgIndices.InvalidSmtpUserName].ToString();
            this.Messages.invalidSmtpPassword = arrMsg[(int)ErrorMsgIndices.InvalidSmtpPassword].ToString();
            this.Messages.invalidBridgeSystemID = arrMsg[(int)ErrorMsgIndices.InvalidBridgeSystemId].ToString();
            this.Messages.invalidBridgePassword = arrMsg[(int)ErrorMsgIndices.InvalidBridgePassword].ToString();
            this.Messages.invalidServerName = arrMsg[(int)ErrorMsgIndices.InvalidBridgeServerName].ToString();
            this.Messages.invalidBridgeServerPort = arrMsg[(int)ErrorMsgIndices.InvalidBridgeServerPort].ToString();
            this.Messages.databaseReadError = arrMsg[(int)ErrorMsgIndices.DatabaseReadError].ToString();
            this.Messages.databaseWriteError = arrMsg[(int)ErrorMsgIndices.DatabaseWriteError].ToString();
            this.Messages.exception = arrMsg[(int)ErrorMsgIndices.Exception].ToString();
            this.Messages.videoCapture = arrMsg[(int)ErrorMsgIndices.VideoCapture].ToString();
            this.Messages.jpegCodecError = arrMsg[(int)ErrorMsgIndices.JpegCodecError].ToString();
            this.Messages.directShowNetError = arrMsg[(int)ErrorMsgIndices.DirectShowError].ToString();
            this.Messages.options = arrMsg[(int)ErrorMsgIndices.Options].ToString();
            // The text at the MiniSentinel position feeds applicationName; the struct field and
            // the enum member have different names here.
            this.Messages.applicationName = arrMsg[(int)ErrorMsgIndices.MiniSentinel].ToString();
            this.Messages.appInitFailed = arrMsg[(int)ErrorMsgIndices.AppFailedToInitialize].ToString();
            this.Messages.noModemInstalled = arrMsg[(int)ErrorMsgIndices.NoModemInstalled].ToString();
            this.Messages.noDialupConnFound = arrMsg[(int)ErrorMsgIndices.NoDialupConnFound].ToString();
            this.Messages.wizard = arrMsg[(int)ErrorMsgIndices.RegistrationWizard].ToString();
            this.Messages.invalidBoxCode = arrMsg[(int)ErrorMsgIndices.InvalidBoxCode].ToString();
            this.Messages.enterRegCode = arrMsg[(int)ErrorMsgIndices.EnterRegistrationCode].ToString();
            this.Messages.invalidRegCode = arrMsg[(int)ErrorMsgIndices.InvlalidRegistrationCode].ToString();
            this.Messages.invalidName = arrMsg[(int)ErrorMsgIndices.InvalidName].ToString();
            // The ExitRegistration line is stored in the field spelled existRegistration.
            this.Messages.existRegistration = arrMsg[(int)ErrorMsgIndices.ExitRegistration].ToString();
            this.Messages.registerTheSoftware = arrMsg[(int)ErrorMsgIndices.RegisterSoftware].ToString();
            this.Messages.initLanguageSettings = arrMsg[(int)ErrorMsgIndices.InitLanguageSettings].ToString();
            this.Messages.initCommunication = arrMsg[(int)ErrorMsgIndices.InitCommunication].ToString();
            this.Messages.errInitCommunication = arrMsg[(int)ErrorMsgIndices.ErrInitCommunication].ToString();
            this.Messages.initCapture = arrMsg[(int)ErrorMsgIndices.InitVideoCapture].ToString();
            this.Messages.errInitCapture = arrMsg[(int)ErrorMsgIndices.ErrInitVideoCapture].ToString();
            this.Messages.initAppSettings = arrMsg[(int)ErrorMsgIndices.InitApplicationSettings].ToString();
            this.Messages.initUserSettings = arrMsg[(int)ErrorMsgIndices.InitUserSettings].ToString();
            this.Messages.initInternetSettings = arrMsg[(int)ErrorMsgIndices.InitInternetConnSettings].ToString();
            this.Messages.initEmailSettings = arrMsg[(int)ErrorMsgIndices.InitEmailSettings].ToString();
            this.Messages.bridge = arrMsg[(int)ErrorMsgIndices.BridgeServer].ToString();
            this.Messages.loadingBridgeSettings = arrMsg[(int)ErrorMsgIndices.InitBridgeServerSettings].ToString();
            this.Messages.loadingMotionSettings = arrMsg[(int)ErrorMsgIndices.InitMotionDetectionSettings].ToString();
            this.Messages.registeringToBridge = arrMsg[(int)ErrorMsgIndices.RegisteringToBridge].ToString();
            this.Messages.bridgeRegistered = arrMsg[(int)ErrorMsgIndices.BridgeServerRegistered].ToString();
            this.Messages.errBridgeRegister = arrMsg[(int)ErrorMsgIndices.CouldNotRegisterBridge].ToString();
            this.Messages.errBridgeConnection = arrMsg[(int)ErrorMsgIndices.ErrConnectingToBridge].ToString();
            this.Messages.errBridgeSendingData = arrMsg[(int)ErrorMsgIndices.ErrTransmissionToBridge].ToString();
            this.Messages.errBridgeSysIdPassword = arrMsg[(int)ErrorMsgIndices.ErrSystemIdOrPassword].ToString();
            this.Messages.errBridgeDataFormat = arrMsg[(int)ErrorMsgIndices.ErrBridgeDataFormat].ToString();
            this.Messages.errBridgeResponse = arrMsg[(int)ErrorMsgIndices.ErrReceiveFromBridgeServer].ToString();
            // The ConnectingToBridge line goes to initBridge, while InitBridgeServerSettings above
            // goes to loadingBridgeSettings.
            this.Messages.initBridge = arrMsg[(int)ErrorMsgIndices.ConnectingToBridge].ToString();
            this.Messages.initMainForm = arrMsg[(int)ErrorMsgIndices.InitMainGui].ToString();
            this.Messages.initOptionsForm = arrMsg[(int)ErrorMsgIndices.InitOptionsGui].ToString();
            this.Messages.initFullScreen = arrMsg[(int)ErrorMsgIndices.InitFullScreen].ToString();
            this.Messages.initWebServer = arrMsg[(int)ErrorMsgIndices.InitWebServer].ToString();
            // The AppInitSuccess line is stored as launchingApplication.
            this.Messages.launchingApplication = arrMsg[(int)ErrorMsgIndices.AppInitSuccess].ToString();
            this.Messages.communication = arrMsg[(int)ErrorMsgIndices.Communication].ToString();
            this.Messages.errRegisteringSoftware = arrMsg[(int)ErrorMsgIndices.ErrCommunicationInRegistration].ToString();
            this.Messages.errUpdateIndexHtml = arrMsg[(int)ErrorMsgIndices.ErrCannotUpdateIndexHtml].ToString();
            this.Messages.errUpdateConfigXml = arrMsg[(int)ErrorMsgIndices.ErrCannotUpdateConfigXml].ToString();
            this.Messages.Error = arrMsg[(int)ErrorMsgIndices.Error].ToString();
            this.Messages.applyChanges = arrMsg[(int)ErrorMsgIndices.ApplyChanges].ToString();
            this.Messages.changeBridgeSettingsRUSure = arrMsg[(int)ErrorMsgIndices.ChangeBridgeSettingsRuSure].ToString();
            this.Messages.dialupTimeout = arrMsg[(int)ErrorMsgIndices.ErrDialupTimeout].ToString();
            this.Messages.softwareRegistered = arrMsg[(int)ErrorMsgIndices.ApplicationRegistered].ToString();
            this.Messages.registration = arrMsg[(int)ErrorMsgIndices.Registration].ToString();
            this.Messages.recording = arrMsg[(int)ErrorMsgIndices.Recordings].ToString();
            this.Messages.recordingIoError = arrMsg[(int)ErrorMsgIndices.RecordingsIoError].ToString();
            this.Messages.webcamNotIdentified = arrMsg[(int)ErrorMsgIndices.WebcamNotIdentified].ToString();
            this.Messages.noFreePorts = arrMsg[(int)ErrorMsgIndices.NoPortsAvailable].ToString();
            this.Messages.invalidWebcamPixelFormat = arrMsg[(int)ErrorMsgIndices.InvalidWebcamPixelFormat].ToString();
            this.Messages.invalidWebcamResolution = arrMsg[(int)ErrorMsgIndices.InvalidWebcamResolution].ToString();
            this.Messages.noCaptureDevFound = arrMsg[(int)ErrorMsgIndices.NoVideoCaptureDeviceFound].ToString();
            this.Messages.invalidTcpPort = arrMsg[(int)ErrorMsgIndices.InvalidTcpPort].ToString();
            this.Messages.invalidHttpPort = arrMsg[(int)ErrorMsgIndices.InvalidHttpPort].ToString();
            this.Messages.invalidWebPort = arrMsg[(int)ErrorMsgIndices.InvalidWebPort].ToString();
            this.Messages.minimize = arrMsg[(int)ErrorMsgIndices.Minimize].ToString();
            this.Messages.fullScreen = arrMsg[(int)ErrorMsgIndices.FullScreen].ToString();
            this.Messages.help = arrMsg[(int)ErrorMsgIndices.Help].ToString();
            this.Messages.motionDetected = arrMsg[(int)ErrorMsgIndices.MotionDetected].ToString();
            this.Messages.outOfDiskSpace = arrMsg[(int)ErrorMsgIndices.OutOfDiskSpace].ToString();
            this.Messages.SentinelAlarm = arrMsg[(int)ErrorMsgIndices.SentinelAlarm].ToString();
            this.Messages.numDaysRemaining = arrMsg[(int)ErrorMsgIndices.NumDaysRemaining].ToString();
            this.Messages.trialPeriodOver = arrMsg[(int)ErrorMsgIndices.TrialPeriodOver].ToString();
            this.Messages.errBoxCodeOrEvsazoId = arrMsg[(int)ErrorMsgIndices.errBoxCodeOrEvsazoId].ToString();
            this.Messages.errPassword = arrMsg[(int)ErrorMsgIndices.errPassword].ToString();
            this.Messages.errMaximumNumberOfRegistration = arrMsg[(int)ErrorMsgIndices.errMaximumNumberOfRegistration].ToString();
            this.Messages.InvalidPassword = arrMsg[(int)ErrorMsgIndices.InvalidPassword].ToString();
            this.Messages.MinimumLength = arrMsg[(int)ErrorMsgIndices.MinimumLength].ToString();
            this.Messages.InvalidProxyAddress = arrMsg[(int)ErrorMsgIndices.InvalidProxyAddress].ToString();
            this.Messages.detectingModems = arrMsg[(int)ErrorMsgIndices.DetectingModems].ToString();
            this.Messages.noVoiceModemFound = arrMsg[(int)ErrorMsgIndices.NoVoiceModemFound].ToString();
            this.Messages.invalidRecordingFolder = arrMsg[(int)ErrorMsgIndices.InvalidRecordingFolder].ToString();
            this.Messages.invalidCardsFound = arrMsg[(int)ErrorMsgIndices.invalidCardsFound].ToString();
            this.Messages.neededServer = arrMsg[(int)ErrorMsgIndices.neededServer].ToString();
            this.Messages.daysElapsed = arrMsg[(int)ErrorMsgIndices.daysElapsed].ToString();
            // The highest index read, 105. Any line after it in errMsg.txt is loaded into the list
            // but never copied into Messages.
            this.Messages.buyOnSite = arrMsg[(int)ErrorMsgIndices.buyOnSite].ToString();
        }
        
        /// <summary>
        /// Rereads errMsg.txt on every call instead of using Messages.languageName. The result
        /// therefore always reflects the current CurrentLanguage and the file's present contents.
        /// </summary>
        public override string ToString()
        {
            // This is a full read of the file just to get its first line. Calling ToString often,
            // for example while filling a list of languages, repeats that file access each time.
            ArrayList arrMsg = loadFormStrings("errMsg", CurrentLanguage);
            // Index 0 is the language name line, the same line loadGenericStrings stores in
            // Messages.languageName.
            return arrMsg[(int)ErrorMsgIndices.LanguageName].ToString();
        }
    }
}
