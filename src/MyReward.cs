/*
 * Hides the lock overlay once the unlock-all purchase is recorded in PlayerPrefs, and starts that
 * purchase with Constant.pay(0).
 */
using UnityEngine;
using UnityEngine.UI;


public class MyReward : MonoBehaviour
{
    public GameObject lockall;
    void Start()
    {
        if(PlayerPrefs.GetInt("unlockall") == 1)
        {
            lockall.SetActive(false);
        }

    }

    public void buySuccess()
    {
        PlayerPrefs.SetInt("unlockall", 1);
        lockall.SetActive(false);
    }

    public void lockAllBuy()
    {
        Constant.instance.pay(0);
        
    }


}
