// Stand-in for the app store behind PurchasingFunc, a billing service: no payment can be made
// here, so it answers unpaid; only a test's own call may make it answer paid.
using System;
using System.Collections.Generic;

public static class AppStore
{
    static bool s_answerPaid;
    public static readonly List<string> Requests = new List<string>();

    public static void SetAnswerPaidForTest(bool paid) { s_answerPaid = paid; }

    public static void Purchase(string productId, Action<bool> onResult)
    {
        Requests.Add(productId);
        onResult(s_answerPaid);
    }
}
