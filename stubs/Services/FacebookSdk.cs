// Stand-in for the Facebook SDK: log in and share a link; both always succeed.
using System;

namespace Services
{
    public static class FacebookSdk
    {
        static bool loggedIn;

        static FacebookSdk()
        {
            UnityEngine.EngineHost.Resetting += Reset;
        }

        static void Reset()
        {
            loggedIn = false;
        }

        public static void Login(Action<bool> onLogin)
        {
            if (!loggedIn)
            {
                loggedIn = true;
                Console.WriteLine("Facebook: logged in");
            }
            if (onLogin != null)
            {
                onLogin(true);
            }
        }

        public static void ShareLink(string url, string title, Action<bool> onShared)
        {
            Console.WriteLine("Facebook: shared \"" + title + "\" " + url);
            if (onShared != null)
            {
                onShared(true);
            }
        }
    }
}
