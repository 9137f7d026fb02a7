// Stand-in for the platform's in-app purchase service: it always answers unpaid.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine
{
    public static class Store
    {
        // Test-only: only a test may make the store answer paid; nothing in the game or the host sets it.
        internal static bool answerPaid;

        // A purchase: the result says whether it was paid.
        public static void Buy(string productId, Action<bool> result)
        {
            Debug.Log("Store: buy " + productId + (answerPaid ? ": paid" : ": not paid"));
            result(answerPaid);
        }

        // Restoring purchases: the result says whether anything was restored.
        public static void Restore(Action<bool> result)
        {
            Debug.Log("Store: restore" + (answerPaid ? ": restored" : ": nothing to restore"));
            result(answerPaid);
        }
    }
}
