/*
 * Survives scene loads and relays reward and purchase success to Constant's event and to MyReward.
 */
using UnityEngine;
using UnityEngine.Events;

public class RewardNode : MonoBehaviour
{
    void Start()
    {


        DontDestroyOnLoad(this);

        Constant.instance.budan();
    }
    public void RewardSuccess()
    {
        Constant.instance.videoRewarded.Invoke();
    }

    public void buySuccess()
    {
        // Looks up a GameObject named "RewardNode" on each call; it must carry a MyReward
        // component.
        GameObject.Find("RewardNode").GetComponent<MyReward>().buySuccess();
    }


    private void test()
    {
        Constant.instance.videoRewarded.RemoveAllListeners();
        Constant.instance.videoRewarded.AddListener(delegate
        {
        });
        Constant.instance.openVideo();
    }

}
