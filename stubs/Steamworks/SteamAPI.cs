// Stand-in for Steamworks.NET: the callback queue, Callback<T> and CallResult<T>; what is posted arrives at the next RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
    }

    public static class SteamAPI
    {
        static List<Action> queue = new List<Action>();
        static ulong lastCall;
        internal static int session;

        // a fresh engine meets a fresh client: nothing queued, nothing kept, earlier handlers no longer called
        internal static void Reset()
        {
            queue.Clear();
            session++;
            SteamUserStats.Clear();
        }

        public static void RunCallbacks()
        {
            List<Action> due = queue;
            queue = new List<Action>();
            foreach (Action deliver in due) deliver();
        }

        internal static void Post<T>(T data)
        {
            queue.Add(() => Callback<T>.Deliver(data));
        }

        internal static SteamAPICall_t Call<T>(T result)
        {
            SteamAPICall_t call = new SteamAPICall_t(++lastCall);
            queue.Add(() => CallResult<T>.Deliver(call, result));
            return call;
        }
    }

    public class Callback<T>
    {
        static readonly List<Callback<T>> registered = new List<Callback<T>>();
        Action<T> handler;
        int session;

        public static Callback<T> Create(Action<T> func)
        {
            Callback<T> c = new Callback<T> { handler = func, session = SteamAPI.session };
            registered.Add(c);
            return c;
        }

        internal static void Deliver(T data)
        {
            foreach (Callback<T> c in registered.ToArray()) if (c.session == SteamAPI.session) c.handler(data);
        }
    }

    // the handler gets the result and whether the call failed
    public class CallResult<T>
    {
        static readonly List<CallResult<T>> waiting = new List<CallResult<T>>();
        Action<T, bool> handler;
        SteamAPICall_t call;

        public static CallResult<T> Create(Action<T, bool> func)
        {
            return new CallResult<T> { handler = func };
        }

        public void Set(SteamAPICall_t hAPICall)
        {
            call = hAPICall;
            waiting.Add(this);
        }

        internal static void Deliver(SteamAPICall_t done, T result)
        {
            foreach (CallResult<T> r in waiting.FindAll(r => r.call.m_SteamAPICall == done.m_SteamAPICall))
            {
                waiting.Remove(r);
                r.handler(result, false);
            }
        }
    }
}
