using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Threading;
using ConnectionProfile;
using ConnectionSetupBL;
using Jalvonex.Utilities.OneInstance;

namespace Start
{
    /// <summary>
    /// The wizard's start: runs one flow of ConnectionSetup from an EntryPoint name and stands in for
    /// its UI on the console. Each message and question is printed by name; each question takes one
    /// line of standard input: a UserSelection name, optionally after "select N" (the user picks
    /// network N of the list shown), "key TEXT" (what the user types as key or PIN), "router MODEL"
    /// (the router model picked from the list shown) and "login USER PASSWORD" (what the user types
    /// to log in to the router), or an empty line (the page is only shown), or "switch": the
    /// hardware switch came on.
    /// It exits on ProcessFinished or ProcessClosed, or when the input has ended and the flow asks
    /// again, or when the flow stays quiet for a minute.
    /// </summary>
    public static class Program
    {
        private static ObservableCollection<NetworkProfile> _shownNetworks;
        // Set on the way out: Mono aborts the flow thread still waiting for an answer, and the flow
        // reports that as ProcessFinished, which no user saw.
        private static bool _exiting;

        public static int Main(string[] args)
        {
            EntryPoint entry;
            if (args.Length != 1 || !Enum.TryParse(args[0], out entry))
            {
                Console.WriteLine("usage: Wizard.exe " + string.Join("|", Enum.GetNames(typeof(EntryPoint))));
                return 2;
            }
            if (!ExistInstance.Run())
            {
                Console.WriteLine("The wizard is already running.");
                return 1;
            }

            ConnectionSetup setup = ConnectionSetup.GetInstance();
            var questions = new BlockingCollection<Question>();
            var events = new AutoResetEvent(false);
            var finished = new ManualResetEvent(false);
            setup.MessageEvent += message =>
            {
                if (_exiting)
                    return;
                Console.WriteLine("message: " + message);
                events.Set();
                if (message == Message.ProcessFinished || message == Message.ProcessClosed)
                    finished.Set();
            };
            setup.QuestionEvent += question =>
            {
                Console.WriteLine("question: " + question);
                if (question == Question.showNetworkList)
                    ShowNetworks();
                // As the wizard's page does, the push-button page starts WPS while the user goes
                // to press the router's button.
                if (question == Question.pushWpsButton)
                    ThreadPool.QueueUserWorkItem(setup.ConnectUsingPBC);
                if (question == Question.vwwRouterSelection)
                    ShowRouters();
                // As the wizard's page does, the router page runs the router script before the user
                // goes on; here without a browser window.
                if (question == Question.vwwIEAccessingRouter)
                    Console.WriteLine("RetrieveRouterInfo: " + setup.router.RetrieveRouterInfo(IntPtr.Zero));
                questions.Add(question);
                events.Set();
                return true;
            };

            var inputEnded = new ManualResetEvent(false);
            var reader = new Thread(() =>
            {
                string line;
                Question question;
                while ((line = Console.ReadLine()) != null && questions.TryTake(out question, 60000))
                {
                    if (line.Trim() == "switch")
                        setup.SwitchOnAREvent.Set();
                    else
                        Answer(setup, line);
                }
                inputEnded.Set();
            }) { IsBackground = true };

            setup.CreateConnection(entry);
            reader.Start();

            if (WaitHandle.WaitAny(new WaitHandle[] { finished, inputEnded }) == 1)
            {
                // The input has ended: wait for the flow to finish, to ask a question nobody can
                // answer, or to stay quiet.
                while (questions.Count == 0 && !finished.WaitOne(0) && events.WaitOne(60000))
                {
                }
            }
            _exiting = true;
            return 0;
        }

        private static void ShowNetworks()
        {
            _shownNetworks = AvailableNetworkListManager.GetInstance().NetworkList;
            int n = 1;
            foreach (NetworkProfile network in _shownNetworks)
            {
                Console.WriteLine("  {0}. {1}{2}{3}", n++, network.SSID,
                    network.IsSecurityEnabled ? " (secured)" : " (open)",
                    network.IsWpsSupported ? " WPS 0x" + network.WpsConfigMethods.ToString("x4") : "");
            }
        }

        private static void ShowRouters()
        {
            string maker = Router.GetDefaultRouterManufacturer();
            foreach (string man in Router.GetRouterMan())
                Console.WriteLine("  {0}{1}: {2}", man, man == maker ? " (default)" : "", string.Join(", ", Router.GetRouterModel(man)));
        }

        private static void Answer(ConnectionSetup setup, string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int i = 0;
            if (i + 1 < words.Length && words[i] == "select")
            {
                int picked = int.Parse(words[i + 1]) - 1;
                for (int n = 0; n < _shownNetworks.Count; n++)
                    _shownNetworks[n].IsSelected = n == picked;
                i += 2;
            }
            if (i + 1 < words.Length && words[i] == "key")
            {
                AvailableNetworkListManager.GetInstance().GetSelectedProfile().SecurityKey = words[i + 1];
                i += 2;
            }
            if (i + 1 < words.Length && words[i] == "router")
            {
                Router.myRouterInfo.RouterModel = words[i + 1];
                Router.myRouterInfo.RouterManName = Router.GetRouterMan().Find(man => Router.GetRouterModel(man).Contains(words[i + 1]));
                i += 2;
            }
            if (i + 2 < words.Length && words[i] == "login")
            {
                Router.myRouterInfo.RouterUsername = words[i + 1];
                Router.myRouterInfo.RouterPassword = words[i + 2];
                i += 3;
            }
            if (i < words.Length)
            {
                setup.TheUserSelection = (UserSelection)Enum.Parse(typeof(UserSelection), words[i]);
                setup.UserInputAREvent.Set();
            }
        }
    }
}
