// Stand-in for the ad service the game asks for interstitials and rewarded videos. There is no ad
// network here: each request is recorded, and no ad is ever ready unless a test's own call makes
// one ready.
using System.Collections.Generic;

public class AdsManager
{
	public static AdsManager Instance { get; internal set; } = new AdsManager();

	public readonly List<string> requests = new List<string>();
	readonly HashSet<string> ready = new HashSet<string>();

	public void ShowAds(string type) { requests.Add(type); }
	public bool IsAdReady(string type) { return ready.Contains(type); }
	/// <summary>For a test only: makes an ad of that type ready.</summary>
	public void MakeReady(string type) { ready.Add(type); }
}
