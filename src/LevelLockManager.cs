/*
 * Keeps the number of levels crossed in PlayerPrefs as an encoded string, and on start moves an
 * older plain-integer key into it. Awake publishes the static instance, so callers can only reach
 * it after that.
 */
using UnityEngine;

public class LevelLockManager : MonoBehaviour
{
	public static LevelLockManager instance;

	void Awake ()
	{
		instance = this;
	}
	void Start ()
	{
		if (!PlayerPrefs.HasKey ("LEVELS-CROSSED-NEW"))
		{
			PlayerPrefs.SetString ("LEVELS-CROSSED-NEW", EncryptionHandler64.Encrypt("1"));
		}

		// An old integer value moves to the encoded key and the old key is deleted; values above
		// 111 restart at 1.
		if (PlayerPrefs.HasKey ("LEVELS-CROSSED"))
		{
			if (PlayerPrefs.GetInt ("LEVELS-CROSSED") > 111)
			{
				PlayerPrefs.SetInt ("LEVELS-CROSSED", 1);
			}
			PlayerPrefs.SetString ("LEVELS-CROSSED-NEW", EncryptionHandler64.Encrypt(PlayerPrefs.GetInt ("LEVELS-CROSSED").ToString()));
			PlayerPrefs.DeleteKey ("LEVELS-CROSSED");
		}

		if (Debug.isDebugBuild)
		{
		}
	}
	public long getNumberOfLevelsCrossed()
	{
		
		// A stored value of zero or less is read as 1.
		if(EncryptionHandler64.Decrypt(PlayerPrefs.GetString ("LEVELS-CROSSED-NEW"))<= 0)return 1;

		return EncryptionHandler64.Decrypt (PlayerPrefs.GetString ("LEVELS-CROSSED-NEW"));
	}
	public void setNumberOfLevelsCrossed(long crossedLevel)
	{
		// Values above 111 wrap back to 1; for example, 112 stores 1.
		if (crossedLevel > 111)
		{
			PlayerPrefs.SetString ("LEVELS-CROSSED-NEW", EncryptionHandler64.Encrypt("1"));
			return;
		}
        else
        {
            PlayerPrefs.SetString("LEVELS-CROSSED-NEW", EncryptionHandler64.Encrypt(crossedLevel.ToString()));
        }
	}
}
