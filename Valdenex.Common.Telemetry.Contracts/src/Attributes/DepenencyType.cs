/*
 * The kinds of dependency that a DependencyTelemetryAttribute can name.
 */
namespace Valdenex.Common.Telemetry.Contracts.Attributes
{
    public enum DepenencyType
    {
        /// <summary>
        /// Other comes first, so its value is zero. An unset DependencyType property therefore
        /// reads as Other.
        /// </summary>
        Other,

        AzureStorageTable,

        AzureStorageQueue,

        AzureStorageBlob,

        AzureAuthentication,

        ServiceBus,

        KeyVault,

        AzureSql,

        LocalSql,

        AzureSearch,

        CosmosDb,

        RestApi,

        ServiceFabricRemoting,

        ExternalLibrary,

        Internal,

        Pop,

        Nhn,

        File,

        FileSystem
    }
}
