/*
 * Drives the game through scripted input lines passed to Play ("wait n", "tap Name", "left",
 * "right") and checks the stats read through StatsManager and which panels are active, covering
 * shop cards, chests, upgrades, heroes and weapons, revives, the promotion and paid gem packs.
 * Stats are set directly with StatsManager.SetStat, some before the shop opens and some after, and
 * are read back through Stat after each step. OpenShop and DieInARun give most tests a common
 * start: past the tutorial, a wait, then the shop or a run that ends in ReviveState. TapBuy and
 * Tap turn a card or transform into a tap line that names exactly that object, so they need the
 * cards to be on screen already. Dispose switches off the ad and purchase results and clears the
 * Android purchase list before GameTest's own Dispose runs, so no purchase or ad carries into the
 * next test.
 */
using System;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EconomyTests : GameTest, IDisposable
{
    static int Stat(string id) { return StatsManager.GetStat(id); }

    static ShopItemUI Card(string id)
    {
        // First throws if no card with this id is on screen, so the shop must be open; if several
        // cards share an id, the first one found is used.
        return Object.FindObjectsOfType<ShopItemUI>().First(c => c.ShopItem.id == id);
    }

    /// <summary>Taps the card's buy button, as the host's "tap BuyButton#n" line does.</summary>
    // Opens the card, as a player taps it, and taps its buy button.
    static void TapBuy(Component card)
    {
        // Checking itemIsOpen first means a card left open by an earlier TapBuy is not tapped
        // again, so repeated buys, as in the upgrade loop, go straight to the buy button.
        if (!card.GetComponent<ShopItemClickBehaviour>().itemIsOpen) Tap(card.transform);
        Tap(card.transform.Find("BuyButton"));
    }

    static void Tap(Transform t)
    {
        // The "#n" suffix is this transform's index among all transforms with the same name, in
        // the order FindObjectsOfType returns them, so the tap reaches this very object when every
        // card has its own BuyButton; for example, the third of three BuyButtons gives "tap
        // BuyButton#2".
        Play("tap " + t.name + "#" + Array.IndexOf(Object.FindObjectsOfType<Transform>().Where(x => x.name == t.name).ToArray(), t));
    }

    static void OpenShop()
    {
        Player.PastTutorial();
        // The wait comes before the tap, and the type check fails at once if the tap did not reach
        // ShopState, so no later step runs against the wrong screen.
        Play("wait 6", "tap ShopButton", "wait 1");
        Assert.IsType<ShopState>(State);
    }

    static void DieInARun()
    {
        Player.PastTutorial();
        Play("wait 6", "tap PlayButton");
        // Play continues until the state is ReviveState, which is where every revive test taps its
        // buttons.
        Player.RunUntil<ReviveState>();
    }

    /// <summary>
    /// The label is looked up again on each read, so it reflects the message box as it is when the
    /// test asserts.
    /// </summary>
    static UILabel Message { get { return Player.Find<UILabel>("Message"); } }

    /// <summary>Plays on until the message box shows (a receipt's answer comes from another thread).</summary>
    static void AwaitMessage()
    {
        // Polls at most 200 times, sleeping 10 ms and playing an empty line each time, so the wait
        // gives up after about two seconds of sleep without failing; the caller's asserts then
        // decide.
        for (int i = 0; i < 200 && !UIUtil.IsPanelActive("MessageBoxPanel"); i++) { System.Threading.Thread.Sleep(10); Play(""); }
    }

    void IDisposable.Dispose()
    {
        Vungle.SetAdAvailableForTest(false);
        // Both purchase results are set back to false and the ad switch is turned off, so a test
        // that turned one on leaves no paid item or ad for the next one.
        foreach (string id in new[] { "SI_GEMS_SMALL", "SI_ADREMOVAL" }) IAP.SetPurchaseResultForTest(id, false);
        IAP.androidPurchasedItems.Clear();
        Dispose();
    }

    [Fact]
    public void BuyingAChestOpensItAndTheChestPaysOneReward()
    {
        // Runes are set before the shop opens; buying the chest opens its panel straight away,
        // which is why GoldChests stays at 0 instead of the chest being stocked.
        StatsManager.SetStat("Runes", 10);
        OpenShop();
        TapBuy(Card("SI_GOLDCHEST"));
        Play("wait 1");
        Assert.True(UIUtil.IsPanelActive("ChestRewardPanel"));
        Assert.Equal(0, Stat("GoldChests"));
        int gems = Stat("Soulgems"), runes = Stat("Runes"), tokens = Stat("AstridTokens");
        Play("tap OpenChestButton", "wait 3");
        var chest = Player.Find<ChestRewardController>("ChestRewardPanel");
        Reward reward = RewardManager.Instance.GetRewardById(chest.rewardName.key);
        // Changes in all three currencies are summed because the reward may pay in any one of
        // them; for example, a 25-rune reward gives 0 + 25 + 0 = 25, which must match the amount
        // label.
        int gained = Stat("Soulgems") - gems + Stat("Runes") - runes + Stat("AstridTokens") - tokens;
        Assert.Equal(int.Parse(chest.rewardAmount.text), gained);
        Assert.Contains(reward.affectedStat, new[] { "Soulgems", "Runes", "AstridTokens" });
        // The name label must show translated text, not its raw key.
        Assert.NotEqual(chest.rewardName.key, chest.rewardName.GetComponent<UILabel>().text);
    }

    [Fact]
    public void TheLastChestOffersNoNewChestBeforeItIsOpenedWhenContinueIsTappedEarly()
    {
        StatsManager.SetStat("Runes", 10);
        OpenShop();
        // Two stocked chests plus the one bought make three to open; the shorter wait of 1.2
        // before the final tap is the early continue that the test name refers to.
        StatsManager.SetStat("GoldChests", 2);
        TapBuy(Card("SI_GOLDCHEST"));
        Play("wait 1", "tap OpenChestButton", "wait 2", "tap OpenChestButton", "wait 1");
        Play("tap OpenChestButton", "wait 1.2", "tap OpenChestButton", "wait 2");
        Assert.Equal(0, Stat("GoldChests"));
        Assert.False(Player.Find<ChestRewardController>("ChestRewardPanel").buyMoreButton.activeSelf);
    }

    [Fact]
    public void BuyingAPotionSpendsGemsAndAddsTheWeekendsPotions()
    {
        OpenShop();
        ShopItemUI card = Card("SI_POTION");
        Assert.Equal("Potion", card.title.text);
        Assert.Equal("+2", card.promoAmount.text);
        // A buy-button tap on a card that is still closed buys nothing, as the next assert checks;
        // TapBuy then opens the card and buys, giving one potion plus the +2 shown, which is 3.
        Tap(card.transform.Find("BuyButton"));
        Assert.Equal(0, Stat("Potions"));
        TapBuy(card);
        Assert.Equal(3, Stat("Potions"));
        Assert.Equal(0, Stat("Soulgems"));
    }

    [Fact]
    public void WithoutEnoughGemsTheShopBuysNothingAndOffersGemPacksThatCoverTheShortfall()
    {
        OpenShop();
        // Forty gems are set after the shop opens and fall short of the potion; the first pack
        // offered must be the small gem pack, showing its shop amount.
        StatsManager.SetStat("Soulgems", 40);
        TapBuy(Card("SI_POTION"));
        Assert.Equal(0, Stat("Potions"));
        Assert.Equal(40, Stat("Soulgems"));
        Assert.True(UIUtil.IsPanelActive("MessageBoxPacks"));
        Assert.Equal("SI_GEMS_SMALL", Player.Find<IAPPackInfo>("Pack0").ID);
        Assert.Equal(ShopManager.Instance.GetItem("SI_GEMS_SMALL").amount.ToString(), Player.Find<IAPPackInfo>("Pack0").amount.text);
    }

    [Fact]
    public void AnUpgradeRisesOneLevelPerPurchaseAndStopsAtFive()
    {
        OpenShop();
        StatsManager.SetStat("Soulgems", 2000);
        ShopItemUI card = Card("SI_POTIONLVL1");
        for (int level = 1; level <= 5; level++)
        {
            TapBuy(card);
            Assert.Equal(level, Stat("PotionLevel"));
        }
        // Five buys cost 1500 gems in all; after level 5, the buy button hides and both labels
        // switch to their top-level text.
        Assert.Equal(2000 - 1500, Stat("Soulgems"));
        Assert.False(card.buyButton.activeSelf);
        Assert.Equal("Potion: top level", card.title.text);
        Assert.Equal("You reached the top level!", card.maxedOut.text);
    }

    [Fact]
    public void LockedHeroesAreBoughtWithSoulGemsFromTheirPopupAndAChestWithAstridsTenthTokenUnlocksHer()
    {
        // With nine tokens, one more from a chest makes ten; 4999 gems is one short of the 5000
        // price checked below.
        StatsManager.SetStat("AstridTokens", 9);
        StatsManager.SetStat("Runes", 1000);
        StatsManager.SetStat("Soulgems", 4999);
        Player.PastTutorial();
        Play("wait 6");
        foreach (string hero in new[] { "SI_ASTRID", "SI_THORQUE", "SI_BJORN", "SI_FREJA", "SI_SHAMAN" })
        {
            // Each loop swipes left once more, visiting Astrid, Thorque, Bjorn, Freja and Shaman
            // in turn; the first two need unlocking rather than buying, so only the other three
            // bring up the packs box, and gems stay at 4999 throughout.
            Play("left", "wait 1", "tap PlayButton", "wait 1", "tap BuyCharacter", "wait 1");
            Assert.Equal(hero, HeroSelection.Instance.current.sid);
            Assert.True(HeroSelection.Instance.current.IsLocked);
            Assert.Equal(4999, Stat("Soulgems"));
            UnlockInfoPopup popup = Object.FindObjectsOfType<UnlockInfoPopup>().Single();
            string key = hero == "SI_ASTRID" ? "UNLOCK_CHARACTER_KEY" : hero == "SI_THORQUE" ? "UNLOCK_SPECIAL_CHARACTER_KEY" : "BUY_CHARACTER_KEY";
            Assert.Equal(Localization.Get(key), popup.description.text);
            Assert.Equal(key == "BUY_CHARACTER_KEY", UIUtil.IsPanelActive("MessageBoxPacks"));
            if (key == "BUY_CHARACTER_KEY") Assert.Equal("5000", popup.price.text);
            Play("tap ClosePacks", "wait 1", "tap Close", "wait 1");
        }
        StatsManager.SetStat("Soulgems", 5000);
        // The loop ended on Shaman, so two rights step back through Freja to Bjorn, who is now
        // bought for exactly 5000 gems.
        Play("right", "right", "wait 1", "tap PlayButton", "wait 1", "tap BuyCharacter", "wait 1");
        Assert.Equal(1, Stat("BjornUnlocked"));
        Assert.Equal(0, Stat("Soulgems"));
        Assert.EndsWith("Bjorn", Player.Find<UILabel>("UnlockLabel").text);
        Play("tap Close", "wait 1", "tap PlayButton", "wait 5");
        Assert.IsType<GameRunningState>(State);
        // The current hero is stored as the StableHashCode of its id, not as the id itself.
        Assert.Equal("SI_BJORN".StableHashCode(), Stat("CurrentHero"));
        // From Bjorn, three lefts pass Freja and Shaman and wrap round the six-hero ring to the
        // first hero before the shop opens.
        Play("tap PauseButton", "tap Home", "tap Yes", "wait 3", "left", "left", "left", "wait 1", "tap ShopButton", "wait 1");
        TapBuy(Card("SI_GOLDCHEST"));
        // At most 40 chests are bought, and the loop stops as soon as the tenth token arrives.
        for (int i = 0; i < 40 && Stat("AstridTokens") < 10; i++)
            Play("tap BuyMoreButton", "wait 1", "tap OpenChestButton", "wait 3");
        Assert.Equal(1, Stat("AstridUnlocked"));
        Assert.False(HeroManager.Instance.GetItemByHash("SI_ASTRID".StableHashCode()).IsLocked);
    }

    [Fact]
    public void SixSwipesEitherWayGoRoundTheHeroRingBackToTheFirstHero()
    {
        Player.PastTutorial();
        Play("wait 6");
        int first = Stat("CurrentHero");
        foreach (string swipe in new[] { "right", "left" })
        {
            var heroes = new System.Collections.Generic.HashSet<int>();
            // Six swipes must show six different heroes and land back on the first one, in both
            // directions.
            for (int i = 0; i < 6; i++)
            {
                Play(swipe, "wait 1");
                heroes.Add(Stat("CurrentHero"));
            }
            Assert.Equal(6, heroes.Count);
            Assert.Equal(first, Stat("CurrentHero"));
        }
    }

    [Fact]
    public void BuyingAWeaponOnTheHeroesScreenEquipsItAndAnOwnedOneIsOnlyEquipped()
    {
        StatsManager.SetStat("Soulgems", 500);
        Player.PastTutorial();
        Play("wait 6", "tap HeroesButton", "wait 1");
        Assert.IsType<HeroesState>(State);
        Assert.Equal(new[] { "SvenAxe", "SvenIronShield", "SvenShield", "SvenSword" }, Object.FindObjectsOfType<UnlockInfo>().Select(e => e.name).OrderBy(n => n));
        // The 500 gems pay exactly for the axe, which is also equipped; the sword costs nothing
        // and leaves UnlockedWeapons unchanged, so it must already be owned and is only equipped.
        Play("tap BuySvenAxe", "wait 1");
        Assert.Equal(1, Stat("SvenAxeUnlocked"));
        Assert.Equal(0, Stat("Soulgems"));
        Assert.Equal("SI_SVEN_AXE".StableHashCode(), Stat("CurrentWeaponSven"));
        int weapons = Stat("UnlockedWeapons");
        Play("tap BuySvenSword", "wait 1");
        Assert.Equal(weapons, Stat("UnlockedWeapons"));
        Assert.Equal(0, Stat("Soulgems"));
        Assert.Equal("SI_SVEN_SWORD".StableHashCode(), Stat("CurrentWeaponSven"));
        Play("tap BuySvenAxe", "wait 1");
        Assert.Equal("SI_SVEN_AXE".StableHashCode(), Stat("CurrentWeaponSven"));
        // One left from the first hero reaches Astrid, whose Heroes screen lists only her own
        // items.
        Play("tap Back", "wait 1", "left", "wait 1", "tap HeroesButton", "wait 1");
        Assert.Equal(new[] { "AstridShield", "AstridSword" }, Object.FindObjectsOfType<UnlockInfo>().Select(e => e.name).OrderBy(n => n));
    }

    [Fact]
    public void RevivingWithRunesSpendsThemAndTheRunGoesOn()
    {
        DieInARun();
        int runes = Stat("Runes");
        Play("tap ReviveButton");
        // The first revive costs one rune, and the next one costs two.
        Assert.Equal(runes - 1, Stat("Runes"));
        Assert.Equal(2, Stat("ReviveCost"));
        Assert.Equal(1, Stat("Revives"));
        Play("wait 3");
        Assert.True(State is GameDelayedState || State is GameRunningState);
    }

    [Theory]
    [InlineData(8, 8)]
    public void TheReviveCostDoublesUpToItsCap(int cost, int nextCost)
    {
        DieInARun();
        StatsManager.SetStat("Runes", 10);
        StatsManager.SetStat("ReviveCost", cost);
        Play("tap ReviveButton");
        Assert.Equal(10 - cost, Stat("Runes"));
        Assert.Equal(nextCost, Stat("ReviveCost"));
    }

    [Fact]
    public void WithoutEnoughRunesTheRevivePanelOffersRunePacksAndClosingThemEndsTheRun()
    {
        DieInARun();
        // With no runes left, tapping revive opens rune packs, revives nothing, and closing them
        // leaves both the revive state and the run.
        StatsManager.SetStat("Runes", 0);
        Play("tap ReviveButton", "wait 1");
        Assert.True(UIUtil.IsPanelActive("MessageBoxPacks"));
        Assert.Equal("SI_RUNES_SMALL", Player.Find<IAPPackInfo>("Pack0").ID);
        Assert.Equal(0, Stat("Revives"));
        Play("tap ClosePacks", "wait 1");
        Assert.False(State is ReviveState || State is GameRunningState);
    }

    [Fact]
    public void AWatchedVideoRevivesForFree()
    {
        // The ad switch is turned on before the run, so a video is available when the revive panel
        // shows.
        Vungle.SetAdAvailableForTest(true);
        DieInARun();
        int runes = Stat("Runes");
        Play("tap VideoReviveButton");
        Assert.Equal(1, Stat("VideoRevives"));
        Assert.Equal(1, Stat("Revives"));
        Assert.Equal(runes, Stat("Runes"));
        Play("wait 3");
        Assert.True(State is GameDelayedState || State is GameRunningState);
    }

    [Fact]
    public void ThePromotionPopsUpAtBootAndTheShopChargesItsPrice()
    {
        Player.PastTutorial();
        Play("wait 6");
        Assert.True(UIUtil.IsPanelActive("PromotionInfo"));
        Assert.Equal(Localization.Get("TAP_TO_CONTINUE_KEY"), Player.Find<UILabel>("TapToContinue").text);
        Play("tap Close");
        Assert.False(UIUtil.IsPanelActive("PromotionInfo"));
        StatsManager.SetStat("Soulgems", 150);
        Play("tap ShopButton", "wait 1");
        PriceCutExtender cut = Card("SI_SILVERCHEST").GetComponentInChildren<PriceCutExtender>();
        // The strike line's width is the character width times the number of digits in the price;
        // for example, a price of 150 has three digits, so three character widths.
        Assert.Equal(cut.characterSizeInPixels * Card("SI_SILVERCHEST").ShopItem.price.ToString().Length, cut.lineSprite.width);
        TapBuy(Card("SI_SILVERCHEST"));
        // The 150 gems set above must cover the promoted price exactly.
        Assert.Equal(0, Stat("Soulgems"));
        Assert.True(UIUtil.IsPanelActive("ChestRewardPanel"));
    }

    [Fact]
    public void ThePromotionPopsUpAtMostThreeTimes()
    {
        Player.PastTutorial();
        for (int boot = 1; boot <= 4; boot++)
        {
            Play("wait 6");
            Assert.Equal(boot <= 3, UIUtil.IsPanelActive("PromotionInfo"));
            // Restart begins the next boot, and the count of shows must carry across it for the
            // fourth boot to show no promotion.
            Restart();
        }
    }

    [Fact]
    public void TheGemTabListsNoPacksWhileTheGameServerIsDown()
    {
        OpenShop();
        // No GameServer.Start is called here, so the gem tab has no packs to list.
        Play("tap Tab2", "wait 2");
        Assert.Equal(0, Player.Find<UITable>("Table2").transform.childCount);
        Assert.True(UIShopManager.Instance.noInternetMessage.activeSelf);
    }

    [Fact]
    public void APaidGemPackArrivesAsGemsOnceTheGameServerVerifiesItsReceipt()
    {
        IAP.SetPurchaseResultForTest("SI_GEMS_SMALL", true);
        StatsManager.SetStat("Soulgems", 0);
        OpenShop();
        // The server starts after the shop opens but before the gem tab is tapped, so the tab
        // lists packs and the receipt can be checked.
        GameServer.Start();
        Play("tap Tab2", "wait 2");
        TapBuy(Object.FindObjectsOfType<BuyCoinItemUI>().First(c => c.shopItem.id == "SI_GEMS_SMALL"));
        Play("wait 1");
        Assert.Equal(IAPManager.Instance.GetIAPShopItemInfo("SI_GEMS_SMALL").amount, Stat("Soulgems"));
        Assert.False(UIUtil.IsPanelActive("MessageBoxPanel"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AGemPackGivesNothingUnpaidOrWithNoGameServerToVerifyTheReceipt(bool paid)
    {
        IAP.SetPurchaseResultForTest("SI_GEMS_SMALL", paid);
        StatsManager.SetStat("Soulgems", 0);
        OpenShop();
        TapBuy(Card("SI_POTION"));
        // No server is started, so the pack bought from the packs box cannot be verified; only a
        // paid purchase reaches the receipt check, whose missing-header line appears in the log.
        string log = Log(() => { Play("tap Pack0"); AwaitMessage(); });
        Assert.Equal(0, Stat("Soulgems"));
        Assert.Equal(paid, log.Contains("Response is missing STATUS_RESPONSE_HEADER"));
        Assert.Contains(Localization.Get("CANT_CONNECT_TO_STORE_KEY"), Message.text);
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void RestoringTheAdRemovalAfterANewStartGivesItOnlyWhenTheStoreHoldsIt(bool paid, int adRemoval)
    {
        IAP.SetPurchaseResultForTest("SI_ADREMOVAL", paid);
        OpenShop();
        GameServer.Start();
        Play("tap Tab2", "wait 2");
        // The server is stopped after the tab has listed the items, so the restore purchase that
        // follows fails its receipt check and grants nothing.
        GameServer.Stop();
        TapBuy(Object.FindObjectsOfType<BuyRestorableItem>()[0]);
        AwaitMessage();
        Assert.Equal(0, Stat("AdRemoval"));
        // The store keeps what the account owns, though the receipt check failed.
        Restart();
        OpenShop();
        GameServer.Start();
        // After the restart, the server is up again, so restoring grants the ad removal only when
        // the store result was set to paid.
        Play("tap Tab2", "wait 2", "tap RestorableItem(Clone)", "tap RestoreButton", "wait 1");
        Assert.Equal(adRemoval, Stat("AdRemoval"));
    }
}
