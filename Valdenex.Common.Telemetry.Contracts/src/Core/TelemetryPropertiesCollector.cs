/*
 * Builds a flat map from names to strings out of the public instance properties of an object that
 * carry TelemetryPropertyAttribute. A non-recursive property adds its own name with its ToString
 * value. A recursive property calls this method again on its value and merges the entries that
 * come back.
 */
using System.Collections.Generic;
using System.Reflection;
using Valdenex.Common.Telemetry.Contracts.Attributes;

namespace Valdenex.Common.Telemetry.Contracts.Core {
    public static class TelemetryPropertiesCollector {
        /// <summary>
        /// Returns null for a null instance. Returns an empty map for an object that has no marked
        /// properties.
        /// </summary>
        public static Dictionary<string, string> CollectTelemetryProperties(object instance) {

            if (instance == null) {
                return null;
            }

            var props = instance.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
            var result = new Dictionary<string, string>();

            foreach (var propertyInfo in props) {
                var telemetryProperty = propertyInfo.GetCustomAttribute<TelemetryPropertyAttribute>(true);

                if (telemetryProperty != null) {

                    var objectValue = propertyInfo.GetValue(instance);

                    if (!telemetryProperty.Recursive) {
                        // Like child entries, a direct property never overwrites a key already
                        // added from a child object; the first value wins.
                        if (!result.ContainsKey(propertyInfo.Name)) {
                            // A null property value is kept as a null string under the property
                            // name; it is not skipped.
                            result.Add(propertyInfo.Name, objectValue?.ToString());
                        }
                    } else {
                        // The recursive property's own name is never added, only the names of its
                        // children. A null value adds nothing, because the call returns null.
                        var childTelemetryProperperties = CollectTelemetryProperties(objectValue);

                        if (childTelemetryProperperties != null && childTelemetryProperperties.Count > 0) {
                            foreach (var childProp in childTelemetryProperperties) {
                                if (!result.ContainsKey(childProp.Key)) {
                                    result.Add(childProp.Key, childProp.Value);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
