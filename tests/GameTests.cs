/*
 * Tests the scene through Host with xUnit. Each test gets a new temporary folder, points
 * persistentDataPath at it and loads the scene, so Manager's Start begins a new game or loads the
 * save. Tests call script methods as taps would and run frames with Host.Run to fire timers and
 * coroutines. They then check Manager's fields, placeholder texts and panels, and the save read
 * back through LoadManagerInt. Parallel runs are off because the scripts' static instances and
 * Host's lists are shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the example's scene with the host loop, saving into a folder of its own.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// The field initializer runs before the constructor body, so the folder already exists when
    /// Load saves into it.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory().FullName;
    /// <summary>
    /// These are properties, not stored fields, because each Host.Load runs Awake again and
    /// replaces the instances.
    /// </summary>
    static Manager m => Manager.instance;
    static Shop shop => Shop.instance;

    public GameTests()
    {
        // This must be set before Load, because loading the scene already reads and writes the
        // save.
        Application.persistentDataPath = folder;
        Host.Load(Program.scene);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    static int Now()
    {
        // These are the same Unix seconds that the timers compute from their 1970 UTC epoch, so
        // stamps can be compared within a few seconds.
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    [Fact]
    public void NewGameResetsShowsTutorialAndSaves()
    {
        Assert.Equal((400, 400, 200, 30), (m.money, m.wood, m.stone, m.damage));
        Assert.Equal("400", Click_Action.instance.moneyText.text);
        Assert.Equal(("1000", "0", "Lvl: 0"), (shop.houseCost.text, shop.mineStoneCost.text, Building.instance.houseLevelText.text));
        Assert.True(Tutorial.instance.tutorialPanel.activeSelf);
        // A new game writes its save at once.
        Assert.True(File.Exists(folder + "/player.sav"));
    }

    [Fact]
    public void ContinueLoadsTheSaveAndLocksARunningBuild()
    {
        m.money = 123;
        m.playerCurrentHp = 4.5f;
        m.isBuildingHouse = 1;
        DateTime saved = DateTime.Now;
        m.Save();
        Host.Load(Program.scene);
        Assert.Equal((123, 4.5f), (m.money, m.playerCurrentHp));
        // Day and hour come from the local clock at save time. The minute may tick between Save
        // and the check, so either minute is accepted.
        Assert.Equal((saved.Day, saved.Hour), (m.day, m.hour));
        Assert.Contains(m.minute, new[] { saved.Minute, DateTime.Now.Minute });
        Assert.InRange(m.timeWhenOpenGame, Now() - 5, Now());
        Assert.False(Tutorial.instance.tutorialPanel.activeSelf);
        // A build that was running when the game saved keeps the house button locked after
        // loading.
        Assert.False(shop.houseBuildButton.interactable);
    }

    [Fact]
    public void QuitAndFocusLossStampAndSave()
    {
        Host.Send("OnApplicationFocus", false);
        Assert.InRange(m.timeWhenClosedGame, Now() - 5, Now());
        // Index 18 of the saved ints holds the close stamp, so losing focus both stamps and saves.
        Assert.Equal(m.timeWhenClosedGame, m.LoadManagerInt()[18]);
        m.money = 7;
        // The stamp is zeroed first, so the NotEqual below proves that Quit stamped it again.
        m.timeWhenClosedGame = 0;
        Application.Quit();
        // Index 3 of the saved ints is money.
        Assert.Equal((7, m.timeWhenClosedGame), (m.LoadManagerInt()[3], m.LoadManagerInt()[18]));
        Assert.NotEqual(0, m.timeWhenClosedGame);
    }

    [Fact]
    public void DamagedOrForeignSaveIsRefusedAndTheFileStaysFree()
    {
        byte[] save = File.ReadAllBytes(folder + "/player.sav");
        // Half a file cannot be deserialized, and each of the three loaders reports this as
        // SerializationException.
        File.WriteAllBytes(folder + "/player.sav", save[..(save.Length / 2)]);
        Assert.Throws<SerializationException>(() => m.Load());
        Assert.Throws<SerializationException>(() => m.LoadManagerInt());
        Assert.Throws<SerializationException>(() => m.LoadManagerFloat());
        m.money = 9;
        // Saving still works after the failed loads, so they did not leave the file open.
        m.Save();
        Assert.Equal(9, m.LoadManagerInt()[3]);
        using (FileStream file = File.Create(folder + "/player.sav"))
        {
            // A well-formed file holding the wrong kind of object is refused in the same way.
            new BinaryFormatter().Serialize(file, new List<int>());
        }
        Assert.Throws<SerializationException>(() => m.Load());
    }

    [Fact]
    public void BuyDamagePaysOrShowsNotEnoughAndSavesEachTry()
    {
        // In these tests, the first argument is the money price and the sixth picks the item: 0
        // for damage, 1 for a worker, 2 for a heal and 3 for attack.
        shop.BuyItem(100, 0, 5, 0, 0, 0, 0);
        Assert.Equal((300, 35, "35"), (m.money, m.damage, Click_Action.instance.damageText.text));
        Assert.True(shop.itemBoughtPanel.activeSelf);
        // 0.8 seconds of frames is long enough for the scene to hide the bought panel again.
        Host.Run(0.8);
        Assert.False(shop.itemBoughtPanel.activeSelf);
        m.food = 1;
        // A price of 1000 is more than the 300 left, so nothing is paid.
        shop.BuyItem(1000, 0, 5, 0, 0, 0, 0);
        Assert.Equal((300, 35), (m.money, m.damage));
        Assert.True(shop.notEnoughPanel.activeSelf);
        // Index 6 is food; the value 1 set before the refused buy reached the file, which shows
        // that a refused try also saves.
        Assert.Equal((300, 1), (m.LoadManagerInt()[3], m.LoadManagerInt()[6]));
    }

    [Fact]
    public void BuyWorkerNeedsASlotFromTheTavern()
    {
        // At tavern level 0, maxWorkers gives 0 slots, so the workers panel opens and nothing is
        // paid.
        shop.BuyItem(100, 10, 2, 0, 0, 1, 0);
        Assert.True(WorkersCheck.instance.workersPanel.activeSelf);
        Assert.Equal((400, 0), (m.money, m.workers));
        m.tavernLevel = 1;
        shop.BuyItem(100, 10, 2, 0, 0, 1, 0);
        // Level 1 allows 2 workers, so the first worker fits and the texts read "1/2".
        Assert.Equal((2, 1, 20, 300), (m.damagePerSecond, m.workers, m.food, m.money));
        Assert.Equal(("2", "1/2", "1/2"), (shop.damagePerSecond.text, shop.workersAmmount.text, WorkersCheck.instance.workersText.text));
        Assert.True(shop.workerBoughtPanel.activeSelf);
    }

    [Fact]
    public void HealIsClampedAndRefusedAtFullHp()
    {
        // At full HP the heal is refused and no money is taken.
        shop.BuyItem(100, 0, 5, 0, 0, 2, 0);
        Assert.Equal(400, m.money);
        Assert.True(shop.fullHPPanel.activeSelf);
        m.playerCurrentHp = 2f;
        shop.BuyItem(100, 0, 5, 0, 0, 2, 0);
        // A heal from 2 HP gives 7 HP and a fill of 0.7, which means the maximum is 10.
        Assert.Equal((300, 7f, 0.7f), (m.money, m.playerCurrentHp, Click_Action.instance.hpBar.fillAmount));
        shop.BuyItem(100, 0, 5, 0, 0, 2, 0);
        // 7 + 5 would be 12, but HP stops at the maximum of 10, and the full price is still paid.
        Assert.Equal((200, 10f), (m.money, m.playerCurrentHp));
    }

    [Fact]
    public void BuyAttack()
    {
        shop.BuyItem(100, 0, 5, 0, 0, 3, 0);
        Assert.Equal((300, 20, "20"), (m.money, m.playerAttack, Click_Action.instance.playerAttackText.text));
    }

    [Fact]
    public void HouseBuildEndsAfterBuildTime()
    {
        // In these tests, the fourth argument picks the building: 4 for the house, 5 for the
        // tavern and 6 for the mine. Here 400 money cannot pay 1000.
        shop.BuyBuilding(1000, 0, 0, 4);
        Assert.Equal((400, 0), (m.money, m.isBuildingHouse));
        m.money = 5000;
        shop.BuyBuilding(1000, 100, 100, 4);
        // Wood falls from 400 to 300 and stone from 200 to 100, so the second and third arguments
        // are the wood and stone prices.
        Assert.Equal((4000, 300, 100, 1), (m.money, m.wood, m.stone, m.isBuildingHouse));
        Assert.False(shop.houseBuildButton.interactable);
        Assert.True(BuildingTimeManager.instance.sleepPanel.activeSelf);
        Host.Run(0.1);
        Assert.Equal(0, m.houseLevel);
        // The range 58 to 60 allows the clock to tick between the click and this check.
        Assert.InRange(int.Parse(Building.instance.houseTimeText.text), 58, 60);
        // Moving the click stamp back by buildTime makes the next Update finish the build without
        // a real minute passing.
        m.timeWhenClickedHouse -= BuildingTimeManager.instance.buildTime;
        Host.Run(0.1);
        Assert.Equal((1, 0, ""), (m.houseLevel, m.isBuildingHouse, Building.instance.houseTimeText.text));
        Assert.True(shop.houseBuildButton.interactable);
        Assert.False(BuildingTimeManager.instance.sleepPanel.activeSelf);
        Assert.Equal(("Lvl: 1", "10000"), (Building.instance.houseLevelText.text, shop.houseCost.text));
    }

    [Fact]
    public void TavernBuildShowsTheTavernAndRaisesTheWorkerCap()
    {
        shop.BuyBuilding(1000, 0, 0, 5);
        Assert.Equal((400, 0), (m.money, m.isBuildingTavern));
        m.money = 5000;
        shop.BuyBuilding(1000, 0, 0, 5);
        Assert.False(shop.tavernBuildButton.interactable);
        // The tavern stays hidden while a build runs at level 0.
        Assert.False(Building.instance.tavern.activeSelf);
        m.timeWhenClickedTavern -= BuildingTimeManagerTavern.instance.buildTime;
        Host.Run(0.1);
        Assert.Equal((1, 0), (m.tavernLevel, m.isBuildingTavern));
        Assert.True(shop.tavernBuildButton.interactable);
        Assert.True(Building.instance.tavern.activeSelf);
        // With the new tavern level the cap rises to 2, shown as "0/2".
        Assert.Equal(("Lvl: 1", "0/2"), (Building.instance.tavernLevelText.text, WorkersCheck.instance.workersText.text));
    }

    [Fact]
    public void MineLevelsAtOnceAndLocksAtNine()
    {
        m.money = 1000;
        m.wood = 1000;
        shop.BuyBuilding(1000, 1000, 0, 6);
        // A mine level is bought at once with no timer, and it spends all 1000 money and 1000
        // wood.
        Assert.Equal((1, 0, 0), (m.mineLevel, m.money, m.wood));
        Assert.Equal(("10000", "10000"), (shop.mineCost.text, shop.mineStoneCost.text));
        m.mineLevel = 8;
        // A free buy at level 8 takes the mine to nine, where its button locks.
        shop.BuyBuilding(0, 0, 0, 6);
        Assert.False(shop.mineBuildButton.interactable);
    }

    [Fact]
    public void FreeRewardPaysWoodAndComesBack()
    {
        m.level = 10;
        // Shortening the cooldown lets one second of frames bring the button back.
        CountdownTimer.instance.rewardTime = 1f;
        Rewards.instance.RewardButtonClick();
        // For level 10 the offered wood is 83, which the panel click adds to the 400 start.
        Assert.Equal("83", Rewards.instance.freeRewardText.text);
        Assert.True(Rewards.instance.rewardPanel.activeSelf);
        Rewards.instance.RewardPanelButtonClick();
        Assert.Equal(483, m.wood);
        Assert.False(Rewards.instance.rewardPanel.activeSelf);
        Host.Run(1);
        Assert.True(Rewards.instance.rewardButton.activeSelf);
        m.level = 301;
        Rewards.instance.RewardButtonClick();
        // For level 301 the offer is 13565.
        Assert.Equal("13565", Rewards.instance.freeRewardText.text);
    }

    [Fact]
    public void AdRewardPaysMoneyWhenWatched()
    {
        m.level = 10;
        CountdownTimer.instance.adTime = 1f;
        Rewards.instance.AdButtonClick();
        Assert.Equal("94", Rewards.instance.adRewardText.text);
        Assert.True(Rewards.instance.adPanel.activeSelf);
        // AdManager pays as soon as the rewarded ad is asked for, so watching adds 94 money.
        Rewards.instance.AdPanelButtonClickWatch();
        Assert.Equal((494, "494"), (m.money, Click_Action.instance.moneyText.text));
        Assert.False(Rewards.instance.adPanel.activeSelf);
        Rewards.instance.AdButtonClick();
        // Exiting pays nothing, but it still hides the ad button and starts its cooldown, as the
        // button's return after one second shows.
        Rewards.instance.AdPanelButtonClickExit();
        Assert.Equal(494, m.money);
        Assert.False(Rewards.instance.adPanel.activeSelf);
        Assert.False(Rewards.instance.adButton.activeSelf);
        Host.Run(1);
        Assert.True(Rewards.instance.adButton.activeSelf);
    }

    [Theory]
    [InlineData(nameof(SocialMediaScripts.RateClick))]
    [InlineData(nameof(SocialMediaScripts.NeverClick))]
    public void RatePromptRepeatsUntilRatedOrNever(string click)
    {
        GameObject panel = SocialMediaScripts.instance.ratePanel;
        // The prompt appears at 300 seconds and, once hidden, appears again 300 seconds later.
        // After either click it stays away for the 600 seconds checked here.
        Host.Run(299);
        Assert.False(panel.activeSelf);
        Host.Run(1);
        Assert.True(panel.activeSelf);
        panel.SetActive(false);
        Host.Run(300);
        Assert.True(panel.activeSelf);
        typeof(SocialMediaScripts).GetMethod(click).Invoke(SocialMediaScripts.instance, null);
        Assert.False(panel.activeSelf);
        Host.Run(600);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void PanelsMoveBetweenTheirAnchors()
    {
        PanelFader f = PanelFader.instance;
        f.shopClick();
        // shopClick moves the shop panel between two anchors: first to shopFadeTransform1, then
        // back to shopFadeTransform.
        Assert.Equal(f.shopFadeTransform1.transform.position, f.panel.transform.position);
        f.TradeClick();
        Assert.Equal(new Vector3(1, 1, 1), f.tradePanel.transform.localScale);
        f.shopClick();
        Assert.Equal(f.shopFadeTransform.transform.position, f.panel.transform.position);
        // Closing the shop also shrinks the trade panel to scale 0 and marks it closed.
        Assert.Equal((new Vector3(0, 0, 0), false), (f.tradePanel.transform.localScale, f.fadeInTrade));
        f.OptionsClick();
        Assert.Equal(f.optionsFadeTransform.transform.position, f.optionsPanel.transform.position);
        f.OptionsClick();
        // Options opens at optionsFadeTransform and closes at optionsFadeTransform1, while Social
        // uses its pair the other way round.
        Assert.Equal(f.optionsFadeTransform1.transform.position, f.optionsPanel.transform.position);
        f.SocialClick();
        Assert.Equal(f.socialFadeTransform1.transform.position, f.socialPanel.transform.position);
        f.SocialClick();
        Assert.Equal(f.socialFadeTransform.transform.position, f.socialPanel.transform.position);
        TradeScript.instance.coinToFood = TradeScript.instance.woodToMoney = TradeScript.instance.stoneToMoney = true;
        f.TradeClick();
        f.TradePanelFadeOutOnChange();
        // Fading out the trade panel clears every trade direction.
        Assert.False(TradeScript.instance.coinToFood || TradeScript.instance.woodToMoney || TradeScript.instance.stoneToMoney);
        Assert.Equal((new Vector3(0, 0, 0), false), (f.tradePanel.transform.localScale, f.fadeInTrade));
        f.Hungry();
        Assert.True(f.hungryPanel.activeSelf);
        // Hungry shows its panel and locks both buttons, which unlock within two seconds of
        // frames; a second call hides the panel.
        Assert.False(f.hungryButton1.interactable || f.hungryButton2.interactable);
        Host.Run(2);
        Assert.True(f.hungryButton1.interactable && f.hungryButton2.interactable);
        f.Hungry();
        Assert.False(f.hungryPanel.activeSelf);
    }

    [Fact]
    public void ActivatorFadeTextAndPercentageHeal()
    {
        // shopActivator has no static instance, so the test finds it among the scene's scripts.
        shopActivator activator = (shopActivator)Host.scripts.Find(s => s is shopActivator);
        activator.Activate();
        Assert.True(activator.uiElement.gameObject.activeSelf);
        activator.Activate();
        Assert.False(activator.uiElement.gameObject.activeSelf);
        shop.Fade();
        // Tweens set their end value at once here, so Fade's first move is read straight away and
        // its second after one second of frames.
        Assert.Equal(230f, shop.shopText.transform.position.y);
        Host.Run(1);
        Assert.Equal(-230f, shop.shopText.transform.position.y);
        m.playerCurrentHp = 5f;
        m.HealPlayerPercentage(0.25f);
        // 25% of the maximum of 10 is 2.5, which takes 5 HP to 7.5. The next 50% would reach 12.5,
        // so HP stops at 10.
        Assert.Equal(7.5f, m.playerCurrentHp);
        m.HealPlayerPercentage(0.5f);
        Assert.Equal(10f, m.playerCurrentHp);
    }
}
