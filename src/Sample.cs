/*
 * Demo screen that wires UI buttons to ZalrefenSdk calls: showing ads and banners, requesting ads,
 * logging screens and analytics events, and reloading scenes. Update mirrors the money counter
 * into a label and reveals the rewarded button the first time the SDK reports a rewarded ad; the
 * once flag keeps that from repeating until rewardDoneNewFetch clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using Fabric.Answers;
using Fabric.Crashlytics;
using UnityEngine.Analytics;

public class Sample : MonoBehaviour {

	public Text text,txtRewarded;
	int count = 0;
	public GameObject pnDone;
	int money;

	public GameObject canvasInAppStore;
	public GameObject rewObj;
	bool once;


	public void ButtonClick()
	{
		
		ZalrefenSdk.Instance.ShowSequence (0);
		// The label shows the count before it is incremented, while the logged screen name uses
		// the new value; e.g. the first click shows 0 and logs Level : 1.
		text.text = " Button Clicked " +  count++;
		pnDone.SetActive (true);

		ZalrefenSdk.Instance.LogScreen("Level : "+count.ToString());
	}
	public void btnQuit()
	{
		Application.Quit ();
	}
	public void resetDone()
	{
		pnDone.SetActive (false);
	}
	public void btnShowNative(){
		ZalrefenSdk.Instance.ShowBanner ();
	}
    public void MobvistaInterstitailRequest()
    {
        ZalrefenSdk.Instance.RequestMobVistaInterstitial();
        }
    public void MobvistaRewardedRequest()
    {
        ZalrefenSdk.Instance.RequestMobVistaRewarded();
    }
    public void btnHideNative(){
        ZalrefenSdk.Instance.HideBanner ();
	}

	public void btnOpenStore()
	{
		Debug.Log ("Level Up");
	}
	public void btnReloadScene()
	{
		Application.LoadLevel (0);
	}
	public void btnLoadNextScene()
	{
		Fabric.Answers.Answers.LogLevelEnd ("Main menu end");
		Application.LoadLevel (1);
	}
	public void btnReward()
	{
		Debug.Log ("rewarded video");
		
		try{
			// Throws if no ZalrefenEvents object exists; the exception is then reported to
			// Crashlytics and logged.
			FindObjectOfType<ZalrefenEvents>().gameObject.SetActive(false);
		
		}
		catch (System.Exception e){
			Fabric.Crashlytics.Crashlytics.RecordCustomException("my exception", "Example (ignore it) thworn exception sample.cs 82", e.ToString());
			Debug.Log (e, this);
		}

	}

	public void Start(){

		Fabric.Answers.Answers.LogLevelStart("sample scene");
		ZalrefenSdk.Instance.LogScreen ("Main Menu");
		ZalrefenSdk.Instance.SetGenderAge(Gender.Male,28);
		// Hidden until Update sees that a rewarded ad is available.
		rewObj.SetActive(false);
	}
	private void repeating(){
		
	}

	public void btnRewardAdmob(GameObject go){
		Debug.Log("btn rewarded");
		ZalrefenSdk.Instance.showRewPriority();
		go.SetActive(false);
	}

	public void  Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			Debug.Log("Reloading Level");
			Application.LoadLevel(Application.loadedLevel);
		}

		txtRewarded.text = money.ToString ();

		// The once flag stops the button from being shown again every frame after btnRewardAdmob
		// hides it.
		if(!once  &&	ZalrefenSdk.Instance.isRewAvailable()){
			rewObj.SetActive(true);
			Debug.Log("rewarded avalable activating button");
			once = true;
		}
	}

	public void rewardDoneNewFetch(){
		rewObj.SetActive(false);
		once = false;
	}
}
