/*
 * Carries the message or reply behind a failed device operation along with the error text, so
 * callers can inspect the raw status bytes.
 */
using System;

namespace Dalvanix.WASUP
{
    /// <summary>
    /// WASUP Exceptions.
    /// </summary>
    public class WASUPException : Exception
    {
        /// <summary>
        /// The raw IOBuffer object of the message. 
        /// Use this to explore further the error information.
        /// </summary>
        public IOBuffer Ack;
        /// <summary>
        /// CTOR of WASUP Exception
        /// </summary>
        /// <param name="msg">Message on what caused the WASUPException.</param>
        /// <param name="ack">IOBuffer that is the raw failed message or acknowledgement data.</param>
        public WASUPException(string msg, IOBuffer ack)
            : base(msg)
        {
            // Stored as passed in; DalvanixStream always passes the last reply it received.
            Ack = ack;
        }
    }
}
