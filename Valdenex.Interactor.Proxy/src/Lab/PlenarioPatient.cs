/*
 * Patient data mapped into requests. IdentificationType "DOB" makes DateOfBirth the identifier,
 * and JournalId names the response file.
 */
using System;

namespace Valdenex.Interactor.Proxy.Lab
{
    public class PlenarioPatient
    {
        public string Identification { get; set; }

        public string IdentificationType { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public DateTime DateOfBirth { get; set; }

        public PlenarioAddress Address { get; set; }

        public string CellPhoneNumber { get; set; }

        public int JournalId { get; set; }
    }
}
