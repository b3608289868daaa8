// Stand-in for the phone's store (in-app billing): no money moves; a purchase is cancelled unless a test's own call sets another answer.
using System;
using UnityEngine;

public static class Store
{
    public enum Result { Paid, Cancelled, Failed }

    private static Result _answer = Result.Cancelled;

    /// <summary>For a test only: how the next purchase ends.</summary>
    public static void AnswerNextPurchase(Result answer) { _answer = answer; }

    internal static void Reset() { _answer = Result.Cancelled; }

    /// <summary>The products on sale; the stand-in sells none. The answer comes on the next frame, as the phone's does.</summary>
    public static void RequestProducts(Action<string[]> onProducts)
    {
        Debug.Log("Store products requested");
        Host.Post(() => onProducts(new string[0]));
    }

    public static void Purchase(string productId, int price, Action<Result> onResult)
    {
        Result answer = _answer;
        _answer = Result.Cancelled;
        Debug.Log("Store purchase " + productId + " (" + price + "): " + answer);
        Host.Post(() => onResult(answer));
    }
}
