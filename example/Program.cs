// The start: hosts the scripts as Unity on the headset would, on the engine stand-in. Typed input,
// a command a line (see README.md); the persistent data folder comes from --data DIR or SAFETY_DATA.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var data = Environment.GetEnvironmentVariable("SAFETY_DATA") ?? "data";
            if (args.Length == 2 && args[0] == "--data") data = args[1];
            Application.persistentDataPath = Path.GetFullPath(data);
            var quit = false;
            Application.quitting += () => quit = true;
            Scenes.Register();
            Engine.Boot("Boot");
            Engine.Run(1);
            string line;
            while (!quit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!Headset.Do(line)) break;
            }
            if (quit) Console.WriteLine("The app has quit.");
        }
    }
}
