namespace GalroVel
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GalroVel.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string APP_TITLE
        {
            get
            {
                return ResourceManager.GetString("APP_TITLE", resourceCulture);
            }
        }

        internal static string ERR_ACTIVATION
        {
            get
            {
                return ResourceManager.GetString("ERR_ACTIVATION", resourceCulture);
            }
        }

        internal static string ERR_ALREADY_UPLOADED
        {
            get
            {
                return ResourceManager.GetString("ERR_ALREADY_UPLOADED", resourceCulture);
            }
        }

        internal static string ERR_CALIBRATE
        {
            get
            {
                return ResourceManager.GetString("ERR_CALIBRATE", resourceCulture);
            }
        }

        internal static string ERR_CLEANING
        {
            get
            {
                return ResourceManager.GetString("ERR_CLEANING", resourceCulture);
            }
        }

        internal static string ERR_CREATE_XMLPOSTDATA
        {
            get
            {
                return ResourceManager.GetString("ERR_CREATE_XMLPOSTDATA", resourceCulture);
            }
        }

        internal static string ERR_CREATEFILE
        {
            get
            {
                return ResourceManager.GetString("ERR_CREATEFILE", resourceCulture);
            }
        }

        internal static string ERR_CREATEJPEG
        {
            get
            {
                return ResourceManager.GetString("ERR_CREATEJPEG", resourceCulture);
            }
        }

        internal static string ERR_CROPPED_TOOMUCH
        {
            get
            {
                return ResourceManager.GetString("ERR_CROPPED_TOOMUCH", resourceCulture);
            }
        }

        internal static string ERR_HASSCANNER
        {
            get
            {
                return ResourceManager.GetString("ERR_HASSCANNER", resourceCulture);
            }
        }

        internal static string ERR_GENERAL_SCAN
        {
            get
            {
                return ResourceManager.GetString("ERR_GENERAL_SCAN", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_CLIENTVERSIONNOTSUPPORTED
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_CLIENTVERSIONNOTSUPPORTED", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_CONNECTIONERROR
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_CONNECTIONERROR", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_DIGITALCOUNTOVER
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_DIGITALCOUNTOVER", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_FILEALREADYEXISTS
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_FILEALREADYEXISTS", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_FILENOTEXISTS
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_FILENOTEXISTS", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_HTTP
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_HTTP", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_INVALIDPARAMETER
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_INVALIDPARAMETER", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_LOGINFAILED
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_LOGINFAILED", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_NOSUPPORTOPERATION
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_NOSUPPORTOPERATION", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_NOTFOUNDACCOUNT
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_NOTFOUNDACCOUNT", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_SYSTEM
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_SYSTEM", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_TIMEOUT
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_TIMEOUT", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_UNDERMAINTENANCE
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_UNDERMAINTENANCE", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_UNREGISTRATION
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_UNREGISTRATION", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_UPLOADERROR
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_UPLOADERROR", resourceCulture);
            }
        }

        internal static string ERR_SELRILIA_UPLOADFILESIZEOVER
        {
            get
            {
                return ResourceManager.GetString("ERR_SELRILIA_UPLOADFILESIZEOVER", resourceCulture);
            }
        }

        internal static string ERR_NO_SCANNER
        {
            get
            {
                return ResourceManager.GetString("ERR_NO_SCANNER", resourceCulture);
            }
        }

        internal static string ERR_NONE
        {
            get
            {
                return ResourceManager.GetString("ERR_NONE", resourceCulture);
            }
        }

        internal static string ERR_START_SCAN
        {
            get
            {
                return ResourceManager.GetString("ERR_START_SCAN", resourceCulture);
            }
        }

        internal static string ERR_SYSTEM
        {
            get
            {
                return ResourceManager.GetString("ERR_SYSTEM", resourceCulture);
            }
        }

        internal static string ERR_UPDATER_DOWNLOAD
        {
            get
            {
                return ResourceManager.GetString("ERR_UPDATER_DOWNLOAD", resourceCulture);
            }
        }

        internal static string ERR_USERCANCEL
        {
            get
            {
                return ResourceManager.GetString("ERR_USERCANCEL", resourceCulture);
            }
        }

        internal static string ERR_WITHOUT_LOGIN
        {
            get
            {
                return ResourceManager.GetString("ERR_WITHOUT_LOGIN", resourceCulture);
            }
        }

        internal static string LBL_HIDE_NETWOKSETTINGS
        {
            get
            {
                return ResourceManager.GetString("LBL_HIDE_NETWOKSETTINGS", resourceCulture);
            }
        }

        internal static string LBL_SHOW_NETWOKSETTINGS
        {
            get
            {
                return ResourceManager.GetString("LBL_SHOW_NETWOKSETTINGS", resourceCulture);
            }
        }

        internal static string MANUAL_URL
        {
            get
            {
                return ResourceManager.GetString("MANUAL_URL", resourceCulture);
            }
        }

        internal static string MSG_CALIBRATING
        {
            get
            {
                return ResourceManager.GetString("MSG_CALIBRATING", resourceCulture);
            }
        }

        internal static string MSG_CLEANING
        {
            get
            {
                return ResourceManager.GetString("MSG_CLEANING", resourceCulture);
            }
        }

        internal static string MSG_DELETE_WARNING
        {
            get
            {
                return ResourceManager.GetString("MSG_DELETE_WARNING", resourceCulture);
            }
        }

        internal static string MSG_INSERT_CALIBRATIONPAPER
        {
            get
            {
                return ResourceManager.GetString("MSG_INSERT_CALIBRATIONPAPER", resourceCulture);
            }
        }

        internal static string MSG_INSERT_CLEANINGPAPER
        {
            get
            {
                return ResourceManager.GetString("MSG_INSERT_CLEANINGPAPER", resourceCulture);
            }
        }

        internal static string MSG_INSERTPAPER
        {
            get
            {
                return ResourceManager.GetString("MSG_INSERTPAPER", resourceCulture);
            }
        }

        internal static string MSG_LOAD_DATA
        {
            get
            {
                return ResourceManager.GetString("MSG_LOAD_DATA", resourceCulture);
            }
        }

        internal static string MSG_LOGIN_PROMPT
        {
            get
            {
                return ResourceManager.GetString("MSG_LOGIN_PROMPT", resourceCulture);
            }
        }

        internal static string MSG_LOGIN_WORKING
        {
            get
            {
                return ResourceManager.GetString("MSG_LOGIN_WORKING", resourceCulture);
            }
        }

        internal static string MSG_LOGOUT_PROMPT
        {
            get
            {
                return ResourceManager.GetString("MSG_LOGOUT_PROMPT", resourceCulture);
            }
        }

        internal static string MSG_LOGOUT_WORKING
        {
            get
            {
                return ResourceManager.GetString("MSG_LOGOUT_WORKING", resourceCulture);
            }
        }

        internal static string MSG_NO_UPDATER
        {
            get
            {
                return ResourceManager.GetString("MSG_NO_UPDATER", resourceCulture);
            }
        }

        internal static string MSG_NOT_ACTIVATED
        {
            get
            {
                return ResourceManager.GetString("MSG_NOT_ACTIVATED", resourceCulture);
            }
        }

        internal static string MSG_SCANNING
        {
            get
            {
                return ResourceManager.GetString("MSG_SCANNING", resourceCulture);
            }
        }

        internal static string MSG_SEARCH_UPDATER
        {
            get
            {
                return ResourceManager.GetString("MSG_SEARCH_UPDATER", resourceCulture);
            }
        }

        internal static string MSG_UPDATE_PROMPT
        {
            get
            {
                return ResourceManager.GetString("MSG_UPDATE_PROMPT", resourceCulture);
            }
        }

        internal static string MSG_UPLOAD_ALLITEM
        {
            get
            {
                return ResourceManager.GetString("MSG_UPLOAD_ALLITEM", resourceCulture);
            }
        }

        internal static string MSG_UPLOAD_SELECTEDITEM
        {
            get
            {
                return ResourceManager.GetString("MSG_UPLOAD_SELECTEDITEM", resourceCulture);
            }
        }

        internal static string MSG_UPLOADING
        {
            get
            {
                return ResourceManager.GetString("MSG_UPLOADING", resourceCulture);
            }
        }

        internal static string MSG_VALID_UNTIL
        {
            get
            {
                return ResourceManager.GetString("MSG_VALID_UNTIL", resourceCulture);
            }
        }

        internal static string SUPPORT_URL
        {
            get
            {
                return ResourceManager.GetString("SUPPORT_URL", resourceCulture);
            }
        }

        internal static string UPDATER_URL
        {
            get
            {
                return ResourceManager.GetString("UPDATER_URL", resourceCulture);
            }
        }
    }
}
