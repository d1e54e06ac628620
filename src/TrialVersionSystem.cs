using UnityEngine;

[System.Serializable]
public class TrialVersionSystem : MonoBehaviour
{
	// Activation calls this once the licence server has accepted the key.
	public void MarkAsActivated ()
	{
		PlayerPrefs.SetInt ("Activated", 1);
	}
}
