// Stand-in for the game's C++ engine (not here): its start. Runs the scripts on a scene file and a keys file.
using System;
using System.IO;

namespace EngineStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            Natives.Register(); // before Mono compiles any script method that makes an internal call
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: mono Engine.exe SCENE_FILE KEYS_FILE");
                return 2;
            }
            new Engine(Console.Out).Run(args[0], Keys.Parse(File.ReadAllText(args[1])));
            return 0;
        }
    }
}
