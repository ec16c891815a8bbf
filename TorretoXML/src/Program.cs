/*
 * Turns eye-examination XML files into a plain-text journal written to jour.txt. Main reads one
 * path from the command line. A path containing '%' or '*' goes to ProcessMultiple, which finds
 * the matching files and joins the text ProcessXML returns for each. Any other path goes straight
 * to ProcessXML. ProcessXML copies fixed right-eye and left-eye measurements out of the document,
 * formats the ones present into labelled sections, and deletes the input file. The journal is
 * written only after all input is handled, so an exception in single-file mode ends the run before
 * jour.txt is touched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace TorretoXML
{
    class Program
    {
        static void Main(string[] args)
        {

            // Only the first argument is read; with no arguments, args[0] throws
            // IndexOutOfRangeException before anything is written.
            String rDataFn = args[0];

            string result;
            // The choice rests only on these characters. For example, "C:\exp\*.xml" goes to
            // ProcessMultiple and "C:\exp\a.xml" goes to ProcessXML, which throws if that file is
            // missing because nothing here catches it.
            if (rDataFn.IndexOfAny(new char[] { '%'/*percent*/, '*'/*asterisk*/ }) != -1)
            {
                result = ProcessMultiple(rDataFn);
            }
            else
            {
                result = ProcessXML(rDataFn);
            }

            // Skriver til fil; Overskriver. 
            StreamWriter SW;
            // The relative path resolves against the current working directory, and the file is
            // written even when result is empty.
            SW = new StreamWriter(".\\jour.txt");
            using (SW)
            {
                SW.Write(result);
                SW.Close();
            }
            
        }

        /// <summary>
        /// Splits a wildcard path at its last backslash into a directory and a search pattern, and
        /// returns the joined journal text of the matching files in the order
        /// Directory.EnumerateFiles yields them.
        /// </summary>
        private static String ProcessMultiple(String raaDataFn)
        {
            String multipleResult = String.Empty;

            String rDataDir = String.Empty;  
            String rDataFilter = String.Empty;
            // For example, "C:\exp\*.xml" gives directory "C:\exp" and pattern "*.xml", while a
            // bare "*.xml" searches ".". Only backslashes count as separators, so a path written
            // with forward slashes takes the else branch whole.
            if (raaDataFn.Contains(@"\"))
            {
                rDataDir = raaDataFn.Substring(0, raaDataFn.LastIndexOf(@"\"));
                rDataFilter = raaDataFn.Substring(raaDataFn.LastIndexOf(@"\") + 1);
            }
            else
            {
                rDataDir = ".";
                rDataFilter = raaDataFn;
            } 

            // This call and the loop sit outside the try, so a missing directory throws out of the
            // method instead of being skipped like an unreadable file.
            IEnumerable<String> fileList = Directory.EnumerateFiles(rDataDir, rDataFilter);
            foreach (String f in fileList)
            {
                // Each block already ends in "\r\n", so blocks for several files follow on
                // separate lines with no blank line between them. A file that cannot be read is
                // left in place and skipped, so the files already read still reach the journal.
                try
                {
                    multipleResult += ProcessXML(f);
                }
                catch (Exception)
                {
                }
            }

            return multipleResult;
        }

        /// <summary>
        /// Loads one XML file and copies fixed right-eye (R) and left-eye (L) measurements into
        /// strings. It returns them as journal sections and deletes the input file just before
        /// returning.
        /// </summary>
        private static String ProcessXML(String raaDataFn)
        {
            /* Generelle variabler */
            String resultJournal = String.Empty;

            /* Autorefraktor variabler*/
            String raR_Sfære = String.Empty;
            // Each value starts empty and stays empty when its element is missing, so "" later
            // means "not in the file", and the sections below test that to decide what to print.
            String raR_Cylinder = String.Empty;
            String raR_Akse = String.Empty;
            String raL_Sfære = String.Empty;
            String raL_Cylinder = String.Empty;
            String raL_Akse = String.Empty;

            /* Keratometri variabler */
            String rkR1_Krumningsradius = String.Empty;
            String rkR1_Optisk_Styrke = String.Empty;
            String rkR1_Akse = String.Empty;
            String rkR2_Krumningsradius = String.Empty;
            String rkR2_Optisk_Styrke = String.Empty;
            String rkR2_Akse = String.Empty;
            String lkR1_Krumningsradius = String.Empty;
            String lkR1_Optisk_Styrke = String.Empty;
            String lkR1_Akse = String.Empty;
            String lkR2_Krumningsradius = String.Empty;
            String lkR2_Optisk_Styrke = String.Empty;
            String lkR2_Akse = String.Empty;

            /* Subjektiv refraksjon variabler*/
            String rsR_Sfære = String.Empty;
            String rsR_Cylinder = String.Empty;
            String rsR_Akse = String.Empty;
            String rsL_Sfære = String.Empty;
            String rsL_Cylinder = String.Empty;
            String rsL_Akse = String.Empty;

            /* Visus variabler */
            String avsR_Visus = String.Empty;
            String avsL_Visus = String.Empty;

            /* Visus korrigert variabler*/
            String avcR_Visus = String.Empty;
            String avcL_Visus = String.Empty;

            /* Midlere tension variabler*/
            String rtR_Mmhg = String.Empty;
            String rtL_Mmhg = String.Empty;

            /*Korrigert tension variabler*/
            String ktR_Mmhg = String.Empty;
            String ktL_Mmhg = String.Empty;

            /* Korneal tykkelse variabler */
            String krR_Tykkelse = String.Empty;
            String krL_Tykkelse = String.Empty;

            // Three node slots are reused for every group. Each slot a group uses is reassigned
            // before its null check, so a value never carries over from one group into the next.
            XmlNode xml_node, xml_nodeR, xml_nodeA;
            Encoding codepage = Encoding.GetEncoding(1252);

            // The reader is disposed when this block ends, so the file is no longer open when
            // File.Delete removes it at the end. The whole text is passed to LoadXml as a string,
            // so the StreamReader, not the XML parser, decodes the characters.
            using (TextReader tr = new StreamReader(raaDataFn))
            {
                XmlDocument xDoc = new XmlDocument();
                // With XmlResolver null, loading fetches no external DTD or entity from other
                // files or URLs.
                xDoc.XmlResolver = null;
                xDoc.LoadXml(tr.ReadToEnd());
                XmlElement root = xDoc.DocumentElement;

                /* Hente data om Autorefraktor fra xml fil */
                xml_node = root.SelectSingleNode("//R/AR/ARMedian/Sphere");
                // The "//" prefix takes the first matching element anywhere in the document, so if
                // the file holds several R/AR/ARMedian blocks, only the first in document order is
                // used.
                xml_nodeR = root.SelectSingleNode("//R/AR/ARMedian/Cylinder");
                xml_nodeA = root.SelectSingleNode("//R/AR/ARMedian/Axis");
                // InnerText is copied as written, without parsing, so text such as "-1.25" or
                // "+0.50" appears in the journal unchanged.
                if (xml_node != null) raR_Sfære = xml_node.InnerText;
                if (xml_nodeR != null) raR_Cylinder = xml_nodeR.InnerText;
                if (xml_nodeA != null) raR_Akse = xml_nodeA.InnerText;

                xml_node = root.SelectSingleNode("//L/AR/ARMedian/Sphere");
                xml_nodeR = root.SelectSingleNode("//L/AR/ARMedian/Cylinder");
                xml_nodeA = root.SelectSingleNode("//L/AR/ARMedian/Axis");
                if (xml_node != null) raL_Sfære = xml_node.InnerText;
                if (xml_nodeR != null) raL_Cylinder = xml_nodeR.InnerText;
                if (xml_nodeA != null) raL_Akse = xml_nodeA.InnerText;

                /* Hente data om Keratometri fra xml fil */
                xml_node = root.SelectSingleNode("//R/KM/KMMedian/R1/Radius");
                // Of the radius values, only the R1 radius is tested later, to decide whether an
                // eye's keratometry line is printed; the line itself shows power and axis.
                xml_nodeR = root.SelectSingleNode("//R/KM/KMMedian/R1/Power");
                xml_nodeA = root.SelectSingleNode("//R/KM/KMMedian/R1/Axis");
                if (xml_node != null) rkR1_Krumningsradius = xml_node.InnerText;
                if (xml_nodeR != null) rkR1_Optisk_Styrke = xml_nodeR.InnerText;
                if (xml_nodeA != null) rkR1_Akse = xml_nodeA.InnerText;

                xml_node = root.SelectSingleNode("//R/KM/KMMedian/R2/Radius");
                xml_nodeR = root.SelectSingleNode("//R/KM/KMMedian/R2/Power");
                xml_nodeA = root.SelectSingleNode("//R/KM/KMMedian/R2/Axis");
                if (xml_node != null) rkR2_Krumningsradius = xml_node.InnerText;
                if (xml_nodeR != null) rkR2_Optisk_Styrke = xml_nodeR.InnerText;
                if (xml_nodeA != null) rkR2_Akse = xml_nodeA.InnerText;

                xml_node = root.SelectSingleNode("//L/KM/KMMedian/R1/Radius");
                xml_nodeR = root.SelectSingleNode("//L/KM/KMMedian/R1/Power");
                xml_nodeA = root.SelectSingleNode("//L/KM/KMMedian/R1/Axis");
                if (xml_node != null) lkR1_Krumningsradius = xml_node.InnerText;
                if (xml_nodeR != null) lkR1_Optisk_Styrke = xml_nodeR.InnerText;
                if (xml_nodeA != null) lkR1_Akse = xml_nodeA.InnerText;

                xml_node = root.SelectSingleNode("//L/KM/KMMedian/R2/Radius");
                xml_nodeR = root.SelectSingleNode("//L/KM/KMMedian/R2/Power");
                xml_nodeA = root.SelectSingleNode("//L/KM/KMMedian/R2/Axis");
                if (xml_node != null) lkR2_Krumningsradius = xml_node.InnerText;
                if (xml_nodeR != null) lkR2_Optisk_Styrke = xml_nodeR.InnerText;
                if (xml_nodeA != null) lkR2_Akse = xml_nodeA.InnerText;

                /* Hente data om Visus og Subjektiv Refraksjon fra xml fil */
                xml_node = root.SelectSingleNode("//R/VA/UCVA");
                xml_nodeR = root.SelectSingleNode("//R/VA/BCVA");
                if (xml_node != null) avsR_Visus = xml_node.InnerText;
                if (xml_nodeR != null) avcR_Visus = xml_nodeR.InnerText;

                xml_node = root.SelectSingleNode("//L/VA/UCVA");
                xml_nodeR = root.SelectSingleNode("//L/VA/BCVA");
                if (xml_node != null) avsL_Visus = xml_node.InnerText;
                if (xml_nodeR != null) avcL_Visus = xml_nodeR.InnerText;

                xml_node = root.SelectSingleNode("//R/SR/Sphere");
                xml_nodeR = root.SelectSingleNode("//R/SR/Cylinder");
                xml_nodeA = root.SelectSingleNode("//R/SR/Axis");
                if (xml_node != null) rsR_Sfære = xml_node.InnerText;
                if (xml_nodeR != null) rsR_Cylinder = xml_nodeR.InnerText;
                if (xml_nodeA != null) rsR_Akse = xml_nodeA.InnerText;

                xml_node = root.SelectSingleNode("//L/SR/Sphere");
                xml_nodeR = root.SelectSingleNode("//L/SR/Cylinder");
                xml_nodeA = root.SelectSingleNode("//L/SR/Axis");
                if (xml_node != null) rsL_Sfære = xml_node.InnerText;
                if (xml_nodeR != null) rsL_Cylinder = xml_nodeR.InnerText;
                if (xml_nodeA != null) rsL_Akse = xml_nodeA.InnerText;

                /* Hente data om Trykkmåling fra xml fil */
                xml_node = root.SelectSingleNode("//R/NT/NTAverage/mmHg");
                xml_nodeR = root.SelectSingleNode("//R/NT/CorrectedIOP/Corrected/mmHg");
                if (xml_node != null) rtR_Mmhg = xml_node.InnerText;
                if (xml_nodeR != null) ktR_Mmhg = xml_nodeR.InnerText;

                xml_node = root.SelectSingleNode("//L/NT/NTAverage/mmHg");
                xml_nodeR = root.SelectSingleNode("//L/NT/CorrectedIOP/Corrected/mmHg");
                if (xml_node != null) rtL_Mmhg = xml_node.InnerText;
                if (xml_nodeR != null) ktL_Mmhg = xml_nodeR.InnerText;

                xml_node = root.SelectSingleNode("//R/PACHY/PACHYAverage/Thickness");
                if (xml_node != null) krR_Tykkelse = xml_node.InnerText;

                xml_node = root.SelectSingleNode("//L/PACHY/PACHYAverage/Thickness");
                if (xml_node != null) krL_Tykkelse = xml_node.InnerText;
            }

            /* generere streng, Autorefraktor */
            if ((raR_Sfære != "") || (raL_Sfære != ""))
            {
                // Autorefraktor is the first section, so resultJournal is still empty here and no
                // line break comes before it.
                if (resultJournal.Length > 0) resultJournal = resultJournal + "\r\n";
                resultJournal = resultJournal + "Autorefraktor, ";

                // Only sphere decides whether an eye is printed; cylinder and axis are added even
                // when empty, so sphere "-1.25" with both others missing gives "O.D: -1.25 / ".
                if (raR_Sfære != "") resultJournal = resultJournal + "O.D: " + raR_Sfære + " " + raR_Cylinder + "/" + raR_Akse + " ";
                if (raL_Sfære != "") resultJournal = resultJournal + "O.S: " + raL_Sfære + " " + raL_Cylinder + "/" + raL_Akse + " ";
            }

            /* generere streng, Keratometri */
            if ((rkR1_Krumningsradius != "") || (lkR1_Krumningsradius != ""))
            {
                // This section always opens with a line break, so without an Autorefraktor section
                // before it the journal begins with an empty line.
                resultJournal = resultJournal + "\r\nKeratometri, ";
                // Each eye's line ends in "\r\n", and any later section or the final break adds
                // another, which leaves a blank line after keratometry. R2 values print even when
                // empty: R1 power "43.25", axis "180" and no R2 give "o.d; K1 43.25/180 K2 /".
                if (rkR1_Krumningsradius != "") resultJournal = resultJournal + "o.d; K1 " + rkR1_Optisk_Styrke + "/" + rkR1_Akse
                        + " K2 " + rkR2_Optisk_Styrke + "/" + rkR2_Akse + "\r\n";
                if (lkR1_Krumningsradius != "") resultJournal = resultJournal + "o.s; K1 " + lkR1_Optisk_Styrke + "/" + lkR1_Akse
                        + " K2 " + lkR2_Optisk_Styrke + "/" + lkR2_Akse + "\r\n";
            }

            /* generere streng, Subjektiv Refraksjon */
            if ((rsL_Sfære != "") || (rsR_Sfære != ""))
            {
                // Same layout as Autorefraktor, but it always starts on a new line.
                resultJournal = resultJournal + "\r\nSubjektiv refraksjon, ";
                if (rsR_Sfære != "") resultJournal = resultJournal + "O.D: " + rsR_Sfære + " " + rsR_Cylinder + "/" + rsR_Akse + " ";
                if (rsL_Sfære != "") resultJournal = resultJournal + "O.S: " + rsL_Sfære + " " + rsL_Cylinder + "/" + rsL_Akse + " ";
            }

            /* generere streng, Visus */
            if ((avsL_Visus != "") || (avsR_Visus != ""))
            {
                resultJournal = resultJournal + "\r\nVisus, ";
                // The right value is followed by a space and the left is not, so both present give
                // "Visus, o.d; 0.8 o.s; 1.0", and a right eye alone leaves a trailing space.
                if (avsR_Visus != "") resultJournal = resultJournal + "o.d; " + avsR_Visus + " ";
                if (avsL_Visus != "") resultJournal = resultJournal + "o.s; " + avsL_Visus;
            }

            /* generere streng, Visus korrigert */
            if ((avcR_Visus != "") || (avcL_Visus != ""))
            {
                resultJournal = resultJournal + "\r\nVisus korrigert, ";
                if (avcR_Visus != "") resultJournal = resultJournal + "o.d; " + avcR_Visus + " ";
                if (avcL_Visus != "") resultJournal = resultJournal + "o.s; " + avcL_Visus;
            }

            /* generere streng, Trykkmåling */
            if ((rtR_Mmhg != "") || (rtL_Mmhg != ""))
            {
                // Tension adds a line break only when text already exists, so with no earlier
                // section the journal begins directly with this line.
                if (resultJournal.Length > 0) resultJournal = resultJournal + "\r\n";
                // Both eyes share one right/left pair even if one is missing, so a right value of
                // "15" with no left gives "Tension(PT): 15/ mmHg".
                resultJournal = resultJournal + "Tension(PT): " + rtR_Mmhg + "/" + rtL_Mmhg + " mmHg";
            }

            /* generere streng, Korrigert trykkmåling */
            if ((ktR_Mmhg != "") || (ktL_Mmhg != ""))
            {
                // Uses the same right/left pairing as tension, but always starts on a new line,
                // even as the first text.
                resultJournal = resultJournal + "\r\nKorrigert tension(PT): " + ktR_Mmhg + "/" + ktL_Mmhg + " mmHg";
            }

            /* generere streng, Korneal tykkelse */
            if ((krR_Tykkelse != "") || (krL_Tykkelse != ""))
            {
                // Thickness follows the same pairing, with the unit written as "um".
                resultJournal = resultJournal + "\r\nKorneal tykkelse: " + krR_Tykkelse + "/" + krL_Tykkelse + " um";
            }

            /* Rydde opp XML filen */
            File.Delete(raaDataFn);
            // This break is added even when no section was produced, so a file with no recognised
            // data still adds "\r\n" to the journal.
            resultJournal = resultJournal + "\r\n";
            return resultJournal;
        }

    }
}
