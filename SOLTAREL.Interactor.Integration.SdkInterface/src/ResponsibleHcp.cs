/*
 * Pairs an Hcp with a role string for XML serialization. Hcp is created empty on first read and
 * has no presence check, so a serialized ResponsibleHcp always carries an Hcp element. Role is
 * left out when null or empty.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace SOLTAREL.Interactor.Integration.SdkInterface
{
    [Serializable]
    [XmlType(TypeName = "ResponsibleHcp", AnonymousType = true)]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class ResponsibleHcp : EntityBase<ResponsibleHcp>
    {
        private Hcp hcpField;
        private string role;

        public Hcp Hcp
        {
            get
            {
                if (hcpField == null)
                {
                    Hcp = new Hcp();
                }
                return hcpField;
            }
            set { hcpField = value; }
        }

        public string Role
        {
            get { return role; }
            set { role = value; }
        }

        [XmlIgnore]
        public virtual bool RoleSpecified
        {
            get { return !string.IsNullOrEmpty(Role); }
        }
    }
}
