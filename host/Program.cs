using System;

/// <summary>
/// The start: plays the game in this console. Reads one command a line from standard input; the
/// prefs file that keeps the progress is named on the command line.
/// </summary>
public static class Program {

    public static void Main(string[] args) {
        Host.Start(args.Length > 0 ? args[0] : "prefs.txt");

        string line;
        while ((line = Console.ReadLine()) != null) {
            try {
                if (!Host.Execute(line)) {
                    break;
                }
            } catch (Exception e) {
                Console.WriteLine("error: " + e);
            }
        }
    }

}
