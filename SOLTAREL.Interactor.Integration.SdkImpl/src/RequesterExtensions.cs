namespace SOLTAREL.Interactor.Integration.SdkImpl
{
    public static class RequesterExtensions
    {
        /// <summary>
        /// Returns an empty string when there is no requester, otherwise each present part prefixed
        /// by a space.
        /// </summary>
        public static string RequesterToLoggableText(this OrderManifest manifest)
        {
            if (!manifest.RequesterSpecified)
            {
                return "";
            }
            string log = "";
            // Reading Hcp goes through the Requester getter.
            if (manifest.Requester.Hcp.InstSpecified)
            {
                log += " instName: " + manifest.Requester.Hcp.Inst.Name;
            }
            if (manifest.Requester.Hcp.DeptSpecified)
            {
                log += " deptName: " + manifest.Requester.Hcp.Dept.Name;
            }
            if (manifest.Requester.Hcp.PersonSpecified)
            {
                log += " personName: " + manifest.Requester.Hcp.Person.Name;
            }
            return log;
        }

        public static string PatientToLoggableText(this OrderManifest manifest)
        {
             // PatientSpecified checks the field, so this check never creates a Patient.
             if (!manifest.PatientSpecified)
            {
                return "";
            }
            return "name: " + manifest.Patient.Name;
        }

    }
}
