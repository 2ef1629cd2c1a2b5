using UnityEngine;
using UnityEngine.UI;

public class About : MonoBehaviour
{
	public string alltogether;
	
	public float			verQualatra				= 47f;
	public string			verAdmobAndroidIOS		= "6.5 and 6.12.2 - GoogleAD v2.2.1";
	public string			verAdcolony				= "2014/09/19";
	public string			verYume					= "10.0.5.9";
	public string			verUnityAdsApplifier	= "1.0.4";
	public string			verQualatraVideoAd		= "1.2.1";
	public string			verWindowsAds			= "2014.12.06";
	public string			verGooglePlayServices	= "6587000";
	
	[Space(20f)]
	[Multiline]
	public string fillAllCodes = "";
		
	/// <summary>
	/// Built once in Awake, so Inspector edits made later are not reflected.
	/// </summary>
	void Awake()
	{
		// verQualatra is a float and is not passed through clean, so its default text form goes in
		// as is; a value like 47.5 keeps its dot.
		alltogether = "vakc="+verQualatra;
		alltogether += ("&vaam="+clean(verAdmobAndroidIOS));
		alltogether += ("&vaac="+clean(verAdcolony));
		alltogether += ("&vaym="+clean(verYume));
		alltogether += ("&vaap="+clean(verUnityAdsApplifier));
		alltogether += ("&vakcva="+clean(verQualatraVideoAd));
		alltogether += ("&vawa="+clean(verWindowsAds));
		alltogether += ("&vagps="+clean(verGooglePlayServices));
	}
	
	/// <summary>
	/// Only removes the five listed characters; letters and other symbols stay, e.g. "6.5 and
	/// 6.12.2 - GoogleAD v2.2.1" becomes "65and6122GoogleADv221".
	/// </summary>
	string clean(string value)
	{
		value = value.Replace(".", "");
		value = value.Replace("/", "");
		value = value.Replace("-", "");
		value = value.Replace(" ", "");
		value = value.Replace("_", "");
		return value;
	}	
}
