/*
 * Hooks WMR logger support into a PrimeWorks host: it builds the host's menus, site context menus
 * and property page, creates the plug-in's forms on request, and answers host commands through
 * Exec. It keeps two WmrLogger instances: a serial one made in the constructor and a GSM or
 * Internet one rebuilt by CreateWmrLogger in Init and again after property changes. Each menu
 * handler sets m_enCommsType, and CreateForm uses it to pick the logger handed to a new form.
 * Remote menus first open the phone-number form, whose result comes back through the
 * "executephonenumber" command into ExecuteForm. Responses from the remote logger are handled
 * under a lock on that logger: each finds or creates the site's config by phone number, updates it
 * and saves it through SaveConfig. Init must run before anything that touches m_objDataBase or
 * m_objWmrSMSLogger.
 */
using Valmebex.CommonStuff;
using Valmebex.Logger;
using Valmebex.Logger.SMS;
using Valmebex.Logger.Text;
using Valmebex.Logger.XiLog;
using Valmebex.Logger.XiLog.Wmr.DB;
using Valmebex.Utilities;
using PrimeWorks.CommonData;
using PrimeWorks.CommonLib;
using PrimeWorks.DataBaseLibrary;
using PrimeWorks.PlugIn;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Valmebex.Logger.XiLog.Wmr.UI {
    /// <summary>
    /// Plugin class required. Plugs the WMR logger code into the general PrimeWorks server.
    /// </summary>
    public class WmrPlugIn : IPlugBI, IRemoteDatabaseClient {
        //--- Menus start
        public static PWMenuItem m_mniCommissioningModeOff = null;
        /// <summary>
        /// The menu fields are static and stay null until CreateMenus runs, which happens each time
        /// the host reads MenuItems. ReadbackMenus and ProgramMenus dereference m_mniProgram,
        /// m_mniReadback and m_mniSignalStrengthTest, so the handlers that call them depend on the
        /// menus already being built. Because the fields are static, every read of MenuItems and
        /// every instance of the class overwrites the same fields.
        /// </summary>
        public static PWMenuItem m_mniCommissioningModeOn = null;
        public static PWMenuItem m_mniSignalStrengthTest = null;
        public static PWMenuItem m_mniCommissioningMode = null;

        public static PWMenuItem m_mniReadbackRemote = null;
        public static PWMenuItem m_mniReadbackLocal = null;

        public static PWMenuItem m_mniProgramRemote = null;
        public static PWMenuItem m_mniProgramLocal = null;

        /// <summary>
        /// Parent items: CreateMenus adds the Local and Remote entries beneath them. ReadbackMenus
        /// and ProgramMenus enable and disable these, each one turning off the other's parent while
        /// its own form is open.
        /// </summary>
        public static PWMenuItem m_mniReadback = null;
        public static PWMenuItem m_mniProgram = null;
        //--- Menus end

        public enum FormID : int {
            /// <summary>
            /// These values are cast to int and passed as form IDs to the host's CreatePlugInForm
            /// and GetPlugInForm, and they come back into CreateForm as iPlugInFormID.
            /// EnterPhoneNumber is the site picker used before remote work. Its objData carries
            /// another FormID, which returns later as ReturnFormID and tells ExecuteForm which form
            /// to open next.
            /// </summary>
            Program = 0,
            Readback = 1,
            SignalStrength = 2,
            EnterPhoneNumber = 3,
        }

        /// <summary>
        /// Static, so every instance shares it. All user-visible text in this class comes from it
        /// through GetString with "sr" keys, loaded from the resources of the executing assembly.
        /// </summary>
        private static ResourceManagerEx m_objLanguageManager = new ResourceManagerEx("XiLog.Wmr.UI.Languages.Language", Assembly.GetExecutingAssembly());

        // Data members
        private WmrPropertiesControl m_objWmrPropertiesControl;

        // Used to store custom properties
        private WmrProperties m_objWmrProperties;

        /// <summary>
        /// Set by each menu and context-menu handler just before a form is requested. CreateForm
        /// reads it to choose between the serial logger and the GSM/Internet logger.
        /// </summary>
        private CommsType m_enCommsType;

        /// <summary>
        /// Created by CreateWmrLogger during Init and replaced by ApplyProperties. All response
        /// events are wired to this instance, and every response handler and SendFillGapsMessages
        /// lock on it. Each lock uses whichever instance the field holds at that moment.
        /// </summary>
        private WmrLogger m_objWmrSMSLogger;
        /// <summary>
        /// Serial logger created once in the constructor and never replaced. Only its port changes,
        /// in Init and in ApplyProperties. The commissioning-mode menu items and CreateForm's
        /// serial path use it.
        /// </summary>
        private WmrLogger m_objWmrLogger = null;

        /// <summary>
        /// Filled by RetrieveWMRLoggers with the sites of the WMR family and handed to
        /// EnterPhoneNumberForm as the list to choose from.
        /// </summary>
        private ArrayList m_arAvailableWMRLoggers = new ArrayList();

        /// <summary>
        /// Null until Init copies the host's application database. Every lookup and save in this
        /// class goes through this field, and GetDatabase returns it for local saves.
        /// </summary>
        private DataBase m_objDataBase = null;
        /// <summary>
        /// The phone number and site name of the site the user chose last. CreateForm gives the
        /// phone number to the chosen logger and passes the site name to the readback and
        /// signal-strength forms. The local menus reset both to empty.
        /// </summary>
        private string m_strPhoneNumber = "";
        private string m_strSiteName = "";
        /// <summary>
        /// Counts "initialisedatabasefinished" commands. Exec returns true only on the first one.
        /// </summary>
        private int m_intInitialised = 0;

        /// <summary>
        /// Static, so one registration serves every instance. It is set by the "remotedatabase"
        /// command and used by SaveConfig, GetDatabase and the outgoing-SMS handler.
        /// </summary>
        private static IRemoteDatabaseServer m_RemoteDatabase = null;

        /// <summary>
        /// Asks the host for the form each time it is read, so it reflects whatever form the host
        /// holds now. The as cast returns null whenever the host's object is not a ProgramForm. The
        /// Display methods and Yes-click handlers use these three properties to close or reuse open
        /// forms.
        /// </summary>
        public ProgramForm frmProgram {
            get {
                return (m_objHost.GetPlugInForm(this, (int)FormID.Program) as ProgramForm);
            }
        }

        public ReadbackForm frmReadback {
            get {
                return (m_objHost.GetPlugInForm(this, (int)FormID.Readback) as ReadbackForm);
            }
        }

        public SignalStrengthTestForm frmSignalStrengthTest {
            get {
                return (m_objHost.GetPlugInForm(this, (int)FormID.SignalStrength) as SignalStrengthTestForm);
            }
        }

        /// <summary>
        /// Null before Init, so GetDatabase returns null for this plug-in until then.
        /// </summary>
        public DataBase PlugInDataBase {
            get {
                return m_objDataBase;
            }
        }

        public static IRemoteDatabaseServer RemoteDatabase {
            get {
                return m_RemoteDatabase;
            }
        }

        /// <summary>
        /// True when this application saves its data through a registered remote database.
        /// </summary>
        public static bool UsingRemoteDatabase() {
            // Both conditions must hold. On a server, or on a client with no database registered
            // through Exec, this is false and saves go to the local database. Example: a client
            // before "remotedatabase" arrives returns false; the same client afterwards returns
            // true.
            return SystemSettings.Instance.Application == SystemSettings.AppType.Client && RemoteDatabase != null;
        }

        /// <summary>
        /// Returns the remote database when saving remotely, otherwise the plug-in's own database.
        /// </summary>
        public static object GetDatabase(IPlugBI plugIn, bool saveRemote) {
            // The caller must cast the returned object. For example, saveRemote true on a
            // registered client gives the IRemoteDatabaseServer; saveRemote false gives this
            // plug-in's DataBase; any other IPlugBI type with no remote route gives null.
            if (saveRemote && UsingRemoteDatabase()) {
                return RemoteDatabase;
            }
            if (plugIn is WmrPlugIn) {
                return ((WmrPlugIn)plugIn).PlugInDataBase;
            }
            return null;
        }

        /// <summary>
        /// Used with MainForm.Invoke so the signal-test pop-ups, raised from logger response
        /// events, are built on the UI thread.
        /// </summary>
        private delegate void ShowSignalMessage(String strMessage, String strTitle, String strPhone);

        /// <summary>
        /// WmrProperties writes the stored port into bytePort through ref, and that port is applied
        /// to the serial logger at once. If nothing is written, the serial logger keeps port 1. The
        /// host is not yet assigned here, so nothing in the constructor can use m_objHost.
        /// </summary>
        public WmrPlugIn() {
            byte bytePort = 1;
            m_objWmrProperties = new WmrProperties(ref bytePort);
            m_objWmrLogger = new WmrLogger(CommsType.Serial);
            m_objWmrLogger.SerialPort.Settings.Port = bytePort;
        }

        /// <summary>
        /// Instantiate the SMS / Internet WMR Logger Class
        /// </summary>
        private void CreateWmrLogger() {
            // The logger is destroyed and re-created if settings are changed.

            if (GetGSMOrInternetCommunications() == CommsType.GSM) {
                // GetGSMOrInternetCommunications returns GSM both when SMS is on without Internet
                // and when SMS is off. This GSM branch therefore also covers the SMS-off case, and
                // EnableSMS is passed in so the logger is built with SMS turned off.
                SMSProperties objSMSProperties = new SMSProperties();
                m_objWmrSMSLogger = new WmrLogger(CommsType.GSM, objSMSProperties.EnableSMS);
            }
            else {
                m_objWmrSMSLogger = new WmrLogger(CommsType.Internet);
            }

            #region Logger Events
            // Every response event of the new logger is routed to the handlers in the Events
            // region, which update the matching site config and report to the host. Because the
            // logger is rebuilt on each ApplyProperties, these subscriptions are made again for
            // each new instance.
            m_objWmrSMSLogger.AlarmResponseReceived +=
                new AlarmResponseReceivedHandler(m_objWmrSMSLogger_AlarmResponseReceived);
            m_objWmrSMSLogger._10BitWMRMessageResponseReceived +=
                new _10BitWMRMessageResponseReceivedHandler(m_objWmrSMSLogger__10BitWMRMessageResponseReceived);
            m_objWmrSMSLogger.BasicOperatingParametersResponseReceived +=
                new
                    BasicOperatingParametersResponseReceivedHandler(
                    m_objWmrSMSLogger_BasicOperatingParametersResponseReceived);
            m_objWmrSMSLogger.ChannelConfigurationDigitalResponseReceived +=
                new
                    ChannelConfigurationDigitalResponseReceivedHandler(
                    m_objWmrSMSLogger_ChannelConfigurationDigitalResponseReceived);
            m_objWmrSMSLogger.FlowIndexResponseReceived +=
                new FlowIndexResponseReceivedHandler(m_objWmrSMSLogger_FlowIndexResponseReceived);
            m_objWmrSMSLogger.LoggerDateTimeResponseReceived +=
                new LoggerDateTimeResponseReceivedHandler(m_objWmrSMSLogger_LoggerDateTimeResponseReceived);
            m_objWmrSMSLogger.LoggerInformationResponseReceived +=
                new LoggerInformationResponseReceivedHandler(m_objWmrSMSLogger_LoggerInformationResponseReceived);
            m_objWmrSMSLogger.MessageReceiveTimeResponseReceived +=
                new MessageReceiveTimeResponseReceivedHandler(m_objWmrSMSLogger_MessageReceiveTimeResponseReceived);
            m_objWmrSMSLogger.MessageTransmitTimeResponseReceived +=
                new MessageTransmitTimeResponseReceivedHandler(m_objWmrSMSLogger_MessageTransmitTimeResponseReceived);
            m_objWmrSMSLogger.NotesResponseReceived +=
                new NotesResponseReceivedHandler(m_objWmrSMSLogger_NotesResponseReceived);
            m_objWmrSMSLogger.SignalTestResponseReceived +=
                new SignalTestResponseReceivedHandler(m_objWmrSMSLogger_SignalTestResponseReceived);
            m_objWmrSMSLogger.SignalTestResultsResponseReceived +=
                new SignalTestResultsResponseReceivedHandler(m_objWmrSMSLogger_SignalTestResultsResponseReceived);
            #endregion

            // Outgoing SMS traffic from the logger is passed to m_objWmrSMSLogger_OnSendSMS, which
            // forwards it to the remote database when one is registered.
            m_objWmrSMSLogger.OnSendSMS += new Valmebex.Logger.SMS.SMSLogger.SendSMSMessage(m_objWmrSMSLogger_OnSendSMS);

        }

        /// <summary>
        /// With no remote database registered, this handler does nothing with the message.
        /// </summary>
        void m_objWmrSMSLogger_OnSendSMS(string msg, string phoneNumber) {
            if (m_RemoteDatabase != null) {
                m_RemoteDatabase.SendSMS(msg, phoneNumber);
            }
        }

        /// <summary>
        /// Receives the choice made in the phone-number form through the "executephonenumber"
        /// command. A PWobject means a known site was picked: the site name and phone number are
        /// stored for CreateForm, and the form given by ReturnFormID opens. Without a PWobject no
        /// form opens; for Program or Readback the menus disabled by the remote menu click are
        /// enabled again.
        /// </summary>
        private void ExecuteForm(PhoneNumberReturnObject a_objReturn) {
            if (a_objReturn.PWobject != null) //was opened via plugin
            {
                // When the choice has no site name, the phone number is used as the name, so the
                // forms always get a non-empty label for a non-empty number.
                if (a_objReturn.SiteName != "") {
                    m_strSiteName = a_objReturn.SiteName;
                }
                else {
                    m_strSiteName = a_objReturn.PhoneNumber;
                }
                m_strPhoneNumber = a_objReturn.PhoneNumber;

                //check to see if site name is set
                XiLogWMRLoggerConfig objWmrConfig = (XiLogWMRLoggerConfig)m_objDataBase.GetConfigData(a_objReturn.PWobject, typeof(XiLogWMRLoggerConfig));

                // objWmrConfig is null when the site holds no WMR config. The Program and Readback
                // cases check for null and for an empty SiteName before they use it. The
                // signal-strength case does not read it.
                switch ((FormID)a_objReturn.ReturnFormID) {
                    case FormID.SignalStrength:
                        DisplaySignalStrength();
                        break;
                    case FormID.Program:
                        //if the site name is unknown, program the logger from scratch.
                        if (objWmrConfig != null && objWmrConfig.SiteName != "") {
                            // A known site opens the program form pre-filled with its stored
                            // config. Otherwise null is passed and CreateForm builds an empty
                            // program form.
                            DisplayProgramForm(objWmrConfig);
                        }
                        else {
                            DisplayProgramForm();
                        }
                        break;
                    case FormID.Readback:
                        //if the site name is unknown, let the user select the channel.
                        if (objWmrConfig != null && objWmrConfig.SiteName != "") {
                            // For a dual-sensor site, the name the user picked decides the
                            // channel. If it equals VirtualSiteName, channel B is read back; if it
                            // equals SiteName, channel A is read back. For example, with SiteName
                            // "North" and VirtualSiteName "North - B", picking "North - B" reads
                            // channel B. A name that matches neither opens no form.
                            if (objWmrConfig.HasVirtualSite) {
                                if (objWmrConfig.VirtualSiteName == a_objReturn.SiteName) {
                                    DisplayReadbackForm(ReadbackForm.ReadbackChannel.Channel_B);
                                }

                                if (objWmrConfig.SiteName == a_objReturn.SiteName)
                                    DisplayReadbackForm(ReadbackForm.ReadbackChannel.Channel_A);
                            }
                            else {
                                DisplayReadbackForm(ReadbackForm.ReadbackChannel.Channel_A);
                            }
                        }
                        else {
                            // With no config or no site name, the readback form asks the user
                            // which channel to read.
                            DisplayReadbackForm(ReadbackForm.ReadbackChannel.Channel_UserSelect);
                        }
                        break;

                    default:
                        break;
                }
            }
            else {
                // No site object came back. Only Program and Readback re-enable their menus; a
                // signal-strength return changes nothing.
                switch ((FormID)a_objReturn.ReturnFormID) {
                    case FormID.Program:
                        ProgramMenus(true);
                        break;
                    case FormID.Readback:
                        ReadbackMenus(true);
                        break;
                    default:
                        break;
                }
            }
        }

        #region Methods to enable/disable menus.
        /// <summary>
        /// This method will obtain if GSM or Internet communications is set.
        /// </summary>
        /// <returns>The type of communications to be used</returns>
        private CommsType GetGSMOrInternetCommunications() {
            // SMSProperties is read fresh on every call, so a settings change takes effect the
            // next time this runs. Cases: SMS on with Internet gives Internet; SMS on without
            // Internet gives GSM; SMS off gives GSM.
            SMSProperties objSMSProperties = new SMSProperties();

            if (objSMSProperties.EnableSMS) {
                if (objSMSProperties.Internet) {
                    return CommsType.Internet;
                }
                else {
                    return CommsType.GSM;
                }
            }

            return CommsType.GSM;
        }

        /// <summary>
        /// This method will be called as soon as we know that the com method
        /// will be GSM or Internet and sets this for this logger
        /// </summary>
        private void SetGSMOrInternetCommunications() {
            // Needs m_objWmrSMSLogger to exist, so it must run after Init. The result is stored in
            // m_enCommsType and also pushed to the logger, keeping the two in step.
            m_enCommsType = GetGSMOrInternetCommunications();
            m_objWmrSMSLogger.SetCommsType(m_enCommsType);
        }

        /// <summary>
        /// Called upon opening of the readback form. Enables or disables the other menus
        /// </summary>
        private void ReadbackMenus(bool a_blnEnable) {
            // false disables Program and the signal-strength test while a readback form is open;
            // true enables them again. LastFormCreated is set to Readback on both calls.
            m_mniProgram.Enabled = a_blnEnable;
            m_mniSignalStrengthTest.Enabled = a_blnEnable;

            LastFormCreated = FormID.Readback;
        }

        /// <summary>
        /// Called upon opening of the program form. Enables or disables the other menus
        /// </summary>
        private void ProgramMenus(bool a_blnEnable) {
            // Same pattern for the program form: Readback and the signal-strength test are turned
            // off or back on, and LastFormCreated is set to Program on both calls.
            m_mniReadback.Enabled = a_blnEnable;
            m_mniSignalStrengthTest.Enabled = a_blnEnable;

            LastFormCreated = FormID.Program;
        }
        /// <summary>
        /// Static and public. It starts as Readback and is written by ReadbackMenus, ProgramMenus
        /// and the signal-strength menu handler.
        /// </summary>
        public static FormID LastFormCreated = FormID.Readback;

        #endregion

        #region Display Forms
        /// <summary>
        /// The new form is created first and the readback and program forms are closed afterwards.
        /// At most one of the three WMR forms stays open, since each Display method closes the
        /// other two. No data is passed; the form takes its site name from m_strSiteName in
        /// CreateForm.
        /// </summary>
        private void DisplaySignalStrength() {
            m_objHost.CreatePlugInForm(this, (int)FormID.SignalStrength, null, PlugInFormFlags.None);

            if (frmReadback != null) {
                frmReadback.Close();
            }

            if (frmProgram != null) {
                frmProgram.Close();
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. It shows a modeless MDI child box; Yes calls
        /// TestReceived_YesClickedEvent with the sender's phone number to ask for the test results.
        /// </summary>
        private void SignalTestReceived(string strMessage, string strTitle, string strPhone) {
            SignalMsgBox frmSignal = new SignalMsgBox(this, strMessage, strTitle, strPhone);
            frmSignal.YesClickedEvent += new SignalMsgBox.YesClicked(TestReceived_YesClickedEvent);
            frmSignal.MdiParent = m_objHost.MainForm;
            frmSignal.Show();
        }

        /// <summary>
        /// Same box as SignalTestReceived, but Yes calls TestResults_YesClickedEvent, which turns
        /// commissioning mode off on the logger that sent the results.
        /// </summary>
        private void SignalResultsReceived(string strMessage, string strTitle, string strPhone) {
            SignalMsgBox frmSignal = new SignalMsgBox(this, strMessage, strTitle, strPhone);
            frmSignal.YesClickedEvent += new SignalMsgBox.YesClicked(TestResults_YesClickedEvent);
            frmSignal.MdiParent = m_objHost.MainForm;
            frmSignal.Show();
        }

        /// <summary>
        /// The channel goes to the host as objData, and CreateForm casts it back to ReadbackChannel
        /// for the new ReadbackForm.
        /// </summary>
        private void DisplayReadbackForm(ReadbackForm.ReadbackChannel a_enReadBackChnl) {
            m_objHost.CreatePlugInForm(this, (int)FormID.Readback, a_enReadBackChnl, PlugInFormFlags.None);

            if (frmProgram != null) {
                frmProgram.Close();
            }
            if (frmSignalStrengthTest != null) {
                frmSignalStrengthTest.Close();
            }
        }

        /// <summary>
        /// Builds a config from the XML document and opens the program form pre-filled with it.
        /// Program uses this for sites described by XML.
        /// </summary>
        private void ProgramWmr(XmlDocument xmlDoc) {
            XiLogWMRLoggerConfig wmrLoggerConfig = new XiLogWMRLoggerConfig();
            wmrLoggerConfig.LoadXMLData(xmlDoc);

            DisplayProgramForm(wmrLoggerConfig);
        }

        private void DisplayProgramForm() {
            DisplayProgramForm(null);
        }

        /// <summary>
        /// a_objWMRLoggerConfig may be null; CreateForm casts it to XiLogWMRLoggerConfig, and null
        /// gives an empty program form.
        /// </summary>
        private void DisplayProgramForm(object a_objWMRLoggerConfig) {
            m_objHost.CreatePlugInForm(this, (int)FormID.Program, a_objWMRLoggerConfig, PlugInFormFlags.None);
            if (frmReadback != null) {
                frmReadback.Close();
            }
            if (frmSignalStrengthTest != null) {
                frmSignalStrengthTest.Close();
            }
        }


        /// <summary>
        /// The available-logger list is refilled from the database before the picker opens, so the
        /// picker shows the sites of the WMR family as they are now. a_enReturnFormID goes to the
        /// picker as objData and comes back in ExecuteForm as ReturnFormID.
        /// </summary>
        private void RetrieveWMRLoggers(FormID a_enReturnFormID) {
            m_arAvailableWMRLoggers.Clear();
            m_arAvailableWMRLoggers = m_objDataBase.Manager.LookUpFamilySites(WmrDataManager.WMR_NAME);

            try {
                m_objHost.CreatePlugInForm(this, (int)FormID.EnterPhoneNumber, a_enReturnFormID, PlugInFormFlags.None);
            }

            catch (Exception objEx) {
                // A failure to create the picker is reported through the host, with the method
                // name added to the exception text.
                m_objHost.ErrorMessage(true, objEx.Message + "RetrieveWMRLoggers");
            }
        }
        #endregion

        /// <summary>
        /// This method will find the WMR logger depending on a phone
        /// number passed in.
        /// </summary>
        /// <param name="a_PhoneNumber">The phone number being used</param>
        /// <param name="a_blnCreateIfDoesntExist">Create the WMR Logger if it doesn't exist</param>
        /// <param name="a_objPW">Returns the PWObject associated with the phone number</param>
        /// <returns>Object holding the WMR Logger information</returns>
        XiLogWMRLoggerConfig FindLoggerByPhoneNumber(PhoneNumber a_PhoneNumber, bool a_blnCreateIfDoesntExist, ref PWObject a_objPW) {

            // Only the first site for the number is used. If no site matches, a_objPW keeps
            // whatever the caller passed in; the public overload passes null.
            XiLogWMRLoggerConfig objWmrConfig = null;

            ArrayList arSites = m_objDataBase.Manager.LookUpPhoneNumberSites(a_PhoneNumber);

            if (arSites.Count > 0) {
                a_objPW = (PWObject)arSites[0];
            }

            //find the Logger that has a phone number matching this one
            if (a_objPW != null) {
                objWmrConfig = (XiLogWMRLoggerConfig)m_objDataBase.GetConfigData(a_objPW, typeof(XiLogWMRLoggerConfig));
            }

            //if it didn't find a WMR loggger with this phone number, and the bool is chosen, we'll add one.
            if (a_blnCreateIfDoesntExist && objWmrConfig == null) {

                // Create path, reached only when the flag is set and no config was found. A site
                // found by number gives the new config its name and number. An unknown number
                // gives the config its local number as both SiteName and PhoneNumber. The config
                // is saved at once, and it is returned even if that save fails.
                WmrDataManager.CreatWMRLoggerConfig(ref objWmrConfig);

                //if the pwobject is not null then we know the phone number is associcated to a site
                if (a_objPW != null) {
                    objWmrConfig.SiteName = a_objPW.Name;
                    objWmrConfig.PhoneNumber = a_objPW.PhoneNumber;
                }
                else // if a pwobject was not found, must be a unknown phone number, something is better than nothing, create a object with the phone number
                {
                    objWmrConfig.SiteName = a_PhoneNumber.LocalNumber;
                    objWmrConfig.PhoneNumber = a_PhoneNumber.LocalNumber;
                }
                SaveConfig(objWmrConfig);
            }

            // Returns null only when no config exists and creation was not asked for, or when
            // creation yields none.
            return objWmrConfig; //if null, something is wrong
        }

        /// <summary>
        /// Useful method when you want to know the site object associated with a phone number.
        /// </summary>
        /// <param name="a_PhoneNumber">The phone number to find the logger by.</param>
        /// <param name="a_blnCreateIfDoesntExist">Creates the logger if it doesn't already exist.</param>
        /// <returns>This object is, if found, typecasted into the WmrLoggerConfig derived object.</returns>
        public XiLogWMRLoggerConfig FindLoggerByPhoneNumber(PhoneNumber a_PhoneNumber, bool a_blnCreateIfDoesntExist) {
            // Same lookup as the private overload, with the found site object discarded.
            PWObject objPW = null;
            return FindLoggerByPhoneNumber(a_PhoneNumber, a_blnCreateIfDoesntExist, ref objPW);
        }

        /// <summary>
        /// Only the GSM logger sends gap requests; on any other comms type nothing is sent, the
        /// result is false and iMessagesSent is 0. Under the lock, the logger's number is pointed
        /// at the site, one request is sent per gap date, and then the number is restored. A failed
        /// or throwing request sets the result to false, and the loop still goes on to the
        /// remaining dates.
        /// </summary>
        bool SendFillGapsMessages(PWObject selectedSite, List<Gaps> selectedGaps, out int iMessagesSent) {
            bool blnSent = false;
            iMessagesSent = 0;

            if (m_objWmrSMSLogger.CommsType == CommsType.GSM) {
                lock (m_objWmrSMSLogger) {
                    //store the current phone number
                    string strPhoneNumber = m_objWmrSMSLogger.LoggerPhoneNumber;

                    m_objWmrSMSLogger.LoggerPhoneNumber = selectedSite.PhoneNumber;
                    LanguageFormat objLanguageFormat = new LanguageFormat();

                    blnSent = true;
                    foreach (Gaps objGap in selectedGaps) {
                        //the channels from the database are A and B, only the last letter is sent to the logger.
                        string strChannel = objGap.Channel.Substring(objGap.Channel.Length - 1).ToUpper(); //gets rid of the "channel_" from the string
                        foreach (DateTime objGapDate in objGap.GapDates) {
                            try {
                                // The date is sent as day, month and two-digit year. The "/" in
                                // the pattern is replaced by the date separator of the
                                // LanguageFormat provider.
                                if (m_objWmrSMSLogger.RequestImmediateTransmission(strChannel, objGapDate.ToString("dd/MM/yy", objLanguageFormat.DateTimeFormat))) {
                                    iMessagesSent++;
                                }
                                else {
                                    blnSent = false;
                                }
                            }
                            catch {
                                blnSent = false;
                            }
                        }
                    }
                    // Restores the number read before the loop, so later sends go to the logger's
                    // own number again.
                    m_objWmrSMSLogger.LoggerPhoneNumber = strPhoneNumber;
                }
            }

            return blnSent;
        }

        #region Events

        /// <summary>
        /// A local readback uses the serial logger. Both the phone number and the site name are
        /// cleared, so CreateForm gives the logger an empty number and the form opens with the
        /// channel left for the user to pick.
        /// </summary>
        private void m_mniReadbackLocal_Click(object sender, EventArgs e) {
            ReadbackMenus(false);
            m_enCommsType = CommsType.Serial;

            if (sender is PWMenuItem) {
                m_strPhoneNumber = "";
                m_strSiteName = "";
                DisplayReadbackForm(ReadbackForm.ReadbackChannel.Channel_UserSelect);
            }
        }

        /// <summary>
        /// A remote readback disables the other menus, takes the comms type from the SMS settings
        /// and opens the site picker. The chosen site comes back through ExecuteForm, which opens
        /// the readback form.
        /// </summary>
        private void m_mniReadbackRemote_Click(object sender, EventArgs e) {
            ReadbackMenus(false);
            SetGSMOrInternetCommunications();
            RetrieveWMRLoggers(FormID.Readback);
        }

        /// <summary>
        /// Same as the local readback, but opens an empty program form over the serial logger.
        /// </summary>
        private void m_mniProgramLocal_Click(object sender, EventArgs e) {
            ProgramMenus(false);
            m_enCommsType = CommsType.Serial;

            if (sender is PWMenuItem) {
                m_strPhoneNumber = "";
                m_strSiteName = "";
                DisplayProgramForm();
            }
        }

        /// <summary>
        /// A remote program goes through the site picker, and ExecuteForm then opens the program
        /// form, pre-filled when the site has a stored config.
        /// </summary>
        private void m_mniProgramRemote_Click(object sender, EventArgs e) {
            ProgramMenus(false);
            SetGSMOrInternetCommunications();
            RetrieveWMRLoggers(FormID.Program);
        }

        /// <summary>
        /// The user's Yes or No answer picks the path. Yes selects GSM and opens the site picker,
        /// returning to the signal-strength form. No selects serial and opens the form directly.
        /// CreateForm may later change GSM to Internet from the SMS settings.
        /// </summary>
        private void m_mniSignalStrengthTest_Click(object sender, EventArgs e) {
            LastFormCreated = FormID.SignalStrength;

            if (ModelessMessageBox.Show(m_objHost.MainForm, m_objLanguageManager.GetString("srSMSSignalTest"), "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
                m_enCommsType = CommsType.GSM;
                RetrieveWMRLoggers(FormID.SignalStrength);
            }
            else {
                m_enCommsType = CommsType.Serial;
                DisplaySignalStrength();
            }
        }

        /// <summary>
        /// Always uses the serial logger on its configured port. Disconnect runs only after a
        /// successful Connect, and it still runs when SetCommissioningMode throws, because the
        /// inner catch only shows the exception text. A failed connect, a false result and any
        /// other exception all show the same connection-failed message.
        /// </summary>
        private void m_mniCommissioningModeOff_Click(object sender, EventArgs e) {
            try {

                if (m_objWmrLogger.Connect(m_objHost.MainForm, m_objWmrLogger.SerialPort.Settings.Port)) {
                    try {
                        if (m_objWmrLogger.SetCommissioningMode(false)) {
                            ModelessMessageBox.Show(m_objHost.MainForm, string.Format("{0} {1}", m_objLanguageManager.GetString("srCommissionMode"),
                                            m_objLanguageManager.GetString("srOff")),
                                            m_objLanguageManager.GetString("srCommissionMode"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else {
                            ModelessMessageBox.Show(m_objHost.MainForm, m_objLanguageManager.GetString("srConnectionFailed"),
                                            m_objLanguageManager.GetString("srCommissionMode"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    catch (Exception ex) {
                        ModelessMessageBox.Show(ex.Message);
                    }

                    m_objWmrLogger.Disconnect();
                }
                else {
                    ModelessMessageBox.Show(m_objHost.MainForm, m_objLanguageManager.GetString("srConnectionFailed"),
                                    m_objLanguageManager.GetString("srCommissionMode"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch {
                ModelessMessageBox.Show(m_objHost.MainForm, m_objLanguageManager.GetString("srConnectionFailed"),
                                m_objLanguageManager.GetString("srCommissionMode"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same sequence as the Off handler, with the commissioning mode set to true and the "on"
        /// text shown on success.
        /// </summary>
        private void m_mniCommissioningModeOn_Click(object sender, EventArgs e) {
            try {

                if (m_objWmrLogger.Connect(m_objHost.MainForm, m_objWmrLogger.SerialPort.Settings.Port)) {
                    try {
                        if (m_objWmrLogger.SetCommissioningMode(true)) {
                            ModelessMessageBox.Show(m_objHost.MainForm, string.Format("{0} {1}", m_objLanguageManager.GetString("srCommissionMode"),
                                            m_objLanguageManager.GetString("srOn")), m_objLanguageManager.GetString("srCommissionMode"), MessageBoxButtons.OK,
                                            MessageBoxIcon.Information);
                        }
                        else {
                            ModelessMessageBox.Show(m_objHost.MainForm, m_objLanguageManager.GetString("srConnectionFailed"),
                                            m_objLanguageManager.GetString("srCommissionMode"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    catch (Exception ex) {
                        ModelessMessageBox.Show(ex.Message);
                    }

                    m_objWmrLogger.Disconnect();
                }
                else {
                    ModelessMessageBox.Show(m_objHost.MainForm, m_objLanguageManager.GetString("srConnectionFailed"),
                                    m_objLanguageManager.GetString("srCommissionMode"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch {
                ModelessMessageBox.Show(m_objHost.MainForm, m_objLanguageManager.GetString("srConnectionFailed"),
                                m_objLanguageManager.GetString("srCommissionMode"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Is called when the context menu is clicked.
        /// </summary>
        /// <param name="sender">Control sending this event.</param>
        /// <param name="e">Parameters that are associcated with the event.</param>
        private void m_objProgramLocalContext_Click(object sender, PWContextMenuClickedEventArgs e) {
            // The site clicked in the tree gives its stored config. That config's phone number and
            // the tree object's name become the current site, and the program form opens
            // pre-filled over the serial logger.
            ProgramMenus(false);
            m_enCommsType = CommsType.Serial;

            XiLogWMRLoggerConfig objWMRConfig = (XiLogWMRLoggerConfig)m_objDataBase.GetConfigData(e.PWObject, typeof(XiLogWMRLoggerConfig));

            m_strPhoneNumber = objWMRConfig.PhoneNumber;
            m_strSiteName = e.PWObject.Name;

            DisplayProgramForm(objWMRConfig);
        }

        /// <summary>
        /// Is called when the context menu is clicked.
        /// </summary>
        /// <param name="sender">Control sending this event.</param>
        /// <param name="e">Parameters that are associcated with the event.</param>
        private void m_objProgramRemoteContext_Click(object sender, PWContextMenuClickedEventArgs e) {
            // Same as the local context entry, but the comms type comes from the SMS settings, so
            // CreateForm hands the form the GSM or Internet logger.
            ProgramMenus(false);
            SetGSMOrInternetCommunications();

            XiLogWMRLoggerConfig objWMRConfig = (XiLogWMRLoggerConfig)m_objDataBase.GetConfigData(e.PWObject, typeof(XiLogWMRLoggerConfig));

            m_strPhoneNumber = objWMRConfig.PhoneNumber;
            m_strSiteName = e.PWObject.Name;

            DisplayProgramForm(objWMRConfig);
        }

        /// <summary>
        /// Is called when the context menu is clicked.
        /// </summary>
        /// <param name="sender">Control sending this event.</param>
        /// <param name="e">Parameters that are associcated with the event.</param>
        private void m_objReadbackRemoteContext_Click(object sender, PWContextMenuClickedEventArgs e) {
            // A remote readback from the context menu always lets the user pick the channel,
            // unlike ExecuteForm, which picks it from the site's virtual-site names.
            ReadbackMenus(false);
            SetGSMOrInternetCommunications();

            XiLogWMRLoggerConfig objWMRConfig = (XiLogWMRLoggerConfig)m_objDataBase.GetConfigData(e.PWObject, typeof(XiLogWMRLoggerConfig));

            m_strPhoneNumber = objWMRConfig.PhoneNumber;
            m_strSiteName = e.PWObject.Name;

            DisplayReadbackForm(ReadbackForm.ReadbackChannel.Channel_UserSelect);
        }

        /// <summary>
        /// Is called when the context menu is clicked.
        /// </summary>
        /// <param name="sender">Control sending this event.</param>
        /// <param name="e">Parameters that are associcated with the event.</param>
        private void m_objReadbackLocalContext_Click(object sender, PWContextMenuClickedEventArgs e) {
            // A local readback from the context menu uses the serial logger and also leaves the
            // channel to the user.
            ReadbackMenus(false);
            m_enCommsType = CommsType.Serial;

            XiLogWMRLoggerConfig objWMRConfig = (XiLogWMRLoggerConfig)m_objDataBase.GetConfigData(e.PWObject, typeof(XiLogWMRLoggerConfig));

            m_strPhoneNumber = objWMRConfig.PhoneNumber;
            m_strSiteName = e.PWObject.Name;

            DisplayReadbackForm(ReadbackForm.ReadbackChannel.Channel_UserSelect);
        }

        /// <summary>
        /// Handles the logger's basic settings: its site names, host number, meter numbers and
        /// alarm number. Because the lookup creates a config, a new number first gets its local
        /// number as the site name. That name then differs from SiteNameA and takes the rename
        /// path.
        /// </summary>
        private void m_objWmrSMSLogger_BasicOperatingParametersResponseReceived(object sender, BasicOperatingParametersResponseEventArgs e) {
            lock (m_objWmrSMSLogger) {
                try {
                    PWObject objPW = null;
                    XiLogWMRLoggerConfig objWmrConfig = FindLoggerByPhoneNumber(e.PhoneNumber, true, ref objPW);

                    bool blnSiteRenamed = false;

                    // Rename: the config is saved once under its old name with an empty phone
                    // number, which unlinks the number from the old site. The number is then
                    // restored for the save under the new name. Example: stored "North" and
                    // reported "South" saves "North" without a number, then "South" with it.
                    if (objWmrConfig.SiteName != e.SiteNameA) {
                        string strPhoneNumber = objWmrConfig.PhoneNumber;
                        objWmrConfig.PhoneNumber = "";
                        SaveConfig(objWmrConfig);
                        objWmrConfig.PhoneNumber = strPhoneNumber;
                        blnSiteRenamed = true;
                    }

                    objWmrConfig.SiteName = e.SiteNameA;
                    objWmrConfig.HostNumber = e.HostNumber;
                    objWmrConfig.VirtualSiteName = e.SiteNameB;
                    objWmrConfig.MeterNumberA = e.MeterNumberA;
                    objWmrConfig.MeterNumberB = e.MeterNumberB;
                    objWmrConfig.AlarmNumber = e.MobileNumber;

                    // With no PWObject for this number, or after a rename, the site is found by
                    // name through FindObject with its last argument true. It then gets a
                    // "MainSite" custom value, through the indexer because a site found by name
                    // may already have one.
                    if (objPW == null || blnSiteRenamed) {
                        PWObject pwobjBaseObject = m_objDataBase.FindObject(objWmrConfig.SiteName, ObjectType.Site, m_objDataBase.RootPWObject, true);
                        pwobjBaseObject.CustomValues["MainSite"] = objWmrConfig.SiteName;
                    }
                    else {
                        // For a known, unrenamed site, MainSite on the found object is updated if
                        // present and added otherwise.
                        if (objPW.CustomValues.ContainsKey("MainSite"))
                            objPW.CustomValues["MainSite"] = objWmrConfig.SiteName;
                        else
                            objPW.CustomValues.Add("MainSite", objWmrConfig.SiteName);
                    }

                    // The message is built before saving but shown only if the save succeeds. GSM
                    // traffic goes to the host's Message, and Internet traffic to InternetMessage,
                    // the same split every response handler uses.
                    string strMessage = string.Format("{0} {1}", objWmrConfig.SiteName, m_objLanguageManager.GetString("srLoggerSetupSaved"));
                    if (SaveConfig(objWmrConfig)) {
                        if (m_objWmrSMSLogger.CommsType == CommsType.GSM) {
                            m_objHost.Message(strMessage);
                        }
                        else {
                            m_objHost.InternetMessage(strMessage);

                        }
                    }
                }
                catch (Exception objEx) {
                    // Any exception, including one from a null config, is reported with the
                    // sender's local number and the save-failed text, and nothing more is done for
                    // this response.
                    string strMessage = string.Format("{0} : {1} {2}", e.PhoneNumber.LocalNumber,
                                                                        m_objLanguageManager.GetString("srSaveFailed"),
                                                                        objEx.Message);
                    m_objHost.ErrorMessage(true, strMessage);
                }
            }
        }

        /// <summary>
        /// Stores a data report from the logger. strSite starts as the sender's local number and
        /// stays that way only when no config can be found or created.
        /// </summary>
        void m_objWmrSMSLogger__10BitWMRMessageResponseReceived(object sender, _10BitWMRMessageResponseEventArgs e) {
            lock (m_objWmrSMSLogger) {
                try {
                    String strSite = e.PhoneNumber.LocalNumber;
                    string strMainSiteName = strSite;

                    XiLogWMRLoggerConfig objWmrConfig;
                    objWmrConfig = FindLoggerByPhoneNumber(e.PhoneNumber, true);

                    if (objWmrConfig != null) {
                        strMainSiteName = objWmrConfig.SiteName;

                        // For a dual sensor, channel 1 data goes to the virtual site B and every
                        // other channel goes to site A. strMainSiteName always stays the main site
                        // name.
                        if (objWmrConfig.SensorType == (int)WmrSensorType.SensorEnum.sensDualsite) //Dual sensor
                        {
                            if (e.Channel == 1) {
                                strSite = objWmrConfig.VirtualSiteName;
                            }
                            else {
                                strSite = objWmrConfig.SiteName;
                            }
                        }
                        else {
                            strSite = objWmrConfig.SiteName;
                        }
                    }
                    else {
                        // create a log config
                        WmrDataManager.CreatWMRLoggerConfig(ref objWmrConfig);
                        // Fallback when even the creating lookup returns no config: a new config
                        // uses the local number as both name and number. The save just below
                        // stores it before the data is written.
                        objWmrConfig.PhoneNumber = strSite;
                        objWmrConfig.SiteName = strSite;
                    }

                    //Update Logger Config
                    SaveConfig(objWmrConfig);


                    // Data is saved under strSite, which may be the virtual site B, while
                    // strMainSiteName carries the main site's name. The report's type and end
                    // date, as day/month/four-digit year, are announced only when
                    // SaveSMSLoggedData returns true.
                    if (WmrDataManager.SaveSMSLoggedData(e.Channel, strSite, strMainSiteName, e.StartDateTime, e.Units,
                       e.FlowTotalUnits, e.enMessageType, e.DataValues, this, m_objHost, e.MeterNumber)) {
                        string strMessage = string.Format("{0} {1} : {2} : {3}", strSite,
                                                                             m_objLanguageManager.GetString("srReportMessageReceived"),
                                                                             MessageFormat.GetDescription(e.enMessageType, false),
                                                                             e.EndDateTime.ToString("dd/MM/yyyy"));

                        if (m_objWmrSMSLogger.CommsType == CommsType.GSM) {
                            m_objHost.Message(strMessage);
                        }
                        else {
                            m_objHost.InternetMessage(strMessage);
                        }
                    }
                }
                catch (Exception objEx) {
                    string strMessage = string.Format("{0} : {1} {2}", e.PhoneNumber.LocalNumber,
                                                                        m_objLanguageManager.GetString("srSaveFailed"),
                                                                        objEx.Message);
                    m_objHost.ErrorMessage(true, strMessage);
                }
            }
        }

        /// <summary>
        /// Saves through the remote database as an XML document when this is a client with one
        /// registered. Otherwise it saves to the local database. Any exception is reported through
        /// the host and returns false.
        /// </summary>
        bool SaveConfig(XiLogWMRLoggerConfig objWmrConfig) {
            try {
                if (UsingRemoteDatabase()) {
                    XmlDocument doc = objWmrConfig.CreateXmlDoc();
                    return RemoteDatabase.SaveSite(doc);
                }
                else {
                    return m_objDataBase.SetConfigData(objWmrConfig, true);
                }
            }
            catch (Exception objEx) {
                m_objHost.ErrorMessage(true, string.Format("{0} : {1} {2}", objWmrConfig.SiteName,
                                                                            m_objLanguageManager.GetString("srSaveFailed"),
                                                                            objEx.Message));
                return false;
            } finally {
                // Runs after both the success path and the failure path, so every save attempt
                // forces a full garbage collection.
                GC.Collect();
            }
        }

        /// <summary>
        /// Applies the logger's channel setup to channels A and B of the site's config. Channels[0]
        /// is A and Channels[1] is B, so a config with fewer than two channels throws into the
        /// catch below and nothing is saved.
        /// </summary>
        private void m_objWmrSMSLogger_ChannelConfigurationDigitalResponseReceived(object sender, ChannelConfigurationDigitalResponseEventArgs e) {
            lock (m_objWmrSMSLogger) {
                try {
                    XiLogWMRLoggerConfig objWmrConfig = FindLoggerByPhoneNumber(e.PhoneNumber, true);

                    XiLogWMRChannelConfig channelConfigA = ((XiLogWMRChannelConfig)objWmrConfig.Channels[0]);
                    XiLogWMRChannelConfig channelConfigB = ((XiLogWMRChannelConfig)objWmrConfig.Channels[1]);
                    channelConfigA.FlashFire = e.FlashFire_A;
                    channelConfigB.FlashFire = e.FlashFire_B;
                    channelConfigA.FRM = e.FRM_A;
                    channelConfigA.PIR = e.PIR_A;
                    // Both channels get the name of the sensor type's enum member. An integer with
                    // no matching member turns into its number as text.
                    channelConfigA.SensorName = ((WmrSensorType.SensorEnum)e.SensorType).ToString();
                    channelConfigB.SensorName = ((WmrSensorType.SensorEnum)e.SensorType).ToString();
                    channelConfigB.PIR = e.PIR_B;
                    channelConfigB.FRM = e.FRM_B;

                    objWmrConfig.SensorType = e.SensorType;
                    objWmrConfig.ReportType = e.ReportType;
                    objWmrConfig.SMSReportFlag = e.SMSReportFlag;
                    // DateTime.Parse uses the current culture. A window string it cannot read
                    // throws into the catch, and the whole response is dropped without a save.
                    objWmrConfig.MinFlowRateWindow = DateTime.Parse(e.MinFlowRateWindow);

                    // Only the dual-site sensor type has a virtual site. When one is needed and
                    // has no name yet, it is named after the main site with " - B" added, so
                    // "North" gives "North - B". A name already set is kept.
                    objWmrConfig.HasVirtualSite = (objWmrConfig.SensorType == (int)WmrSensorType.SensorEnum.sensDualsite);

                    if (objWmrConfig.HasVirtualSite && objWmrConfig.VirtualSiteName == "") {
                        objWmrConfig.VirtualSiteName = String.Format("{0} - {1}", objWmrConfig.SiteName, "B");
                    }

                    string strMessage;
                    if (SaveConfig(objWmrConfig)) {
                        strMessage = string.Format("{0} {1}", objWmrConfig.SiteName, m_objLanguageManager.GetString("srLoggerChannelsSaved"));
                        if (m_objWmrSMSLogger.CommsType == CommsType.GSM) {
                            m_objHost.Message(strMessage);
                        }
                        else {
                            m_objHost.InternetMessage(strMessage);
                        }
                    }
                    // Runs whether or not the save above succeeded. For a dual-site logger found
                    // in the tree, the host checks the virtual setup file in the site's folder,
                    // named after the associated site with ".virtual.setup.xml" added.
                    if (objWmrConfig.HasVirtualSite) {
                        PWObject objPWSite = m_objDataBase.FindObject(objWmrConfig.SiteName, ObjectType.Site, m_objDataBase.RootPWObject, false);

                        if (objPWSite != null) {
                            m_objDataBase.CheckForVirtualConfig(objPWSite, Path.Combine(m_objDataBase.GetSitePath(objPWSite), DataBase.GetAssociatedSite(objPWSite) + ".virtual.setup.xml"));
                        }
                    }
                }
                catch (Exception objEx) {
                    string strMessage = string.Format("{0} : {1} {2}", e.PhoneNumber.LocalNumber,
                                                                        m_objLanguageManager.GetString("srSaveFailed"),
                                                                        objEx.Message);
                    m_objHost.ErrorMessage(true, strMessage);
                }
            }
        }

        /// <summary>
        /// e.Channel is used directly as the index into Channels, so 0 updates A and 1 updates B.
        /// An index outside the list throws into the catch and nothing is saved.
        /// </summary>
        private void m_objWmrSMSLogger_FlowIndexResponseReceived(object sender, FlowIndexResponseEventArgs e) {
            lock (m_objWmrSMSLogger) {
                try {
                    XiLogWMRLoggerConfig objWmrConfig = FindLoggerByPhoneNumber(e.PhoneNumber, true);

                    ((XiLogWMRChannelConfig)objWmrConfig.Channels[e.Channel]).MeterFlowIndex = e.TotalVolume;

                    if (SaveConfig(objWmrConfig)) {
                        string strMessage = string.Format("{0} {1}: {2}", objWmrConfig.SiteName,
                                                                            m_objLanguageManager.GetString("srFlowIndexReceived"),
                                                                            e.TotalVolume);
                        if (m_objWmrSMSLogger.CommsType == CommsType.GSM) {
                            m_objHost.Message(strMessage);
                        }
                        else {
                            m_objHost.InternetMessage(strMessage);
                        }
                    }
                }
                catch (Exception objEx) {
                    string strMessage = string.Format("{0} : {1} {2}", e.PhoneNumber.LocalNumber,
                                                                        m_objLanguageManager.GetString("srSaveFailed"),
                                                                        objEx.Message);
                    m_objHost.ErrorMessage(true, strMessage);
                }
            }
        }

        /// <summary>
        /// Only reports the logger's clock as a time followed by a date; no config is looked up or
        /// saved. Its catch still uses the save-failed text.
        /// </summary>
        private void m_objWmrSMSLogger_LoggerDateTimeResponseReceived(object sender, LoggerDateTimeResponseEventArgs e) {
            lock (m_objWmrSMSLogger) {
                try {
                    string strMessage = string.Format("{0} {1}:{2} {3}", e.PhoneNumber.LocalNumber, m_objLanguageManager.GetString("srDateTimeRecieved"),
                                                                            e.LoggerDateTime.ToShortTimeString(), e.LoggerDateTime.ToShortDateString());
                    if (m_objWmrSMSLogger.CommsType == CommsType.GSM) {
                        m_objHost.Message(strMessage);
                    }
                    else {
                        m_objHost.InternetMessage(strMessage);
                    }
                }
                catch (Exception objEx) {
                    string strMessage = string.Format("{0} : {1} {2}", e.PhoneNumber.LocalNumber,
                                                                        m_objLanguageManager.GetString("srSaveFailed"),
                                                                        objEx.Message);
                    m_objHost.ErrorMessage(true, strMessage);
                }
            }
        }

        /// <summary>
        /// Versions are stored with two decimals, so 1.5 becomes "1.50", with the decimal separator
        /// of the current culture.
        /// </summary>
        private void m_objWmrSMSLogger_LoggerInformationResponseReceived(object sender, LoggerInformationResponseEventArgs e) {
            lock (m_objWmrSMSLogger) {
                try {
                    XiLogWMRLoggerConfig objWmrConfig = FindLoggerByPhoneNumber(e.PhoneNumber, true);

                    objWmrConfig.HardwareVersion = e.HardwareVersion.ToString("F2");
                    objWmrConfig.LoggerDescription = e.LoggerDescription;
                    objWmrConfig.SerialNumber = e.SerialNumber;
                    objWmrConfig.SoftwareVersion = e.SoftwareVersion.ToString("F2");

                    if (SaveConfig(objWmrConfig) == true) {
                        string strMessage = string.Format("{0} {1}", objWmrConfig.SiteName,
                                                            m_objLanguageManager.GetString("srLoggerInfoSaved"));
                        if (m_objWmrSMSLogger.CommsType == CommsType.GSM) {
                            m_objHost.Message(strMessage);
                        }
                        else {
                            m_objHost.InternetMessage(strMessage);
                        }
                    }
                }
                catch (Exception objEx) {
                    string strMessage = string.Format("{0} : {1} {2}", e.PhoneNumber.LocalNumber,
                                                                        m_objLanguageManager.GetString("srSaveFailed"),
                                                                        objEx.Message);
                    m_objHost.ErrorMessage(true, strMessage);
                }
            }
        }

        private void m_objWmrSMSLogger_MessageReceiveTimeResponseReceived(object sender, MessageReceiveTimeResponseEventArgs e) {
            lock (m_objWmrSMSLogger) {
                try {
                    XiLogWMRLoggerConfig objWmrConfig = FindLoggerByPhoneNumber(e.PhoneNumber, true);

                    // MessageReceiveTime only carries a time of day. The received TimeSpan is
                    // added to 1 January 2000, the date the General page's time pickers use, so a
                    // ReceiveTime of 14:30 is stored as 1 January 2000, 14:30.
                    objWmrConfig.MessageReceiveTime = XiLogWMRLoggerConfig.TIME_BASE_DATE;
                    // ReceiveTime is added to the base date, so only its time-of-day part ends up
                    // varying between reports.
                    objWmrConfig.MessageReceiveTime = objWmrConfig.MessageReceiveTime.Add(e.ReceiveTime);

                    if (SaveConfig(objWmrConfig) == true) {
                        string strMessage = string.Format("{0} {1}", objWmrConfig.SiteName,
                                                                      m_objLanguageManager.GetString("srMRTInfoSaved"));
                        if (m_objWmrSMSLogger.CommsType == CommsType.GSM) {
                            m_objHost.Message(strMessage);
                        }
                        else {
                            m_objHost.InternetMessage(strMessage);
                        }
                    }
                }
                catch (Exception objEx) {
                    string strMessage = string.Format("{0} : {1} {2}", e.PhoneNumber.LocalNumber,
                                                                        m_objLanguageManager.GetString("srSaveFailed"),
                                                                        objEx.Message);
                    m_objHost.ErrorMessage(true, strMessage);
                }
            }
        }

        private void m_objWmrSMSLogger_MessageTransmitTimeResponseReceived(object sender, MessageTransmitTimeResponseEventArgs e) {
            lock (m_objWmrSMSLogger) {
                try {
                    XiLogWMRLoggerConfig objWmrConfig = FindLoggerByPhoneNumber(e.PhoneNumber, true);

                    // The time is parsed with the current culture, and Period and Day go through
                    // Convert.ToInt32. Any value that fails to convert throws into the catch, and
                    // the config is left unsaved.
                    objWmrConfig.MessageTransmitTime = DateTime.Parse(e.Time);
                    objWmrConfig.Period = Convert.ToInt32(e.Period);
                    objWmrConfig.Day = Convert.ToInt32(e.Day);

                    if (SaveConfig(objWmrConfig) == true) {
                        string strMessage = string.Format("{0} {1}", objWmrConfig.SiteName,
                                                                      m_objLanguageManager.GetString("srMTTInfoSaved"));
                        if (m_objWmrSMSLogger.CommsType == CommsType.GSM) {
                            m_objHost.Message(strMessage);
                        }
                        else {
                            m_objHost.InternetMessage(strMessage);
                        }
                    }
                }
                catch (Exception objEx) {
                    string strMessage = string.Format("{0} : {1} {2}", e.PhoneNumber.LocalNumber,
                                                                        m_objLanguageManager.GetString("srSaveFailed"),
                                                                        objEx.Message);
                    m_objHost.ErrorMessage(true, strMessage);
                }
            }
        }

        private void m_objWmrSMSLogger_NotesResponseReceived(object sender, StringResponseEventArgs e) {
            lock (m_objWmrSMSLogger) {
                try {
                    XiLogWMRLoggerConfig objWmrConfig = FindLoggerByPhoneNumber(e.PhoneNumber, true);

                    // The stored notes are replaced by the logger's text as received.
                    objWmrConfig.Notes = e.Value;

                    if (SaveConfig(objWmrConfig) == true) {
                        string strMessage = string.Format("{0} {1}", objWmrConfig.SiteName,
                                                                      m_objLanguageManager.GetString("srNotesSaved"));
                        if (m_objWmrSMSLogger.CommsType == CommsType.GSM) {
                            m_objHost.Message(strMessage);
                        }
                        else {
                            m_objHost.InternetMessage(strMessage);
                        }
                    }
                }
                catch (Exception objEx) {
                    string strMessage = string.Format("{0} : {1} {2}", e.PhoneNumber.LocalNumber,
                                                                        m_objLanguageManager.GetString("srSaveFailed"),
                                                                        objEx.Message);
                    m_objHost.ErrorMessage(true, strMessage);
                }
            }
        }

        /// <summary>
        /// Unlike the other response handlers, this one takes no lock. The creating lookup normally
        /// returns a config, so the box shows the site name and number. The null branch shows only
        /// the sender's number. Each part of the message sits on its own line.
        /// </summary>
        private void m_objWmrSMSLogger_SignalTestResponseReceived(object sender, SignalTestResponseEventArgs e) {
            try {
                String strMessage = "";

                XiLogWMRLoggerConfig objWmrConfig = FindLoggerByPhoneNumber(e.PhoneNumber, true);

                if (objWmrConfig != null) {
                    strMessage = string.Format("{0}\r\n{1}: {2}\r\n{3}: {4}\r\n{5}",
                            m_objLanguageManager.GetString("srSigTstComplete"),
                            m_objLanguageManager.GetString("srSitename"), objWmrConfig.SiteName,
                            m_objLanguageManager.GetString("srPhoneNumber"), objWmrConfig.PhoneNumber,
                            m_objLanguageManager.GetString("srReceiveNow"));
                }
                else {
                    strMessage = string.Format("{0}\r\n{1}: {2}\r\n{3}",
                            m_objLanguageManager.GetString("srSigTstComplete"),
                            m_objLanguageManager.GetString("srPhoneNumber"), e.PhoneNumber.LocalNumber,
                            m_objLanguageManager.GetString("srReceiveNow"));
                }

                ShowSignalMessage showSignalMessage = new ShowSignalMessage(SignalTestReceived);
                // Invoke runs SignalTestReceived on the UI thread and waits until the box has been
                // shown before the status-line message below is sent.
                m_objHost.MainForm.Invoke(showSignalMessage, new object[] { strMessage, 
                                                                            m_objLanguageManager.GetString("srWMRSignalTest"), 
                                                                            e.PhoneNumber.LocalNumber });

                strMessage = string.Format("{0} {1}", m_objLanguageManager.GetString("srSigTstComplete"), 
                                                      e.PhoneNumber.LocalNumber);
                if (m_objWmrSMSLogger.CommsType == CommsType.GSM) {
                    m_objHost.Message(strMessage);
                }
                else {
                    m_objHost.InternetMessage(strMessage);
                }
            }
            catch (Exception objEx) {
                string strMessage = string.Format("{0} : {1} ", e.PhoneNumber.LocalNumber, objEx.Message);
                m_objHost.ErrorMessage(true, strMessage);
            }
        }

        /// <summary>
        /// The open signal-strength form, if any, is updated first. Its errors are swallowed so the
        /// pop-up still appears. For a RegisteredAverage of 65, the box shows the strength line
        /// with "65%", the text from GetSignalStrengthMessage and the commissioning-mode-off
        /// prompt. Yes then turns commissioning mode off.
        /// </summary>
        private void m_objWmrSMSLogger_SignalTestResultsResponseReceived(object sender, SignalTestResultsResponseEventArgs e) {
            try {
                // Update the Window if shown
                try {
                    if (frmSignalStrengthTest != null) {
                        frmSignalStrengthTest.SetSignalStrength(e.RegisteredAverage);
                    }
                }
                catch { }

                String strMessage = "";

                String strSignalStrengthMessage =
                    SignalStrengthTestControl.GetSignalStrengthMessage(e.RegisteredAverage);
                strMessage = string.Format("{0}: {1}%\r\n{2}\r\n{3}",
                                            m_objLanguageManager.GetString("srSignalStrength"),
                                            e.RegisteredAverage, strSignalStrengthMessage,
                                            m_objLanguageManager.GetString("srCommissioningModeOffMsg"));

                ShowSignalMessage showSignalMessage = new ShowSignalMessage(SignalResultsReceived);
                m_objHost.MainForm.Invoke(showSignalMessage, new object[] { strMessage,
                                                                        m_objLanguageManager.GetString("srWMRSignalTest"),
                                                                        e.PhoneNumber.LocalNumber });

                strMessage = string.Format("{0} {1} = {2}%", e.PhoneNumber.LocalNumber,
                                                             m_objLanguageManager.GetString("srSignalStrength"),
                                                             e.RegisteredAverage.ToString());
                if (m_objWmrSMSLogger.CommsType == CommsType.GSM) {
                    m_objHost.Message(strMessage);
                }
                else {
                    m_objHost.InternetMessage(strMessage);
                }
            }
            catch (Exception objEx) {
                string strMessage = string.Format("{0} : {1}", e.PhoneNumber.LocalNumber, objEx.Message);
                m_objHost.ErrorMessage(true, strMessage);
            }
        }

        /// <summary>
        /// Converts a logger alarm into one event entry and saves it for the site through the host.
        /// Clear alarms map to system event states. Flow-rate alarms map to High thresholds and
        /// minimum-flow alarms to Low thresholds, on channel index 0 or 1 as named by the alarm.
        /// </summary>
        private void m_objWmrSMSLogger_AlarmResponseReceived(object sender, AlarmResponseEventArgs e) {
            lock (m_objWmrSMSLogger) {
                try {
                    EventData eventData = null;
                    EventEntry eventEntry = null;

                    XiLogWMRLoggerConfig loggerInfo = null;
                    ArrayList arEvents = new ArrayList();


                    switch (e.AlarmType) {
                        case WmrAlarmType.WmrAlarmEnum.BatteryLowClear:
                            eventEntry = new SystemEventEntry(e.AlarmDateTime, SystemEventState.BatteryOk, 0);
                            break;
                        case WmrAlarmType.WmrAlarmEnum.TimeClockLossClear:
                            eventEntry = new SystemEventEntry(e.AlarmDateTime, SystemEventState.TimeSyncError, 0);
                            break;
                        case WmrAlarmType.WmrAlarmEnum.SensorLossClear:
                            eventEntry = new SystemEventEntry(e.AlarmDateTime, SystemEventState.DataCollectionError, 0);
                            break;
                        case WmrAlarmType.WmrAlarmEnum.SensorPluggedIn:
                            eventEntry = new SystemEventEntry(e.AlarmDateTime, SystemEventState.SensorPluggedIn, 0);
                            break;
                        case WmrAlarmType.WmrAlarmEnum.Tamper1Clear:
                            eventEntry = new SystemEventEntry(e.AlarmDateTime, SystemEventState.SensorLidClosed, 0);
                            break;
                        case WmrAlarmType.WmrAlarmEnum.Tamper2Clear:
                            eventEntry = new SystemEventEntry(e.AlarmDateTime, SystemEventState.SensorDamageClear, 0);
                            break;
                        case WmrAlarmType.WmrAlarmEnum.FlowRateChannel1:
                            eventEntry = new ThresholdEventEntry(e.AlarmDateTime, ThresholdEventState.High,
                                                                ChannelConfig.IndexToID(0), e.Value, e.Limit, true);
                            break;
                        case WmrAlarmType.WmrAlarmEnum.FlowRateChannel2:
                            eventEntry = new ThresholdEventEntry(e.AlarmDateTime, ThresholdEventState.High,
                                                                ChannelConfig.IndexToID(1), e.Value, e.Limit, true);
                            break;
                        case WmrAlarmType.WmrAlarmEnum.MinimunFlowRateChannel1:
                            eventEntry = new ThresholdEventEntry(e.AlarmDateTime, ThresholdEventState.Low,
                                                                ChannelConfig.IndexToID(0), e.Value, e.Limit, true);
                            break;
                        case WmrAlarmType.WmrAlarmEnum.MinimumFlowRateChannel2:
                            eventEntry = new ThresholdEventEntry(e.AlarmDateTime, ThresholdEventState.Low,
                                                                ChannelConfig.IndexToID(1), e.Value, e.Limit, true);
                            break;
                        case WmrAlarmType.WmrAlarmEnum.ZeroFlowAlarm: //Total litres only has A and Virtual Site B
                            string strChannel = "";
                            // The zero-flow alarm does not name its channel. If its description
                            // contains the localized channel-A text, ignoring case, the entry goes
                            // to channel A; otherwise it goes to B. Its value is passed as both
                            // value and limit.
                            if (e.AlarmClearedDescription.ToLower().IndexOf(m_objLanguageManager.GetString("srChA").ToLower()) >= 0)
                                strChannel = ChannelConfig.IndexToID(0);
                            else
                                strChannel = ChannelConfig.IndexToID(1);

                            eventEntry = new ThresholdEventEntry(e.AlarmDateTime, ThresholdEventState.CheckForLeak,
                                                                strChannel, e.Value, e.Value, true);
                            break;
                    }

                    arEvents.Add(eventEntry);

                    eventData = new EventData(arEvents);

                    // find an appropriate Site
                    loggerInfo = FindLoggerByPhoneNumber(e.PhoneNumber, true);

                    // Fallback like the one in the data handler: the sender's local number becomes
                    // both the name and the number, and the config is saved before the event is
                    // stored.
                    if (loggerInfo == null) {
                        WmrDataManager.CreatWMRLoggerConfig(ref loggerInfo);
                        loggerInfo.PhoneNumber = e.PhoneNumber.LocalNumber;
                        loggerInfo.SiteName = e.PhoneNumber.LocalNumber;
                        SaveConfig(loggerInfo);
                    }
                    eventData.SiteName = loggerInfo.SiteName;

                    // The events are saved by the host's "saveeventdata" command, and the site
                    // name attached above decides where they go. A warning naming the site and the
                    // alarm is then shown.
                    PlugCmd cmd = new PlugCmd(this, "", "saveeventdata", eventData);
                    m_objHost.Execute(cmd);

                    string strMessage = string.Format("{0} {1}: {2}", eventData.SiteName,
                                                                       m_objLanguageManager.GetString("srALARM"),
                                                                       WmrAlarmType.GetDescription(e.AlarmType));
                    m_objHost.WarningMessage(strMessage);
                }
                catch (Exception objEx) {
                    string strMessage = string.Format("{0} : {1} {2}", e.PhoneNumber.LocalNumber,
                                                                        m_objLanguageManager.GetString("srSaveFailed"),
                                                                        objEx.Message);
                    m_objHost.ErrorMessage(true, strMessage);
                }
            }
        }
        #endregion


        #region IPlugBI Members
        /// <summary>
        /// String property that returns plug-in's unique identifier.
        /// </summary>
        string IPlugBI.PlugID { get { return WmrDataManager.WMR_ID; } }

        /// <summary>
        /// String property that returns plug-in's unique name.
        /// </summary>
        string IPlugBI.Name { get { return WmrDataManager.WMR_NAME; } }

        /// <summary>
        /// String property that returns plug-in's version.
        /// </summary>
        string IPlugBI.Version { get { return "1.0.0.0"; } }

        /// <summary>
        /// Set by the host through IPlugBI.Host, and needed before Init. Forms, messages and the
        /// database in this class are all reached through it.
        /// </summary>
        private IHostBI m_objHost;
        /// <summary>
        /// IHostBI property that represents the host of this plug-in.
        /// </summary>
        IHostBI IPlugBI.Host { get { return m_objHost; } set { m_objHost = value; } }

        /// <summary>
        /// Function determines whether or not the plug-in "understands" a given action.
        /// </summary>
        /// <param name="a_strAction">String representing action to be performed by plug-in.</param>
        /// <returns>True or False: whether or not plug-in provides the action specified.</returns>
        bool IPlugBI.Support(string a_strAction) { return false; }

        /// <summary>
        /// This method will be called after instantiating the plug-in object
        /// </summary>
        void IPlugBI.Init() {
            // The GSM/Internet logger is built first from the SMS settings. The properties are
            // then reloaded to refresh the serial port, and the database is taken from the host
            // last. Handlers that use m_objDataBase only work once this has run.
            CreateWmrLogger();

            byte bytePort = 1;

            m_objWmrProperties = new WmrProperties(ref bytePort);

            m_objWmrLogger.SerialPort.Settings.Port = bytePort;

            m_objDataBase = (DataBase)(m_objHost.GetAppInfo().Database);
        }

        /// <summary>
        /// Called when the server shuts down
        /// </summary>
        void IPlugBI.Term() { }

        IPlugInForm IPlugBI.CreateForm(int iPlugInFormID, object objData) {
            WmrLogger objWMRLoggerService = null;

            IPlugInForm objPlugInForm = null;

            // For GSM and Internet the comms type is read again from the SMS settings, and that
            // can change it. Example: the signal-test Yes sets GSM, but with SMS and Internet both
            // on this becomes Internet. The GSM-only prompt below is then skipped.
            switch (m_enCommsType) {
                case CommsType.Serial:
                    objWMRLoggerService = m_objWmrLogger;

                    break;
                case CommsType.GSM:
                case CommsType.Internet:

                    SetGSMOrInternetCommunications();

                    objWMRLoggerService = m_objWmrSMSLogger;

                    break;
            }

            try {
                // The chosen logger gets the current phone number before any form is built; local
                // menus have left it empty. If m_enCommsType matched neither case, the logger is
                // null and the resulting exception is caught, shown, and null is returned.
                objWMRLoggerService.LoggerPhoneNumber = m_strPhoneNumber;

                switch ((FormID)iPlugInFormID) {
                    case FormID.Program:
                        objPlugInForm = new ProgramForm(this, m_objHost, objWMRLoggerService, (XiLogWMRLoggerConfig)objData);
                        break;

                    case FormID.Readback:
                        // objData must be a ReadbackChannel here, as the Display methods pass. For
                        // Program it must be a config or null, and for EnterPhoneNumber the return
                        // FormID.
                        objPlugInForm = new ReadbackForm(this, m_objHost, objWMRLoggerService, m_strSiteName, (ReadbackForm.ReadbackChannel)objData);
                        break;

                    case FormID.SignalStrength:
                        if (m_enCommsType == CommsType.GSM) {
                            MessageBox.Show(m_objHost.MainForm, m_objLanguageManager.GetString("srCommissionModeOn"),
                                m_objLanguageManager.GetString("srSignalStrength"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        objPlugInForm = new SignalStrengthTestForm(this, objWMRLoggerService, m_strSiteName);
                        break;

                    case FormID.EnterPhoneNumber:
                        objPlugInForm = new EnterPhoneNumberForm(this, m_arAvailableWMRLoggers, (int)objData);

                        break;
                }
            }
            catch (Exception objEx) {
                ModelessMessageBox.Show(objEx.Message + " WmrPlugin CreatForm");
            }

            return objPlugInForm;
        }

        /// <summary>
        /// Execute a command. To be used for special cases.
        /// </summary>
        /// <param name="a_objPlugCommand"></param>
        bool IPlugBI.Exec(PlugCmd a_objPlugCommand) {
            // blnOK starts false, and each case either returns true directly or sets blnOK.
            // Commands that match no case, or fail their checks, return false.
            bool blnOK = false;

            switch (a_objPlugCommand.Cmd) {
                // Hands the GSM/Internet logger itself to the caller through ArgOut.
                case "atsmsserviceplugin":
                    //The logger will be an at sms logger.
                    a_objPlugCommand.ArgOut = m_objWmrSMSLogger;
                    return true;

                case "getstandbytimes":
                    //will only work if this is a site of this format. all other requests will be rejected
                    if ((a_objPlugCommand.ArgIn as PWObject).GetAssociatedSite().LoggerFamily == WmrDataManager.WMR_NAME) {
                        //by passing this as null, the validation server will simply send the standby time
                        a_objPlugCommand.ArgOut = null;
                        return true;
                    }
                    break;

                // Only the first call returns true; the counter keeps growing, so later calls
                // return false.
                case "initialisedatabasefinished":
                    try {
                        m_intInitialised++;

                        // Not necessary to perform this for each site so use the first reply
                        if (m_intInitialised == 1) {
                            blnOK = true;
                        }
                    }
                    catch (Exception ex) {
                        ApplicationLog.Instance.Error(ex.Message);
                        blnOK = false;
                    }
                    break;

                // Answers only for the WMR family with a new, empty config object; other families
                // get false with ArgOut untouched.
                case "getloggerconfig":
                    string strLoggerFamily = (a_objPlugCommand.ArgIn as string);
                    if (strLoggerFamily != null && strLoggerFamily == WmrDataManager.WMR_NAME) {
                        a_objPlugCommand.ArgOut = new XiLogWMRLoggerConfig();
                        blnOK = true;
                    }
                    break;
                case "executephonenumber":
                    if (a_objPlugCommand.ArgIn != null) {
                        ExecuteForm(a_objPlugCommand.ArgIn as PhoneNumberReturnObject);
                        blnOK = true;
                    }
                    break;

                #region Remote Database
                // The server is stored in the static field and this plug-in registers with it.
                // After that, SaveConfig sends configs to it as XML on clients, and outgoing SMS
                // messages are forwarded to it.
                case "remotedatabase":
                    IRemoteDatabaseServer remoteDatabase = a_objPlugCommand.ArgIn as IRemoteDatabaseServer;
                    if (remoteDatabase != null) {
                        m_RemoteDatabase = remoteDatabase;
                        m_RemoteDatabase.Register(this);
                        return true;
                    }
                    break;
                // Both this command and "newsiteavailable" reply with the family name and true,
                // whatever the argument.
                case "gapfillallowed":
                    a_objPlugCommand.ArgOut = WmrDataManager.WMR_NAME;
                    return true;
                case "fillgaps":
                    // Only the first list element is read. For a WMR site the gap requests are
                    // sent, the result and count are written back into that same GapsEventArgs,
                    // and the list is returned in ArgOut. Other families fall through and return
                    // false.
                    ArrayList objGapArgs = a_objPlugCommand.ArgIn as ArrayList;
                    if (objGapArgs != null) {
                        GapsEventArgs gapsEventArgs = objGapArgs[0] as GapsEventArgs;
                        if (gapsEventArgs.sitePWObject != null && gapsEventArgs.sitePWObject.LoggerFamily.Equals(WmrDataManager.WMR_NAME)) {
                            int iMessagesSent;
                            bool blnSendOK = SendFillGapsMessages(gapsEventArgs.sitePWObject, gapsEventArgs.gapList, out iMessagesSent);
                            gapsEventArgs.allMessagesSent = blnSendOK;
                            gapsEventArgs.messagesSent = iMessagesSent;
                            a_objPlugCommand.ArgOut = objGapArgs;
                            return true;
                        }
                    }
                    break;
                case "newsiteavailable":
                    a_objPlugCommand.ArgOut = WmrDataManager.WMR_NAME;
                    return true;
                case "createnewsite":
                    ArrayList arrRegArgs = a_objPlugCommand.ArgIn as ArrayList;
                    // For the WMR family an empty program form opens. blnOK is not set on this
                    // path, so Exec returns false here either way.
                    if (arrRegArgs != null && arrRegArgs[0].ToString().Equals(WmrDataManager.WMR_NAME)) {
                        m_objHost.CreatePlugInForm(this, (int)FormID.Program, null, PlugInFormFlags.None);
                    }
                    break;
                    #endregion
            }


            return blnOK;
        }


        /// <summary>
        /// Returns the WMR ID, while IPlugBI.Name returns the WMR name, and the family comparisons
        /// in this class use the name.
        /// </summary>
        public string LoggerFamily {
            get {
                return WmrDataManager.WMR_ID;
            }
        }

        /// <summary>
        /// This allows us to program the logger using a specific xml doc. Useful when creating new
        /// sites dynamically.
        /// </summary>
        /// <param name="doc">The XmlDoc describing the site.</param>
        /// <returns>True if the function succeeds.</returns>
        public bool Program(XmlDocument doc, bool programLocal) {
            // Opens the program form pre-filled from the XML and then returns true.
            this.ProgramWmr(doc);
            return true;
        }

        public bool Readback(XmlDocument doc, bool programLocal) {
            ModelessMessageBox.Show("Not implemented");
            return false;
        }

        /// <summary>
        /// This gets called when the dialog box results have been created.
        /// </summary>
        /// <param name="strPhoneNumber">The remote phone number</param>
        private void TestResults_YesClickedEvent(string strPhoneNumber) {
            //temporarily change the phone number of the logger to who sent the SMS
            String strSavedPhoneNumber = m_objWmrSMSLogger.LoggerPhoneNumber;
            // The SMS logger is pointed at the number that sent the results, told to leave
            // commissioning mode, and then set back. Sends that come later therefore go to its
            // usual number.
            m_objWmrSMSLogger.LoggerPhoneNumber = strPhoneNumber;

            m_objWmrSMSLogger.SetCommissioningMode(false);

            //change it back
            m_objWmrSMSLogger.LoggerPhoneNumber = strSavedPhoneNumber;
        }

        private void TestReceived_YesClickedEvent(string strPhoneNumber) {
            // An open signal-strength form makes its own request for the results. Otherwise the
            // SMS logger asks the sender's number directly, with the same temporary number swap
            // used for the results reply.
            if (frmSignalStrengthTest != null) {
                frmSignalStrengthTest.RequestSignalStrengthTestResults();
                return;
            }

            //temporarily change the phone number of the logger to who sent the SMS
            String strSavedPhoneNumber = m_objWmrSMSLogger.LoggerPhoneNumber;
            m_objWmrSMSLogger.LoggerPhoneNumber = strPhoneNumber;

            m_objWmrSMSLogger.RequestSignalTestResults();

            //change it back
            m_objWmrSMSLogger.LoggerPhoneNumber = strSavedPhoneNumber;
        }

        PWStatusBarPanel[] IPlugBI.StatusBarPanels { get { return null; } }

        PWToolBar[] IPlugBI.ToolBars { get { return null; } }

        /// <summary>
        /// Each read builds fresh menu items and overwrites the static menu fields.
        /// </summary>
        PWMenuItem[] IPlugBI.MenuItems { get { return CreateMenus(); } }

        /// <summary>
        /// The menu depends only on the logger family; for any family other than WMR the result is
        /// null.
        /// </summary>
        PWContextMenuItem[] IPlugBI.ContextMenuItems(string a_strLoggerFamily, PWObject a_PWObject) {
            return CreateContextMenu(a_strLoggerFamily);
        }

        PWTabPage[] IPlugBI.PropertyPages { get { return CreatePropertyPages(); } }
        #endregion

        #region Methods to create the Host plugin innards
        /// <summary>
        /// The result has four top-level entries: Program and Readback, each with Local and Remote
        /// children, then the signal-strength test, and a commissioning-mode entry with On and Off
        /// children. Only leaf items get click handlers.
        /// </summary>
        private PWMenuItem[] CreateMenus() {

            m_mniProgram = new PWMenuItem(m_objLanguageManager.GetString("srProgram"), m_objLanguageManager.GetString("srWmr"), this);

            m_mniProgramLocal = new PWMenuItem(m_objLanguageManager.GetString("srProgramLocal")+"...", m_objLanguageManager.GetString("srProgram"),
                                                this);
            m_mniProgramLocal.Click += new EventHandler(m_mniProgramLocal_Click);

            m_mniProgramRemote = new PWMenuItem(m_objLanguageManager.GetString("srProgramRemote")+"...", m_objLanguageManager.GetString("srProgram"),
                                                this);
            m_mniProgramRemote.Click += new EventHandler(m_mniProgramRemote_Click);
            m_mniProgramRemote.Enabled = true;

            m_mniProgram.MenuItems.Add(m_mniProgramLocal);
            m_mniProgram.MenuItems.Add(m_mniProgramRemote);

            m_mniReadback = new PWMenuItem(m_objLanguageManager.GetString("srReadback"), m_objLanguageManager.GetString("srWmr"), this);

            m_mniReadbackLocal = new PWMenuItem(m_objLanguageManager.GetString("srReadbackLocal")+"...", m_objLanguageManager.GetString("srReadback"),
                                                this);
            m_mniReadbackLocal.Click += new EventHandler(m_mniReadbackLocal_Click);

            m_mniReadbackRemote = new PWMenuItem(m_objLanguageManager.GetString("srReadbackRemote")+"...", m_objLanguageManager.GetString("srReadback"),
                                                this);
            m_mniReadbackRemote.Click += new EventHandler(m_mniReadbackRemote_Click);

            m_mniReadback.MenuItems.Add(m_mniReadbackLocal);
            m_mniReadback.MenuItems.Add(m_mniReadbackRemote);

            m_mniCommissioningModeOn = new PWMenuItem(m_objLanguageManager.GetString("srOn"), m_objLanguageManager.GetString("srCommissionMode"),
                                           this);
            m_mniCommissioningModeOn.Click += new EventHandler(m_mniCommissioningModeOn_Click);

            m_mniCommissioningModeOff = new PWMenuItem(m_objLanguageManager.GetString("srOff"), m_objLanguageManager.GetString("srCommissionMode"),
                                           this);
            m_mniCommissioningModeOff.Click += new EventHandler(m_mniCommissioningModeOff_Click);


            m_mniCommissioningMode = new PWMenuItem(m_objLanguageManager.GetString("srCommissionMode"), m_objLanguageManager.GetString("srWmr"),
                                                    this);
            m_mniCommissioningMode.MenuItems.Add(m_mniCommissioningModeOn);

            m_mniCommissioningMode.MenuItems.Add(m_mniCommissioningModeOff);

            m_mniSignalStrengthTest = new PWMenuItem(m_objLanguageManager.GetString("srSignalStrengthTest") + "...",
                                                        m_objLanguageManager.GetString("srWmr"),
                                                        this);
            m_mniSignalStrengthTest.Click += new EventHandler(m_mniSignalStrengthTest_Click);


            return new PWMenuItem[] { m_mniProgram, m_mniReadback, m_mniSignalStrengthTest, m_mniCommissioningMode };
        }

        private PWContextMenuItem[] CreateContextMenu(string a_strLoggerFamily) {
            if (a_strLoggerFamily == WmrDataManager.WMR_NAME) {
                SMSProperties objSMSProperties = new SMSProperties();

                // The Program and Readback entries always have a Local child. Their Remote
                // children are added only while SMS is enabled in the settings read here.
                PWContextMenuItem pwMenu_Program = new PWContextMenuItem(m_objLanguageManager.GetString("srProgram"), ObjectType.Site, this);

                PWContextMenuItem pwMenu_Program_Local = new PWContextMenuItem(m_objLanguageManager.GetString("srLocal"), ObjectType.Site, this,
                                                                 new PWContextMenuClickedEventHandler(m_objProgramLocalContext_Click));
                pwMenu_Program.MenuItems.Add(pwMenu_Program_Local);

                if (objSMSProperties.EnableSMS) {
                    PWContextMenuItem pwMenu_Program_Remote = new PWContextMenuItem(m_objLanguageManager.GetString("srRemote"), ObjectType.Site, this,
                                                                    new PWContextMenuClickedEventHandler(m_objProgramRemoteContext_Click));
                    pwMenu_Program.MenuItems.Add(pwMenu_Program_Remote);
                }

                PWContextMenuItem pwMenu_Readback = new PWContextMenuItem(m_objLanguageManager.GetString("srReadback"), ObjectType.Site, this);

                PWContextMenuItem pwMenu_Readback_Local = new PWContextMenuItem(m_objLanguageManager.GetString("srLocal"), ObjectType.Site, this,
                                                                 new PWContextMenuClickedEventHandler(m_objReadbackLocalContext_Click));
                pwMenu_Readback.MenuItems.Add(pwMenu_Readback_Local);

                if (objSMSProperties.EnableSMS) {
                    PWContextMenuItem pwMenu_Readback_Remote = new PWContextMenuItem(m_objLanguageManager.GetString("srRemote"), ObjectType.Site,
                                                                        this, new PWContextMenuClickedEventHandler(m_objReadbackRemoteContext_Click));

                    pwMenu_Readback.MenuItems.Add(pwMenu_Readback_Remote);
                }

                return new PWContextMenuItem[] { pwMenu_Program, pwMenu_Readback };
            }
            return null;
        }

        private PWTabPage[] CreatePropertyPages() {
            SMSProperties objSMSProperties = new SMSProperties();

            PWTabPage[] pwTabPages = new PWTabPage[1];

            // The control is created once and kept, so later reads return the same control, still
            // bound to the SMS settings, properties and serial settings it was given then.
            if (m_objWmrPropertiesControl == null) {
                m_objWmrPropertiesControl = new WmrPropertiesControl(ref objSMSProperties, m_objWmrProperties, m_objWmrLogger.SerialPort.Settings);
            }

            pwTabPages[0] = new PWTabPage(m_objLanguageManager.GetString("srWaterMeterReader"), this, m_objWmrPropertiesControl);

            return pwTabPages;
        }
        #endregion

        void IPlugBI.ApplyProperties(object sender, PlugInPropertiesEventArgs e) {
            byte bytePort = 1;
            // Save writes the stored port into bytePort, and the serial logger is moved to it. The
            // SMS logger is then rebuilt so a change between GSM and Internet takes effect.
            m_objWmrProperties.Save(ref bytePort); //update the properties

            m_objWmrLogger.SerialPort.Settings.Port = bytePort;
            CreateWmrLogger();//will take into account the comms type.
        }
    }
}
