using System.Linq;

/// <summary>Pieces of input scripts: screen fractions, y up from the bottom.</summary>
public static class Script {
    /// <summary>The intro plays, and the menu's title room has faded in.</summary>
    public const string ToMenu = "wait 11\n";
    /// <summary>From the title room one room left, to the shop's door, and through it.</summary>
    public const string ToShop = "drag 0.2 0.5 0.8 0.5 0.3\nwait 2\ntap 0.5 0.5\nwait 3\n";
    /// <summary>In the shop: the pack of 180,000 coins (right third of the middle band).</summary>
    public const string BuyBiggestPack = "tap 0.8 0.5\nwait 1.5\n";
    /// <summary>In the shop: back, the top right corner.</summary>
    public const string ShopBack = "tap 0.9 0.9\nwait 3\n";
    /// <summary>From the title room on to the level browser's first level.</summary>
    public const string ToBrowser = "drag 0.8 0.5 0.2 0.5 0.3\nwait 2\n";
    /// <summary>In the browser: the right arrow, to the next level.</summary>
    public const string NextLevel = "tap 0.9 0.5\nwait 2\n";
    /// <summary>In the browser: the level in the middle, then the confirm dialog's left half.</summary>
    public const string Unlock = "tap 0.5 0.5\nwait 1\ntap 0.4 0.5\nwait 1.5\n";
    /// <summary>In the browser: the unlocked level in the middle.</summary>
    public const string Play = "tap 0.5 0.5\n";
    /// <summary>The tutorial's first and second showing: wait for the tick and tap it.</summary>
    public const string FirstSchool = "wait 23\ntap 0.9 0.1\n";
    public const string SecondSchool = "wait 8\ntap 0.9 0.1\n";
    /// <summary>The level has faded in.</summary>
    public const string LevelIn = "wait 3\n";
    /// <summary>Back, by the Escape key.</summary>
    public const string Escape = "key Escape\nwait 3\n";
    /// <summary>From the title room to the settings room, three rooms to the left.</summary>
    public const string ToSettings = "drag 0.2 0.5 0.8 0.5 0.3\nwait 1.5\ntap 0.1 0.5\nwait 1.5\ntap 0.1 0.5\nwait 1.5\n";

    /// <summary>Buys coins in the shop and comes back to the title room.</summary>
    public static string BuyCoins(int packs) {
        return ToShop + string.Concat(Enumerable.Repeat(BuyBiggestPack, packs)) + ShopBack;
    }

    /// <summary>Level 1, free and first in the browser, from the title room on a first start.</summary>
    public const string FirstLevel = ToBrowser + Play + FirstSchool + LevelIn;

    /// <summary>From the title room: level 1 with the tutorial twice, then a third start, which is due an ad.</summary>
    public const string ToThirdStart = FirstLevel + Escape + ToBrowser + Play + SecondSchool + LevelIn + Escape + ToBrowser + Play + "wait 3\n";
}
