using System;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// Starts the game as a fresh process would: a fresh engine, the PlayerPrefs file, the game's
    /// statics, the ad and store services with the store's prices, the platform, the promo URL,
    /// the scene builders, and build scene 0.
    /// </summary>
    public static class Boot
    {
        /// <summary>KNET.json_path for the scene builder (environment variable PROMO_URL, empty by default).</summary>
        public static string promoUrl = "";

        public static void Start(string prefsPath)
        {
            Engine.Reset();
            PlayerPrefs.path = prefsPath;
            KNET.launchCount = 0;
            KNET.viewed = false;
            KNET.loadedImage = null;
            Chartboost.Reset();
            Catalogue.Reset();
            foreach (var p in Scenes.BonePacks) Catalogue.prices[p.id] = p.price;
            foreach (var p in Scenes.OneTime) Catalogue.prices[p.id] = p.price;
            Application.platform = RuntimePlatform.Android;
            promoUrl = Environment.GetEnvironmentVariable("PROMO_URL") ?? "";
            Scenes.Register();
            SceneManager.LoadScene(0);
        }
    }
}
