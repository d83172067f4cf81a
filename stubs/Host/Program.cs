// The stand-in phone: this file stands in for the phone's screen and touch. It starts the app on the stand-in
// platform (Phone.cs, DeviceServices.cs), prints the shown page as text and reads commands from standard input.
using System;

namespace StandIn
{
    public static class Program
    {
        private const string USAGE = "usage: Host [--data DIR] [--server URL]\n" +
            "commands: screen | tap N | type N TEXT | pick N ITEM | back | sleep | resume | quit;\n" +
            "while a question waits, any other line answers it (yes, no, ok, a button's text, a choice or its number, a prompt's text).";

        public static int Main(string[] args)
        {
            string data = null;
            string server = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else if (args[i] == "--server" && i + 1 < args.Length) server = args[++i];
                else
                {
                    Console.Error.WriteLine(USAGE);
                    return 2;
                }
            }

            var phone = Phone.Start(data, server);
            phone.Exiting += () =>
            {
                Console.Out.Flush();
                Environment.Exit(0);
            };
            Command(phone, phone.Launch);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                string verb = words.Length > 0 ? words[0].ToLowerInvariant() : "";
                int number = words.Length > 1 && int.TryParse(words[1], out int n) ? n : 0;
                string text = words.Length > 2 ? words[2] : "";
                switch (verb)
                {
                    case "screen":
                        Console.WriteLine(phone.Screen());
                        break;
                    case "tap" when number > 0:
                        Command(phone, () => phone.Tap(number));
                        break;
                    case "type" when number > 0:
                        Command(phone, () => phone.Type(number, text));
                        break;
                    case "pick" when number > 0:
                        Command(phone, () => phone.Pick(number, text));
                        break;
                    case "back":
                        Command(phone, phone.Back);
                        break;
                    case "sleep":
                        Command(phone, phone.Sleep);
                        break;
                    case "resume":
                        Command(phone, phone.Resume);
                        break;
                    case "quit":
                        phone.Dispose();
                        return 0;
                    default:
                        if (phone.Questions.Count > 0) Command(phone, () => phone.Answer(line.Trim()));
                        else if (verb.Length == 0) Console.WriteLine(phone.Screen());
                        else Console.WriteLine(USAGE);
                        break;
                }
            }
            phone.Dispose();
            return 0;
        }

        private static void Command(Phone phone, Action command)
        {
            try
            {
                command();
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is TimeoutException)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Console.WriteLine(phone.Screen());
        }
    }
}
