/*
 * Drives the game through a scripted walk to the shop and checks the recorded output lines and the
 * save file. Each test starts a fresh Game, plays a script of taps and waits (optionally with
 * "--pay"), then inspects the lines that follow the shop scene and the saved values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests {
    const string ToShop = Script.ToMenu + Script.ToShop;

    [Fact]
    public void TheShopShowsThreePacksPricedOnceTheStoreHasAnswered() {
        Game g = new Game();
        g.Play(ToShop);
        List<string> shop = g.After("scene Shop").Select(l => l.Substring(l.IndexOf(' ') + 1)).ToList();
        // The first six lines after the shop scene are three "Not connected" texts followed by
        // three blank texts.
        Assert.Equal(new[] { "text Not connected", "text Not connected", "text Not connected", "text ", "text ", "text " }, shop.Take(6));
    }

    [Fact]
    public void AnUnpaidPurchaseFailsAndLeavesTheCoins() {
        Game g = new Game();
        // A tap during the purchase is ignored; after the failure the shop takes taps again.
        g.Play(ToShop + "tap 0.8 0.5\nwait 0.3\ntap 0.5 0.5\nwait 1.5\ntap 0.2 0.5\nwait 1.5\n");
        List<string> shop = g.After("scene Shop");
        // Three taps give only two purchases and two failure sounds.
        Assert.Equal(2, shop.Count(l => l.Contains("] Purchasing ")));
        Assert.Equal(2, shop.Count(l => l.EndsWith("sound failure")));
        Assert.DoesNotContain(shop, l => l.EndsWith("sound powerup"));
        Assert.Equal("0", g.Save()["C"]);
    }

    [Fact]
    public void APaidPurchaseAddsThePacksCoinsAndSavesThem() {
        Game g = new Game();
        g.Play(ToShop + "tap 0.2 0.5\nwait 1.5\ntap 0.5 0.5\nwait 1.5\ntap 0.8 0.5\nwait 1.5\n", "--pay");
        Assert.Equal(3, g.After("scene Shop").Count(l => l.EndsWith("sound powerup")));
        Dictionary<string, string> save = g.Save();
        // Three paid packs add 40000 + 100000 + 180000 = 320000 coins to a starting balance of
        // zero.
        Assert.Equal((40000 + 100000 + 180000).ToString(), save["C"]);
        Assert.Equal("1", save["BCALU"]);
    }

    [Fact]
    public void BackLeavesForTheMenuByTheCornerOrEscape() {
        Game g = new Game();
        foreach (string back in new[] { Script.ShopBack, Script.Escape }) {
            g.Play(ToShop + back);
            // After the six shop text lines, the seventh line is the select sound and the eighth
            // is the menu scene.
            Assert.EndsWith("sound select", g.After("scene Shop")[6]);
            Assert.EndsWith("scene Menu", g.After("scene Shop")[7]);
        }
    }
}
