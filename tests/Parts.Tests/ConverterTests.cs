using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Parts.Tests
{
    /// <summary>
    /// Runs the instrument converters as their users do: the program in a working folder, then jour.txt.
    /// </summary>
    public class ConverterTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own empty
        /// folder and one test's jour.txt never leaks into another.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "conv-" + Guid.NewGuid().ToString("N"));

        public ConverterTests()
        {
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        private string Run(string program, string argument)
        {
            // Only the two quoted values are passed, so program paths and arguments with spaces
            // stay single arguments. The program is taken from the test output folder.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + "\" \"" + argument + "\"")
            {
                WorkingDirectory = m_Folder,
                UseShellExecute = false
            };
            // MONO_IOMAP=all makes mono accept backslashes and case-mismatched names, which the
            // "data\*.xml" pattern below depends on.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(info))
            {
                // If the program is still running after 60 s, reading ExitCode throws, and the
                // test fails instead of hanging.
                process.WaitForExit(60000);
                Assert.Equal(0, process.ExitCode);
            }

            // Converters write their result to jour.txt in the working folder, not to standard
            // output.
            return File.ReadAllText(Path.Combine(m_Folder, "jour.txt"));
        }

        private const string TorretoFile =
            "<?xml version=\"1.0\"?><Data><R><AR><ARMedian><Sphere>-1.25</Sphere><Cylinder>-0.50</Cylinder><Axis>90</Axis></ARMedian></AR>" +
            "<KM><KMMedian><R1><Radius>7.80</Radius><Power>43.25</Power><Axis>10</Axis></R1><R2><Radius>7.70</Radius><Power>43.75</Power><Axis>100</Axis></R2></KMMedian></KM>" +
            "<NT><NTAverage><mmHg>15</mmHg></NTAverage></NT><PACHY><PACHYAverage><Thickness>540</Thickness></PACHYAverage></PACHY></R>" +
            "<L><AR><ARMedian><Sphere>-1.00</Sphere><Cylinder>-0.25</Cylinder><Axis>85</Axis></ARMedian></AR><VA><UCVA>0.8</UCVA></VA>" +
            "<NT><NTAverage><mmHg>16</mmHg></NTAverage></NT></L></Data>";

        [Fact]
        public void TorretoWritesTheJournalOfOneFileAndDeletesIt()
        {
            File.WriteAllText(Path.Combine(m_Folder, "m.xml"), TorretoFile);

            var journal = Run("TorretoXML.exe", "m.xml");

            // The expected text is exact: CRLF separators and trailing spaces included.
            // Keratometry appears for the right eye only, and an absent left thickness leaves
            // "540/ um".
            Assert.Equal("Autorefraktor, O.D: -1.25 -0.50/90 O.S: -1.00 -0.25/85 " +
                         "\r\nKeratometri, o.d; K1 43.25/10 K2 43.75/100\r\n" +
                         "\r\nVisus, o.s; 0.8" +
                         "\r\nTension(PT): 15/16 mmHg" +
                         "\r\nKorneal tykkelse: 540/ um\r\n", journal);
            // A converted input file is deleted.
            Assert.False(File.Exists(Path.Combine(m_Folder, "m.xml")));
        }

        [Fact]
        public void TorretoJoinsEveryFileOfAWildcardPattern()
        {
            Directory.CreateDirectory(Path.Combine(m_Folder, "data"));
            File.WriteAllText(Path.Combine(m_Folder, "data", "a.xml"), "<Data><R><NT><NTAverage><mmHg>12</mmHg></NTAverage></NT></R></Data>");
            File.WriteAllText(Path.Combine(m_Folder, "data", "b.xml"), "<Data><L><PACHY><PACHYAverage><Thickness>530</Thickness></PACHYAverage></PACHY></L></Data>");
            File.WriteAllText(Path.Combine(m_Folder, "data", "c.txt"), "kept");
            // This file is not well-formed XML. It is expected to survive, as is c.txt, which the
            // pattern does not match.
            File.WriteAllText(Path.Combine(m_Folder, "data", "unfinished.xml"), "<Data><R>");

            var journal = Run("TorretoXML.exe", @"data\*.xml");

            Assert.Contains("Tension(PT): 12/ mmHg\r\n", journal);
            // A value present only for the left eye fills the right side of the slash: "/530".
            Assert.Contains("\r\nKorneal tykkelse: /530 um\r\n", journal);
            var left = Array.ConvertAll(Directory.GetFiles(Path.Combine(m_Folder, "data")), Path.GetFileName);
            Array.Sort(left);
            Assert.Equal(new[] { "c.txt", "unfinished.xml" }, left);
        }

        [Fact]
        public void TopconReadsEveryTagAndSkipsShortAndUntaggedRecords()
        {
            string Record(string tag, int length, int column, string value)
            {
                // Builds "TAG " padded with dots to the record length, then overwrites from the
                // column. For example, Record("TR", 75, 69, "0540um") puts "0540um" in characters
                // 69 to 74.
                var text = (tag + " ").PadRight(length, '.').ToCharArray();
                value.CopyTo(0, text, column, value.Length);
                return new string(text);
            }

            var records = new[]
            {
                Record("MIMR", 55, 50, " 14.0"), Record("MIML", 55, 50, " 15.0"),
                Record("CIMR", 55, 50, " 13.5"), Record("CIML", 55, 50, " 14.5"),
                Record("TR", 75, 69, "0540um"), Record("TL", 75, 69, "0545um"),
                Record("OAR", 19, 4, "-1.25 -0.50 090"), Record("OAL", 19, 4, "-1.00 -0.25 085"),
                Record("CAR", 30, 9, "43.25010"), Record("CAL", 30, 9, "43.00015"),
                "MIML too short", "NOSPACE"
            };
            File.WriteAllText(Path.Combine(m_Folder, "trk.dat"), string.Join("\r", records) + "\u0004");

            var journal = Run("TopconTrk1p.exe", "trk.dat");

            // The output order is fixed by the converter, not by record order. The two malformed
            // records add nothing, and an absent K2 prints as dots.
            Assert.Equal("Korrigert Tensjon(PT):  13.5/ 14.5 mmHg\r\n" +
                         "Tensjon(PT):  14.0/ 15.0 mmHg\r\n" +
                         "Korneal tykkelse: 0540um/0545um \r\n" +
                         "Autorefraktor O.D: -1.25 -0.50 /090O.S: -1.00 -0.25 /085\r\n" +
                         "Keratometri: o.d; K1 43.25/010 K2 ...../...\r\n / o.s; K1 43.00/015 K2 ...../...\r\n\r\n", journal);
        }
    }
}
