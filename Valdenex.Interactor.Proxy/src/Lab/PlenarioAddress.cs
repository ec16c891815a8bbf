/*
 * Patient address; InteractorProxy maps PostalAddress to the request's city field.
 */
namespace Valdenex.Interactor.Proxy.Lab
{
    public class PlenarioAddress
    {
        public string PostalCode { get; set; }

        public string PostalAddress { get; set; }

        public string Street { get; set; }

        public string Country { get; set; }
    }
}
