namespace AltaTix.Core.Resources
{
    /// <summary>
    ///     Enumerator of license types.
    /// </summary>
    public enum License
    {
        /// <summary>
        ///     The absence license.
        /// </summary>
        Absence = 1,

        /// <summary>
        ///     The absence cards license.
        /// </summary>
        AbsenceCards = 2,

        /// <summary>
        ///     The absence extended license.
        /// </summary>
        AbsenceExtended = 3,

        /// <summary>
        ///     The ad attributes license.
        /// </summary>
        AdAttributes = 4,

        /// <summary>
        ///     The application absence license.
        /// </summary>
        AppAbsence = 6,

        /// <summary>
        ///     The application basic license.
        /// </summary>
        AppBasic = 7,

        /// <summary>
        ///     The boss license.
        /// </summary>
        Boss = 9,

        /// <summary>
        ///     The case point license.
        /// </summary>
        CasePoint = 13,

        /// <summary>
        ///     The CSV export license.
        /// </summary>
        CsvExport = 14,

        /// <summary>
        ///     The elbek vejrup fagsystem license.
        /// </summary>
        ElbekVejrupFagsystem = 15,

        /// <summary>
        ///     The elearningforce license.
        /// </summary>
        Elearningforce = 16,

        /// <summary>
        ///     The elevplan license.
        /// </summary>
        Elevplan = 17,

        /// <summary>
        ///     The employee sick license.
        /// </summary>
        EmployeeSick = 18,

        /// <summary>
        ///     The exam license.
        /// </summary>
        Exam = 19,

        /// <summary>
        ///     The exchangecalendarrights license.
        /// </summary>
        Exchangecalendarrights = 20,

        /// <summary>
        ///     The fronter license.
        /// </summary>
        Fronter = 23,

        /// <summary>
        ///     The google apps license.
        /// </summary>
        GoogleApps = 25,

        /// <summary>
        ///     The google apps drive license.
        /// </summary>
        GoogleAppsDrive = 26,

        /// <summary>
        ///     The google apps web sites license.
        /// </summary>
        GoogleAppsWebSites = 27,

        /// <summary>
        ///     The grades license.
        /// </summary>
        Grades = 28,

        /// <summary>
        ///     The guest users license.
        /// </summary>
        GuestUsers = 31,

        /// <summary>
        ///     The integra license.
        /// </summary>
        Integra = 32,

        /// <summary>
        ///     The internet block license.
        /// </summary>
        InternetBlock = 33,

        /// <summary>
        ///     The it rules license.
        /// </summary>
        ItRules = 34,

        /// <summary>
        ///     The kiosk license.
        /// </summary>
        Kiosk = 35,

        /// <summary>
        ///     The moodle license.
        /// </summary>
        Moodle = 37,

        /// <summary>
        ///     The multiple users license.
        /// </summary>
        MultipleUsers = 38,

        /// <summary>
        ///     The office365 license.
        /// </summary>
        Office365 = 39,

        /// <summary>
        ///     The office365 share point license.
        /// </summary>
        Office365SharePoint = 40,

        /// <summary>
        ///     The paper cut license.
        /// </summary>
        PaperCut = 42,

        /// <summary>
        ///     The PAS license.
        /// </summary>
        Pas = 43,

        /// <summary>
        ///     The passwordexpiration license.
        /// </summary>
        Passwordexpiration = 44,

        /// <summary>
        ///     The active directory password synchronize license.
        /// </summary>
        PasswordSyncActiveDirectory = 47,

        /// <summary>
        ///     The google apps password synchronize license.
        /// </summary>
        PasswordSyncGoogleApps = 48,

        /// <summary>
        ///     The lectio password synchronize license.
        /// </summary>
        PasswordSyncLectio = 49,

        /// <summary>
        ///     The office365 password synchronize license.
        /// </summary>
        PasswordSyncOffice365 = 50,

        /// <summary>
        ///     The UniC password synchronize license.
        /// </summary>
        PasswordSyncUniC = 51,

        /// <summary>
        ///     The p counter license.
        /// </summary>
        PCounter = 52,

        /// <summary>
        ///     The powersave license.
        /// </summary>
        Powersave = 53,

        /// <summary>
        ///     The pure license.
        /// </summary>
        Pure = 54,

        /// <summary>
        ///     The re index license.
        /// </summary>
        ReIndex = 55,

        /// <summary>
        ///     The safeticket license.
        /// </summary>
        Safeticket = 56,

        /// <summary>
        ///     The skolebordet license.
        /// </summary>
        Skolebordet = 57,

        /// <summary>
        ///     The SLI license.
        /// </summary>
        Sli = 58,

        /// <summary>
        ///     The SLS license.
        /// </summary>
        Sls = 59,

        /// <summary>
        ///     The SMS alert license.
        /// </summary>
        SmsAlert = 61,

        /// <summary>
        ///     The SMS subscription license.
        /// </summary>
        SmsSubscription = 63,

        /// <summary>
        ///     The SMS welcome license.
        /// </summary>
        SmsWelcome = 65,

        /// <summary>
        ///     The study quiz license.
        /// </summary>
        StudyQuiz = 66,

        /// <summary>
        ///     The time table google apps license.
        /// </summary>
        TimeTableGoogleApps = 68,

        /// <summary>
        ///     The ucfmd license.
        /// </summary>
        Ucfmd = 69,

        /// <summary>
        ///     The unik pine tree dam license.
        /// </summary>
        UnikPineTreeDam = 72,

        /// <summary>
        ///     The user information license.
        /// </summary>
        UserInfo = 75,

        /// <summary>
        ///     The webservicesdataexport license.
        /// </summary>
        Webservicesdataexport = 77,

        /// <summary>
        ///     The welcome license.
        /// </summary>
        Welcome = 78,

        /// <summary>
        ///     The activity web license.
        /// </summary>
        ActivityWeb = 80,

        /// <summary>
        ///     The add user group folders license.
        /// </summary>
        AddUserGroupFolders = 81,

        /// <summary>
        ///     The disable enable users license.
        /// </summary>
        DisableEnableUsers = 83,

        /// <summary>
        ///     The exportpicturestoadminsystems license.
        /// </summary>
        Exportpicturestoadminsystems = 87,

        /// <summary>
        ///     The exportuserinfotoadminsystems license.
        /// </summary>
        Exportuserinfotoadminsystems = 88,

        /// <summary>
        ///     The group folder license.
        /// </summary>
        GroupFolder = 89,

        /// <summary>
        ///     The links license.
        /// </summary>
        Links = 91,

        /// <summary>
        ///     The merge list web license.
        /// </summary>
        MergeListWeb = 92,

        /// <summary>
        ///     The move user dirs license.
        /// </summary>
        MoveUserDirs = 94,

        /// <summary>
        ///     The reset password license.
        /// </summary>
        ResetPassword = 95,

        /// <summary>
        ///     The reset password4 others license.
        /// </summary>
        ResetPassword4Others = 96,

        /// <summary>
        ///     The skemabrikker license.
        /// </summary>
        Skemabrikker = 97,

        /// <summary>
        ///     The skemabrikker exchange license.
        /// </summary>
        SkemabrikkerExchange = 98,

        /// <summary>
        ///     The skemabrikker live at edu license.
        /// </summary>
        SkemabrikkerLiveAtEdu = 99,

        /// <summary>
        ///     The SMS schema license.
        /// </summary>
        SmsSchema = 101,

        /// <summary>
        ///     The SMS server change password license.
        /// </summary>
        SmsServerChangePassword = 102,

        /// <summary>
        ///     The SMS web license.
        /// </summary>
        SmsWeb = 103,

        /// <summary>
        ///     The ums professional license.
        /// </summary>
        UmsProfessional = 104,

        /// <summary>
        ///     The time edit license.
        /// </summary>
        TimeEdit = 106,

        /// <summary>
        ///     The ums cloud license.
        /// </summary>
        UmsCloud = 107,

        /// <summary>
        ///     The uni login data provider license.
        /// </summary>
        UniLoginDataProvider = 108,

        /// <summary>
        ///     The uni synchronize license.
        /// </summary>
        UniSync = 109,

        /// <summary>
        ///     The web skema license.
        /// </summary>
        WebSkema = 111,

        /// <summary>
        ///     The ums sharepoint portal license.
        /// </summary>
        UmsSharepointPortal = 1112,

        /// <summary>
        ///     The time table homework license.
        /// </summary>
        TimeTableHomework = 1113,

        /// <summary>
        ///     The password synchronize dontshowcurrent license.
        /// </summary>
        PasswordSyncDontshowcurrent = 1114,

        /// <summary>
        ///     The student card license.
        /// </summary>
        StudentCard = 1115,

        /// <summary>
        ///     The park zone license.
        /// </summary>
        ParkZone = 1116,

        /// <summary>
        ///     The apcoa license.
        /// </summary>
        Apcoa = 1130,

        /// <summary>
        ///     The city parking license.
        /// </summary>
        CityParking = 1140,

        /// <summary>
        ///     The QR attendance license.
        /// </summary>
        QR_Attendance = 1141,

        /// <summary>
        ///     The homework
        /// </summary>
        Homework = 3001,

        /// <summary>
        ///     The time table
        /// </summary>
        TimeTable = 3002,

        /// <summary>
        ///     The news
        /// </summary>
        News = 3003,

        /// <summary>
        ///     The payment
        /// </summary>
        Payment = 3004,

        /// <summary>
        ///     The call in sick
        /// </summary>
        CallInSick = 3005,

        /// <summary>
        ///     The school information
        /// </summary>
        SchoolInformation = 3006
    }
}
