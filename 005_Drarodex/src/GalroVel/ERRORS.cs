/*
 * Keeps one process-wide list of Error records behind a singleton. The list is public and mutable,
 * so entries are added to ERRORS.Instance.Errors directly and removed by Reset. Each Error turns
 * its code into message text from Resource.
 */
using System.Collections.Generic;

namespace GalroVel
{
    /// <summary>
    /// The errors recorded by the card-reader calls since the last Reset.
    /// </summary>
    public class ERRORS
    {
        public enum Codes
        {
            HasScanner,
            Calibrate,
            Cleaning,
            System,
            CroppedTooMuch,
            CreateJpeg,
            CreateFile
        }

        private static readonly ERRORS _instance = new ERRORS();

        private ERRORS()
        {
            Errors = new List<Error>();
        }

        public static ERRORS Instance
        {
            get { return _instance; }
        }

        public List<Error> Errors { get; private set; }

        public void Reset()
        {
            // Clear empties the same list instance, so any reference to Errors held elsewhere also
            // sees it empty.
            Errors.Clear();
        }
    }

    /// <summary>
    /// One recorded error: its code and the Resource text of that code, with the detail if given.
    /// </summary>
    public class Error
    {
        public Error(ERRORS.Codes code)
            : this(code, null)
        {
        }

        public Error(ERRORS.Codes code, string message)
        {
            Code = code;
            // For example, code Calibrate with message "x" gives the ERR_CALIBRATE text followed
            // by " (x)". An empty string still adds " ()", because only null skips the detail.
            Message = message == null ? Text(code) : Text(code) + " (" + message + ")";
        }

        public ERRORS.Codes Code { get; private set; }

        public string Message { get; private set; }

        private static string Text(ERRORS.Codes code)
        {
            switch (code)
            {
                case ERRORS.Codes.HasScanner: return Resource.ERR_HASSCANNER;
                case ERRORS.Codes.Calibrate: return Resource.ERR_CALIBRATE;
                case ERRORS.Codes.Cleaning: return Resource.ERR_CLEANING;
                case ERRORS.Codes.CroppedTooMuch: return Resource.ERR_CROPPED_TOOMUCH;
                case ERRORS.Codes.CreateJpeg: return Resource.ERR_CREATEJPEG;
                case ERRORS.Codes.CreateFile: return Resource.ERR_CREATEFILE;
                // System has no case of its own; it, and any value outside the enum, gets
                // ERR_SYSTEM here.
                default: return Resource.ERR_SYSTEM;
            }
        }
    }
}
