// The start: plays the phone (see Phone.cs) with the touches read from standard input, one a line, and prints the
// screen after each; it stops at quit, which sends the app to sleep, or at the end of its input.
using System;

namespace DeviceStandIn
{
    static class Program
    {
        static int Main()
        {
            var phone = new Phone();
            try {
                Console.Write(phone.Start(Environment.GetEnvironmentVariable("JALRALIO_BASE_URL")));
                for (string line; (line = Console.ReadLine()) != null;) {
                    line = line.Trim();
                    if (line == "")
                        continue;
                    Console.WriteLine("> " + line);
                    if (line == "quit") {
                        phone.Quit();
                        return 0;
                    }
                    string shown = phone.Do(line);
                    Console.Write(shown);
                    if (shown.StartsWith("(the app closed)"))
                        return 0;
                }
                return 0;
            }
            catch (Exception e) {
                Console.WriteLine("(the app crashed) " + e);
                return 1;
            }
        }
    }
}
