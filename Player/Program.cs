// Starts the game (or, with --mode plane|shot, that mode) and feeds it commands from a script file or from standard input,
// one a line.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        string mode = null, file = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--mode" && i + 1 < args.Length) mode = args[++i];
            else file = args[i];
        }
        var host = new Host(Console.Out);
        host.Start(mode);
        using (TextReader script = file != null ? new StreamReader(file) : Console.In)
            host.Run(script);
    }
}
