/*
 * Assembly-level attribute carrying a support address, which AsmInfo reads into SupportEMail; the
 * parameterless form stores an empty string.
 */
using System;

namespace Solnetro
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AssemblySupportEMail : Attribute
    {
        private readonly string _emailAddress;

        public string EMailAddress { get { return _emailAddress; } }

        public AssemblySupportEMail() : this(string.Empty) {}

        public AssemblySupportEMail(string emailAddress)
        {
            _emailAddress = emailAddress;
        }
    }
}
