using System;

namespace Dalvanix.WASUP
{
    /// <summary>
    /// Class to report progress on firmware updates.
    /// </summary>
    public class UpdateProgress
    {
        /// <summary>
        /// Status for the Updated.
        /// </summary>
        public string Status = string.Empty;
        /// <summary>
        /// True if completed.
        /// </summary>
        public bool bComplete = false;
        /// <summary>
        /// True if you should cancel.
        /// </summary>
        public bool bCancel = false;
        /// <summary>
        /// Max value of Progress Bar.
        /// </summary>
        public int Max = 0;
        /// <summary>
        /// Current position of Progress Bar.
        /// </summary>
        public int Position = 0;
        /// <summary>
        /// User Data for the update process.
        /// </summary>
        public object UserData = null;
    }
}
