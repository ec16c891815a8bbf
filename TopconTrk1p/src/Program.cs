/*
 * Reads the file named by the first argument, splits it into records on 0x04 and carriage-return
 * characters, and copies fixed-position slices from records tagged with one of ten known tags. The
 * result goes to jour.txt in the current directory as labelled lines. For each tag, only the last
 * usable record counts. Lines come out in a fixed order, whatever order the records had, and a
 * line appears only if at least one of its R/L pair was found.
 */
using System;
using System.IO;

namespace TopconTrk_1p
{
    class Program
    {
        static void Main(string[] args)
        {

            // read the file
            string filename = args[0];
            string content;
            using (var sr = new StreamReader(filename))
            {
                content = sr.ReadToEnd();
            }

            // RemoveEmptyEntries drops the empty pieces left between adjacent separators, so
            // "A\r\x04B" yields just "A" and "B".
            String[] results = content.Split(new char[] { (char)0x04, (char)0x0d }, StringSplitOptions.RemoveEmptyEntries);

        

            // strings to be outputted
            string outputted = "";
            // An empty string marks a tag that was never found; the output checks near the end
            // compare against "".
            string szMIMR = String.Empty;
            string szMIML = String.Empty;
            string szCIMR = String.Empty;
            string szCIML = String.Empty;
            string szTR = String.Empty;
            string szTL = String.Empty;
            string szOAR = String.Empty;
            string szOAL = String.Empty;
            string szCAR = String.Empty;
            string szCAL = String.Empty;
          

            // choose the relevant field and give it its unique name
            foreach (string record in results)
            {
                // The tag is the text before the first space, so a record with no space is ignored
                // entirely.
                int firstSpace = record.IndexOf(" ");
            

                if (firstSpace >= 0)
                {
                    string type = record.Substring(0, firstSpace);
                    switch (type)
                    {
                        case "MIMR":
                            // Here continue applies to the foreach and moves on to the next
                            // record. A short record therefore leaves any earlier value in place.
                            // Substring(50, 5) reads indices 50 to 54, so 55 characters is the
                            // minimum.
                            if (record.Length < 55)
                                continue;
                            // A later record with the same tag overwrites this value.
                            szMIMR = record.Substring(50, 5);
                            break;

                        case "MIML":
                            if (record.Length < 55)
                                continue;
                            szMIML = record.Substring(50, 5);
                            break;
                        case "CIMR":
                            if (record.Length < 55)
                                continue;
                            szCIMR = record.Substring(50, 5);
                            break;
                        case "CIML":
                            if (record.Length < 55)
                                continue;
                            szCIML = record.Substring(50, 5);
                            break;

                        case "TR":
                            // Substring(69, 6) reads indices 69 to 74, which needs at least 75
                            // characters.
                            if (record.Length < 75)
                                continue;
                            szTR = record.Substring(69, 6);
                            break;
                        case "TL":
                            if (record.Length < 75)
                                continue;
                            szTL = record.Substring(69, 6);
                            break;

                        case "OAR":
                            if (record.Length < 19)
                                continue;
       
                            // Joins characters 4 to 15 and 16 to 18 with a slash, so a
                            // 19-character record is the shortest that fits.
                            szOAR = record.Substring(4, 12) + "/" + record.Substring(16, 3);
                            break;
                        case "OAL":
                            if (record.Length < 19)
                                continue;
                            szOAL = record.Substring(4, 12) + "/" + record.Substring(16, 3);
                            break;
                            
                        case "CAR":
                            if (record.Length < 30)
                                continue;
                            // Reads slices at 9 to 13, 14 to 16, 22 to 26 and 27 to 29. The prefix
                            // and a trailing CRLF are built in here rather than when the output
                            // line is assembled.
                            szCAR = "o.d; K1 " + record.Substring(9, 5) + "/" + record.Substring(14, 3) + " K2 " + record.Substring(22, 5) + "/" + record.Substring(27, 3) + "\r\n";
                            break;
                        case "CAL":
                            if (record.Length < 30)
                                continue;
                            szCAL = "o.s; K1 " + record.Substring(9, 5) + "/" + record.Substring(14, 3) + " K2 " + record.Substring(22, 5) + "/" + record.Substring(27, 3) + "\r\n";
                            break;
                     
                    }
                }
            }

            // Right comes before left. If only one side was found, the other side is empty, e.g.
            // "xxxxx/ mmHg".
            if ((szCIML != "") || (szCIMR != ""))
            {
                outputted = outputted + "Korrigert Tensjon(PT): " + szCIMR + "/" + szCIML + " mmHg\r\n";
            }
            if ((szMIML != "") || (szMIMR != ""))
            {
                outputted = outputted + "Tensjon(PT): " + szMIMR + "/" + szMIML + " mmHg\r\n";
            }
            if ((szTL != "") || (szTR != ""))
            {
                outputted = outputted + "Korneal tykkelse: " + szTR + "/" + szTL + " \r\n";
            }
            if ((szOAL != "") || (szOAR != ""))
            {
                // The right value is followed directly by "O.S: " with no separator between them.
                outputted = outputted + "Autorefraktor O.D: " + szOAR + "O.S: " + szOAL + "\r\n";
            }
            if ((szCAL != "") || (szCAR != ""))
            {
                // The CAR and CAL values already end in CRLF, so this line carries their line
                // breaks as well as its own.
                outputted = outputted + "Keratometri: " + szCAR + " / " + szCAL  + "\r\n";
            }


            // The path is relative to the working directory. Any existing jour.txt is overwritten,
            // and the file is still created when nothing was found.
            using (StreamWriter outputFile = new StreamWriter(@".\" + "jour.txt"))
            {
                outputFile.Write(outputted);

            }
        }
    }
}
