/*
 * Checks buying a character with coins. A character priced above the coins held buys nothing.
 * Character 1 for 100 coins is bought, saved, played in the next game and kept after a relaunch.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void J11_CharacterBoughtWithCoinsIsPlayed_TooFewCoinsBuyNothing()
    {
        Launch(("Coin", 150));
        Do("click Menu.MenuShop", "click Menu.ShopOther");
        Assert.True(Shown("CoinShop") && !Shown("CharacterShop"));
        // With 150 coins, character 2 buys nothing and the selection stays 0.
        Do("click Menu.ShopOther", "click Shop.Character 2", "click Menu.Yes");
        Assert.Equal("150", scene.shop.coinText.text);
        Assert.Equal(0, scene.shop.characterNumTemp);

        Do("click Shop.Character 1");
        Assert.Contains("100 coins", Message);
        Do("click Menu.Yes", "click Menu.ShopOut");
        Assert.Equal(50, PlayerPrefs.GetInt("Coin"));
        Assert.True(Shown("NormalBtn") && !Shown("ShopPanel") && !Shown("PopUp"));

        Do("click Menu.NormalStart");
        WaitForEnemy();
        Assert.True(Shown("Character1") && !Shown("Character0"));
        Assert.Equal("idle", player.playerSpain[1].AnimationName);
        Launch();
        Assert.True(Shown("Character1") && !Shown("Character0"));
    }
}
