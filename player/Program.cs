// The start: `player` runs the app and reads commands, one a line, from stdin; `player barcode
// IMAGE.png` and `player features IMAGE.png TRAINING.png` run the Arcolib samples.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length > 0)
        {
            var labels = args[0] == "features"
                ? App.Sample(App.LoadPicture(args[1]), File.ReadAllBytes(args[2]))
                : App.Sample(App.LoadPicture(args[1]));
            labels.ForEach(Console.WriteLine);
            return 0;
        }
        App.Start();
        string line;
        while (!Application.quitRequested && null != (line = Console.ReadLine()))
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine(App.Run(line));
            }
        }
        return 0;
    }
}
