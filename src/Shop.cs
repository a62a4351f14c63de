using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Characters are bought with coins after the menu's shared popup asks (Menu.Yes forwards to
/// ShopYes while the shop is open); the one bought is the one in play. BuyCash adds the coins of a
/// paid product.
/// </summary>
public class Shop : MonoBehaviour
{
    public Menu menu;
    public Player player;
    public Text coinText;
    public int coinNum;
    public int characterNumTemp; //플레이 중인 캐릭터
    public int[] characterPrice; //캐릭터 가격
    public int[] cashValue; //상품별 코인, Payment1 = 0번

    private int characterNum; //팝업에서 묻는 캐릭터

    void Start()
    {
        coinNum = PlayerPrefs.GetInt("Coin");
        characterNumTemp = PlayerPrefs.GetInt("CharacterNum", 0);
        CharacterOn();
    }

    public void Character(int num)
    {//캐릭터 버튼
        SoundMgr.inst.ShotSound(4);
        characterNum = num;
        menu.popUp.SetActive(true);
        menu.popUp.transform.FindChild("Message").GetComponent<Text>().text = "Buy this character\nfor " + characterPrice[num] + " coins?";
    }

    public void ShopYes()
    {
        SoundMgr.inst.ShotSound(4);
        if (coinNum >= characterPrice[characterNum])
        {
            coinNum -= characterPrice[characterNum];
            coinText.text = coinNum.ToString();
            characterNumTemp = characterNum;
            PlayerPrefs.SetInt("Coin", coinNum);
            PlayerPrefs.SetInt("CharacterNum", characterNumTemp);
            PlayerPrefs.Save();
            CharacterOn();
        }
        menu.popUp.SetActive(false);
    }

    public void ShopNo()
    {
        SoundMgr.inst.ShotSound(4);
        menu.popUp.SetActive(false);
    }

    public void BuyCash(string productValue)
    {//결제 완료된 상품의 코인 지급
        coinNum += cashValue[int.Parse(productValue) - 1];
        PlayerPrefs.SetInt("Coin", coinNum);
        PlayerPrefs.Save();
        coinText.text = coinNum.ToString();
    }

    void CharacterOn()
    {
        for (int i = 0; i < player.playerSpain.Length; i++)
        {
            player.playerSpain[i].gameObject.SetActive(i == characterNumTemp);
        }
    }
}
