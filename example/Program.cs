// The start: does the host program's part for one image. It reads the image named by the first
// argument, sets Name=Value arguments on the settings, runs the plug-in and prints its verdicts;
// the result picture goes to the file named by the second argument.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DALBENIA;
using HalconDotNet;

namespace Example
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: example IMAGE OUTPUT.png [Name=Value ...]");
                return 2;
            }
            HOperatorSet.ReadImage(out HObject image, args[0]);
            var alg = new AlgVar_TALRADOR();
            for (int i = 2; i < args.Length; i++)
            {
                string[] kv = args[i].Split(new[] { '=' }, 2);
                var prop = TypeDescriptor.GetProperties(alg)[kv[0]] ?? throw new ArgumentException("no setting " + kv[0]);
                prop.SetValue(alg, prop.Converter.ConvertFromInvariantString(kv[1]));
            }
            var plugin = new SolorDetect_TALRADOR();
            plugin.InitDetectList();
            plugin.InitAlgVar(alg);
            plugin.UpdataPare(image, new List<object>());
            plugin.TestMain();
            HObject picture = plugin.DrawDisplayImg();
            foreach (var result in plugin.DetectResultList)
                Console.WriteLine("verdict: " + result.TestItemName + " " + (result.TestResult ? "OK" : "NG"));
            Console.WriteLine("testInfo: " + plugin.testInfo);
            Console.WriteLine("testError: " + plugin.testError);
            HOperatorSet.WriteImage(picture, "png", 0, args[1]);
            return 0;
        }
    }
}
