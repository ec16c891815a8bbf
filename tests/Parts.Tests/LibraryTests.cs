using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using EvnoBex.Domain;
using Valdenex.Common.Telemetry.Contracts.Attributes;
using Valdenex.Common.Telemetry.Contracts.Core;
using Xunit;

namespace Parts.Tests
{
    public class LibraryTests
    {
        [Theory]
        [InlineData(typeof(OphthalmologyMeasureLMR))]
        [InlineData(typeof(OphthalmologyMeasureLML))]
        public void LensMeterMeasurementReadsAndWritesBack(Type eye)
        {
            // Element names must match the serialized names exactly, including the "Sphare"
            // spelling.
            var xml = new XElement(eye.Name,
                new XElement("Sphare", "-1.25"), new XElement("Cylinder", "-0.50"), new XElement("Axis", "90"),
                new XElement("SE", "-1.50"), new XElement("ADD", "2.00"), new XElement("ADD2", "2.25"),
                new XElement("NearSphare", "0.75"), new XElement("NearSphare2", "1.00"), new XElement("Prism", "0.5"),
                new XElement("PrismBase", "180"), new XElement("PrismX", "0.25"), new XElement("PrismY", "0.10"),
                new XElement("UVTransmittance", "3"));
            var serializer = new XmlSerializer(eye);

            var measure = serializer.Deserialize(xml.CreateReader());
            // The type differs per eye, so members are read dynamically. Each field is a list
            // whose first entry carries Value.
            dynamic read = measure;
            Assert.Equal("-1.25", read.Sphare[0].Value);
            Assert.Equal("3", read.UVTransmittance[0].Value);

            var written = new StringWriter();
            serializer.Serialize(written, measure);
            var elements = XElement.Parse(written.ToString()).Elements();
            // The round trip must keep both element order and values.
            Assert.Equal(xml.Elements().Select(e => e.Name.LocalName + "=" + e.Value),
                         elements.Select(e => e.Name.LocalName + "=" + e.Value));
        }

        private class Child
        {
            [TelemetryProperty] public string Tenant { get; set; } = "child";
            [TelemetryProperty] public int Count { get; set; } = 3;
        }

        private class Request
        {
            [TelemetryProperty] public string Tenant { get; set; } = "parent";
            [TelemetryProperty(Recursive = true)] public Child Child { get; set; } = new Child();
            [TelemetryProperty(Recursive = true)] public Child Missing { get; set; }
            [TelemetryProperty] public int Count { get; set; } = 7;
            [TelemetryProperty] public string Empty { get; set; }
            public string NotCollected { get; set; } = "x";
        }

        [Fact]
        public void TelemetryPropertiesAreCollectedRecursivelyAndTheFirstKeyWins()
        {
            // Properties are collected in declaration order, and the first key wins. Tenant comes
            // from the parent, but Count is "3" because Child is collected before the parent's
            // Count of 7. The null Missing adds nothing, Empty stays as a null value, and the
            // unmarked property is skipped, leaving 3 keys.
            var properties = TelemetryPropertiesCollector.CollectTelemetryProperties(new Request());

            Assert.Equal("parent", properties["Tenant"]);
            Assert.Equal("3", properties["Count"]);
            Assert.Null(properties["Empty"]);
            Assert.Equal(3, properties.Count);
            // A null object gives null, not an empty dictionary.
            Assert.Null(TelemetryPropertiesCollector.CollectTelemetryProperties(null));
        }
    }
}
