using UnityEngine;

public class LevelRelatedControl : MonoBehaviour
{
    public GameObject skipLevelPopUp;
    const string rewardedVideo = "RewardedVideo";
	
    public void onNoThanks()
    {
        skipLevelPopUp.gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts the level as crossed, up to 111, when it is the furthest level reached. It advances
    /// only below level 110, so the last level does not move on.
    /// </summary>
    public void onYesPlease()
    {
        AdNetworkManager.Instance.showRewardForSkipLevel();
        skipLevelPopUp.gameObject.SetActive(false);
        if (LevelLockManager.instance.getNumberOfLevelsCrossed() < 111 && LevelLockManager.instance.getNumberOfLevelsCrossed() <= LevelManager.currentLevelIndex)
        {
            LevelLockManager.instance.setNumberOfLevelsCrossed(LevelLockManager.instance.getNumberOfLevelsCrossed() + 1);
        }
        if (LevelManager.currentLevelIndex < 110)
        {
            PanelSwitch.Instance.OnPlayClickSuccess();
        }
    }
}
