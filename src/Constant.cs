/*
 * Bridge from Unity to the Android activity: apart from the Unity callbacks, each method looks up
 * the current activity through UnityPlayer and calls a Java method by name for ads, payment,
 * status or exit. Awake publishes this component as the static instance that RewardNode and
 * MyReward call, so instance is null until Awake has run. The getters store the last value
 * returned by Java in public fields and return that stored value when no activity is found.
 */
using UnityEngine;
using UnityEngine.Events;

public class Constant : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; a later Constant overwrites it, so the last one awakened wins.
    /// </summary>
    public static Constant instance;

    public int nStatus;

    /// <summary>
    /// Defaults returned while no activity is found; each getter overwrites them with the Java
    /// answer.
    /// </summary>
    public bool bReward = true;
    public bool bJiFei = true;
    public bool ShowVideo = false;

    public UnityEvent videoRewarded;
    private void Awake()
    {
        instance = this;

        Debug.Log("Constant Start");
        // Makes sure listeners can be added even when the serialized event was left null.
        if (videoRewarded == null)
        {
            videoRewarded = new UnityEvent();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    public int getStatus()
    {
        // The activity is fetched again on every call rather than kept, so each call uses the
        // current one.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (jo != null)
        {
            // Called as a static Java method through the activity object; the answer is stored in
            // nStatus before returning.
            nStatus = jo.CallStatic<int>("getStatus");
        }

        return nStatus;
    }

    public bool getReward()
    {

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//导包
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (jo != null)
        {
            bReward = jo.CallStatic<bool>("getReward");//读取原生内容
        }

        return bReward;
    }

    public bool getJiFei()
    {

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//导包
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (jo != null)
        {
            bJiFei = jo.CallStatic<bool>("getJiFei");//读取原生内容
        }

        return bJiFei;
    }
    /*
    游戏结束时调用
    */
    public void gameOver()
    {

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//导包
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");//获取当前运行的JavaAPP

        if (jo != null)
        {
            jo.Call("gameOver");//调用这个API的...方法

        }
    }

    /// <summary>
    /// num is logged and passed unchanged to the Java method of the same name.
    /// </summary>
    public void changeState(int num)
    {
        Debug.Log(num);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");//导包
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");//获取当前运行的JavaAPP

        if (jo != null)
        {
            jo.Call("changeState", num);//调用这个API的...方法

        }




    }

    /*
     * 调用按钮对应的Java视频广告方法
     */
    public void openVideo()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        if (jo != null)
        {
            jo.Call("openVideo");
 
        }
    }

    public void exit()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (jo != null)
        {
            // Like the three getters, exit is invoked as a static Java method; the other actions
            // use instance calls.
            jo.CallStatic("exit");
        }
    }

    /*
     * 调用按钮对应的Java插屏广告方法
     */
    public void openInsert( int num =0)
    {
        // num defaults to 0 and is passed as is to openInsert.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (jo != null)
        {
            jo.Call("openInsert", num);
        }


    }


    /*
     * 调用按钮对应的Java横幅广告方法
     */
    public void openBanner()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (jo != null)
        {
            // setScene 1 is sent before openBanner, and destroyBanner sends setScene 0 first, so
            // the Java side gets the scene flag ahead of each banner call.
            jo.Call("setScene",1);
            jo.Call("openBanner");
        }
    }

    /*
     * 调用按钮对应的Java横幅广告方法
     */
    public void destroyBanner()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (jo != null)
        {
            jo.Call("setScene", 0);
            jo.Call("destroyBanner");
        }
    }


    public void budan()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (jo != null)
        {
            // budan calls the Java method init2; RewardNode calls it once when it starts.
            jo.Call("init2");
        }
    }



    public void pay(int num)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (jo != null)
        {
             // No result comes back here; the shown code records a purchase through
             // MyReward.buySuccess, which RewardNode.buySuccess forwards to.
             jo.Call("pay",num);
          
        }
      
    }




    // Update is called once per frame
    void Update()
    {

    }


}
