using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Solitaire.Tests
{
    public class ServicesTests
    {
        static void Buy() => Game.Run("call Main NewGamePage.OnSettingRelease", "wait 1", "call SettingPanelIOS(Clone) SettingPanel.OnClick 15", "wait 0.5",
            "tap Setting_ComfirmIAP(Clone)/btnBuy", "wait 0.5");

        [Fact]
        public void TheStoreRefusesThePurchaseAndNothingIsGranted()
        {
            Game.NewDataFolder();
            Game.Start();

            Buy();

            Assert.False(PlayerData.Instance.RemvoeAd);
            Assert.True(ComfirmPurchasePanel.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void APaidSubscriptionRemovesTheAdsUntilItExpires()
        {
            Game.NewDataFolder();
            Game.Start();
            Store.PayForTests(true);
            try { Buy(); }
            finally { Store.PayForTests(false); }

            Assert.True(PlayerData.Instance.RemvoeAd);
            Assert.InRange(PlayerData.Instance.AdExpirationDate, DateTime.UtcNow.AddDays(27), DateTime.UtcNow.AddDays(32));
            Assert.False(CommonSetting.Instance.ShowBanner);
            Assert.Contains("Thank you! The ads are removed.", UnityEngine.Object.FindObjectsOfType<AlertPanel>().Select(a => a.TitleText.text));
            Assert.True(ComfirmPurchasePanel.Instance == null);

            PlayerData.Instance.AdExpirationDate = DateTime.UtcNow.AddMinutes(-1);
            Game.Run("pause", "resume", "wait 0.5");
            Assert.False(PlayerData.Instance.RemvoeAd);
        }
    }
}
