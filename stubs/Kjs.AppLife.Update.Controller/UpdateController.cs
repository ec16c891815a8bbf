// Stand-in for Kjs.AppLife.Update.Controller.UpdateController (AppLife Update), which no package
// registry serves. It has only the members the integration agent calls; a check needs an update
// location and never finds an update, so nothing is downloaded or applied.
using System;

namespace Kjs.AppLife.Update.Controller
{
    public enum UpdateElevationType
    {
        None,
        ElevateForService
    }

    [Flags]
    public enum ApplyUpdateOptions
    {
        None = 0,
        NoRestart = 1
    }

    public class UpdateInformation
    {
        public Version Version { get; set; }
    }

    public class UpdateController
    {
        public Guid ApplicationId { get; set; }

        public string PublicKeyToken { get; set; }

        public string UpdateLocation { get; set; }

        public bool UseHostAssemblyVersion { get; set; }

        public UpdateElevationType ElevationType { get; set; }

        /// <summary>
        /// The update found by the last check; the stand-in never finds one, so this stays null.
        /// </summary>
        public UpdateInformation CurrentUpdate { get; private set; }

        public bool CheckForUpdate()
        {
            if (string.IsNullOrWhiteSpace(UpdateLocation))
            {
                throw new InvalidOperationException("No update location is set.");
            }

            CurrentUpdate = null;
            return false;
        }

        public void DownloadUpdate()
        {
            if (CurrentUpdate == null)
            {
                throw new InvalidOperationException("There is no update to download.");
            }
        }

        public void ApplyUpdate(ApplyUpdateOptions options)
        {
            if (CurrentUpdate == null)
            {
                throw new InvalidOperationException("There is no update to apply.");
            }
        }
    }
}
