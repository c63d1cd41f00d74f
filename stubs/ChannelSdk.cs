// Stand-in for the channel SDK (ads, billing, rating, toasts), which can't be had here: not the
// SDK, plain stand-ins that print what they are asked. Ads are on but no rewarded ad is ever ready;
// billing answers unpaid unless a test's own call sets answerPaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TJAds
{
    public enum Place
    {
        lobby
    }

    public class Param
    {
        public Place place;
    }

    public static void ShowBanner(Param param) { Debug.Log("ads: banner shown at " + param.place); }
    public static void RemoveBanner(Param param) { Debug.Log("ads: banner removed"); }
    public static bool RewardReady() { return false; }
}

public static class TJCfg
{
    public static bool adOpen = true;
}

public static class TJApp
{
    public static string channel = "local";

    public static void Quit() { Application.Quit(); }
}

public static class TJIap
{
    // Set by tests only: the start never does.
    public static bool answerPaid;

    public class Product
    {
        public float price;
        public string name;
        public string description;
    }

    public class Param
    {
        public Product product = new Product();
        public Dictionary<VELMENEX.DevKit.EventType, Action> cbi = new Dictionary<VELMENEX.DevKit.EventType, Action>();
    }

    public static void Purchase(Param param)
    {
        Debug.Log("billing: purchase " + param.product.name + " " + param.product.price + (answerPaid ? ": paid" : ": unpaid"));
        param.cbi[answerPaid ? VELMENEX.DevKit.EventType.发放奖励 : VELMENEX.DevKit.EventType.不发奖励]();
    }
}

public class TJSDKBase
{
    public static TJSDKBase Instance = new TJSDKBase();

    public void Setup() { Debug.Log("sdk: setup"); }
    public void ShowToast(string text) { Debug.Log("toast: " + text); }
    public void RateGame(BelviNia.Rate.RateApp.Channel channel) { Debug.Log("sdk: rate the game on " + channel); }
}

namespace TJ.DevKit
{
    public static class TJDK
    {
        public static string GO = "sdk: ready";
    }
}

namespace VELMENEX.DevKit
{
    public enum EventType
    {
        发放奖励,
        不发奖励
    }
}

namespace BelviNia.Rate
{
    public static class RateApp
    {
        public enum Channel
        {
            local
        }
    }
}
