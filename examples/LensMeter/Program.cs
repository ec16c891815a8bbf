// Example program for 009 (EvnoBex.Domain): reads a lens meter measurement XML file for each eye
// (right eye OphthalmologyMeasureLMR, left eye OphthalmologyMeasureLML), prints its values and writes
// each measurement back as XML beside its input (<name>.out.xml).
// Usage: mono LensMeter.exe RIGHT_EYE.xml LEFT_EYE.xml
using System;
using System.IO;
using System.Xml.Serialization;
using EvnoBex.Domain;

namespace LensMeter
{
    internal class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("Usage: LensMeter.exe RIGHT_EYE.xml LEFT_EYE.xml");
                return 1;
            }

            var right = Read<OphthalmologyMeasureLMR>(args[0]);
            Print("Right", right.Sphare, right.Cylinder, right.Axis, right.ADD, right.Prism, right.PrismBase);
            WriteBack(args[0], right);

            var left = Read<OphthalmologyMeasureLML>(args[1]);
            Print("Left", left.Sphare, left.Cylinder, left.Axis, left.ADD, left.Prism, left.PrismBase);
            WriteBack(args[1], left);
            return 0;
        }

        private static T Read<T>(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        private static void WriteBack<T>(string path, T measure)
        {
            var target = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), Path.GetFileNameWithoutExtension(path) + ".out.xml");
            using (var stream = File.Create(target))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, measure);
            }
            Console.WriteLine("  written back to " + target);
        }

        private static void Print(string eye, Sphare[] sphere, Cylinder[] cylinder, Axis[] axis, ADD[] add, Prism[] prism, PrismBase[] prismBase)
        {
            Console.WriteLine($"{eye} eye: sphere {First(sphere, v => v.Value)}, cylinder {First(cylinder, v => v.Value)} x {First(axis, v => v.Value)}, " +
                              $"ADD {First(add, v => v.Value)}, prism {First(prism, v => v.Value)} base {First(prismBase, v => v.Value)}");
        }

        private static string First<T>(T[] values, Func<T, string> value) where T : class
        {
            return values != null && values.Length > 0 && values[0] != null ? value(values[0]) : "-";
        }
    }
}
